/*
 * Moves a camera rig between CameraPosition markers and runs the screen fader, splash and timed
 * log overlays, reached through a static instance. GotoPosition tweens the rig's position and
 * rotation to a marker, toggles the markers' objects halfway through, and crossfades between two
 * shake slots; while that move runs, lockLookat keeps Update from steering the camera. Once the
 * move completes, Update lerps the camera's rotation toward lookatTransform each frame and applies
 * the blended sine shake to its local position. Start must run before GotoPosition, since it
 * creates the look-at helper and the shake arrays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class CameraController : MonoBehaviour
{
    public static CameraController instance; // accessible through static singleton pattern

    [Header("Camera and transitions")]
    public Transform controlledCamera = null;
    public CameraPosition startingPosition = null;

    [Header("Fader, splash, and log")]
    // Members
    public Canvas mainCanvas = null;

    public CanvasGroup faderCanvasGroup = null;
    public CanvasGroup logCanvasGroup = null;
    public CanvasGroup splashCanvasGroup = null;
    public Text logText = null;
    public float defaultTransitionTime = 1.0f;
    public float defaultLogDuration = 5.0f;
    public float defaultFadeDuration = 2.0f;

    // Screenshake
    private int currentShakeIndex = 0;

    private float shakeFade = 0;
    /// <summary>
    /// Two shake slots: index 0 is shown when shakeFade is 0 and index 1 when it is 1, so a new
    /// shake can fade in while the old one fades out.
    /// </summary>
    private float[] shakeFrequencies;
    private float[] shakeAmplitudes;

    // Movement related variables
    private CameraPosition currentPosition;
    private Transform currentPositionTransform;
    public Transform lookatTransform;

    private Transform cachedTransform; // cache us, so we can control ourselves

    private Transform cachedGameObject;


    /// <summary>
    /// True while a GotoPosition move is running, so Update does not turn the camera against the
    /// rig's own rotate tween.
    /// </summary>
    private bool lockLookat = false;

    /// <summary>
    /// Scratch transform, parented to this rig, used only to compute LookAt rotations that are then
    /// lerped or tweened toward.
    /// </summary>
    private Transform lookatHelperTransform;

    /// <summary>
    /// The pending HideLogAfter routine, kept so a new Log can stop it before it hides the newer
    /// message.
    /// </summary>
    private IEnumerator logCoroutine;

    void Awake()
    {
        // The first controller to wake becomes the instance; any later one destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        mainCanvas.enabled = true;
    }

    // Use this for initialization
    void Start()
    {

        // Cache ourselves
        cachedTransform = GetComponent<Transform>();

        if (controlledCamera != null)
        {

            GameObject lookatHelper = new GameObject("lookatHelper");
            lookatHelperTransform = lookatHelper.GetComponent<Transform>();
            lookatHelperTransform.parent = cachedTransform;
            lookatHelperTransform.localPosition = Vector3.zero;
            lookatHelperTransform.localEulerAngles = Vector3.zero;


        }

        if (startingPosition != null)
        {
            cachedTransform = GetComponent<Transform>();


            // The shake arrays exist only when a starting position is set, and GotoPosition writes
            // into them, so later moves depend on this branch.
            shakeFrequencies = new float[2];
            shakeAmplitudes = new float[2];

            // A zero transition snaps the rig to the starting marker; a negative value would
            // select defaultTransitionTime instead.
            GotoPosition(startingPosition, 0);
        }
    }

    void Update()
    {

        if (controlledCamera != null && currentPositionTransform != null)
        {

            // Camera screenshake
            Vector3 shake1 = new Vector3(Mathf.Sin(Time.time * shakeFrequencies[0] * Mathf.PI * 2) * shakeAmplitudes[0], Mathf.Sin(Time.time * shakeFrequencies[0] * Mathf.PI * 1.722f) * shakeAmplitudes[0], Mathf.Sin(Time.time * shakeFrequencies[0] * Mathf.PI * 2.324f) * shakeAmplitudes[0]);

            // Each axis scales the frequency by a different factor, so the three axes drift out of
            // step rather than moving along one line.
            Vector3 shake2 = new Vector3(Mathf.Sin(Time.time * shakeFrequencies[1] * Mathf.PI * 2) * shakeAmplitudes[1], Mathf.Sin(Time.time * shakeFrequencies[1] * Mathf.PI * 1.722f) * shakeAmplitudes[1], Mathf.Sin(Time.time * shakeFrequencies[1] * Mathf.PI * 2.324f) * shakeAmplitudes[1]);

            // shakeFade picks the blend: 0 gives slot 0 alone, 1 gives slot 1 alone, and values in
            // between mix both during a transition.
            controlledCamera.localPosition = Vector3.Lerp(shake1, shake2, shakeFade);

            // We will lookatHelperTransform to get the correct camera rotation to look at the desired target
            // Then just lerp the towards it. It stops us from having to write out all the special cases for directions where
            // a Lerp transform.forward would fail
            if (lockLookat == false && lookatTransform != null)
            {
                lookatHelperTransform.position = controlledCamera.position;

                lookatHelperTransform.LookAt(lookatTransform, lookatTransform.up);

                // Lerping by FOVChangeRate * deltaTime closes a fixed fraction of the remaining
                // angle each frame; e.g. rate 1 at 60 fps closes about one sixtieth, so the turn
                // eases out.
                controlledCamera.rotation = Quaternion.Lerp(controlledCamera.rotation, lookatHelperTransform.rotation, currentPosition.FOVChangeRate * Time.deltaTime);
            }


        }

    }


    public void GotoPosition(CameraPosition targetPosition, float transitionTime = -1.0f)
    {
        // Check the transition override
        if (transitionTime < 0)
        {
            // Any negative transitionTime, including the default -1, selects
            // defaultTransitionTime; zero is kept and makes the move immediate.
            transitionTime = defaultTransitionTime;
        }

        // Only disable/enable objects for optimisation if required
        if (currentPosition != null)
        {
            // The old marker's objects switch off and the new marker's switch on halfway through
            // the transition, through CameraPosition.SetObjectsActiveAfter.
            StartCoroutine(currentPosition.SetObjectsActiveAfter(false, transitionTime / 2));
        }

        StartCoroutine(targetPosition.SetObjectsActiveAfter(true, transitionTime / 2));


        currentPosition = targetPosition;
        currentPositionTransform = targetPosition.GetComponent<Transform>();

        // An unfinished move and rotate are stopped, so their OnComplete cannot unlock the
        // look-at early.
        DOTween.Kill(cachedTransform);
        cachedTransform.DOMove(targetPosition.transform.position, transitionTime).SetEase(targetPosition.tweenType).OnComplete(onCompleteCameraTween);

        // Screenshake is dual stage so that we can crossfade it
        float shakeTrans = shakeFade > 0.99f ? 0 : 1;

        // Example: Start's first call sees shakeFade 0, targets 1 and loads slot 1; the next call
        // sees 1, targets 0 and loads slot 0. A call made mid-fade always targets 1.
        int shakeIndex = (int)Mathf.Round(shakeTrans);

        shakeFrequencies[shakeIndex] = targetPosition.shakeFrequency;
        shakeAmplitudes[shakeIndex] = targetPosition.shakeAmplitude;

        DOTween.To(() => shakeFade, x => shakeFade = x, shakeTrans, transitionTime);

        // The helper is placed at the destination rather than the current position, so the rotate
        // tween ends facing lookatTransform from where the rig will stop.
        lookatHelperTransform.position = currentPositionTransform.position;
        lookatHelperTransform.LookAt(lookatTransform, lookatTransform.up);
        cachedTransform.DORotateQuaternion(lookatHelperTransform.rotation, transitionTime).SetEase(targetPosition.tweenType);

        lockLookat = true;
    }

    /// <summary>
    /// Runs when the move tween finishes, handing rotation back to the per-frame look-at lerp in
    /// Update.
    /// </summary>
    private void onCompleteCameraTween()
    {
        lockLookat = false;
    }

    public void fadeIn(float fadeDuration = -1.0f)
    {

        // Any value below -0.01, such as the default -1, selects defaultFadeDuration; zero fades
        // instantly.
        if (fadeDuration < -0.01f)
        {
            fadeDuration = defaultFadeDuration;
        }

        if (faderCanvasGroup != null)
        {
            // Killing earlier tweens on the group first stops a running fadeOut from pulling alpha
            // back against this fade.
            DOTween.Kill(faderCanvasGroup);
            // Alpha 0 on the fader uncovers the scene; fadeOut raises it to 1 to cover it.
            faderCanvasGroup.DOFade(0.0f, fadeDuration);
        }
    }

    public void fadeOut(float fadeDuration = -1.0f)
    {

        if (fadeDuration < -0.01f)
        {
            fadeDuration = defaultFadeDuration;
        }

        if (faderCanvasGroup != null)
        {
            DOTween.Kill(faderCanvasGroup);
            faderCanvasGroup.DOFade(1.0f, fadeDuration);
        }
    }

    public void fadeInSplash(float fadeDuration = -1.0f)
    {

        if (fadeDuration < -0.01f)
        {
            fadeDuration = defaultFadeDuration;
        }

        if (splashCanvasGroup != null)
        {
            DOTween.Kill(splashCanvasGroup);
            // The splash works the other way round from the fader: fading it in raises its alpha
            // to 1.
            splashCanvasGroup.DOFade(1.0f, fadeDuration);
        }
    }

    public void fadeOutSplash(float fadeDuration = -1.0f)
    {

        if (fadeDuration < -0.01f)
        {
            fadeDuration = defaultFadeDuration;
        }

        if (splashCanvasGroup != null)
        {
            DOTween.Kill(splashCanvasGroup);
            splashCanvasGroup.DOFade(0.0f, fadeDuration);
        }
    }


    public void Log(string message, float duration = -1.0f, float fadeDuration = -1.0f)
    {

        if (instance == null || instance.logCanvasGroup == null || instance.logText == null)
        {
            Debug.LogWarning("Trying to log without a CameraController instance, too early?", DLogType.Warning);
            return;
        }

        if (instance.logCanvasGroup == null || instance.logText == null)
        {
            Debug.LogWarning("Trying to log with stuff missing from CameraController. Please fix.", DLogType.Warning);
            return;
        }

        // If we have an existing fader to hide the log, then stop it so it doesn't mess us up
        if (logCoroutine != null)
        {
            StopCoroutine(logCoroutine);
        }

        DOTween.Kill(logCanvasGroup);

        instance.logText.text = message;

        // Check duration overrides
        if (duration < -0.01f)
        {
            duration = defaultLogDuration;
        }

        // The hide timer adds defaultFadeDuration to the display time; e.g. duration 5 with
        // defaultFadeDuration 2 starts hiding 7 s after Log, then fades over fadeDuration.
        duration += defaultFadeDuration;

        // Check fade override
        if (fadeDuration < -0.01f)
        {
            fadeDuration = defaultFadeDuration;
        }


        if (logCanvasGroup != null)
        {
            DOTween.Kill(logCanvasGroup);
            logCanvasGroup.DOFade(1.0f, fadeDuration);
        }

        // A zero fadeDuration starts no hide timer, so the message stays until another Log or
        // HideLog call.
        if (Mathf.Abs(fadeDuration) > 0.0001f)
        {
            logCoroutine = HideLogAfter(duration, fadeDuration);
            StartCoroutine(logCoroutine);
        }

    }

    public void HideLog(float fadeDuration = -1.0f)
    {

        // Check fade override
        if (fadeDuration < -0.01f)
        {
            fadeDuration = defaultFadeDuration;
        }

        if (logCanvasGroup != null)
        {
            DOTween.Kill(logCanvasGroup);
            logCanvasGroup.DOFade(0.0f, fadeDuration);
        }
    }

    private IEnumerator HideLogAfter(float duration, float fadeDuration)
    {

        // duration already includes the fade allowance added in Log.
        yield return new WaitForSeconds(duration);

        HideLog(fadeDuration);
    }

}
