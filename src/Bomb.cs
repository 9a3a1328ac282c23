/*
 * Enemy bomb that stays hidden and inert until other code sets Visible and Dropped, then falls
 * faster and faster and explodes near the bottom of the play area. Once dropped, Update starts a
 * falling sound cue one time, adds a fixed acceleration to the downward velocity, and calls
 * Explode when the lower edge nears the bottom bound. Explode stops the cue and marks the bomb for
 * deletion. It then adds a shockwave sprite, shrapnel, sound, screen shake and rumble to the level
 * it was given.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class Bomb : Enemy
    {
        /// <summary>
        /// Added to vel.Y on every dropped update: after 20 updates the fall speed has grown by 3.
        /// </summary>
        float accel = .15f;
        Level levelReference;

        public bool Dropped = false;
        public bool Visible = false;

        Cue fallingSound;
        /// <summary>
        /// Keeps the cue from being fetched and started again on later updates.
        /// </summary>
        bool playedFallingSound;

        public Bomb(
            Texture2D texture,
            Rectangle frameRect,
            Vector2? pivot,
            Vector2? pos,
            Vector2? vel,
            Vector2? scale,
            float? rot,
            float? rotVel,
            float? depth,
            Color? colour,
            SpriteEffects? spriteFlip,
            float? collisionRadius,
            int? hitPoints,
            Level levelReference,
            Texture2D hitMask
            )
            : base(texture,
                frameRect,
                pivot,
                pos,
                vel,
                scale,
                rot,
                rotVel,
                depth,
                colour,
                spriteFlip,
                collisionRadius,
                hitPoints,
                false,
                true)
        {
            if (hitPoints.HasValue)
            {
                this.HitPoints = hitPoints;
            }
            else
            {
                // A null hitPoints falls back to 4.
                this.HitPoints = 4;
            }

            hitMaskImage = hitMask;

            this.levelReference = levelReference;
            Immune = false;

            defaultState = State.CHASING;
            currentState = State.CHASING;

            Type = "Bomb";
        }

        public override void Dispose()
        {
            // Explode disposes the cue without clearing the field, so the IsDisposed check keeps
            // this from disposing it a second time.
            if (fallingSound != null && !fallingSound.IsDisposed)
            {
                fallingSound.Stop(AudioStopOptions.Immediate);
                fallingSound.Dispose();
            }
        }

        public override void ShutUp()
        {
            if (fallingSound != null)
            {
                // The pause lasts only until the next Update, which resumes any paused cue.
                fallingSound.Pause();
            }

        }

        public void Explode()
        {
            if (fallingSound != null)
            {
                fallingSound.Stop(AudioStopOptions.Immediate);
                fallingSound.Dispose();
            }

            markedForDeletion = true;

            //create the sprite
            Sprite shockWave = new Sprite(levelReference.gameEngine.shockWaveSheet, new Rectangle(0, 0, 120, 120), new Vector2(60, 60), pos, null, null, null, null, 0f, Color.White);
            // The shockwave sheet is cut into 7 frames, played once at 15 frames per second.
            Animation shockWaveAnim = new Animation(levelReference.gameEngine.shockWaveSheet.Width, levelReference.gameEngine.shockWaveSheet.Height, 7, 0, 0);
            shockWaveAnim.FramesPerSecond = 15;
            shockWaveAnim.AnimationType = Animation.animationType.FORWARD_ONCE;
            shockWaveAnim.KillOnComplete = true;
            shockWave.Animations.Add(0, shockWaveAnim);
            shockWave.CurrentAnimation = 0;
            levelReference.explosions.Add(shockWave);

            //create shrapnel
            levelReference.ShrapnelBath(levelReference.gameEngine.megaShrapnel, pos, 16, "RGB");

            GameEngine.soundBank.PlayCue("MineExplosion");

            levelReference.screenQuakeTimer = 20;
            levelReference.player.GamepadRumble(.55f, .35f);
        }

        public override void Update(GameTime gameTime)
        {
            if (fallingSound != null && fallingSound.IsPaused)
            {
                fallingSound.Resume();
            } 

            if (Dropped)
            {
                if (!playedFallingSound)
                {
                    fallingSound = GameEngine.soundBank.GetCue("BombDrop");
                    fallingSound.Play();
                    playedFallingSound = true;
                }

                vel.Y += accel;

                // Half the height uses integer division: a 30-pixel box triggers when pos.Y + 15
                // passes 10 pixels above the bottom bound.
                if (pos.Y + boundingBox.Height / 2 > GameEngine.gameBounds.Bottom - 10)
                {
                    Explode();
                }
            }

            // A hidden bomb skips the base enemy update, though the dropped handling above still
            // runs.
            if (Visible)
                base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (Visible)
                base.Draw(spriteBatch);
        }
    }
}
