/*
 * Drives one splash spot. Enable fades it in by raising the SpottiesController progression, and
 * hits push that progression further. Enough hits report a score, while an unhit spot fades out
 * and reports a miss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UndieSpotty : MonoBehaviour
{
    public int type;
    public bool isBad;
    SpottiesController spottiesController;
    int numCollisions = 0;

    public float speedDown = 10;
    public float fadeTime = 2;

    public float fadeOutAfterTime = 2;
    float m_fadeOut = 1;

    float m_startTime;
    // Start is called before the first frame update
    void Start()
    {
        spottiesController = GetComponent<SpottiesController>();
    }


    void OnTriggerEnter(Collider other)
    {
        // Hits only count once the fade-in has brought progression to 1.
        if(spottiesController.progression >= 1)
        {
            numCollisions++;

            spottiesController.progression += .1f;

            // Every tenth hit reports a good or bad score, resets the count and parks the spot far
            // off-screen.
            if(numCollisions == 10)
            {
                numCollisions = 0;
                if(isBad)
                {
                    UndieGameManager.instance.WrongSplashScored(gameObject);
                }
                else
                {
                    UndieGameManager.instance.SplashScored(gameObject);
                }
                transform.position = new Vector3(1000, 1000, 0);
            }
        }

    }

    private void Update()
    {
        // Starting fadeOutAfterTime seconds after Enable, m_fadeOut drops from 1 to 0 over
        // fadeTime seconds, which is 2 seconds with the defaults.
        if(m_fadeOut > 0 && Time.time - m_startTime > fadeOutAfterTime)
        {
            m_fadeOut -= Time.deltaTime / fadeTime;
            spottiesController.progression += Time.deltaTime / fadeTime;
        }

        if(m_fadeOut <= 0)
        {
            // This is reported again each frame until Enable resets m_fadeOut.
            UndieGameManager.instance.SplashNotScored(gameObject);
        }
    }

    /// <summary>
    /// Needs Start to have run first, since it uses spottiesController.
    /// </summary>
    public void Enable()
    {
        numCollisions = 0;
        spottiesController.progression = 0;
        m_startTime = Time.time;

        m_fadeOut = 1;
        StartCoroutine(FadeInCr());
    }

    IEnumerator FadeInCr()
    {
        while (spottiesController.progression < 1)
        {
            spottiesController.progression += Time.deltaTime/fadeTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
