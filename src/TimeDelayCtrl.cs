/*
 * Runs delayed callbacks driven by Unity's Update. AddDelay fills the first free slot, one whose
 * action is null, or adds a new one. Each slot counts frame time until its delay is reached, calls
 * its action once, and then frees itself for reuse. Stop and pause work only on a slot object the
 * caller already holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimeDelayCtrl : SingletonMonoBehavior<TimeDelayCtrl>
{
    List<TimeDelayProxy> delayList = new List<TimeDelayProxy> { };
    private void Update()
    {
        for (int index = 0; index < delayList.Count; index++)
        {
            delayList[index].m_Update();
        }
    }

    public void AddDelay(float time, Action action)
    {
        // No handle is returned, so a delay added here cannot be passed to StopDelay or
        // PauseDelay.
        GetDelay()?.SetData(time, action);
    }

    public void StopDelay(TimeDelayProxy delay)
    {
        if (delayList.Contains(delay))
        {
            delay.Reset();
        }
    }

    public void PauseDelay(TimeDelayProxy delay, bool pause = true)
    {
        if (delayList.Contains(delay))
        {
            delay.Pause(pause);
        }
    }

    private TimeDelayProxy GetDelay()
    {
        // Free slots are reused, so the list only grows when every slot is busy.
        for (int index = 0; index < delayList.Count; index++)
        {
            if (delayList[index].action == null)
            {
                return delayList[index];
            }
        }

        TimeDelayProxy _delay = new TimeDelayProxy();
        delayList.Add(_delay);
        return _delay;
    }
}

public class TimeDelayProxy
{
    float curTime = 0;
    float maxTime = 0;
    public Action action;
    public bool pause = false;

    public void SetData(float _time, Action _action)
    {
        maxTime = _time;
        action = _action;
        curTime = 0;
        pause = false;
    }

    public void Reset()
    {
        // Clearing the action frees the slot and stops its callback from firing.
        action = null;
        curTime = 0;
        pause = false;
    }

    public void Pause(bool _pause)
    {
        pause = _pause;
    }

    public void m_Update()
    {
        if (action != null && !pause)
        {
            curTime += Time.deltaTime;
            if (curTime >= maxTime)
            {
                curTime = 0;
                action?.Invoke();
                // The action is cleared after it runs, so each SetData fires at most once.
                action = null;
            }
        }
    }
}
