/*
 * Runs the pre-round menu: after a splash, each connected mouse can start its own tutorial, and
 * Update forwards that mouse's buttons and scroll to it. InputMouse reports the mouse count
 * through DevicesSetup, and that count bounds the per-mouse loops. Each finished tutorial calls
 * TutorialDoneCallback. Once all mice are done, or Space is pressed, the PlayDirector timeline is
 * rewound and played.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using RavingBots.MultiInput.UnityMouse;
using UnityEngine.Playables;

public class UndieFlowManager : MonoBehaviour
{
    public CameraController cameraController;
    public Canvas GameCanvas;
    public UnityEngine.Audio.AudioMixerSnapshot menuSnapshot;
    public UndieTongueController UndieTongueController;
    public UndieGameManager UndieGameManager;
    public PlayableDirector PlayDirector;
    public CameraPosition titlePosition;
    public CameraPosition gamePosition;
    public GameObject HappyParticle;
    public RectTransform notEnoughMiceCanvas;


    [Header("Settings")]
    public float splashDuration = 5;
    public float delayAfterBothPlayersReady = 1;

    [Header("Internal")]
    [SerializeField]
    float m_player1Energy;
    [SerializeField]
    float m_player2Energy;
    [SerializeField]
    int m_player1index = -1;
    [SerializeField]
    int m_player2index = -1;
    public int m_miceCount;


    public MouseTutController[] mouseTuts;
    private int readyPlayers;
    bool m_inMenu = true;

    void Awake()
    {
        notEnoughMiceCanvas.gameObject.SetActive(false);
        // Until this event fires, m_miceCount stays 0 and Update drives no tutorials.
        InputMouse.Instance.DevicesSetup += OnDevicesSetup;
    }

    /// <summary>
    /// Start runs as a coroutine: it resets the menu, pauses the timeline after a brief wait, then
    /// starts the splash sequence.
    /// </summary>
    IEnumerator Start()
    {
        RestartMenu();
        yield return new WaitForSeconds(.01f);
        PlayDirector.Pause();
        yield return new WaitForSeconds(.03f);
        cameraController.fadeInSplash(-1);
        StartCoroutine(Splash());
    }

    IEnumerator Splash()
    {
        yield return new WaitForSeconds(splashDuration);

        cameraController.fadeOutSplash(-1);
        // The next fade-in begins only after the camera's default fade duration has passed.
        yield return new WaitForSeconds(cameraController.defaultFadeDuration);
        cameraController.fadeIn(-1);
    }

    void Update()
    {
        // Menu input is ignored once the game has started or GotoGame has run. RestartMenu turns
        // it back on.
        if(UndieGameManager.instance.gameStarted || !m_inMenu)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            GotoGame();
        }

        for (int i = 0; i < m_miceCount; i++)
        {
            if(i < mouseTuts.Length)
            {
                MouseTutController.States state = mouseTuts[i].GetCurrentState();
                // In Attract, a press of either button starts that mouse's tutorial. Done
                // tutorials get no more input.
                if(state == MouseTutController.States.Attract)
                {
                    if (InputMouse.GetMouseLeftButton(i) || InputMouse.GetMouseRightButton(i))
                    {
                        mouseTuts[i].StartTutorial(TutorialDoneCallback);
                    }
                }
                else if (state != MouseTutController.States.Done)
                {
                    mouseTuts[i].leftMouseButtonHeld = InputMouse.GetMouseLeftButton(i);
                    mouseTuts[i].rightMouseButtonHeld = InputMouse.GetMouseRightButton(i);
                    mouseTuts[i].scrollDelta = InputMouse.GetScroll(i);
                }
            }
        }
    }

    void GotoGame()
    {
        m_inMenu = false;
        // Rewinding to zero makes the timeline replay from its start on every round.
        PlayDirector.time = 0;
        PlayDirector.Play();
        Debug.Log("GotoGame",DLogType.Log);

    }


    IEnumerator GotoGameAfter(float time)
    {
        yield return new WaitForSeconds(time);
        GotoGame();
    }

    private void OnDevicesSetup(int miceCount)
    {
        m_miceCount = miceCount;
        // With fewer than two mice only a message is logged, and the menu still runs with the mice
        // present.
        if (miceCount < 2)
        {
            cameraController.Log("Not enough mice connected");
        }
    }

    public void RestartMenu()
    {
        Debug.Log("RestartMenu", DLogType.Log);
        m_inMenu = true;
        for (int i = 0; i < m_miceCount; i++)
        {
            if (i < mouseTuts.Length)
            {
                mouseTuts[i].StartAttract();
            }
        }
        readyPlayers = 0;

        m_player1index = -1;
        m_player2index = -1;
        m_player1Energy = 0;
        m_player2Energy = 0;

        for (int i = 0; i < m_miceCount; i++)
        {
            if (i < mouseTuts.Length)
            {
                mouseTuts[i].StartAttract();
            }
        }
        menuSnapshot.TransitionTo(1f);
    }

    public int GetPlayer1Index()
    {
        return m_player1index;
    }

    public int GetPlayer2Index()
    {
        return m_player2index;
    }

    public void TutorialDoneCallback()
    {
        readyPlayers++;
        // For example, with two mice the second finished tutorial makes readyPlayers 2, which
        // schedules GotoGame after delayAfterBothPlayersReady (one second by default).
        if(readyPlayers >= m_miceCount)
        {
            StartCoroutine(GotoGameAfter(delayAfterBothPlayersReady));
        }
    }

}
