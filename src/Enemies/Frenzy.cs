/*
 * Enemy that rushes at Target on a jittering path. Each CHASING frame it sets its velocity to
 * MaxSpeed toward the target plus a random offset, then hands over to Enemy.Update. It has one hit
 * point unless given a count, scores 275 and starts materializing at construction. defaultState is
 * not set here, so it idles after materializing until something assigns a state.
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
    public class Frenzy : Enemy
    {
        Vector2 desiredVelocity;
        Vector2 jolt;
        GameEngine gameReference;

        public Frenzy(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour,
                        SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            // A null count gives the default of 1. BaseHitPoints is then copied again so Reset
            // restores this value.
            if (hitPoints != null)
                HitPoints = hitPoints;
            else
                HitPoints = 1;

            BaseHitPoints = HitPoints;

            PointValue = 275;

            this.gameReference = gameReference;

            Type = "Frenzy";

            Materialize();
        }

        public override void Update(GameTime gameTime)
        {
            switch (currentState)
            {
                case State.CHASING:
                    {
                        // head for the player, shaken by a random jolt every frame
                        desiredVelocity = Target - pos;
                        desiredVelocity.Normalize();

                        // Each jolt axis is uniform in [-MaxSpeed, MaxSpeed). With MaxSpeed 3, the
                        // velocity is 3 toward the target plus up to ±3 on each axis, so a frame's
                        // jolt can cancel or even reverse the pursuit.
                        jolt = new Vector2(MathHelper.Lerp(-MaxSpeed, MaxSpeed, (float)GameEngine.random.NextDouble()),
                                           MathHelper.Lerp(-MaxSpeed, MaxSpeed, (float)GameEngine.random.NextDouble()));

                        vel = (desiredVelocity * MaxSpeed) + jolt;

                        break;
                    }
            }

            base.Update(gameTime);
        }
    }
}
