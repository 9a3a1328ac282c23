/*
 * Runs an enemy that weaves toward its Target and blows up once within 150 units of it. Each
 * chasing update bends the direct heading sideways by a factor from a precomputed sine table. When
 * it detonates, it marks itself for deletion and hands a shockwave sprite, shrapnel, a sound,
 * screen shake and controller rumble to the level.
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
    public class Martyr : Enemy
    {
        private Level levelReference;
        private Random randomNumber = new Random();

        private Vector2 perpendicularVel;
        /// <summary>
        /// Half a sine wave over 256 steps, doubled and truncated to whole numbers. It holds small
        /// whole factors: 0 near both ends and at least 1 in the middle.
        /// </summary>
        private short[] sine_table = new short[256];
        /// <summary>
        /// Steps by 8, so a full sweep of the table takes 32 chasing updates.
        /// </summary>
        private int sineIndex;

        public Martyr(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, Level level, Texture2D hitMask)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            if (hitPoints != null)
            {
                HitPoints = hitPoints;
            }
            else
            {
                HitPoints = 4;
            }

            BaseHitPoints = HitPoints;

            PointValue = 450;

            hitMaskImage = hitMask;
            
            levelReference = level;

            Type = "Martyr";

            for (int i = 0; i < 256;  ++i)
            {
                // 0.0174532 converts degrees to radians and 0.703125 is 180/256, so i from 0 to
                // 255 covers 0 to about 179.3 degrees.
                float Rad = (float)i * 0.0174532f * 0.703125f;
                sine_table[i] = (short)(Math.Sin(Rad)*2);
            }
            Materialize();
        }

        private int rand(int range)
        {
            return (Math.Abs(randomNumber.Next())) % range;
        }

        public override void Reset()
        {
            // Reset restores 4 hit points whatever value the constructor received.
            HitPoints = 4;
            base.Reset();
        }

        public override void Update(GameTime gameTime)
        {
            switch (currentState)
            {
                case State.CHASING:
                    Vector2 distanceFromPlayer = Target - pos;
                    // (dy, -dx) is the offset turned by 90 degrees at equal length. A factor of 1
                    // aims the sum 45 degrees off the direct line, and a factor of 0 aims straight
                    // at the target.
                    perpendicularVel = new Vector2(distanceFromPlayer.Y, -distanceFromPlayer.X) * sine_table[sineIndex];
                    sineIndex += 8;
                    if (sineIndex > 255)
                    {
                        sineIndex = 0;
                    }
                    distanceFromPlayer = distanceFromPlayer + perpendicularVel;
                    distanceFromPlayer.Normalize();
                    // Normalizing first gives a speed of MaxSpeed regardless of distance.
                    vel = distanceFromPlayer * MaxSpeed;

                    Vector2 distanceFromExplosion = pos - Target;
                    float distanceOutside = distanceFromExplosion.Length();
                    // Within 150 units the enemy detonates instead of continuing its approach.
                    if (distanceOutside < 150)
                    {
                        markedForDeletion = true;
                        // Shockwave frames are 120 by 120 with pivot (60, 60), which centres the
                        // blast on the enemy.
                        Sprite explosion = new Sprite(levelReference.gameEngine.shockWaveSheet, new Rectangle(0, 0, 120, 120), new Vector2(60, 60), pos, null, null, null, null, 0, Color.White, SpriteEffects.None, null);
                        Animation explositionAnimation = new Animation(levelReference.gameEngine.shockWaveSheet.Width, levelReference.gameEngine.shockWaveSheet.Height, 7, 0, 0);
                        explositionAnimation.FramesPerSecond = 15;
                        explositionAnimation.AnimationType = Animation.animationType.FORWARD_ONCE;
                        // KillOnComplete lets a SpriteList holding the shockwave drop it after its
                        // seven frames play once, about half a second at 15 fps.
                        explositionAnimation.KillOnComplete = true;
                        explosion.Animations.Add(0, explositionAnimation);
                        explosion.CurrentAnimation = 0;
                        levelReference.explosions.Add(explosion);
                        levelReference.ShrapnelBath(
                        levelReference.gameEngine.megaShrapnel, new Vector2(pos.X, pos.Y), 16, "WILLIAMS_ULTRA");
                        GameEngine.soundBank.PlayCue("MineExplosion");
                        levelReference.screenQuakeTimer = 20;
                        levelReference.player.GamepadRumble(0.55f, 0.35f);
                        
                    }
                   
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
