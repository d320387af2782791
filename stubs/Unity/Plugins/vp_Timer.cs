// Small replacement for the vp_Timer plugin, written from the game's calls: vp_Timer.In(delay,
// callback, handle) runs the callback once after delay seconds of game time, in the frame loop
// (Engine.OnFrame); Handle.Cancel drops a timer that has not run yet.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class vp_Timer
{
    public class Handle
    {
        internal float at;
        internal Action callback;
        public void Cancel() => timers.Remove(this);
    }

    static readonly List<Handle> timers = new List<Handle>();

    static vp_Timer()
    {
        Engine.OnFrame += dt =>
        {
            foreach (var h in timers.ToArray())
            {
                if (h.at > Time.time || !timers.Remove(h)) continue;
                try { h.callback?.Invoke(); } catch (Exception ex) { Debug.LogError(ex.ToString()); }
            }
        };
        Engine.OnReset += timers.Clear;
    }

    public static void In(float delay, Action callback, Handle timerHandle = null)
    {
        var h = timerHandle ?? new Handle();
        timers.Remove(h);
        h.at = Time.time + delay;
        h.callback = callback;
        timers.Add(h);
    }
}
