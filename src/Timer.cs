namespace BeldeVia
{
    /// <summary>
    /// One pending call of TimerManager: fires after Delay seconds, Count times or for ever.
    /// </summary>
    public class Timer
    {
        public delegate void TimerAction(params object[] args);

        float mDelay;
        float mElapsed;
        bool mLoop;
        int mCount;
        TimerAction mAction;
        object[] mArgs;
        bool mRemoved;

        public Timer(float delay, bool loop, int count, TimerAction action, object[] args)
        {
            mDelay = delay;
            mLoop = loop;
            mCount = count;
            mAction = action;
            mArgs = args;
        }

        /// <summary>
        /// True once the timer has fired its last time or was removed.
        /// </summary>
        public bool Removed
        {
            get { return mRemoved; }
            set { mRemoved = value; }
        }

        /// <summary>
        /// Advances by dt seconds and fires when due. A looping timer repeats for ever when
        /// count is 0, else count times in all.
        /// </summary>
        public void Update(float dt)
        {
            if (mRemoved)
            {
                return;
            }
            mElapsed += dt;
            while (!mRemoved && mElapsed >= mDelay)
            {
                mElapsed -= mDelay;
                bool last = !mLoop || (mCount > 0 && --mCount == 0);
                if (last)
                {
                    mRemoved = true;
                }
                if (mAction != null)
                {
                    mAction(mArgs);
                }
                // A zero delay loop fires once per frame.
                if (mDelay <= 0f)
                {
                    break;
                }
            }
        }
    }
}
