/*
 * Probot is an enemy that chases the target, fires aimed shots at random and sometimes switches to
 * fleeing for about four seconds. Its extra speed, factor, builds up by 0.1 per frame while it is
 * more than 200 units from the target and falls while it is closer. In the evading state this rule
 * is reversed. Reset clears the speed bonus and the evasion time, and shots are added to the level
 * through the game engine reference.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Every_Other_Shooter
{
    public class Probot : Enemy
    {
        private GameEngine gameReference;
        /// <summary>
        /// Extra speed added to MaxSpeed. It changes by 0.1 per frame and is never allowed below
        /// zero.
        /// </summary>
        private float factor;
        /// <summary>
        /// Seconds spent evading. More than 4 returns Probot to CHASING.
        /// </summary>
        private float evasionCounter;
        private Vector2 bulletVel;

        public Probot(Texture2D texture,
            Rectangle frameRect, Vector2? pivot,
            Vector2? pos, Vector2? vel, Vector2? scale,
            float? rot, float? rotVel, float? depth, Color? colour,
            SpriteEffects? spriteFlip, float? collisionRadius,
            int? hitPoints, bool materializeRandom, GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour,
            spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            // One hit point is the default when none is passed in.
            if (hitPoints != null)
                this.HitPoints = hitPoints;
            else
                this.HitPoints = 1;
            BaseHitPoints = HitPoints;
            PointValue = 550;

            this.gameReference = gameReference;

            Materialize();
        }

        public override void Reset()
        {
            factor = 0;
            evasionCounter = 0;

            base.Reset();
        }

        public override void Update(GameTime gameTime)
        {
            //random firing
            if (GameEngine.random.Next(40) == 1 &&
                currentState != State.MATERIALIZING &&
                currentState != State.IDLE)
            {
                if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                {
                    // On easy, the aim point is moved 20..39 units on each axis, so the shot
                    // misses a still target. It also travels slower at 400, against 600 on normal
                    // and 800 on hard.
                    Vector2 offset = new Vector2(GameEngine.random.Next(20, 40), GameEngine.random.Next(20, 40));
                    bulletVel = Target + offset - pos;
                    bulletVel.Normalize();
                    bulletVel *= 400;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                {
                    bulletVel = Target - pos;
                    bulletVel.Normalize();
                    bulletVel *= 600;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                {
                    bulletVel = Target - pos;
                    bulletVel.Normalize();
                    bulletVel *= 800;
                }
                Shrapnel newShrapnel = new Shrapnel(gameReference.probotShot,
                           GameEngine.gameBounds,
                           "WILLIAMS_STANDARD",
                           new Rectangle(0, 0,
                               gameReference.probotShot.Width,
                               gameReference.probotShot.Height),
                           new Vector2(pos.X, pos.Y), bulletVel, new Vector2(1, 1),
                           0.1f, 0.1f, 0, 6);
                // A single-frame animation spans the whole shot texture.
                Animation shrapAnimation = new Animation(gameReference.probotShot.Width,
                        gameReference.probotShot.Height, 1, 0, 0);
                newShrapnel.Animations.Add(0, shrapAnimation);
                newShrapnel.CurrentAnimation = 0;
                shrapAnimation.FramesPerSecond = 1;
                gameReference.level.shrapnel.Add(newShrapnel);
                GameEngine.soundBank.PlayCue("Shot");
            }

            // An independent 1-in-100 roll each frame can switch Probot to EVADING, even in the
            // middle of a chase.
            if (GameEngine.random.Next(100) == 1 &&
                currentState != State.MATERIALIZING &&
                currentState != State.IDLE)
            {
                currentState = State.EVADING;
            }

            switch (this.currentState)
            {
                case State.CHASING:
                    Vector2 normalizedChaserVector = Target - pos;
                    normalizedChaserVector.Normalize();
                    Vector2 distanceChaser = pos - Target;
                    float chaserDistance = distanceChaser.Length();

                    // Velocity uses the factor from the previous frame, and the adjustment below
                    // applies from the next frame. For example, 30 frames spent far away adds
                    // about 3 to the speed.
                    vel = normalizedChaserVector * (MaxSpeed + factor);

                    if (chaserDistance < 200)
                    {
                        factor -= 0.1f;
                    }
                    else
                    {
                        factor += 0.1f;
                    }
                    if (factor < 0)
                        factor = 0;
                    break;
                case State.EVADING:
                    // Once the four seconds are up, the state becomes CHASING but this frame still
                    // moves away from the target. The factor was just reset to 0, so that last
                    // move is at plain MaxSpeed.
                    evasionCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (evasionCounter > 4)
                    {
                        evasionCounter = 0;
                        factor = 0;
                        currentState = State.CHASING; //state goes naturally back to chasing
                    }
                    Vector2 normalizedEvaderVector = pos - Target;
                    normalizedEvaderVector.Normalize();

                    vel = normalizedEvaderVector * (MaxSpeed + factor);
                    Vector2 distanceEvader = pos - Target;
                    float evaderDistance = distanceEvader.Length();
                    // The reverse of chasing: the speed bonus grows while Probot is within 200
                    // units, so it gets away faster when close.
                    if (evaderDistance > 200)
                    {
                        factor -= 0.1f;
                    }
                    else
                    {
                        factor += 0.1f;
                    }
                    if (factor < 0)
                        factor = 0;
                    break;
            }
            
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
