/*
 * Enemy that drifts on a diagonal and bounces off the play-area walls until it comes within 200
 * units of its target. It then veers around the target at MaxSpeed while spinning faster. Reset
 * picks one of four diagonal velocities unless the enemy is idle. Update only steers in the
 * CHASING state, leaves every other state to the base update, and calls that base update last.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Every_Other_Shooter
{
    public class Hypercube : Enemy
    {
        private Vector2 perpendicularVel;

        public Hypercube(Texture2D texture, Rectangle frameRect,
            Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel,
            float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            if (hitPoints.HasValue)
            {
                HitPoints = hitPoints;
            }
            else { HitPoints = 1; }

            // BaseHitPoints copies the value after the one-hit default has been applied, so it
            // records the starting health actually used.
            BaseHitPoints = HitPoints;

            PointValue = 750;

            defaultState = Enemy.State.CHASING;
            Type = "Hypercube";

            // Materialize runs last, once hit points, score value, state and type are in place.
            Materialize();
        }

        public override void Reset()
        {
            // Idle cubes stay still. Any other state gets a fresh diagonal of 5 on each axis, a
            // speed of about 7.07.
            if (currentState != Enemy.State.IDLE)
            {
                vel = RandomVelocity(5);
            }
            else { vel = Vector2.Zero; }
        }

        private Vector2 RandomVelocity(int velocity)
        {
            // Each of the four rolls picks one diagonal with equal chance. For example, direction
            // 1 with velocity 5 gives (-5, 5).
            int direction = GameEngine.random.Next(4);
            Vector2 randVelocity = new Vector2();

            if (direction == 0) { randVelocity.X = velocity; randVelocity.Y = velocity; }
            if (direction == 1) { randVelocity.X = -velocity; randVelocity.Y = velocity; }
            if (direction == 2) { randVelocity.X = velocity; randVelocity.Y = -velocity; }
            if (direction == 3) { randVelocity.X = -velocity; randVelocity.Y = -velocity; }

            return randVelocity;
        }

        //Seeking math
        public override void Update(GameTime gameTime)
        {
            switch (currentState)
            {
                case (State.CHASING):
                    {//Update Velocity to seek Target, basic think code

                        Vector2 distance = (pos - Target);                      //Update distance from target
                        float distanceLength = distance.Length();

                        if (distanceLength < 200)//Check to see if the Hypercube is near the player
                        {
                            // Near the target the cube adds the direction to the target and that
                            // same direction turned 90 degrees, giving a heading 45 degrees off
                            // the line to it. For example, Target - pos = (100, 0) gives
                            // perpendicular (0, -100), sum (100, -100), unit vector (0.707,
                            // -0.707), then times MaxSpeed.
                            Vector2 desiredVelocity = (Target - pos);
                            perpendicularVel = new Vector2(desiredVelocity.Y, -desiredVelocity.X);
                            desiredVelocity = desiredVelocity + perpendicularVel;//Add the perpendicularVelocity to the desiredVelocity to dodge player
                            desiredVelocity.Normalize();                            //Normalize Vector, sets this vector to it's unit vector
                            vel = desiredVelocity * this.MaxSpeed;
                            rotVel = 0.4f;
                        }
                        else
                        {   //Normal Velocity
                            //Constant velocity
                            rotVel = 0.1f;
                            // Far from the target the velocity is kept and only reflected at the
                            // walls. The centre is clamped half a bounding box inside the edge and
                            // that axis is negated, so the next frame starts inside the bounds. No
                            // wall check is made within 200 units.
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
                        }
                        break;
                    }
            }
            // The base update runs after this frame's velocity and spin have been chosen.
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
        }
    }
}
