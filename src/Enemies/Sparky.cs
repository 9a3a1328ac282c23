/*
 * An enemy that moves along one axis at a time, fires glowing bolts at its target at random
 * moments and bounces off the edges of the game area. RandomDirection picks a heading together
 * with a run time in seconds. When the timer is enabled, it swaps the heading once that time
 * passes. The wall checks reverse the velocity and draw a new time. Leaving the materializing
 * state picks the first heading.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Every_Other_Shooter
{
    public class Sparky : Enemy
    {
        /// <summary>
        /// Counts seconds on the current heading, and only advances when timerActive is set.
        /// </summary>
        float timer;
        bool timerActive;

        Level levelReference;
        Vector2 bulletVel;
        Vector2 directionToFire;
        float duration;

        int minDuration = 2;
        int maxDuration = 4;

        int direction = -1; // 0 == right, 1 == left, 2 == down, 3 == up

        //Properties
        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public Sparky(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, bool timerActive, Level levelReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            if (hitPoints != null)
                HitPoints = hitPoints;
            else
                HitPoints = 1;

            BaseHitPoints = HitPoints;

            this.levelReference = levelReference;
            this.timerActive = timerActive;


            PointValue = 150;

            Type = "Sparky";
            
            Materialize();

        }

        /// <summary>
        /// The inner Next(maxDuration) gives 0 to 3, so the outer call draws from 2 up to an
        /// exclusive bound of 2 to 5. An inner 0 yields exactly 2, and an inner 3 yields 2, 3 or 4,
        /// so durations run 2 to 4 and lean toward 2.
        /// </summary>
        private int RandomDuration()
        {
            return GameEngine.random.Next(minDuration, minDuration + GameEngine.random.Next(maxDuration));
        }

        /// <summary>
        /// Sets vel to MaxSpeed along one axis, following the numbering on the direction field, and
        /// also draws a fresh duration, so one call sets both.
        /// </summary>
        private int RandomDirection()
        {
            int dir = GameEngine.random.Next(4);

            switch (dir)
            {
                case 0:
                    {
                        vel.Y = 0;
                        vel.X = MaxSpeed;

                        break;
                    }
                case 1:
                    {
                        vel.Y = 0;
                        vel.X = -MaxSpeed;

                        break;
                    }
                case 2:
                    {
                        vel.Y = MaxSpeed;
                        vel.X = 0;

                        break;
                    }
                case 3:
                    {
                        vel.Y = -MaxSpeed;
                        vel.X = 0;

                        break;
                    }
            }

            duration = RandomDuration();

            return dir;
        }

        public override void Update(GameTime gameTime)
        {
                       
            // A bolt fires on about one update in sixty when the enemy is neither materializing
            // nor idle. Bolt speeds are 4, 5 and 6 by difficulty, and easy aim is offset 20 to 39
            // units per axis.
            if (GameEngine.random.Next(60) == 1 && currentState != State.MATERIALIZING && currentState != State.IDLE)
            {
                if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                {

                    Vector2 randomVector = new Vector2(GameEngine.random.Next(20, 40), GameEngine.random.Next(20, 40));

                    bulletVel = (Target + randomVector) - pos;
                    bulletVel.Normalize();
                    bulletVel *= 4f;

                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                {
                   
                    bulletVel = Target - pos;
                    bulletVel.Normalize();
                    bulletVel *= 5f;

                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                {

                    bulletVel = Target - pos;
                    bulletVel.Normalize();
                    bulletVel *= 6f;

                } 

                // The bolt uses a fixed 40 by 44 frame and a seven-frame animation at 20 frames
                // per second under key 0. It goes into the level's enemy bullet list.
                GlowShot glowShot = new GlowShot(levelReference.gameEngine.boltShot, levelReference.gameEngine.boltGlow, Color.Blue, null, null, new Rectangle(0, 0, 40, 44), pos, bulletVel, null, levelReference);

                Animation glowShotAnim = new Animation(levelReference.gameEngine.boltShot.Width, levelReference.gameEngine.boltShot.Height, 7, 0, 0);
                glowShotAnim.FramesPerSecond = 20;
                glowShot.Animations.Add(0u, glowShotAnim);
                glowShot.CurrentAnimation = 0u;

                levelReference.enemyBullets.Add(glowShot);
                GameEngine.soundBank.PlayCue("ElectricShock");
               
            }


            switch (currentState)
            {
                case State.CHASING:
                    {

                        // Without the timer, the current heading holds until a wall reverses it.
                        if (timerActive)
                        {
                            timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                            // Once the elapsed seconds pass the drawn duration, a new heading and
                            // duration are picked and the count restarts.
                            if (timer > duration)
                            {
                                direction = RandomDirection();
                               
                                timer = 0;

                            }
                        }

                        break;
                    }
            }

            // This acts only while the state is still materializing, so it runs on the first
            // update after the materializer finishes. Immunity is lifted and, unless the default
            // state is idle, a first heading is chosen.
            if (materializer.markedForDeletion)
            {
                if (currentState == State.MATERIALIZING)
                {
                    Immune = false;
                    currentState = defaultState;
                    if (defaultState != State.IDLE)
                    {
                        duration = RandomDuration();
                        direction = RandomDirection();
                    }
                }
            }

            // Each wall test clamps the centre half a box width or height inside gameBounds,
            // reverses velocity and records the heading away from that wall. For example, with
            // Left at 0 and a box 40 wide, pos.X 15 moves to 20 and direction becomes 0, right. X
            // and Y are tested separately, so a corner can trigger one of each in the same update.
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
    }
}
