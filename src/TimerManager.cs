using System.Collections.Generic;

namespace BeldeVia
{
    /// <summary>
    /// Calls actions after a delay, on scaled time. Timers can be added and removed from inside
    /// a timer's own action.
    /// </summary>
    public class TimerManager : Singleton<TimerManager>
    {
        List<Timer> mTimers = new List<Timer>();

        public Timer AddTimer(float delay, bool loop, int count, Timer.TimerAction action, params object[] args)
        {
            Timer timer = new Timer(delay, loop, count, action, args);
            mTimers.Add(timer);
            return timer;
        }

        public void RemoveAll()
        {
            for (int i = 0; i < mTimers.Count; ++i)
            {
                mTimers[i].Removed = true;
            }
            mTimers.Clear();
        }

        public void Update(float dt)
        {
            // Timers added during this pass start on the next one.
            Timer[] timers = mTimers.ToArray();
            for (int i = 0; i < timers.Length; ++i)
            {
                timers[i].Update(dt);
            }
            mTimers.RemoveAll(t => t.Removed);
        }
    }
}
