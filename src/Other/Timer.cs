#region File Description
//-----------------------------------------------------------------------------
// Timer that ticks after a set length of game time, once or repeatedly
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace Every_Other_Shooter
{
    /// <summary>
    /// A countdown driven by game time that calls back once, or again every tickLength when it
    /// repeats; it does nothing until Reset arms it.
    /// </summary>
    public sealed class Timer
    {
        private float tickLength;
        private float timeLeft;
        private bool repeats;
        private Action<Timer> tick;
        private bool isActive;

        public bool IsActive
        {
            get { return isActive; }
        }

        internal void Reset(float tickLength, bool repeats, Action<Timer> tick)
        {
            this.tickLength = tickLength;
            this.timeLeft = tickLength;
            this.repeats = repeats;
            this.tick = tick;
            isActive = true;
        }

        internal void Update(GameTime gameTime)
        {
            if (!isActive)
                return;

            timeLeft -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A repeating timer adds tickLength to what is left, so the overshoot carries over: a
            // length of 1 with -0.2 left becomes 0.8. Only one tick fires per Update, even if a
            // long frame covers several lengths.
            if (timeLeft <= 0)
            {
                if (repeats)
                    timeLeft += tickLength;
                else
                    isActive = false;

                // The state is settled before the callback, so a callback that calls Reset to
                // re-arm a one-shot timer keeps the new setting.
                tick(this);
            }
        }
    }
}
