/*
 * Unit tests for enemies that run without a game loop: Update is called by hand on a Phobos built
 * with null arguments, one fixed frame at a time. The first test times the materializing phase and
 * the immunity that lasts through it. The second checks that EnemyList.Update removes enemies
 * marked for deletion.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Every_Other_Shooter;
using Xunit;

namespace EveryOtherShooter.Tests
{
    public class EnemyTests
    {
        /// <summary>
        /// Each Update call advances 0.05 s, so five calls cover 0.25 s and ten cover 0.5 s.
        /// </summary>
        static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.05));

        static Phobos NewPhobos()
        {
            return new Phobos(null, new Rectangle(0, 0, 40, 42), new Vector2(20, 21), new Vector2(300, 300),
                null, null, null, null, 1, Color.White, SpriteEffects.None, null, 1, true);
        }

        [Fact]
        public void MaterializeEndsInTheDefaultStateAndClearsImmunity()
        {
            Phobos phobos = NewPhobos();
            Assert.Equal(Enemy.State.MATERIALIZING, phobos.currentState);
            Assert.True(phobos.Immune);

            // After 0.25 s the enemy is still materializing, and by 0.5 s it has switched to
            // CHASING.
            for (int i = 0; i < 5; i++)
                phobos.Update(frame);
            Assert.Equal(Enemy.State.MATERIALIZING, phobos.currentState);

            for (int i = 0; i < 5; i++)
                phobos.Update(frame);
            Assert.Equal(Enemy.State.CHASING, phobos.currentState);
            Assert.False(phobos.Immune);
        }

        [Fact]
        public void EnemyListDropsWhatIsMarkedForDeletion()
        {
            EnemyList enemies = new EnemyList();
            Phobos kept = NewPhobos();
            Phobos dropped = NewPhobos();
            enemies.Add(kept);
            enemies.Add(dropped);

            dropped.markedForDeletion = true;
            enemies.Update(frame);

            // Only the unmarked enemy is left in the list.
            Assert.Equal(new Enemy[] { kept }, enemies);
        }
    }
}
