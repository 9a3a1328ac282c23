/*
 * An enemy that weaves toward its target and fires aimed shrapnel at random moments. The
 * constructor fills in defaults and keeps the engine reference that later supplies the shot
 * texture and the level's shrapnel list. Each Update may fire first and then, while chasing, sets
 * the velocity before handing over to the base update.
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
    public class Demon : Enemy
    {
        Vector2 perpVelocity;
        Vector2 desiredVelocity;
        float counter;
        GameEngine gameReference;

        Vector2 bulletVel;

        public Demon(Texture2D texture, Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour,
                        SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, false)
        {
            // Null hit points default to one, and BaseHitPoints records whichever value was
            // chosen.
            if (hitPoints != null)
                HitPoints = hitPoints;
            else
                HitPoints = 1;

            BaseHitPoints = HitPoints;

            PointValue = 250;

            // A random start in [0, 1) puts each demon at a different point of the wobble, so
            // demons spawned together do not move in step.
            counter = (float)GameEngine.random.NextDouble();

            this.gameReference = gameReference;

            Type = "Demon";

            Materialize();
        }



        public override void Update(GameTime gameTime)
        {

            // Next(60) returns 0 to 59, so a shot comes on about one update in sixty, and never
            // while materializing or idle.
            if (GameEngine.random.Next(60) == 1 && currentState != State.MATERIALIZING && currentState != State.IDLE)
            {
                if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                {

                    // Next's upper bound is exclusive, so easy aim is pushed 20 to 39 units off
                    // target on each axis. Shots travel at 400 on easy, 500 on normal and 600 on
                    // hard.
                    Vector2 randomVector = new Vector2(GameEngine.random.Next(20, 40), GameEngine.random.Next(20, 40));

                    bulletVel = (Target + randomVector) - pos;
                    bulletVel.Normalize();
                    bulletVel *= 400f;

                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                {
                    
                    bulletVel = Target - pos;
                    bulletVel.Normalize();
                    bulletVel *= 500f;

                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                {

                    bulletVel = Target - pos;
                    bulletVel.Normalize();
                    bulletVel *= 600f;

                } 

                // The shot goes into the level's shrapnel list through the engine reference. Its
                // single-frame animation is stored under key 0 and made current.
                Shrapnel shrapnel = new Shrapnel(gameReference.enemyShot, GameEngine.gameBounds, "WILLIAMS_ULTRA", new Rectangle(0, 0, gameReference.enemyShot.Width, gameReference.enemyShot.Height), pos, bulletVel, new Vector2(1, 1), null, null, 0, 6);
                Animation shrapnelAnim = new Animation(gameReference.enemyShot.Width, gameReference.enemyShot.Height, 1, 0, 0);
                shrapnel.Animations.Add(0u, shrapnelAnim);
                shrapnel.CurrentAnimation = 0u;
                shrapnelAnim.FramesPerSecond = 15;
                gameReference.level.shrapnel.Add(shrapnel);


                GameEngine.soundBank.PlayCue("Shot2");

            }

            switch (currentState)
            {
                case State.CHASING:
                    {

                        // The counter grows a fixed 0.1 per update, not by elapsed time.
                        counter += 0.1f;

                        // Sines in a 3:2 ratio with half-widths 4 and 3 trace a looping wobble
                        // that repeats after counter grows by 4π, about 126 updates. For example,
                        // at counter π/2, x is about 2.83 and y is 3.
                        float x = (float)(4 * Math.Sin((3 * counter) / 2));
                        float y = (float)(3 * Math.Sin(counter));
                        perpVelocity = new Vector2(x, y);

                        desiredVelocity = Target - pos;
                        desiredVelocity.Normalize();

                        vel = (desiredVelocity * MaxSpeed) + perpVelocity; 

                        break;
                    }
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

        }
    }
}
