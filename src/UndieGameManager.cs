using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Runs a round: it starts when the intro director stops, the spots report scores and misses, and
/// it ends when the timer runs out, back to the menu.
/// </summary>
public class UndieGameManager : MonoBehaviour
{
    /// <summary>
    /// The first instance to wake up becomes the shared one, as with CameraController.
    /// </summary>
    public static UndieGameManager instance;

    public PlayableDirector PlayDirector;
    public UndieFlowManager UndieFlowManager;
    public UndieTongueController UndieTongueController;
    public GameTimer gameTimer;
    public UndieSpotty[] spots;

    [Header("Internal")]
    public bool gameStarted;
    public int score;

    private Vector3[] spotPositions;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // The places the spots have in the scene, where they come back after each lick or miss.
        spotPositions = new Vector3[spots.Length];
        for (int i = 0; i < spots.Length; i++)
        {
            spotPositions[i] = spots[i].transform.position;
        }

        PlayDirector.stopped += OnIntroStopped;
        gameTimer.TimerEnded += OnTimerEnded;
    }

    private void OnIntroStopped(PlayableDirector director)
    {
        Debug.Log("StartRound", DLogType.Log);
        gameStarted = true;
        score = 0;
        UndieTongueController.Activate();
        gameTimer.ResetTimerTo60();
        gameTimer.StartTimer();
        foreach (var spot in spots)
        {
            Respawn(spot.gameObject);
        }
    }

    private void OnTimerEnded()
    {
        gameStarted = false;
        UndieTongueController.Disable();
        CameraController.instance.Log("Score: " + score);
        UndieFlowManager.RestartMenu();
    }

    public void SplashScored(GameObject spot)
    {
        if (!gameStarted) return;
        score++;
        StartCoroutine(RespawnNextFrame(spot));
    }

    public void WrongSplashScored(GameObject spot)
    {
        if (!gameStarted) return;
        score--;
        UndieTongueController.Zap();
        StartCoroutine(RespawnNextFrame(spot));
    }

    public void SplashNotScored(GameObject spot)
    {
        if (!gameStarted) return;
        Respawn(spot);
    }

    /// <summary>
    /// UndieSpotty moves a scored spot far off right after reporting it, so it comes back a frame
    /// later.
    /// </summary>
    IEnumerator RespawnNextFrame(GameObject spot)
    {
        yield return null;
        Respawn(spot);
    }

    private void Respawn(GameObject spot)
    {
        UndieSpotty spotty = spot.GetComponent<UndieSpotty>();
        int i = System.Array.IndexOf(spots, spotty);
        spot.transform.position = spotPositions[i];
        spotty.Enable();
    }
}
