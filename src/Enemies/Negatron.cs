/*
 * Heavy chaser with 32 hit points unless given a count, worth 425. It starts materializing at
 * construction and then falls into CHASING. There, every frame, it sets its velocity to exactly
 * MaxSpeed straight toward Target before Enemy.Update runs.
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
    public class Negatron : Enemy
    {
        Level levelReference;
        Vector2 desiredVelocity;

        public Negatron(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour,
                        SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, Texture2D hitMask, Level levelReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            // A null count gives 32. BaseHitPoints copies the final value so Reset restores it.
            if (hitPoints != null)
                HitPoints = hitPoints;
            else
                HitPoints = 32;

            BaseHitPoints = HitPoints;

            PointValue = 425;

            hitMaskImage = hitMask;

            this.levelReference = levelReference;

            // the mother ship release sets no state of its own, so hunt by default
            defaultState = State.CHASING;

            Type = "Negatron";

            Materialize();
        }

        public override void Update(GameTime gameTime)
        {
            switch (currentState)
            {
                case State.CHASING:
                    {
                        desiredVelocity = Target - pos;
                        desiredVelocity.Normalize();

                        // There is no jolt, unlike Frenzy. Because the direction is normalized,
                        // the speed is MaxSpeed at any distance: 100 units or 1 unit from the
                        // target both give a velocity of length MaxSpeed.
                        vel = desiredVelocity * MaxSpeed;

                        break;
                    }
            }

            base.Update(gameTime);
        }
    }
}
