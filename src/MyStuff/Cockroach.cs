/*
 * Drives an enemy that switches between wandering and fleeing depending on its distance from
 * Target, and now and then fires a red pulse shot at Target. Update runs in a fixed order: it
 * picks the state using a hysteresis band, rolls for a shot, moves according to the state, then
 * calls base.Update. A shot can only happen when the enemy is not evading, idle or materializing
 * and is facing Target. Wandering steers rot through TurnToFace and moves pos directly along rot,
 * while evading sets vel instead. Shots go into the level's shrapnel list through the GameEngine
 * reference passed to the constructor.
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
    public class Cockroach : Enemy
    {
        /// <summary>
        /// Evasion starts inside 155 units and wandering resumes beyond 245 units (200 minus or
        /// plus the 45 hysteresis); between the two the current state is kept, so the enemy does
        /// not flicker between states at one exact distance.
        /// </summary>
        private const float evadeDistance = 200;
        private const float hysteresis = 45;
        /// <summary>
        /// Largest rotation in radians applied per update when evading; it also scales the pull
        /// back toward the screen center while wandering.
        /// </summary>
        private const float turnSpeed = 0.2f;
        /// <summary>
        /// Starts as the zero vector and is jittered into a random unit vector on the first
        /// wandering update.
        /// </summary>
        private Vector2 wanderDirection;

        GameEngine gameReference;

        float currentSpeed;
        public float CurrentSpeed 
        {
            get { return currentSpeed; }
            set { currentSpeed = value;}
        }

        Vector2 bulletVel;
        Vector2 directionToFire;
       
       
        public Cockroach(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot,
                       float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints,
                       bool materializeRandom, GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            // A null hit point count falls back to 1, and BaseHitPoints keeps that starting value.
            if (hitPoints != null) { this.HitPoints = hitPoints; }
            else { this.HitPoints = 1; }
            this.BaseHitPoints = this.HitPoints;

            this.gameReference = gameReference;

            this.MaxSpeed = 6f;

            if (rot == null) { rot = 0f; }

            this.PointValue = 175;

            // Materialize runs last, after hit points, speed and score are set.
            this.Materialize();
        }
        public override void Update(GameTime gameTime)
        {
            float distance = Vector2.Distance(pos, Target);

            // Neither transition happens while MATERIALIZING or IDLE, so the distance check never
            // interrupts spawning; a far enemy in any other state is switched to WANDERING.
            if (currentState != State.WANDERING && currentState != State.MATERIALIZING &&
                currentState != State.IDLE && distance > evadeDistance + hysteresis)
            {
                currentState = State.WANDERING;
            }
            else if (currentState != State.EVADING && currentState != State.MATERIALIZING &&
                     currentState != State.IDLE && distance < evadeDistance - hysteresis) 
            {
                currentState = State.EVADING;
            }

            // Next(100) returns 1 about once in 100 updates, and the shot also needs rot to be
            // within 0.2 radians of the direction to Target.
            if (GameEngine.random.Next(100) == 1 && currentState != State.MATERIALIZING && currentState != State.IDLE && currentState != State.EVADING && IsFacingTarget()) 
            {
                if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                {
                    // Easy aims at a point 20 to 39 units right of and below Target, so shots land
                    // slightly off, and they travel at 400.
                    Vector2 offset = new Vector2(GameEngine.random.Next(20, 40), GameEngine.random.Next(20, 40));
                    bulletVel = Target + offset - pos;
                    bulletVel.Normalize();
                    bulletVel *= 400;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                {
                    // Normal aims straight at Target at speed 500, and hard uses the same aim at
                    // 600.
                    bulletVel = Target - pos;
                    bulletVel.Normalize();
                    bulletVel *= 500;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                {
                    bulletVel = Target - pos;
                    bulletVel.Normalize();
                    bulletVel *= 600;
                }

                // The pulse uses the shared enemyShot2 texture with its full size as the frame
                // rectangle and starts at the cockroach's current position.
                Shrapnel pulse = new Shrapnel(gameReference.enemyShot2, GameEngine.gameBounds, "RED_PULSE",
                                              new Rectangle(0, 0, gameReference.enemyShot2.Width, gameReference.enemyShot2.Height),
                                              new Vector2(pos.X, pos.Y), bulletVel, new Vector2(1f, 1f), null, null, 0f, 6f);

                // A single-frame animation covering the whole texture, registered as animation 0
                // and made current.
                Animation pulseAnimation = new Animation(gameReference.enemyShot2.Width, gameReference.enemyShot2.Height, 1, 0, 0);

                pulse.Animations.Add(0, pulseAnimation);
                pulse.CurrentAnimation = 0;
                pulseAnimation.FramesPerSecond = 15;

                gameReference.level.shrapnel.Add(pulse);

                GameEngine.soundBank.PlayCue("Shot3");
            }

            switch (currentState)
            {
                // Each component gets a random nudge between -0.25 and 0.25 before the vector is
                // renormalized; the zero check avoids normalizing a zero vector, which would give
                // NaN.
                case State.WANDERING:
                     // Turn to a direction related to the slightly altered direction.
                     this.wanderDirection.X += MathHelper.Lerp(-0.25f, 0.25f,
                         (float)GameEngine.random.NextDouble());
                     this.wanderDirection.Y += MathHelper.Lerp(-0.25f, 0.25f,
                         (float)GameEngine.random.NextDouble());
                     if (wanderDirection != Vector2.Zero)
                         wanderDirection.Normalize();

                     // Turns at most 0.03 radians per update toward the jittered direction, which
                     // gives a smooth meander.
                     this.TurnToFace(pos + wanderDirection, 0.030000001f);

                     // Face towards the center of the screen once it strays 
                     // away from its safe middle area.
                     float distanceFromCenter = Vector2.Distance(GameEngine.center, 
                         pos);
                     // maxDistance is the smaller of the center's X and Y, which is half the
                     // smaller screen dimension.
                     float maxDistance = Math.Min(GameEngine.center.Y,
                         GameEngine.center.X);
                     float percent = distanceFromCenter /
                         maxDistance;
                     // The pull toward the center grows with the square of the distance ratio: 0.3
                     // * 0.2 = 0.06 radians per update at maxDistance, 0.015 at half of it, and
                     // more than 0.06 beyond it.
                     float turnToCenterSpeed = 0.3f * percent * percent * turnSpeed;
                     TurnToFace(GameEngine.center, turnToCenterSpeed);

                    // This is half of MaxSpeed, so 3 units per update with the constructor's value
                    // of 6; it is applied to pos along rot below, not through vel.
                    this.CurrentSpeed = 0.5f * this.MaxSpeed;

                     Vector2 dir = new Vector2((float)Math.Cos(rot),
                         (float)Math.Sin(rot));
                     pos += dir * this.CurrentSpeed;
                    break;
                case State.EVADING:
                    // 2 * pos - Target is Target mirrored through the cockroach, so facing it
                    // means facing directly away.
                    Vector2 target = 2 * pos - Target;
                    TurnToFace(target, turnSpeed);

                    Vector2 direction = pos - Target;
                    direction.Normalize();
                    // Flees along the away direction at a fixed 4 units of velocity, whatever
                    // MaxSpeed is.
                    vel = direction * 4f;
                    break;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Compares rot with the angle toward Target and returns true when the wrapped difference
        /// is at most 0.2 radians either way.
        /// </summary>
        private bool IsFacingTarget()
        {
            float dx = Target.X - this.pos.X;
            float dy = Target.Y - this.pos.Y;
            float desiredAngle = (float)Math.Atan2(
                dy, dx);

            float diffAngle = Math.Abs(GameEngine.WrapAngle(desiredAngle - this.rot));
            if (0f <= diffAngle && diffAngle <= 0.2)
                return true;
            else return false;
        }

        /// <summary>
        /// Rotates rot toward facePosition by the wrapped angle difference, clamped to plus or
        /// minus turnSpeed (the parameter, which hides the field). Example: rot 0.5, desired angle
        /// 1.0 and turnSpeed 0.2 give a difference of 0.5, clamped to 0.2, so rot becomes 0.7.
        /// </summary>
        private void TurnToFace(Vector2 facePosition, float turnSpeed)
        {
            float dx = facePosition.X - this.pos.X;
            float dy = facePosition.Y - this.pos.Y;
            float desiredAngle = (float)Math.Atan2(
                dy, dx);

            float diffAngle = GameEngine.WrapAngle(
                desiredAngle - this.rot);
            diffAngle = MathHelper.Clamp(diffAngle, -turnSpeed, turnSpeed);
            this.rot = GameEngine.WrapAngle(this.rot + diffAngle);
        }
    }
}
