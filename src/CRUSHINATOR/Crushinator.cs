/*
 * A boss enemy run by a state machine in Update. It idles, slides sideways toward the player, and
 * charges straight down when the player is below it. It then climbs back up and idles again, while
 * randomly firing rocket volleys and radial acid sprays. The game difficulty sets the number of
 * spray shots, the charge acceleration and the rocket speed. In the exploding state it shakes and
 * sets off shockwave bursts until eight seconds pass, then releases a final ring and marks itself
 * for deletion. Draw also renders the boss health bar and label, and removes the shake offset that
 * Update applied.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Every_Other_Shooter
{
    public class Crushinator : Enemy
    {
        /// <summary>
        /// One full turn in radians, used to space spray shots and shockwave rings.
        /// </summary>
        private const double fullCircle = Math.PI * 2;
        /// <summary>
        /// Launch points relative to pos, two on each side.
        /// </summary>
        List<Vector2> rocketPod1Offsets = new List<Vector2>();
        List<Vector2> rocketPod2Offsets = new List<Vector2>();
        private Texture2D rocketShot;
        private Vector2 eye1Offset;
        private Vector2 eye2Offset;
        Vector2 rocketVel;
        /// <summary>
        /// Magnitude of each spray shot's velocity.
        /// </summary>
        int length = 5;
        /// <summary>
        /// Spray shots per eye in one sweep; set by difficulty.
        /// </summary>
        int shotCount;
        /// <summary>
        /// Seconds spent in IDLE; after 2 the boss starts chasing.
        /// </summary>
        float idleCounter;
        /// <summary>
        /// Seconds spent exploding; the final blast goes off after 8.
        /// </summary>
        float explodeCounter;
        /// <summary>
        /// Milliseconds since the last shockwave burst while exploding.
        /// </summary>
        float explosionTimer;
        /// <summary>
        /// The shake offset now added to pos. It is removed before the next shake is applied or at
        /// the end of Draw.
        /// </summary>
        int randX;
        int randY;
        float accel;
        /// <summary>
        /// Kept between BulletSpray calls, so each sweep continues from the stored angle.
        /// </summary>
        float angle;
        float interval;
        private string message;
        private GameEngine gameReference;

        public Crushinator(
            Texture2D texture,
            Rectangle frameRect,
            Vector2? pivot,
            Vector2? pos,
            Vector2? vel,
            Vector2? scale,
            float? rot,
            float? rotVel,
            float? depth,
            Color? colour,
            SpriteEffects? spriteFlip,
            float? collisionRadius,
            int? hitPoints,
            bool materializeRandom,
            Texture2D hitMask,
            GameEngine gameReference)
            : base(texture,
                frameRect,
                pivot,
                pos,
                vel,
                scale,
                rot,
                rotVel,
                depth,
                colour,
                spriteFlip,
                collisionRadius,
                hitPoints,
                materializeRandom,
                true)
        {
            this.gameReference = gameReference;

            HitPoints = hitPoints;

            hitMaskImage = hitMask;

            //for win-king comparison screen
            BaseHitPoints = HitPoints;

            // A difficulty other than these three leaves shotCount and accel at 0.
            if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
            {
                shotCount = 8;
                accel = .15f;
            }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
            {
                shotCount = 12;
                accel = .2f;
            }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
            {
                shotCount = 16;
                accel = .25f;
            }

            // Angular gap between spray shots: 12 shots give about 0.524 rad (30 degrees).
            interval = (float)fullCircle / shotCount;

            rocketShot = gameReference.Content.Load<Texture2D>("Graphics/RocketShot");

            rocketPod1Offsets.Add(new Vector2(-128, -46));
            rocketPod1Offsets.Add(new Vector2(-104, -46));
            rocketPod2Offsets.Add(new Vector2(104, -46));
            rocketPod2Offsets.Add(new Vector2(128, -46));
            eye1Offset = new Vector2(-44, -66);
            eye2Offset = new Vector2(44, -66);

            hitMaskImage = hitMask;

            Type = "Crushinator";
            // Starting idle gives the player about two seconds before the boss moves or fires.
            currentState = State.IDLE;
        }

        public override void Reset()
        {
            explodeCounter = 0;
            explosionTimer = 0;
            vel = Vector2.Zero;
            currentState = State.IDLE;

            // Animation 0 goes back to its normal 16 frames per second; charging runs it at 32.
            Animations[0].FramesPerSecond = 16;

            // Puts the boss back 150 pixels above the screen center.
            pos = new Vector2(GameEngine.center.X, GameEngine.center.Y - 150);

            //reset gamepad rumble just in case
            gameReference.level.player.GamepadRumbleReset();

            base.Reset();
        }

        /// <summary>
        /// Each pass moves the shared angle on by interval. It fires one acid shot from each eye in
        /// that direction, with velocity (5 cos angle, 5 sin angle). One call therefore sweeps a
        /// ring of shots from both eyes, playing a sound for each pair.
        /// </summary>
        public void BulletSpray()
        {
            do
            {

                angle += interval;

                //left eye
                GlowShot shot = new GlowShot(gameReference.acidShot, gameReference.boltGlow, Color.Green, null, null, new Rectangle(0, 0, 40, 44), pos + eye1Offset, new Vector2(length * (float)Math.Cos(angle), length * (float)Math.Sin(angle)), null, gameReference.level);
                // Each shot gets its own 7-frame animation at 20 frames per second, so shots
                // animate independently.
                Animation shotAnimation = new Animation(gameReference.acidShot.Width, gameReference.acidShot.Height, 7, 0, 0);
                shotAnimation.FramesPerSecond = 20;
                shot.Animations.Add(0, shotAnimation);
                shot.CurrentAnimation = 0;
                gameReference.level.enemyBullets.Add(shot);

                //right eye
                GlowShot shot2 = new GlowShot(gameReference.acidShot, gameReference.boltGlow, Color.Green, null, null, new Rectangle(0, 0, 40, 44), pos + eye2Offset, new Vector2(length * (float)Math.Cos(angle), length * (float)Math.Sin(angle)), null, gameReference.level);
                Animation shotAnimation2 = new Animation(gameReference.acidShot.Width, gameReference.acidShot.Height, 7, 0, 0);
                shotAnimation2.FramesPerSecond = 20;
                shot2.Animations.Add(0, shotAnimation2);
                shot2.CurrentAnimation = 0;
                gameReference.level.enemyBullets.Add(shot2);

                GameEngine.soundBank.PlayCue("Shot3");

                // Once angle passes a full circle it is set back to 0 for the next call. If it
                // reaches 2π without passing it, the while test ends the loop and the angle is
                // kept.
                if (angle > fullCircle)
                {
                    angle = 0;
                    return;
                }

            } while (angle < fullCircle);
        }

        public void FireRockets()
        {
            //left pods
            foreach (Vector2 podOffset in rocketPod1Offsets)
            {
                // When the player is below the boss, every pod aims at a point 175 pixels below
                // the boss's center, so the rockets converge there. Otherwise the direction runs
                // from the boss's center toward the player.
                if (Target.Y > pos.Y)
                {
                    rocketVel = new Vector2(pos.X, pos.Y + 175) - (pos + podOffset);
                }
                else
                {
                    rocketVel = Target - pos;
                }

                // Normalizing before scaling makes rocket speed depend only on difficulty. From
                // pod (-128, -46), the below case gives (128, 221), about (0.50, 0.87), which is
                // about (6.0, 10.4) at normal speed 12.
                rocketVel.Normalize();

                if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                {
                    rocketVel *= 10;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                {
                    rocketVel *= 12;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                {
                    rocketVel *= 14;
                }

                // A 16-pixel rocket pivoted at its center (8, 8) and launched from the pod.
                Rocket rocket = new Rocket(rocketShot, new Rectangle(0, 0, 16, 16), new Vector2(8, 8), pos + podOffset, rocketVel, null, null, null, 1f, null, SpriteEffects.None, null, 1, gameReference.level);
                Animation rocketAnimation = new Animation(16, 16, 1, 0, 0);
                rocket.Animations.Add(0, rocketAnimation);
                rocket.CurrentAnimation = 0;
                rocketAnimation.FramesPerSecond = 1;

                // Rockets go into the level's enemies list, not enemyBullets.
                gameReference.level.enemies.Add(rocket);

                GameEngine.soundBank.PlayCue("MissileLaunch");
            }

            //right pods
            foreach (Vector2 podOffset in rocketPod2Offsets)
            {
                // Same aiming as the left pods. From (104, -46) the below case aims along (-104,
                // 221), mirroring the left side.
                if (Target.Y > pos.Y)
                {
                    rocketVel = new Vector2(pos.X, pos.Y + 175) - (pos + podOffset);
                }
                else
                {
                    rocketVel = Target - pos;
                }

                rocketVel.Normalize();

                if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                {
                    rocketVel *= 10;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                {
                    rocketVel *= 12;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                {
                    rocketVel *= 14;
                }

                Rocket rocket = new Rocket(rocketShot, new Rectangle(0, 0, 16, 16), new Vector2(8, 8), pos + podOffset, rocketVel, null, null, null, 1f, null, SpriteEffects.None, null, 1, gameReference.level);
                Animation rocketAnimation = new Animation(16, 16, 1, 0, 0);
                rocket.Animations.Add(0, rocketAnimation);
                rocket.CurrentAnimation = 0;
                rocketAnimation.FramesPerSecond = 1;

                gameReference.level.enemies.Add(rocket);

                GameEngine.soundBank.PlayCue("MissileLaunch");
            }

        }

        public override void Update(GameTime gameTime)
        {
            // Each update gives a 1 in 100 chance of a rocket volley and a 1 in 75 chance of a
            // spray. These rolls apply in any state except exploding, idle and charging.
            if (GameEngine.random.Next(100) == 1 && currentState != State.EXPLODING && currentState != State.IDLE && currentState != State.CHARGING)
            {
                FireRockets();
            }
            if (GameEngine.random.Next(75) == 1 && currentState != State.EXPLODING && currentState != State.IDLE && currentState != State.CHARGING)
            {
                BulletSpray();
            }

            switch (currentState)
            {
                case State.IDLE:
                    idleCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (idleCounter > 2)
                    {
                        idleCounter = 0;
                        currentState = State.CHASING;
                    }
                    break;
                case State.CHASING:
                    Vector2 targetDir = Target - pos;
                    targetDir.Normalize();
                    // Only the horizontal part of the unit direction is used, so the boss tracks
                    // the player sideways at up to MaxSpeed and vel.Y is left alone.
                    vel.X = targetDir.X * MaxSpeed;

                    // The charge begins when the player is within 150 pixels sideways and below
                    // the boss; the animation speeds up to show it.
                    if (Target.X < pos.X + 150 && Target.X > pos.X - 150 && Target.Y > pos.Y && currentState != State.CHARGING)
                    {
                        Animations[0].FramesPerSecond = 32;
                        currentState = State.CHARGING;
                    }

                    break;
                case State.CHARGING:
                    // Fall speed grows by accel every update: 0.15, 0.2 or 0.25 by difficulty.
                    vel.Y += accel;
                    // Landing shakes the screen for 40, rumbles the pad, stops the fall and slows
                    // the animation back to 16. The boss then starts climbing back up.
                    if (pos.Y + boundingBox.Height / 2 > GameEngine.gameBounds.Bottom - 10)
                    {
                        gameReference.level.screenQuakeTimer = 40;
                        GameEngine.soundBank.PlayCue("MegaBomb");

                        gameReference.level.player.GamepadRumble(.55f, .35f);
                        vel.Y = 0;
                        Animations[0].FramesPerSecond = 16;
                        currentState = State.EVADING;
                    }
                    break;
                case State.EVADING:

                    // Climbs straight up at 4 per update until its y is 210 or less, then stops
                    // and idles again.
                    vel.Y = -4;
                    vel.X = 0;

                    if (pos.Y <= 210)
                    {
                        vel = Vector2.Zero;
                        currentState = State.IDLE;
                    }

                    break;
                case State.EXPLODING:
                    // Velocity is held at zero, so the vel * .5 added to each shockwave below adds
                    // nothing.
                    vel = Vector2.Zero;

                    explodeCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    explosionTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    // After 8 seconds the final blast fires a ring of 8 shockwaves from a random
                    // starting angle, 45 degrees apart.
                    if (explodeCounter > 8)
                    {
                        gameReference.level.screenQuakeTimer = 30;
                        gameReference.level.player.GamepadRumble(.35f, .15f);

                        GameEngine.soundBank.PlayCue("BossExplosion");
                        int shockCount = 8;

                        float offset = (float)(GameEngine.random.NextDouble() * fullCircle);

                        for (int i = 0; i < shockCount; i++)
                        {
                            // Create a rotation matrix for this shockwave's direction
                            Matrix rotationMatrix = Matrix.CreateRotationZ(offset);

                            // Transform the unit vector by the rotation matrix
                            Vector2 relPos = Vector2.Transform(Vector2.UnitY, rotationMatrix);

                            // Set the velocity of the shockwave
                            Vector2 shockVel = relPos * 3;
                            shockVel += vel * .5f;

                            // Determine the position of the explosion
                            Vector2 spritePos = pos + relPos;

                            // Create the sprite
                            Sprite shockWave = new Sprite(gameReference.shockWaveSheet, new Rectangle(0, 0, 120, 120), new Vector2(60, 60), spritePos, shockVel, null, null, null, 0f, Color.White);
                            Animation shockWaveAnim = new Animation(gameReference.shockWaveSheet.Width, gameReference.shockWaveSheet.Height, 7, 0, 0);
                            shockWaveAnim.FramesPerSecond = 15;
                            shockWaveAnim.AnimationType = Animation.animationType.FORWARD_ONCE;
                            shockWaveAnim.KillOnComplete = true;
                            shockWave.Animations.Add(0, shockWaveAnim);
                            shockWave.CurrentAnimation = 0;
                            gameReference.level.explosions.Add(shockWave);

                            offset += (float)(fullCircle / shockCount);
                        }

                        markedForDeletion = true;
                    }
                    else
                    {
                        // Random.Next excludes its upper bound, so each axis shakes by -14 to 42
                        // pixels.
                        int min = -14;
                        int max = 13 + 30;
                        // undo a shake that no draw has undone yet
                        pos.X -= randX;
                        pos.Y -= randY;

                        randX = GameEngine.random.Next(min, max);
                        randY = GameEngine.random.Next(min, max);
                        pos.X += randX;
                        pos.Y += randY;

                        // Bursts go off only while the whole-second count is even: 0–1, 2–3, 4–5
                        // and 6–7 s.
                        if ((int)explodeCounter % 2 == 0)
                        {
                            int shockCount = 4;
                            float offset = (float)(GameEngine.random.NextDouble() * fullCircle);

                            // Within those seconds a burst fires about every 50 ms. The timer
                            // keeps running through the odd seconds, so each even second starts
                            // with a burst right away.
                            if (explosionTimer > 50)
                            {
                                // Four shockwaves, 90 degrees apart from a random start.
                                for (int i = 0; i < shockCount; i++)
                                {
                                    // Create a rotation matrix for this shockwave's direction
                                    Matrix rotationMatrix = Matrix.CreateRotationZ(offset);

                                    // Transform the unit vector by the rotation matrix
                                    Vector2 relPos = Vector2.Transform(Vector2.UnitY, rotationMatrix);

                                    // Set the velocity of the shockwave
                                    Vector2 shockVel = relPos * 3;
                                    shockVel += vel * .5f;

                                    // Determine the position of the explosion
                                    Vector2 spritePos = pos + relPos;

                                    // Create the sprite
                                    Sprite shockWave = new Sprite(gameReference.shockWaveSheet, new Rectangle(0, 0, 120, 120), new Vector2(60, 60), spritePos, shockVel, null, null, null, 0f, Color.White);
                                    Animation shockWaveAnim = new Animation(gameReference.shockWaveSheet.Width, gameReference.shockWaveSheet.Height, 7, 0, 0);
                                    shockWaveAnim.FramesPerSecond = 15;
                                    shockWaveAnim.AnimationType = Animation.animationType.FORWARD_ONCE;
                                    shockWaveAnim.KillOnComplete = true;
                                    shockWave.Animations.Add(0, shockWaveAnim);
                                    shockWave.CurrentAnimation = 0;
                                    gameReference.level.explosions.Add(shockWave);

                                    offset += (float)(fullCircle / shockCount);
                                }

                                GameEngine.soundBank.PlayCue("BossExplosion");
                                gameReference.level.screenQuakeTimer = 30;
                                gameReference.level.player.GamepadRumble(.35f, .15f);

                                // Adds a chunk emitter built from the boss's own texture and frame
                                // at its position.
                                gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_RANDOM, GameEngine.gameBounds, texture, frameRect, pos, 2, 64, false, false, false, true, false));
                                explosionTimer = 0;
                            }


                        }
                    }

                    break;
                case State.STOMPING:
                    break;
            }

            // Runs after the state logic, so the base update sees the velocity chosen above.
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            // The bar border is centered on the screen at y 676.
            spriteBatch.Draw(gameReference.bossBarBorder, new Vector2((int)GameEngine.center.X - gameReference.bossBarBorder.Width / 2, 676),ColorCycler.WilliamsUltra);

            // Bar width scales with HitPoints out of 200: 100 hit points fill half the bar
            // texture. The bar pulses red below 50 and blue otherwise.
            if (HitPoints < 50 && HitPoints != null)
                spriteBatch.Draw(gameReference.bossBar, new Rectangle((int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678, (int)((gameReference.bossBar.Width) * ((double)HitPoints / 200)), 24), new Rectangle(0, 0, gameReference.bossBar.Width, 24), ColorCycler.RedPulse);
            else
                spriteBatch.Draw(gameReference.bossBar, new Rectangle((int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678, (int)((gameReference.bossBar.Width) * ((double)HitPoints / 200)), 24), new Rectangle(0, 0, gameReference.bossBar.Width, 24), ColorCycler.BluePulse);

            message = "BOSS";
            // A black copy offset 2 pixels right and down acts as a shadow under the color-cycling
            // label, both centered by measured width.
            spriteBatch.DrawString(gameReference.williamsFont, message, new Vector2((GameEngine.center.X - gameReference.williamsFont.MeasureString(message).X / 2) + 2, 678 + 2), Color.Black);
            spriteBatch.DrawString(gameReference.williamsFont, message, new Vector2(GameEngine.center.X - gameReference.williamsFont.MeasureString(message).X / 2, 678), ColorCycler.RGB);

            //to prevent the crushinator from doing his evil quake at the player
            if (currentState == State.EXPLODING && GameEngine.currentGameState != GameEngine.GameState.GAME_PAUSED && GameEngine.currentGameState != GameEngine.GameState.EXIT_LEVEL_PROMPT)
            {
                pos.X -= randX;
                pos.Y -= randY;
                randX = 0;
                randY = 0;
            }
        }
    }
}
