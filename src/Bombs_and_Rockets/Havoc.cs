/*
 * Havoc is an enemy that moves in straight lines along the screen axes and switches to a new
 * random direction after a random number of seconds. At random moments it sets off a shockwave: it
 * stops moving, shakes the screen, adds an explosion sprite to the level and sprays shrapnel,
 * where the shrapnel count depends on difficulty. Every frame it clamps itself inside the game
 * bounds and reverses its velocity at an edge. It then hands off to the base enemy update, so the
 * level reference passed to the constructor must be set for the shockwave to fire.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class Havoc : Enemy
    {
        /// <summary>
        /// Seconds spent in the current direction. It is compared against duration and reset to
        /// zero when a new direction is picked.
        /// </summary>
        private float timer;
        /// <summary>
        /// Seconds spent frozen in the SHOOTING state. After more than one second the state returns
        /// to CHASING.
        /// </summary>
        private float shockTimer;
        private int minDuration = 2; // in seconds
        private int maxDuration = 4;
        private float duration;
        private bool timerActive;
        private Level levelReference;
        private int direction = -1;
        /// <summary>
        /// Number of shrapnel pieces per shockwave: 8, 16 or 32 by difficulty. It stays 0, so a
        /// blast sprays nothing, if the difficulty matches none of the three.
        /// </summary>
        private int shotCount;
        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public Havoc(Texture2D texture, Rectangle frameRect, Vector2? pivot,
            Vector2? pos, Vector2? vel, Vector2? scale,
            float? rot, float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip,
            float? collisionRadius, int? hitPoints, bool materializeRandom, bool timerActive, Texture2D hitMask, Level levelReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour,
            spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            // Eight hit points is the default when the caller passes none. BaseHitPoints records
            // whichever value was used.
            if (hitPoints != null)
                this.HitPoints = hitPoints;
            else
                this.HitPoints = 8;
            BaseHitPoints = HitPoints;
            if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                shotCount = 8;
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                shotCount = 16;
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                shotCount = 32;
            this.timerActive = timerActive;
            this.levelReference = levelReference;
            hitMaskImage = hitMask;
            this.PointValue = 950;
            Materialize();
        }

        private int RandomDuration()
        {
            // The upper bound is 2 plus 0..3, so 2..5, and Random.Next excludes it; for example an
            // inner 3 gives Next(2, 5) = 2..4. Next(2, 2) returns 2, so results always fall in
            // 2..4 seconds.
            return GameEngine.random.Next(minDuration,
                minDuration + GameEngine.random.Next(maxDuration));
        }

        private Vector2 RandomVector(int minValue, int maxValue)
        {
            // Each component is an integer in [minValue, maxValue), so (-350, 350) gives -350..349
            // per axis.
            return new Vector2(GameEngine.random.Next(minValue, maxValue),
                GameEngine.random.Next(minValue, maxValue));
        }

        private int RandomDirection()
        {
            // Eight outcomes are folded in pairs onto four axis-aligned directions, so each
            // direction has a 2-in-8 chance. Speed is always MaxSpeed with no diagonals.
            int random_direction = GameEngine.random.Next(8);

            switch (random_direction)
            {
                case 0:
                case 7:
                    vel.Y = 0;
                    vel.X = MaxSpeed;
                    break;
                case 1:
                case 6:
                    vel.Y = 0;
                    vel.X = -MaxSpeed;
                    break;
                case 2:
                case 5:
                    vel.Y = MaxSpeed;
                    vel.X = 0;
                    break;
                case 3:
                case 4:
                    vel.Y = -MaxSpeed;
                    vel.X = 0;
                    break;
            }
            duration = RandomDuration();
            return random_direction;
        }

        public override void Update(GameTime gameTime)
        {
            switch (this.currentState)
            {
                case State.CHASING:
                    // With timerActive false, Havoc keeps whatever velocity it has and changes
                    // direction only when it bounces off an edge.
                    if (timerActive)
                    {
                        timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (timer > duration)
                        {
                            //when timer hits duration, choose a new random direction, and
                            //choose a new random duration
                            direction = this.RandomDirection();
                            duration = RandomDuration();
                            timer = 0f;
                        }
                    }
                    break;
                case State.SHOOTING:
                    // Velocity is zeroed on every SHOOTING frame, so Havoc stays still for just
                    // over one second after a blast.
                    shockTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    vel = Vector2.Zero;
                    if (shockTimer > 1)
                    {
                        shockTimer = 0f;
                        this.currentState = State.CHASING;
                    }
                    break;
            }
            //random chance of a shockwave blast that sprays shrapnel
            if (levelReference != null)
            {
                // A 1-in-100 roll each frame, so the rate depends on frame rate. A materializing
                // or idle Havoc never blasts, but one already in SHOOTING can blast again.
                if (GameEngine.random.Next(100) == 1 &&
                    currentState != State.MATERIALIZING &&
                    currentState != State.IDLE)
                {
                    currentState = State.SHOOTING;
                    // Sets the level's screen quake counter to 40 to shake the screen for this
                    // blast.
                    levelReference.screenQuakeTimer = 40;
                    //meteor blast explosion
                    Sprite newExplosion = new Sprite(levelReference.gameEngine.megaShockWaveSheet, new Rectangle(0, 0, 260, 260),
                    new Vector2(130, 130), pos, null, null, null, null, 0, Color.White, new SpriteEffects());
                    Animation explosionAnimation = new Animation(levelReference.gameEngine.megaShockWaveSheet.Width,
                        levelReference.gameEngine.megaShockWaveSheet.Height, 8, 0, 0);
                    // Eight frames at 16 frames per second play once in half a second, and the
                    // sprite is then removed.
                    explosionAnimation.FramesPerSecond = 16;
                    explosionAnimation.AnimationType = Animation.animationType.FORWARD_ONCE;
                    explosionAnimation.KillOnComplete = true;
                    newExplosion.Animations.Add(0, explosionAnimation);
                    newExplosion.CurrentAnimation = 0;
                    levelReference.explosions.Add(newExplosion);
                    GameEngine.soundBank.PlayCue("MegaBomb");
                    levelReference.player.GamepadRumble(0.55f, 0.35f);

                    for (int i = 0; i < shotCount; i++)
                    {
                        // Each piece starts at Havoc's position with an independent random
                        // velocity from RandomVector.
                        levelReference.shrapnel.Add(new Shrapnel(levelReference.gameEngine.blastShot,
                            GameEngine.gameBounds,
                           "WILLIAMS_ULTRA",
                           new Rectangle(0, 0,
                               levelReference.gameEngine.blastShot.Width,
                               levelReference.gameEngine.blastShot.Height),
                           new Vector2(pos.X, pos.Y),
                           RandomVector(-350, 350),
                           new Vector2(1, 1),
                           null, null, 0, 6));
                    }
                }
            }
            // Each axis uses half the bounding box so the whole sprite stays inside the bounds.
            // Position is snapped back to the edge before velocity is negated, which stops it from
            // bouncing again on the next frame.
            if (pos.X - boundingBox.Width / 2 < GameEngine.gameBounds.Left)
            {
                pos.X = GameEngine.gameBounds.Left + boundingBox.Width / 2;
                duration = RandomDuration();
                direction = 0;
                vel = -vel;
            }
            else if (pos.X + boundingBox.Width / 2 > GameEngine.gameBounds.Right)
            {
                pos.X = GameEngine.gameBounds.Right - boundingBox.Width / 2;
                duration = RandomDuration();
                direction = 1;
                vel = -vel;
            }
            if (pos.Y - boundingBox.Height / 2 < GameEngine.gameBounds.Top)
            {
                pos.Y = GameEngine.gameBounds.Top + boundingBox.Height / 2;
                duration = RandomDuration();
                direction = 2;
                vel = -vel;
            }
            else if (pos.Y + boundingBox.Height / 2 > GameEngine.gameBounds.Bottom)
            {
                pos.Y = GameEngine.gameBounds.Bottom - boundingBox.Height / 2;
                duration = RandomDuration();
                direction = 3;
                vel = -vel;
            }
            // Runs after the state logic and the bounds clamp, so the base update sees the final
            // velocity for this frame.
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
