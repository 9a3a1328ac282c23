/*
 * Runs a tough enemy that stays inert and undrawn until Enabled is set. Once enabled, it wanders
 * in straight horizontal or vertical runs of random length and bounces off the game bounds. In
 * EXPLODING it freezes, shakes for eight seconds with random blasts, then plays animation 1 and
 * marks itself for deletion. The shake is an offset added to pos in Update and removed in Draw, so
 * the two must run in pairs for pos to keep its true value.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class Toby : Enemy
    {
        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        private float timer;
        private bool timerActive;
        private Level levelReference;
        /// <summary>
        /// Seconds spent in EXPLODING. Past 8, the death sequence begins.
        /// </summary>
        private float explodeCounter;
        /// <summary>
        /// Shake offset currently added to pos, each component from -7 to 7. It is zero once Draw
        /// has removed it.
        /// </summary>
        private int randX;
        private int randY;
        private int minDuration = 1;
        private int maxDuration = 3;
        /// <summary>
        /// Last direction code, set from RandomDirection (0 to 7) or by the wall checks (0 to 3).
        /// </summary>
        private int direction = -1;
        /// <summary>
        /// Seconds the current run lasts. It starts at 0, so the first timed wandering update picks
        /// a direction at once.
        /// </summary>
        private float duration;
        private bool enabled;

        public Toby(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos,
                    Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth,
                    Color? colour, SpriteEffects? spriteFlip, float? collisionRadius,
                    int? hitPoints, bool materializeRandom, bool timerActive, 
                    Texture2D hitMask, Level levelReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour,
            spriteFlip, collisionRadius, hitPoints, materializeRandom, true)
        {
            if (hitPoints != null)
            {
                HitPoints = hitPoints;
            }
            else
            {
                HitPoints = 25;
            }

            BaseHitPoints = HitPoints;

            if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
            {
                MaxSpeed = 8F;
            }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
            {
                MaxSpeed = 12F;
            }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
            {
                MaxSpeed = 16F;
            }

            this.timerActive = timerActive;
            this.levelReference = levelReference;
            hitMaskImage = hitMask;

            PointValue = 50000;
            // Update has no IDLE case, so nothing in this class moves the enemy out of IDLE.
            currentState = State.IDLE;
            defaultState = State.WANDERING;
            enabled = false;

            Type = "Toby";
        }

        private int RandomDuration()
        {
            // Returns 1 or 2. The inner roll of 0, 1 or 2 gives an exclusive upper bound of 1, 2
            // or 3, and Next returns the minimum when both bounds are equal, so 1 comes up five
            // times in six.
            return (GameEngine.random.Next(minDuration, minDuration + GameEngine.random.Next(maxDuration)));
        }

        private Vector2 RandomVector(int minValue, int maxValue)
        {
            return new Vector2(GameEngine.random.Next(minValue, maxValue), GameEngine.random.Next(minValue, maxValue));
        }

        private int RandomDirection()
        {
            // Eight outcomes, two per direction, so right, left, down and up each have a 1-in-4
            // chance, always at MaxSpeed along one axis.
            int directionRand = GameEngine.random.Next(8);
            switch (directionRand)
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
            return directionRand;
        }

        public override void Update(GameTime gameTime)
        {
            // While disabled nothing runs, not even the wall checks or base.Update.
            if (enabled == false)
            {
                return;
            }

            switch (currentState)
            {
                case State.WANDERING:
                    // About a 1-in-100 chance per update of the laugh cue.
                    if (GameEngine.random.Next(100) == 1)
                    {
                        GameEngine.soundBank.PlayCue("hahahaha");
                    }

                    if (timerActive)
                    {
                        timer = timer + (float)gameTime.ElapsedGameTime.TotalSeconds;

                        // The duration kept is the one rolled after RandomDirection returns, which
                        // replaces the one it set.
                        if (timer > duration)
                        {
                            direction = RandomDirection();
                            duration = RandomDuration();
                            timer = 0;
                        }
                    }
                    break;

                case State.EXPLODING:
                    StopAnimation();
                    // Velocity is cleared on every exploding update, so only the shake offsets
                    // move the enemy.
                    vel = Vector2.Zero;
                    explodeCounter = explodeCounter + (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (explodeCounter > 8)
                    {
                        Immune = true;

                        GameEngine.soundBank.PlayCue("TobyDeath");
                        currentState = State.DEMATERIALIZING;
                    }
                    else
                    {
                        int max = 8;
                        int min = -7;
                        // undo a shake that no draw has undone yet
                        pos.X -= randX;
                        pos.Y -= randY;

                        // Next's upper bound is exclusive, so each offset is -7 to 7.
                        randX = GameEngine.random.Next(min, max);
                        randY = GameEngine.random.Next(min, max);
                        pos.X += randX;
                        pos.Y += randY;

                        // Roughly one update in eight adds a blast: a flash, a screen quake and
                        // five chunk emitters cut from the enemy's own frame in different
                        // patterns.
                        if (GameEngine.random.Next(8) == 1)
                        {
                            GameEngine.soundBank.PlayCue("EnemyExplode");

                            levelReference.screenFlash = true;
                            levelReference.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM, GameEngine.gameBounds, texture, frameRect, pos, 2, 4, true, false, false, true, true));
                            levelReference.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.HORIZONTAL_SLICE, GameEngine.gameBounds, texture, frameRect, pos, 2, 4, true, false, false, true, true));
                            levelReference.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.VERTICAL_SLICE, GameEngine.gameBounds, texture, frameRect, pos, 2, 4, true, false, false, true, true));
                            levelReference.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.LEFT_SLASH, GameEngine.gameBounds, texture, frameRect, pos, 2, 4, true, false, false, true, true));
                            levelReference.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.RIGHT_SLASH, GameEngine.gameBounds, texture, frameRect, pos, 2, 4, true, false, false, true, true));
                            levelReference.screenQuakeTimer = 30;
                        }
                    }
                    break;

                case State.DEMATERIALIZING:
                    // Switches to animation 1 and, once it completes, marks the enemy for
                    // deletion, which SpriteList.Update treats as removal.
                    StartAnimation();
                    Immune = true;
                    currentAnimation = 1;
                    if (Animations[currentAnimation].AnimationComplete)
                    {
                        markedForDeletion = true;
                    }
                    break;
            }

            // Clamps the edge half a bounding box inside the bounds, rolls a new run length and
            // reverses velocity. For example, with a left bound of 0 and a 64-wide box, a pos.X
            // below 32 becomes 32. The timer is not reset, so an expired run can turn again on the
            // next update.
            if (pos.X - (boundingBox.Width / 2) < GameEngine.gameBounds.Left)
            {
                pos.X = GameEngine.gameBounds.Left + (boundingBox.Width / 2);
                duration = RandomDuration();
                direction = 0;
                vel = -vel;
            }

            else if (pos.X + (boundingBox.Width / 2) > GameEngine.gameBounds.Right)
            {
                pos.X = GameEngine.gameBounds.Right - (boundingBox.Width / 2);
                duration = RandomDuration();
                direction = 1;
                vel = -vel;
            }

             // X and Y are checked independently, so both clamps can apply on one update.
             if (pos.Y - (boundingBox.Height / 2) < GameEngine.gameBounds.Top)
            {
                pos.Y = GameEngine.gameBounds.Top + (boundingBox.Height / 2);
                duration = RandomDuration();
                direction = 2;
                vel = -vel;
            }

            else if (pos.Y + (boundingBox.Height / 2) > GameEngine.gameBounds.Bottom)
            {
                pos.Y = GameEngine.gameBounds.Bottom - (boundingBox.Height / 2);
                duration = RandomDuration();
                direction = 3;
                vel = -vel;
            }
            
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (enabled == true)
            {
                base.Draw(spriteBatch);
            }

            // Removes this update's shake after drawing so pos returns to its true value. While
            // paused or at the exit-level prompt the offset stays, and the next exploding update
            // subtracts it.
            if (currentState == State.EXPLODING)
            {
                if (GameEngine.currentGameState != GameEngine.GameState.GAME_PAUSED && GameEngine.currentGameState != GameEngine.GameState.EXIT_LEVEL_PROMPT)
                {
                    pos.X -= randX;
                    pos.Y -= randY;
                    randX = 0;
                    randY = 0;
                }
            }
        }
    }
}
