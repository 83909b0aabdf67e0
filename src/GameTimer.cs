/*
 * Drives a Text label as a stopwatch or countdown: StartTimer sets a running flag, Update adds
 * frame time to the elapsed total while it is set and redraws the label every frame, and in
 * countdown mode reaching targetTime clears the flag and raises TimerEnded. ResetTimer zeroes
 * elapsed time and sets a new target.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class GameTimer : MonoBehaviour
{
    public System.Action TimerEnded;
    public float targetTime;
    public bool showMs;

    private Text _text;
    private bool _isOn;
    /// <summary>
    /// Elapsed seconds, which grow in both modes; the countdown display derives what remains from
    /// targetTime minus this.
    /// </summary>
    private float _time;

    public bool countDown = true;

    private void Awake()
    {
        _text = GetComponent<Text>();
    }

    private void OnEnable()
    {
        UpdateText();
    }

    public void StartTimer()
    {
        if (!_isOn)
        {
            _isOn = true;
        }
    }

    public void PauseTimer()
    {
        if (_isOn)
        {
            _isOn = false;
        }
    }

    public void StopTimer()
    {
        if (_isOn)
        {
            _isOn = false;
        }
    }

    public void ResetTimerTo60()
    {
        ResetTimer(60);
    }
    public void ResetTimer(float time)
    {
        _time = 0;
        targetTime = time;
        // Skipped when inactive, since OnEnable redraws the label on activation.
        if (gameObject.activeInHierarchy)
        {
            UpdateText();
        }
    }

    private void Update()
    {
        if (_isOn)
        {
            _time += Time.deltaTime;
            // Count-up mode has no end check, so it runs until paused or stopped.
            if (countDown && _time >= targetTime)
            {
                StopTimer();
                Debug.Log("OnEndTimer", DLogType.Log);
                if (TimerEnded != null)
                    TimerEnded();
            }
        }

        UpdateText();
    }

    public float GetTime()
    {
        return _time;
    }
    private void UpdateText()
    {
        if (countDown)
        {
            if (_time >= targetTime)
                _text.text = "00:00";
            else if (showMs)
                _text.text = string.Format("{0:00}:{1:00}", Mathf.Ceil((targetTime - _time - 1) % 60), Mathf.Floor((targetTime - _time) * 100 % 100));
            else
            {
                // Whole seconds round up: target 90 with 0.3 elapsed gives 90, shown as 01:30.
                float remaining = Mathf.Ceil(targetTime - _time);
                _text.text = string.Format("{0:00}:{1:00}", Mathf.Floor(remaining / 60), remaining % 60);
            }

        }
        else
        {
            if (showMs)
                _text.text = string.Format("{0:00}:{1:00}", Mathf.Floor(_time % 60), Mathf.Floor(_time * 100 % 100));
            else
            {
                // Elapsed 61.2 rounds up to 62, shown as 01:02.
                float elapsed = Mathf.Ceil(_time);
                _text.text = string.Format("{0:00}:{1:00}", Mathf.Floor(elapsed / 60), elapsed % 60);
            }
        }
    }

}
