/*
 * An enemy on a timed fuse. Each Update adds elapsed seconds to a timer and, once the timer passes
 * Duration, calls Explode, which queues a shockwave sprite on the level, plays a sound, sprays
 * shrapnel, shakes the screen and rumbles the pad. Until then it bounces off the edges of the game
 * bounds, and then the base Enemy update runs. Draw stores the current position in a six-slot ring
 * buffer, so the trail advances once per draw call rather than once per update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class Mortar : Enemy
    {
        // Track the positions for the trailing effect
        private Vector2[] previousPos = new Vector2[6];
        /// <summary>
        /// Slot of previousPos that the next Draw overwrites; it wraps from 5 back to 0, so slot
        /// order is not age order.
        /// </summary>
        private int posCounter;
        /// <summary>
        /// Seconds since construction, checked against duration on every Update.
        /// </summary>
        private float timer;
        private Level levelReference;
        /// <summary>
        /// Fuse length in seconds; it starts at 0, so Duration must be set before the first Update
        /// with nonzero elapsed time, or the mortar explodes at once.
        /// </summary>
        private float duration;
        public float Duration
        {
            get
            {
                return duration;
            }
            set
            {
                duration = value;
            }
        }

        public Mortar(Texture2D texture, Rectangle frameRect,
            Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale,
            float? rot, float? rotVel, float? depth, Color? colour,
            SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, Level levelReference)
            : base(texture, frameRect, pivot, pos, vel, scale,
                    rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, false, true)
        {
            // A null hit point count falls back to 1.
            if (hitPoints != null)
                this.HitPoints = hitPoints;
            else
                this.HitPoints = 1;
            MaxSpeed = 8f;
            this.levelReference = levelReference;
            Immune = false;
            this.currentState = State.CHASING;
            this.Type = "Mortar";
            // the trail starts where the mortar does
            for (int i = 0; i < previousPos.Length; i++)
                previousPos[i] = this.pos;
        }

        private void Explode()
        {
            markedForDeletion = true;
            // The frame is 120 by 120 with its pivot at 60,60, so the shockwave is centred on the
            // mortar.
            Sprite newExplosion = new Sprite(levelReference.gameEngine.shockWaveSheet, new Rectangle(0, 0, 120, 120),
                    new Vector2(60, 60), pos, null, null, null, null, 0, Color.White, new SpriteEffects());
            Animation explosionAnimation = new Animation(levelReference.gameEngine.shockWaveSheet.Width,
                    levelReference.gameEngine.shockWaveSheet.Height, 7, 0, 0);
            explosionAnimation.FramesPerSecond = 15;
            explosionAnimation.AnimationType = Animation.animationType.FORWARD_ONCE;
            explosionAnimation.KillOnComplete = true;
            newExplosion.Animations.Add(0, explosionAnimation);
            newExplosion.CurrentAnimation = 0;
            levelReference.explosions.Add(newExplosion);
            GameEngine.soundBank.PlayCue("MineExplosion");
            levelReference.ShrapnelBath(levelReference.gameEngine.enemyShot,
                new Vector2(pos.X, pos.Y), 8, "RED_PULSE");
            levelReference.screenQuakeTimer = 20;
            levelReference.player.GamepadRumble(0.55f, 0.35f);
        }

        public override void Update(GameTime gameTime)
        {
            timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The test is strictly greater, so a timer exactly equal to duration does not detonate
            // yet.
            if (timer > duration)
            {
                Explode();
            }
            //Collision with the edge of the screen bounces the enemy
            if (pos.X - boundingBox.Width / 2 <= GameEngine.gameBounds.Left)
            {
                // The mortar is clamped back inside before its velocity flips, so it is not still
                // past the edge on the next update, where it would flip straight back out; for
                // example, with Left at 0 and a box 20 wide, pos.X resets to 10.
                pos.X = GameEngine.gameBounds.Left + boundingBox.Width / 2;
                vel.X = -vel.X;
                GameEngine.soundBank.PlayCue("WallBounce");
            }
            else if (pos.X + boundingBox.Width / 2 >= GameEngine.gameBounds.Right)
            {
                pos.X = GameEngine.gameBounds.Right - boundingBox.Width / 2;
                vel.X = -vel.X;
                GameEngine.soundBank.PlayCue("WallBounce");
            }
            // The vertical checks are separate from the horizontal ones, so a corner hit reverses
            // both axes in one update.
            if (pos.Y - boundingBox.Height / 2 <= GameEngine.gameBounds.Top)
            {
                pos.Y = GameEngine.gameBounds.Top + boundingBox.Height / 2;
                vel.Y = -vel.Y;
                GameEngine.soundBank.PlayCue("WallBounce");
            }
            else if (pos.Y + boundingBox.Height / 2 >= GameEngine.gameBounds.Bottom)
            {
                pos.Y = GameEngine.gameBounds.Bottom - boundingBox.Height / 2;
                vel.Y = -vel.Y;
                GameEngine.soundBank.PlayCue("WallBounce");
            }
            // The bounce runs first, so the base update works from the corrected position and
            // velocity.
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            
            previousPos[posCounter] = pos;
            
            posCounter++;
            if (posCounter > 5)
                posCounter = 0;

            // The six trail copies are drawn at layer depth 1 in a single colour, while the live
            // sprite is drawn at depth 0 with its position truncated to whole pixels.
            spriteBatch.Draw(texture, previousPos[0], null, ColorCycler.WilliamsStandard[0],
                rot, pivot, scale, spriteFlip, 1f);
            spriteBatch.Draw(texture, previousPos[1], null, ColorCycler.WilliamsStandard[0],
                rot, pivot, scale, spriteFlip, 1f);
            spriteBatch.Draw(texture, previousPos[2], null, ColorCycler.WilliamsStandard[0],
                rot, pivot, scale, spriteFlip, 1f);
            spriteBatch.Draw(texture, previousPos[3], null, ColorCycler.WilliamsStandard[0],
                rot, pivot, scale, spriteFlip, 1f);
            spriteBatch.Draw(texture, previousPos[4], null, ColorCycler.WilliamsStandard[0],
                rot, pivot, scale, spriteFlip, 1f);
            spriteBatch.Draw(texture, previousPos[5], null, ColorCycler.WilliamsStandard[0],
                rot, pivot, scale, spriteFlip, 1f);
            spriteBatch.Draw(texture, new Vector2((int)pos.X, (int)pos.Y), null,
                ColorCycler.WilliamsUltra, rot, pivot, scale, spriteFlip, 0f);
        }
    }
}
