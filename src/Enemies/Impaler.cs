/*
 * Wall-riding enemy that fires a beam across the arena. Outside IDLE, MATERIALIZING and SHOOTING,
 * a timer counts seconds and after 2 switches to SHOOTING with a sound. While shooting it stands
 * still and keeps its Laser spanning the arena in line with itself, then returns to defaultState
 * after half a second. CHASING slides it along its wall toward Target, and PATROLLING sweeps it
 * end to end. A bounds clamp after the switch keeps it inside gameBounds and turns the patrol
 * around. It does not call Materialize itself and starts in IDLE, where the timer does not run.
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
    public class Impaler : Enemy
    {
        /// <summary>
        /// This class only checks horizontal versus vertical; which of the two walls is never read
        /// here.
        /// </summary>
        public enum Orientation { HORIZONTAL_BOTTOM, HORIZONTAL_TOP, VERTICAL_LEFT, VERTICAL_RIGHT }

        public Laser laser;

        Orientation orientation;
        /// <summary>
        /// Seconds since the last shot began, and seconds the current shot has lasted. Reset zeroes
        /// both.
        /// </summary>
        float shotTimer;
        float shotDuration;
        /// <summary>
        /// Either +1 or -1, set only by the bounds clamp below, so a patrol reverses only at an
        /// edge of gameBounds.
        /// </summary>
        int patrolDirection = 1;

        public Impaler(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour,
                        SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, Orientation orientation, Texture2D hitMask, Laser laser, Level levelReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, true)
        {
            if (hitPoints != null)
                HitPoints = hitPoints;
            else
                HitPoints = 12;

            BaseHitPoints = HitPoints;

            PointValue = 225;

            hitMaskImage = hitMask;

            this.orientation = orientation;
            this.laser = laser;

            Type = "Impaler";
        }

        // HORIZONTAL impalers ride the top or bottom wall and fire a vertical beam, VERTICAL ones ride a side wall
        bool IsHorizontal
        {
            get { return orientation == Orientation.HORIZONTAL_BOTTOM || orientation == Orientation.HORIZONTAL_TOP; }
        }

        public override void Reset()
        {
            shotTimer = 0;
            shotDuration = 0;
            base.Reset();
        }

        public override void Update(GameTime gameTime)
        {
            // The timer pauses while shooting and was zeroed when the shot began. So the 2 seconds
            // are measured from the start of one beam, minus its half-second, to the next. Any
            // other state, not only CHASING and PATROLLING, lets it run.
            if (currentState != State.IDLE && currentState != State.MATERIALIZING && currentState != State.SHOOTING)
            {
                shotTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (shotTimer > 2)
                {
                    shotTimer = 0;
                    GameEngine.soundBank.PlayCue("LaserBlast");
                    currentState = State.SHOOTING;
                }
            }

            switch (currentState)
            {
                case State.CHASING:
                    {
                        // slide along the wall to line up with the player
                        if (IsHorizontal)
                            vel = new Vector2(MathHelper.Clamp(Target.X - pos.X, -MaxSpeed, MaxSpeed), 0);
                        else
                            vel = new Vector2(0, MathHelper.Clamp(Target.Y - pos.Y, -MaxSpeed, MaxSpeed));

                        break;
                    }
                case State.PATROLLING:
                    {
                        // sweep from end to end of the wall
                        if (IsHorizontal)
                            vel = new Vector2(patrolDirection * MaxSpeed, 0);
                        else
                            vel = new Vector2(0, patrolDirection * MaxSpeed);

                        break;
                    }
                case State.SHOOTING:
                    {
                        // hold still while the beam crosses the whole arena
                        vel = Vector2.Zero;

                        // The laser sits at the arena centre on the axis it spans and at the
                        // impaler's coordinate on the other. It therefore crosses the whole arena
                        // in line with the impaler, and it is only updated while shooting.
                        if (IsHorizontal)
                            laser.pos = new Vector2(pos.X, GameEngine.gameBounds.Center.Y);
                        else
                            laser.pos = new Vector2(GameEngine.gameBounds.Center.X, pos.Y);
                        laser.Update(gameTime);

                        shotDuration += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        // Once the total passes half a second the shot ends. The counter is zeroed
                        // for the next shot, and the state returns to defaultState.
                        if (shotDuration > 0.5f)
                        {
                            shotDuration = 0;
                            currentState = defaultState;
                        }

                        break;
                    }
            }

            // Runs in every state, before base.Update. It keeps half the bounding box inside
            // gameBounds on each side and points patrolDirection back inward from whichever edge
            // was crossed.
            if (pos.X - boundingBox.Width / 2 < GameEngine.gameBounds.Left)
            {
                pos.X = GameEngine.gameBounds.Left + boundingBox.Width / 2;
                patrolDirection = 1;
            }
            else if (pos.X + boundingBox.Width / 2 > GameEngine.gameBounds.Right)
            {
                pos.X = GameEngine.gameBounds.Right - boundingBox.Width / 2;
                patrolDirection = -1;
            }

            if (pos.Y - boundingBox.Height / 2 < GameEngine.gameBounds.Top)
            {
                pos.Y = GameEngine.gameBounds.Top + boundingBox.Height / 2;
                patrolDirection = 1;
            }
            else if (pos.Y + boundingBox.Height / 2 > GameEngine.gameBounds.Bottom)
            {
                pos.Y = GameEngine.gameBounds.Bottom - boundingBox.Height / 2;
                patrolDirection = -1;
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The beam appears only while shooting and is drawn before the impaler's own sprite.
            if (currentState == State.SHOOTING)
            {
                laser.Draw(spriteBatch);
            }

            base.Draw(spriteBatch);
        }
    }
}
