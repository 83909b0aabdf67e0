/*
 * Runs a two-player title screen. A mouse becomes a player by holding both of its buttons. Holding
 * fills that player's energy, and letting go drains it. When both energies reach 1, or Space is
 * pressed, the PlayDirector timeline plays and menu input stops until RestartMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using RavingBots.MultiInput.UnityMouse;
using UnityEngine.Playables;

public class UndieTitle : MonoBehaviour
{
    public Canvas GameCanvas;
    public UnityEngine.Audio.AudioMixerSnapshot menuSnapshot;
    public UndieTongueController UndieTongueController;
    public UndieGameManager UndieGameManager;
    public PlayableDirector PlayDirector;
    public GameObject HappyParticle;
    public RectTransform notEnoughMiceCanvas;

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
    bool m_inMenu = true;

    void Awake()
    {
        notEnoughMiceCanvas.gameObject.SetActive(false);
        InputMouse.Instance.DevicesSetup += OnDevicesSetup;
    }

    IEnumerator Start()
    {
        RestartMenu();
        yield return new WaitForSeconds(.01f);
        PlayDirector.Pause();

    }

    void Update()
    {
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
            if(InputMouse.GetMouseLeftButton(i) && InputMouse.GetMouseRightButton(i))
            {
                // The first mouse to hold both buttons is bound to player 1. The next check then
                // fails for that same mouse, so only a different mouse can take player 2.
                if(m_player1index == -1)
                {
                    m_player1index = i;
                    InputMouse.Instance.SetPlayer1Index(i);
                    Instantiate(HappyParticle);
                }
                if(m_player2index == -1 && m_player1index != i)
                {
                    InputMouse.Instance.SetPlayer2Index(i);
                    Instantiate(HappyParticle);
                    m_player2index = i;
                }
                if(m_player1index == i)
                {
                    m_player1Energy+= Time.deltaTime;
                }
                if(m_player2index == i)
                {
                    m_player2Energy+= Time.deltaTime;
                }
            }
        }

        // Energy decays at a tenth of its fill rate, and only while below 1, so a full bar stays
        // full. Holding gives a net gain of about 0.9 per second, so a bar fills in roughly 1.1
        // seconds.
        if(m_player1Energy < 1)
        {
            m_player1Energy -= Time.deltaTime * .1f;
        }
        if(m_player2Energy < 1)
        {
            m_player2Energy -= Time.deltaTime * .1f;
        }
        // Clamping keeps energy between 0 and 1, so decay never takes it below zero.
        m_player1Energy = Mathf.Clamp01(m_player1Energy);
        m_player2Energy = Mathf.Clamp01(m_player2Energy);


        if(m_player1Energy >= 1 && m_player2Energy >= 1)
        {
            GotoGame();
        }


    }

    void GotoGame()
    {
        m_inMenu = false;
        PlayDirector.Play();
    }

    private void OnDevicesSetup(int miceCount)
    {
        m_miceCount = miceCount;
        // The warning canvas, hidden in Awake, is shown whenever fewer than two mice are reported.
        notEnoughMiceCanvas.gameObject.SetActive(miceCount < 2);
    }

    /// <summary>
    /// Clears both player bindings and energies so the next round's players are chosen afresh.
    /// </summary>
    public void RestartMenu()
    {
        m_inMenu = true;

        m_player1index = -1;
        m_player2index = -1;
        m_player1Energy = 0;
        m_player2Energy = 0;
           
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
}
