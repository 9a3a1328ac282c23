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
        Vector2 bulletVel;

        public Negatron(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour,
                        SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, Texture2D hitMask, Level levelReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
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

                        vel = desiredVelocity * MaxSpeed;

                        // the enemies screen has no level to shoot into
                        if (levelReference != null && GameEngine.random.Next(100) == 1)
                        {
                            bulletVel = Target - pos;
                            bulletVel.Normalize();
                            bulletVel *= 5f;

                            GlowShot glowShot = new GlowShot(levelReference.gameEngine.boltShot, levelReference.gameEngine.boltGlow, Color.Red, null, null, new Rectangle(0, 0, 40, 44), pos, bulletVel, null, levelReference);
                            Animation glowShotAnim = new Animation(levelReference.gameEngine.boltShot.Width, levelReference.gameEngine.boltShot.Height, 7, 0, 0);
                            glowShotAnim.FramesPerSecond = 20;
                            glowShot.Animations.Add(0u, glowShotAnim);
                            glowShot.CurrentAnimation = 0u;

                            levelReference.enemyBullets.Add(glowShot);
                            GameEngine.soundBank.PlayCue("ElectricShock");
                        }

                        break;
                    }
            }

            base.Update(gameTime);
        }
    }
}
