/*
 * Steers a homing enemy toward Target by changing its velocity one step per update on each axis,
 * and makes that step larger when the missile is close. Update changes only the velocity and the
 * step size. Draw records where the missile is and draws a six-copy trail behind it, so the trail
 * moves on once per draw, not once per update.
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
    public class CruiseMissile : Enemy
    {
        /// <summary>
        /// Index of the trail slot that Draw writes next; it cycles from 0 to 5.
        /// </summary>
        private int posCounter;

        private Level levelReference;

        /// <summary>
        /// Ring buffer of the last six drawn positions; Draw renders every slot, so all six need a
        /// real position before the first draw.
        /// </summary>
        private Vector2[] previousPos = new Vector2[6];
        
        public CruiseMissile(Texture2D texture, Rectangle frameRect, Nullable<Vector2> pivot, Nullable<Vector2> pos, Nullable<Vector2> vel, Nullable<Vector2> scale, Nullable<float> rot, Nullable<float> rotVel,
        Nullable<float> depth, Nullable<Color> colour, Nullable<SpriteEffects> spriteFlip, Nullable<float> collisionRadius, Nullable<int> hitPoints, Level levelReference)
        : base (texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, false, true)
        {
            // With no count given, the missile starts with 1 hit point.
            if (hitPoints != null)
                HitPoints = hitPoints;
            else
                HitPoints = 1;

            // Update uses MaxSpeed as the velocity change per update on each axis while chasing.
            MaxSpeed = .1f;

            this.levelReference = levelReference;

            Immune = false;

            currentState = State.CHASING;

            Type = "Cruise Missile";

            // the trail starts where the missile does
            for (int i = 0; i < previousPos.Length; i++)
                previousPos[i] = this.pos;
        }

        public override void Update(GameTime gameTime)
        {
            if (currentState == State.CHASING)
            {
                // Change x velocity if needed
                if (pos.X > Target.X)
                    vel.X -= MaxSpeed;
                else if (pos.X < Target.X)
                    vel.X += MaxSpeed;

                // Change y velocity if needed
                if (pos.Y > Target.Y)
                    vel.Y -= MaxSpeed;
                else if (pos.Y < Target.Y)
                    vel.Y += MaxSpeed;

                float dist = (pos - Target).Length();

                // Within 50 units the steering step grows by .1 every update; once it passes 1.0
                // it drops back to .1, so close in the turning strength ramps up and resets in a
                // repeating cycle.
                if (dist < 50)
                {
                    MaxSpeed += .1f;
                }

                if (MaxSpeed > 1.0f)
                    MaxSpeed = .1f;
                
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Store the current position in the current slot, then advance and wrap the index,
            // e.g. after writing slot 5 the next draw writes slot 0.
            previousPos[posCounter] = pos;

            posCounter++;


            if (posCounter > 5)
                posCounter = 0;

            // The six trail copies are drawn in slot order, not age order, all in one colour.
            spriteBatch.Draw(texture, previousPos[0], null, ColorCycler.WilliamsStandard[0], rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[1], null, ColorCycler.WilliamsStandard[0], rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[2], null, ColorCycler.WilliamsStandard[0], rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[3], null, ColorCycler.WilliamsStandard[0], rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[4], null, ColorCycler.WilliamsStandard[0], rot, pivot, scale, spriteFlip, depth);
            spriteBatch.Draw(texture, previousPos[5], null, ColorCycler.WilliamsStandard[0], rot, pivot, scale, spriteFlip, depth);

            // The missile itself is drawn at whole-pixel coordinates and in its own colour, after
            // the six trail copies.
            spriteBatch.Draw(texture, new Vector2((int)pos.X, (int)pos.Y), null, ColorCycler.WilliamsUltra, rot, pivot, scale, spriteFlip, depth);
        }
    }
}
