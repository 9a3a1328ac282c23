/*
 * Drives TimerCollection with hand-made frame times to check one-shot firing, repeating firing,
 * reuse of spent timers and the argument checks in Create.
 */
using System;
using Microsoft.Xna.Framework;
using Every_Other_Shooter;
using Xunit;

namespace EveryOtherShooter.Tests
{
    public class TimerCollectionTests
    {
        static GameTime Frame(float seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void OneShotTicksOnceAfterItsLength()
        {
            TimerCollection timers = new TimerCollection();
            int ticks = 0;
            timers.Create(1f, false, t => ticks++);

            // A 1 s one-shot has not fired after 0.6 s. It fires once the total reaches 1.2 s and
            // stays silent afterward, however much time passes.
            timers.Update(Frame(0.6f));
            Assert.Equal(0, ticks);
            timers.Update(Frame(0.6f));
            Assert.Equal(1, ticks);
            timers.Update(Frame(5f));
            Assert.Equal(1, ticks);
        }

        [Fact]
        public void RepeatingTicksEveryLengthAndStaysActive()
        {
            TimerCollection timers = new TimerCollection();
            int ticks = 0;
            Timer timer = timers.Create(0.5f, true, t => ticks++);

            // Six 0.25 s frames add up to 1.5 s, which holds three 0.5 s periods.
            for (int i = 0; i < 6; i++)
                timers.Update(Frame(0.25f));

            Assert.Equal(3, ticks);
            Assert.True(timer.IsActive);
        }

        [Fact]
        public void SpentTimerIsReused()
        {
            TimerCollection timers = new TimerCollection();
            Timer first = timers.Create(0.1f, false, t => { });
            // 0.2 s exceeds the 0.1 s length, so the one-shot fires and goes inactive.
            timers.Update(Frame(0.2f));
            Assert.False(first.IsActive);

            int ticks = 0;
            // Create returns the spent timer itself rather than a new one, yet the new callback is
            // the one that fires.
            Timer second = timers.Create(0.1f, false, t => ticks++);
            Assert.Same(first, second);
            timers.Update(Frame(0.2f));
            Assert.Equal(1, ticks);
        }

        [Fact]
        public void CreateRejectsBadArguments()
        {
            TimerCollection timers = new TimerCollection();
            Assert.Throws<ArgumentException>(() => timers.Create(0f, false, t => { }));
            Assert.Throws<ArgumentNullException>(() => timers.Create(1f, false, null));
        }
    }
}
