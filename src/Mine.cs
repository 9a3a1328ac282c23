/*
 * A timed mine enemy. When its timer is switched on, it counts down its Duration, enters a
 * blinking DEMATERIALIZING state for the last four seconds and then explodes. Explode flags the
 * mine for deletion and pushes effects into the owning Level: an animated explosion sprite,
 * shrapnel, a sound cue, screen shake and gamepad rumble. The Level passed to the constructor must
 * reach a gameEngine and a player, since Explode uses both through it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class Mine : Enemy
    {
        /// <summary>
        /// Seconds counted toward Duration; advanced only while timerActive is true.
        /// </summary>
        private float timer;
        /// <summary>
        /// Milliseconds since the last blink toggle, compared against blinkRate.
        /// </summary>
        private float blinkTimer;
        private bool blink;
        private Level levelReference;
        private bool timerActive;
        private float duration;
        /// <summary>
        /// Seconds until detonation; the warning and fast-blink thresholds are measured back from
        /// this value.
        /// </summary>
        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        /// <summary>
        /// Blink half-period in milliseconds: 100 normally, cut to 50 in the last two seconds.
        /// </summary>
        private float blinkRate = 100f;

        /// <summary>
        /// Worked example with Duration 10: past 6 s the state becomes DEMATERIALIZING, past 8 s
        /// blinking doubles in speed, and past 10 s Explode runs. A mine built with timerActive
        /// false never advances its fuse or blink here.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (this.timerActive)
            {
                this.timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (this.timer > this.duration - 4)
                {
                    this.currentState = State.DEMATERIALIZING;
                }
                if (this.timer > this.duration - 2)
                {
                    this.blinkRate = 50;
                }
                if (this.timer > this.duration)
                {
                    this.Explode();
                }
                // Blink timing adds whole milliseconds from ElapsedGameTime, while the fuse uses
                // fractional seconds.
                this.blinkTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (this.blinkTimer > this.blinkRate)
                {
                    this.blinkTimer = 0;
                    this.blink = !this.blink;
                };
            }
            base.Update(gameTime); 
        }
        public void Explode()
        {
            this.markedForDeletion = true;
            // Single 64x64 frame with its pivot at (32, 32), so the explosion is centred on the
            // mine's position.
            Sprite explosion = new Sprite(this.levelReference.gameEngine.explosionSheet,
                new Rectangle(0, 0, 64, 64), new Vector2(32, 32), new Vector2(this.pos.X, this.pos.Y), 
                null, null, null, null, 0f, Color.White, SpriteEffects.None, null);
            // 46 frames at 92 frames per second take half a second per pass.
            Animation explosionAnimation = new Animation(
            this.levelReference.gameEngine.explosionSheet.Width,
            this.levelReference.gameEngine.explosionSheet.Height,
            46, 0, 0);
            explosionAnimation.FramesPerSecond = 92;
            explosionAnimation.AnimationType = Animation.animationType.PING_PONG_ONCE;
            explosionAnimation.KillOnComplete = true;
            explosion.Animations.Add(0, explosionAnimation);
            explosion.CurrentAnimation = 0;
            this.levelReference.explosions.Add(explosion);
            this.levelReference.ShrapnelBath(this.levelReference.gameEngine.enemyShot, new Vector2(this.pos.X, this.pos.Y), 16, "RED_PULSE");
            GameEngine.soundBank.PlayCue("MineExplosion");
            // The quake timer is assigned 20 rather than added to, so overlapping explosions do
            // not stack their shake time.
            this.levelReference.screenQuakeTimer = 20;
            this.levelReference.player.GamepadRumble(0.55f, 0.35f);
        }
        
        /// <summary>
        /// Defaults hit points to 4 when none are given and copies the result into BaseHitPoints.
        /// It passes false as the base's last argument. Materialize is called last, after the
        /// level, hit mask and timer flag are stored.
        /// </summary>
        public Mine(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos,
                Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth,
                Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, Level level, bool timerActive,
                Texture2D hitMask)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            if (hitPoints != null)
            {
                this.HitPoints = hitPoints;
            }
            else
            {
                this.HitPoints = 4;
            }
            this.BaseHitPoints = this.HitPoints;
            this.hitMaskImage = hitMask;
            this.levelReference = level;
            this.timerActive = timerActive;
            this.PointValue = 100;
            this.defaultState = State.IDLE;
            this.Type = "Mine";
            this.Materialize();
        }
        /// <summary>
        /// Blink gates drawing only in DEMATERIALIZING, where the mine is skipped whenever blink is
        /// true and so flashes. In every other state it is always drawn.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (this.currentState == State.DEMATERIALIZING)
            {
                if (!this.blink)
                {
                    base.Draw(spriteBatch);
                }
            }
            else
            {
                base.Draw(spriteBatch);
            }
        }
    }
}
