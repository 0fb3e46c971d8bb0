using System;

namespace MisaTix.Library.Client
{
    /// <summary>
    /// Time left on a cooldown or an auction, counted down from the last Set.
    /// </summary>
    public class Countdown
    {
        private long _endMS;

        public void Set(int ms)
        {
            _endMS = Environment.TickCount64 + ms;
        }

        public int RemainingMS
        {
            get { return (int)Math.Max(0, _endMS - Environment.TickCount64); }
        }

        public bool IsFinished
        {
            get { return RemainingMS == 0; }
        }

        public float RemainingSeconds
        {
            get { return RemainingMS / 1000f; }
        }

        /// <summary>
        /// Whole seconds, rounded up, so "1" shows until the cooldown is over.
        /// </summary>
        public string RemainingSecondsString
        {
            get { return ((RemainingMS + 999) / 1000).ToString(); }
        }
    }
}
