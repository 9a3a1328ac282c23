#region File Description
//-----------------------------------------------------------------------------
// Timer collection class to run several timers
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace Every_Other_Shooter
{
    /// <summary>
    /// Runs a set of callback timers taken from a Pool built with size 10 and an IsActive
    /// predicate.
    /// </summary>
    public sealed class TimerCollection
    {
        private readonly Pool<Timer> timers = new Pool<Timer>(10, t => t.IsActive);

        public Timer Create(float tickLength, bool repeats, Action<Timer> tick)
        {
            // Rejects zero or negative lengths and a missing callback before touching the pool.
            if (tickLength <= 0)
            {
                throw new ArgumentException("tickLength must be greater than zero.");
            }

            if (tick == null)
            {
                throw new ArgumentNullException("tick");
            }

            // Create and Update share one lock. .NET locks are re-entrant, so a tick callback may
            // create timers on the same thread.
            lock (timers)
            {

                Timer timer = timers.New();
                timer.Reset(tickLength, repeats, tick);
                
                return timer;
            }
        }

        public void Update(GameTime gameTime)
        {
            lock (timers)
            {

                // Only the first ValidCount entries are updated; CleanUp runs once after all of
                // them.
                for (int i = 0; i < timers.ValidCount; i++)
                {
                    timers[i].Update(gameTime);
                }

                timers.CleanUp();
            }
        }
    }
}
