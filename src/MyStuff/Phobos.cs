/*
 * Drives an enemy that chases Target in bursts: it stands still for part of a cycle counted in
 * draws, then lunges at MaxSpeed plus a bonus that grows over time. Draw advances frameCounter and
 * Update reads it, so the lengths of the pauses and bursts depend on how Draw and Update calls
 * interleave.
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
    public class Phobos : Enemy
    {
        /// <summary>
        /// Grows by 0.2 per second of game time and is added to the chase speed, for example 2
        /// after 10 seconds; Reset sets it back to zero.
        /// </summary>
        float speedTimer;

        int frameCounter;
        int frameLimit;

        public Phobos(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot,
                      float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints,
                      bool materializeRandom)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            if (hitPoints != null) { this.HitPoints = hitPoints; }
            else { this.HitPoints = 1; }
            this.BaseHitPoints = this.HitPoints;

            // A random value from 20 to 29, so different Phobos instances lunge out of step.
            frameLimit = GameEngine.random.Next(20, 30);

            this.PointValue = 200;
            this.defaultState = State.CHASING;
            this.Type = "Phobos";

            this.Materialize();
        }
        public override void Reset()
        {
            speedTimer = 0f;
            base.Reset();
        }

        public override void Update(GameTime gameTime)
        {
            speedTimer += (float)gameTime.ElapsedGameTime.TotalSeconds / 5;

            switch (currentState)
            {
                case (State.CHASING):
                    // Moves only while frameCounter is above frameLimit and holds still otherwise.
                    if (frameCounter > frameLimit)
                    {
                        Vector2 direction = Target - pos;
                        direction.Normalize();
                        vel = direction * (MaxSpeed+speedTimer);
                    }
                    else { vel = Vector2.Zero; }
                    break;
            }

            base.Update(gameTime);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            frameCounter++;
            // The counter cycles from 0 to frameLimit+10, so with frameLimit 20 the enemy lunges
            // for 10 of every 31 draws.
            if (frameCounter > frameLimit+10)
            {
                frameCounter = 0;
            }
            base.Draw(spriteBatch);
        }
    }
}
