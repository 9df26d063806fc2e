/*
 * Counts down a duration on a coroutine hosted by Singleton.Instance, measuring elapsed time
 * against Singleton.TimeMachine.timeSinceStartup and raising OnTimeElapsed when it is reached.
 * Start replaces any running countdown; Terminate stops it and zeroes the counters without raising
 * the event.
 */
using System.Collections;
using UnityEngine;

public class Timer {
    public delegate void OnTimeElapsedHandler();

    public event OnTimeElapsedHandler OnTimeElapsed = delegate {};

    public float TimeToCount { get; private set; }
    public float TimeFromStart { get; private set; }

    public bool IsTimerRunning { get; private set; }

    float _startTimeStamp;
    Coroutine _timerCoroutine;

    public Timer () {
        IsTimerRunning = false;
        ResetTimeCounters();
    }

    void ResetTimeCounters () {
        _startTimeStamp = 0f;

        TimeToCount = 0f;
        TimeFromStart = 0f;
    }

    IEnumerator UpdateTimerCoroutine() {
        IsTimerRunning = true;

        // Checked once per frame after rendering, so the event may fire up to a frame late; a zero
        // or negative duration skips the loop and fires the event during the Start call itself.
        while (TimeFromStart < TimeToCount) {
            TimeFromStart = Singleton.TimeMachine.timeSinceStartup - _startTimeStamp;
            yield return new WaitForEndOfFrame();
        }

        IsTimerRunning = false;

        OnTimeElapsed();
    }

    public void Start (float timeToCount) {
        StopTimerCoroutine();

        TimeToCount = timeToCount;
        TimeFromStart = 0f;

        _startTimeStamp = Singleton.TimeMachine.timeSinceStartup;

        _timerCoroutine = Singleton.Instance.StartCoroutine(UpdateTimerCoroutine());
    }

    void StopTimerCoroutine () {
        // After a countdown finishes the flag is already false, so nothing is stopped.
        if (IsTimerRunning) {
            if (_timerCoroutine != null) {
                Singleton.Instance.StopCoroutine(_timerCoroutine);
                _timerCoroutine = null;
            }
            IsTimerRunning = false;
        }
    }

    public void Terminate () {
        ResetTimeCounters();
        StopTimerCoroutine();
    }

    public float GetTimeToEnd()
    {
        // Uses the start stamp rather than TimeFromStart and clamps at zero; after Terminate both
        // stamp and duration are 0, so it returns 0.
        float result = TimeToCount - (Singleton.TimeMachine.timeSinceStartup - _startTimeStamp);
        if (result < 0)
        {
            result = 0; 
        }
        return result;
    }
}
