/*
 * Turns mouse and keyboard input into tongue, jaw and head motion for a TongueController. While
 * activated, Update reads buttons and scroll, grows or shrinks 0..1 tongue-out and jaw-open
 * amounts, steers a target point and the head's x, and forwards the amounts through TonguePosition
 * and jawOpen. Activate, Disable, DisableHanging, Retract and ResetTongue switch the state field
 * and start coroutines that keep animating those amounts once Update stops acting. The head
 * position and body rotations taken in Start are what resets and retracts return to.
 */
using ZalvoTia.Utility;
using System.Collections;
using UnityEngine;
using RavingBots.MultiInput.UnityMouse;

public class UndieTongueController : MonoBehaviour
{
    [Header("Object References")]
    public TongueController tongueController;
    public Transform wall;
    public UndieTongueState state;
    public Transform mouthRoot;
    public Transform jaw;
    public Transform tongueTarget;
    public Transform tonugeRoot;
    public Transform tonugeTip;
    public AudioSource tongueAudio;
    public AudioClip tongueInClip;
    public AudioClip tongueOutClip;

    public DroopController droopController;

    public AnimationCurve rollingSpeed;
    public AnimationCurve rollingSpeedTongue;
    public AnimationCurve moveEnergy;

    [Header("Internal")]
    [Range(0, 1)]
    public float progression;
    Animator m_animator;
    public bool m_activated;
    ConfigurableJoint[] tongueJoints;
    Vector3 m_headPosition;
    /// <summary>
    /// Tongue extension in 0..1; raised by input or PushOutCr, lowered every active frame and in
    /// RetractCr.
    /// </summary>
    float m_toungeOutAmount;
    float m_jawOpenAmount;
    /// <summary>
    /// Set by Retract; blocks extending until the tongue is fully in.
    /// </summary>
    bool m_retracting;
    bool m_tongueActive;
    bool m_headActive;
    Rigidbody[] tongueBodies;
    /// <summary>
    /// World rotations taken in Start, indexed like tongueBodies; idle and retracting bodies ease
    /// back to them.
    /// </summary>
    Quaternion[] tongueRotations;
    Vector3 m_headStartPos;
    Quaternion m_headStartRotation;
    Coroutine RandomPositionRoutine;

    bool m_engaged = true;

    public float tongueTargetOffsetY = 2.0f;

    [Header("Settings")]
    public float tongueResetSpeed = 3f;
    public float globalRollingSpeed = 10f;
    public float globalRollingSpeedTongue = 10f;

    public float randomMovingSize = 1;
    public float randomMovingInterval = .5f;
    public float randomMovingSpeed = .5f;
    public float tongueOutSpeed = 2f;

    public float jawOpenSpeed = 10f;
    public float jawCloseSpeed = 10f;


    public float tongueInSpeed = 1f;


    public float keyboardSpeed = 1f;

    void Start()
    {
        m_animator = GetComponent<Animator>();
        tongueJoints = mouthRoot.GetComponentsInChildren<ConfigurableJoint>();
        if (droopController == null)
        {
            // Falls back to a DroopController under the tongue controller when none is assigned.
            droopController = tongueController.GetComponentInChildren<DroopController>();
        }
        m_headPosition = mouthRoot.transform.position;
        m_headStartPos = m_headPosition;
        m_headStartRotation = mouthRoot.transform.rotation;
        tongueBodies = tonugeRoot.GetComponentsInChildren<Rigidbody>();
        tongueRotations = new Quaternion[tongueBodies.Length];
        int i = 0;
        foreach (var item in tongueBodies)
        {
            tongueRotations[i] = tongueBodies[i].transform.rotation;
            i++;
        }

        StartCoroutine(RandomPosition());
        // Starts with the tongue in: amount 0 gives hide 1 and tongueOut 0.
        TonguePosition(0);
        // Rest spot for the target: one unit above the mouth at the tip's depth, the same spot
        // used when idle or hanging.
        tongueTarget.position = new Vector3(mouthRoot.position.x, mouthRoot.position.y + 1, tonugeTip.position.z);
    }
    void Update()
    {
        // While hanging, the target is held at its rest spot every frame even though input is off.
        if (state == UndieTongueState.hangingDisabled)
        {
            tongueTarget.position = new Vector3(mouthRoot.position.x, mouthRoot.position.y + 1, tonugeTip.position.z);
        }
        if (m_activated)
        {
            // Both InputMouse buttons at index 1 give head control and lower face dullness by 0.5
            // per second; otherwise it rises at the same rate.
            if (InputMouse.GetMouseLeftButton(1) && InputMouse.GetMouseRightButton(1))
            {
                m_headActive = true;
                tongueController.faceDullness = Mathf.Clamp01(tongueController.faceDullness - Time.deltaTime / 2);
            }
            else
            {
                m_headActive = false;
                tongueController.faceDullness = Mathf.Clamp01(tongueController.faceDullness + Time.deltaTime / 2);
            }

            // && binds tighter than ||, so Space alone also activates the tongue; bodies turn
            // non-kinematic so physics can move them.
            if (InputMouse.GetMouseLeftButton(0) && InputMouse.GetMouseRightButton(0) || Input.GetKey(KeyCode.Space))
            {
                foreach (var item in tongueBodies)
                {
                    item.isKinematic = false;
                }
                m_tongueActive = true;
            }
            else
            {
                m_tongueActive = false;
            }
            #region Tongue Run
            // Extending is blocked while retracting, even with the buttons held.
            if (m_tongueActive && !m_retracting)
            {
                m_toungeOutAmount = Mathf.Clamp01(m_toungeOutAmount + Time.deltaTime * tongueOutSpeed);
                m_jawOpenAmount = Mathf.Clamp01(m_jawOpenAmount + Time.deltaTime * jawOpenSpeed);
                tongueAudio.clip = tongueOutClip;
                // The out sound starts only during the first half of extension, so it isn't
                // replayed once the tongue is half out.
                if (!tongueAudio.isPlaying && m_toungeOutAmount < .5f)
                {
                    tongueAudio.Play();
                }
                // Clamp01 returns exactly 1 once the sum passes it, so flow switches on when the
                // tongue is fully out.
                if (m_toungeOutAmount == 1)
                {
                    droopController.flow = 10;
                }
                // Scroll at index 0 is overridden by W to 1 and reduced by S, so W and S together
                // give 0.
                float amountDelta = InputMouse.GetScroll(0);
                if (Input.GetKey(KeyCode.W))
                {
                    amountDelta = 1;
                }
                if (Input.GetKey(KeyCode.S))
                {
                    amountDelta -= 1;
                }
                float currentRollingSpeedTongue = rollingSpeedTongue.Evaluate(progression);
                // The target's height changes; e.g. delta 1, dt 0.02, curve 1, global 10 raises it
                // by 0.2 units.
                float newY = tongueTarget.position.y + amountDelta * Time.deltaTime * currentRollingSpeedTongue * globalRollingSpeedTongue;
                // Height stays within 3 units of the mouth shifted up by tongueTargetOffsetY:
                // mouth y 0 and offset 2 allow -1 to 5.
                float clampedY = Mathf.Clamp(newY,
                    mouthRoot.position.y - 3 + tongueTargetOffsetY,
                    mouthRoot.position.y + 3 + tongueTargetOffsetY);

                // The extended target follows the mouth in x and sits at the wall's depth.
                tongueTarget.position = new Vector3(mouthRoot.position.x, clampedY, wall.position.z);
            }
            else
            {
                // Idle: bodies go kinematic and ease back to their start rotations, the target
                // returns to rest and droop flow stops.
                int i = 0;
                foreach (var item in tongueBodies)
                {
                    item.isKinematic = true;
                    item.transform.rotation = Quaternion.Lerp(item.transform.rotation, tongueRotations[i], Time.deltaTime * tongueResetSpeed);
                    i++;
                }
                tongueTarget.position = new Vector3(mouthRoot.position.x, mouthRoot.position.y + 1, tonugeTip.position.z);
                tongueAudio.clip = tongueInClip;
                // The in sound plays only while some of the tongue is still out.
                if (!tongueAudio.isPlaying && m_toungeOutAmount > 0f)
                {
                    tongueAudio.Play();
                }
                droopController.flow = 0;
            }
            #region head
            float amount = 0f;
            if (m_headActive)
            {
                amount = InputMouse.GetScroll(1);
            }
            if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                amount -= Time.deltaTime * keyboardSpeed;
            }
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                amount += Time.deltaTime * keyboardSpeed;
            }
            
            // Retracting ends once the tongue is fully in, letting input extend it again.
            if (m_retracting && m_toungeOutAmount <= 0)
            {
                m_retracting = false;
            }


            // moveEnergy, sampled at the head's distance from x 0, scales moves away from centre;
            // a move toward centre (opposite sign) uses energy 1. Example: head at x 4 and amount
            // -0.1 moves by -0.1 whatever the curve gives.
            float energy = moveEnergy.Evaluate(Mathf.Abs(m_headPosition.x));
            if (Mathf.Sign(amount) != Mathf.Sign(m_headPosition.x))
            {
                energy = 1;
            }
            m_headPosition = new Vector3(m_headPosition.x + amount * energy, m_headPosition.y, m_headPosition.z);
            #endregion
            // Holding the tongue buttons makes the controller pull its bodies toward the follow
            // object; otherwise there is no follow force.
            if (m_tongueActive)
            {
                tongueController.followForce = -1;
            }
            else
            {
                tongueController.followForce = 0;
            }
            TonguePosition(m_toungeOutAmount);
            jawOpen(m_jawOpenAmount);
            // With head control, a further step is added, scaled by frame time times 60, the
            // rolling speed curve at progression and globalRollingSpeed.
            if (m_headActive)
            {
                float currentRollingSpeed = rollingSpeed.Evaluate(progression);
                energy = moveEnergy.Evaluate(Mathf.Abs(m_headPosition.x));
                if (Mathf.Sign(amount) != Mathf.Sign(m_headPosition.x))
                {
                    energy = 1;
                }
                m_headPosition = new Vector3(m_headPosition.x + amount * energy * (Time.deltaTime * 60) * currentRollingSpeed * globalRollingSpeed, m_headPosition.y, m_headPosition.z);
            }
            // The mouth eases toward m_headPosition at randomMovingSpeed per second, then its x is
            // held within -8..8.
            mouthRoot.position = Vector3.Lerp(mouthRoot.position, m_headPosition, Time.deltaTime * randomMovingSpeed);

            mouthRoot.position = mouthRoot.position.WithX(Mathf.Clamp(mouthRoot.position.x, -8, 8));
            // The tongue sinks at tongueInSpeed every active frame, so extending nets
            // tongueOutSpeed minus tongueInSpeed per second: 2 - 1 = 1 with defaults.
            m_toungeOutAmount = Mathf.Clamp01(m_toungeOutAmount - Time.deltaTime * tongueInSpeed);
            // The jaw closes only after the tongue is fully in.
            if (m_toungeOutAmount <= 0f)
            {
                m_jawOpenAmount = Mathf.Clamp01(m_jawOpenAmount - Time.deltaTime * jawCloseSpeed);
            }
            #endregion
        }
    }
    //Ez azt csinálja hogy kinyitja a szájat
    void jawOpen(float amount)
    {
        // Amount 0 gives local y 0.0122 and 1 gives 0.00974403, with x and z fixed.
        jaw.localPosition = new Vector3(0, Mathf.Lerp(0.0122f, 0.00974403f, amount), -0.0014f);
    }
    void TonguePosition(float amount)
    {
        // hide is the inverse of tongue-out: amount 0.25 gives hide 0.75.
        tongueController.hide = 1 - amount;
        tongueController.tongueOut = amount;
    }
    IEnumerator RandomPosition()
    {
        // Nudges the head's target x by a random step each interval for as long as m_activated
        // stays true.
        while (m_activated)
        {
            m_headPosition += new Vector3(Random.Range(-randomMovingSize, randomMovingSize), 0, 0);

            yield return new WaitForSeconds(randomMovingInterval);
        }
    }
    public void Activate()
    {
        m_activated = true;
        state = UndieTongueState.active;
        // Handle kept so Disable can stop this loop.
        RandomPositionRoutine = StartCoroutine(RandomPosition());
    }
    public void Disable()
    {
        // Returns early when already inactive, so a second retract isn't started.
        if (!m_activated) return;
        m_activated = false;
        StartCoroutine(RetractCr());
        state = UndieTongueState.insideDisabled;
        if (RandomPositionRoutine != null)
        {
            StopCoroutine(RandomPositionRoutine);
        }
    }
    public void DisableHanging()
    {
        // Pushes the tongue half out without input; repeat calls while hanging are ignored.
        if (state == UndieTongueState.hangingDisabled) return;
        m_activated = false;
        state = UndieTongueState.hangingDisabled;
        StartCoroutine(PushOutCr());
    }
    public void Zap()
    {
        // TongueController times the flicker and clears electric itself.
        tongueController.electric = true;
    }
    public void Retract()
    {
        m_retracting = true;
        StartCoroutine(RetractCr());
    }
    public void ResetTongue()
    {
        mouthRoot.transform.position = m_headStartPos;
        m_headPosition = m_headStartPos;
        mouthRoot.transform.rotation = m_headStartRotation;
        m_toungeOutAmount = 0;
        state = UndieTongueState.insideDisabled;
        tongueController.faceDullness = 0;
        tongueController.randomizeFaceColors();
        // Stopping every coroutine first leaves a fresh retract to run; Disable starts it when the
        // controller was active, else it is started here, so a hanging tongue goes in too.
        StopAllCoroutines();
        if (m_activated) Disable();
        else StartCoroutine(RetractCr());
    }
    public void MoveHeadBack()
    {
        StartCoroutine(MoveHeadBackCr());
    }
    IEnumerator MoveHeadBackCr()
    {
        // Eases the mouth toward its start position each frame until it is within 0.01 units.
        float distance = Vector3.Distance(mouthRoot.transform.position, m_headStartPos);
        while (distance > .01f)
        {
            distance = Vector3.Distance(mouthRoot.transform.position, m_headStartPos);
            mouthRoot.transform.position = Vector3.Lerp(mouthRoot.transform.position, m_headStartPos, Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        yield break;
    }

    IEnumerator PushOutCr()
    {
        // Update no longer acts once m_activated is false, so this loop alone drives
        // TonguePosition and jawOpen until the tongue is half out.
        while (m_toungeOutAmount < .5f)
        {
            m_toungeOutAmount = Mathf.Clamp01(m_toungeOutAmount + Time.deltaTime * tongueOutSpeed);
            if (m_toungeOutAmount > 0)
            {
                m_jawOpenAmount = Mathf.Clamp01(m_jawOpenAmount + Time.deltaTime * jawOpenSpeed);
            }
            TonguePosition(m_toungeOutAmount);
            jawOpen(m_jawOpenAmount);
            yield return new WaitForEndOfFrame();
        }
        yield break;
    }
    IEnumerator RetractCr()
    {
        // Runs until the jaw is shut; the jaw only closes after the tongue reaches 0, so the
        // tongue goes in before the jaw closes.
        while (m_jawOpenAmount > 0)
        {
            mouthRoot.position = Vector3.Lerp(mouthRoot.position, m_headPosition, Time.deltaTime * randomMovingSpeed);
            m_toungeOutAmount = Mathf.Clamp01(m_toungeOutAmount - Time.deltaTime * tongueInSpeed);
            if (m_toungeOutAmount <= 0f)
            {
                m_jawOpenAmount = Mathf.Clamp01(m_jawOpenAmount - Time.deltaTime * jawCloseSpeed);
            }
            int i = 0;
            foreach (var item in tongueBodies)
            {
                item.isKinematic = true;
                item.transform.rotation = Quaternion.Lerp(item.transform.rotation, tongueRotations[i], Time.deltaTime * tongueResetSpeed);
                i++;
            }
            TonguePosition(m_toungeOutAmount);
            jawOpen(m_jawOpenAmount);
            state = UndieTongueState.insideDisabled;
            yield return new WaitForEndOfFrame();
        }
        yield break;
    }
}
