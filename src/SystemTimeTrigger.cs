/*
 * Fires callbacks at fixed times of day. Events are keyed by seconds since midnight, and
 * DailyTicks tracks milliseconds into the current day. Update advances DailyTicks by each frame's
 * deltaTime, wraps it at a full day while clearing every event's hasCalled flag, and then fires
 * each uncalled event whose second has been reached, checking once per new whole second.
 * SetTicksByUniversalTime, fed from the heartbeat reply, resyncs DailyTicks and resets the events
 * when the day changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BeldeVia
{
    public class SystemTimeTrigger : Singleton<SystemTimeTrigger>
    {
        /// <summary>
        /// Callbacks added for the same second are combined into one delegate, and hasCalled stops
        /// repeats until the next daily reset.
        /// </summary>
        public class Event
        {
            public uint second;
            public bool hasCalled;
            public Action callback;

            public Event(uint second, Action callback) {
                this.second = second;
                this.callback += callback;
            }
        }

        private const long wholeDayMillisecond = 86400000;

        private DateTime _today;
        private long DailyTicks { get; set; }
        private long _lastSecond;
        private Dictionary<uint, Event> _dailyEventMap = new Dictionary<uint, Event>();

        public SystemTimeTrigger() {
            var today = DateTime.Now;
            _today = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
            // Ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds since local
            // midnight. Example: 01:30:00 gives 5,400,000.
            DailyTicks = (today.ToUniversalTime().Ticks - _today.ToUniversalTime().Ticks) / 10000;
            if (DailyTicks >= wholeDayMillisecond)
            {
                DailyTicks -= wholeDayMillisecond;
                ResetDailyEvent();
            }
        }
        public void Init() {
            // Sample events that only log; the map is keyed by second, so the order they are added
            // in does not matter.
            AddDailyEvent(11, 7, 0, () => { UnityEngine.Debug.Log("11.7.0"); });
            AddDailyEvent(11, 7, 32, () => { UnityEngine.Debug.Log("11.7.32"); });
            AddDailyEvent(11, 7, 23, () => { UnityEngine.Debug.Log("11.7.23"); });
        }

        public void Release() {
            // Only the events are cleared; DailyTicks keeps counting.
            _dailyEventMap.Clear();
        }
        public void SetTicksByUniversalTime(long ticks) {
            var origin = new DateTime(1970, 1, 1);//no time zone
            var now = origin.AddMilliseconds(ticks);
            // The day is taken from the incoming value read as milliseconds after the origin
            // above.
            var tDay = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
            DailyTicks = ticks - (tDay.ToUniversalTime().Ticks - 621355968000000000) / 10000;
            // _today follows the server day, so the reset fires once when the server day changes.
            if (_today != tDay) {
                _today = tDay;
                ResetDailyEvent();
            }
        }

        public void AddDailyEvent(uint hour, uint minute, uint second, Action callback){
            // Example: 11:07:32 gives 11*3600 + 7*60 + 32 = 40052.
            uint sec = hour * 3600 + minute * 60 + second;
            if (_dailyEventMap.ContainsKey(sec))
            {
                // Adding to an existing second combines the callbacks and keeps that event's
                // hasCalled flag.
                _dailyEventMap[sec].callback += callback;
            }
            else {

                _dailyEventMap[sec] = new Event(sec, callback);
            }
            // An event whose second has already passed today is marked as called, so it waits for
            // the next reset instead of firing at once. The comparison is strict, so an event at
            // the current second still fires.
            if (sec < DailyTicks / 1000) { 
                _dailyEventMap[sec].hasCalled = true;
            }
        }

        public void Update(float deltaTime) {
            // deltaTime is turned into whole milliseconds, so the fraction of each frame is
            // dropped.
            DailyTicks += (long)(deltaTime * 1000);
            // Example: 86,399,900 + 200 = 86,400,100 wraps to 100, the flags are cleared, and
            // events from second 0 become due again.
            if (DailyTicks >= wholeDayMillisecond)
            {
                DailyTicks -= wholeDayMillisecond;
                ResetDailyEvent();
            }
            UpdateDailyEvent();
        }

        private void ResetDailyEvent() {
            Debug.Log("reset event!");
            foreach (var item in _dailyEventMap) {
                item.Value.hasCalled = false;
            }
        }

        private void UpdateDailyEvent() {

            long tmp= DailyTicks / 1000;
            // Events are scanned only when the whole second changes. Since _lastSecond starts at
            // 0, nothing is scanned until DailyTicks reaches second 1.
            if (_lastSecond != tmp)
            {
                _lastSecond = tmp;
                foreach (var item in _dailyEventMap) {

                    if (!item.Value.hasCalled)
                    {
                        // Uses <= rather than ==, so an event passed over by a long frame still
                        // fires later the same day.
                        if (item.Key <= tmp)
                        {
                            if (item.Value.callback != null)
                            {
                                item.Value.callback();
                                UnityEngine.Debug.Log("server system time trigger!" + DateTime.Now);
                            }
                            // Marked as called even when it has no callback, so an empty event is
                            // not checked again.
                            item.Value.hasCalled = true;
                        }
                    }
                }
            }
        }
    }
}
