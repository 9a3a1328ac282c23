#region File Description
//-----------------------------------------------------------------------------
// Skull.cs
// 
// 
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace Every_Other_Shooter
{
    /// <summary>
    /// Skull is a high-value enemy tied to a boss. It materializes at a home position and bounces
    /// around the play area while chasing. After a random number of seconds it flies to the boss
    /// position plus its own offset and idles there. In any state other than materializing or idle,
    /// it has a 1-in-60 chance per update to fire a red flame shot at Target, with speed set by
    /// difficulty. Setting FreeToRoam keeps it chasing for good and makes Reset do nothing. The
    /// level supplies the boss position, textures and the enemy bullet list.
    /// </summary>
    public class Skull : Enemy
    {
        #region Fields and Properties

        /// <summary>
        /// homePosition is where Reset puts the skull back; offset is added to the boss position to
        /// give its resting spot.
        /// </summary>
        Vector2 homePosition, offset;
        /// <summary>
        /// timer counts seconds spent chasing; attackDuration is the whole-second limit before the
        /// skull returns to the boss.
        /// </summary>
        float timer, attackDuration;
        public float AttackDuration {
            get { return attackDuration; }
            set { attackDuration = value; }
        }

        /// <summary>
        /// Bounds fed to RandomDuration; see there for the resulting 6..16 range.
        /// </summary>
        int minDuration = 6, maxDuration = 12;

        Level levelReference;
        public bool FreeToRoam
        {
            get { return freeToRoam; }
            set { freeToRoam = value; }
        }
        /// <summary>
        /// When true, Update forces CHASING every frame, the return timer never fires and Reset
        /// does nothing.
        /// </summary>
        bool freeToRoam;

        /// <summary>
        /// Kept between shots and recomputed each time one is fired.
        /// </summary>
        Vector2 bulletVel;
        #endregion

        #region Constructors

        public Skull(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, Texture2D hitMask, Vector2 homePosition, Vector2 offset, Level levelReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            // A null hitPoints gives 100.
            if (hitPoints.HasValue)
                HitPoints = hitPoints;
            else
                HitPoints = 100;

            BaseHitPoints = HitPoints;
            PointValue = 1000;
            defaultState = State.IDLE;

            Type = "Skull";

            hitMaskImage = hitMask;
            this.homePosition = homePosition;
            this.offset = offset;
            this.levelReference = levelReference;

            // The first chase lasts a random 6..16 seconds.
            attackDuration = RandomDuration();

            GameEngine.soundBank.PlayCue("Materialize");
            Materialize();
        }

        #endregion

        #region Utility

        public override void Reset()
        {
            // A roaming skull is left as it is. A tethered one is stopped, its rotation cleared,
            // moved back home and materialized again with its sound.
            if (!freeToRoam)
            {
                vel = Vector2.Zero;
                pos = homePosition;
                rotVel = 0f;
                rot = 0f;
                GameEngine.soundBank.PlayCue("Materialize");
                Materialize();
            }
        }

        private int RandomDuration()
        {
            // The inner Next(12) gives 0..11, which makes the exclusive upper bound 6..17, so the
            // result is 6..16 and leans low. Example: an inner 4 gives Next(6, 10), which is 6..9;
            // an inner 0 gives Next(6, 6), which returns 6.
            return GameEngine.random.Next(minDuration, minDuration + GameEngine.random.Next(maxDuration));
        }
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            // Applied first, so a roaming skull takes the CHASING branch and can fire even if it
            // was evading or idle.
            if (freeToRoam)
                currentState = State.CHASING;

            // Next(60) == 1 gives about one shot per 60 updates while active; materializing and
            // idle skulls never fire.
            if (GameEngine.random.Next(60) == 1 && currentState != State.MATERIALIZING && currentState != State.IDLE)
            {
                switch (GameEngine.gameSettingsData.GameDifficulty)
                {
                    case GameEngine.Difficulty.EASY:
                        // Easy mode aims at a point offset by +20..39 on each axis, since Next(20,
                        // 40) excludes 40, and fires at speed 4.
                        bulletVel = (Target + new Vector2(GameEngine.random.Next(20, 40), GameEngine.random.Next(20, 40)))
                            - pos;
                        
                        bulletVel.Normalize();
                        bulletVel *= 4;

                        break;

                    case GameEngine.Difficulty.NORMAL:
                        // Normal and hard modes aim straight at Target, at speeds 6 and 8.
                        bulletVel = Target - pos;
                        bulletVel.Normalize();
                        bulletVel *= 6;

                        break;

                    case GameEngine.Difficulty.HARD:
                        bulletVel = Target - pos;
                        bulletVel.Normalize();
                        bulletVel *= 8;

                        break;
                }
                // Uses a 40x44 frame of the flame texture, spawned at the skull's position with
                // the computed velocity.
                GlowShot flame = new GlowShot(levelReference.gameEngine.flameShot,
                                              levelReference.gameEngine.boltGlow,
                                              Color.Red,
                                              null,
                                              null,
                                              new Rectangle(0, 0, 40, 44),
                                              pos,
                                              bulletVel,
                                              null,
                                              levelReference);

                Animation flameAnim = new Animation(levelReference.gameEngine.flameShot.Width,
                                                         levelReference.gameEngine.flameShot.Height,
                                                         7, 0, 0);
                flameAnim.FramesPerSecond = 20;
                flame.Animations.Add(0, flameAnim);
                flame.CurrentAnimation = 0;

                // Once added to the level's enemyBullets list, the shot is updated by the level
                // rather than by this skull.
                levelReference.enemyBullets.Add(flame);

                GameEngine.soundBank.PlayCue("FlameShot");
            }

            switch (currentState)
            {
                case State.CHASING:
                    {
                        // Adds real elapsed seconds, so the return time does not depend on frame
                        // rate.
                        timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                        // Example: with attackDuration 9, once timer passes 9.0 a new duration is
                        // drawn, the state becomes EVADING and timer restarts at 0. A roaming
                        // skull keeps adding to timer but never switches.
                        if (timer > attackDuration && !freeToRoam)
                        {
                            attackDuration = RandomDuration();
                            currentState = State.EVADING;
                            timer = 0;
                        }

                        // Clamps the skull so half its bounding box stays inside gameBounds, and
                        // reverses the velocity component that hit the edge. Example: with width
                        // 64, Left 0 and pos.X 20, 20 - 32 <= 0, so pos.X becomes 32 and vel.X
                        // flips sign.
                        if (pos.X - boundingBox.Width / 2 <= GameEngine.gameBounds.Left)
                        {
                            pos.X = GameEngine.gameBounds.Left + boundingBox.Width / 2;
                            vel.X = -vel.X;
                        }
                        else if (pos.X + boundingBox.Width / 2 >= GameEngine.gameBounds.Right)
                        {
                            pos.X = GameEngine.gameBounds.Right - boundingBox.Width / 2;
                            vel.X = -vel.X;
                        }

                        if (pos.Y - boundingBox.Height / 2 <= GameEngine.gameBounds.Top)
                        {
                            pos.Y = GameEngine.gameBounds.Top + boundingBox.Height / 2;
                            vel.Y = -vel.Y;
                        }
                        else if (pos.Y + boundingBox.Height / 2 >= GameEngine.gameBounds.Bottom)
                        {
                            pos.Y = GameEngine.gameBounds.Bottom - boundingBox.Height / 2;
                            vel.Y = -vel.Y;
                        }  
                        break;
                    }
                case State.EVADING:
                    {
                        // Recomputed every update so the skull tracks a moving boss, heading there
                        // at MaxSpeed with rotation cleared.
                        Vector2 toBoss = levelReference.BossPosition + offset - pos;
                        toBoss.Normalize();
                        vel = toBoss * MaxSpeed;
                        rot = 0;
                        rotVel = 0;

                        // Arrival means equal whole-number coordinates after truncation. For
                        // example, (100.7, 50.2) against (100.1, 50.9) both give (100, 50), and
                        // the skull goes IDLE.
                        if ((int)pos.X == (int)(levelReference.BossPosition + offset).X &&
                            (int)pos.Y == (int)(levelReference.BossPosition + offset).Y)
                            currentState = State.IDLE;
                        break;
                    }
                case State.IDLE:
                    {
                        // Holds still; within this method the skull leaves IDLE only when
                        // freeToRoam forces CHASING.
                        vel = Vector2.Zero;
                        break;
                    }
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }

        #endregion
    }
}
