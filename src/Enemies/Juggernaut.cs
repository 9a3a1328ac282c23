/*
 * A boss enemy that idles, then wanders in random moves along one axis while carrying four skulls
 * that it launches at Target. Once in the EXPLODING state, it shakes through eight seconds of
 * shock waves and chunk bursts, then removes itself. Update adds the skulls on its first call,
 * runs the step for the current state, keeps the body inside the game bounds, then calls the base
 * Update and moves the seated skulls with it. The skulls list and skullOffsets are matched by
 * index, and Level's BossPosition is refreshed on every Update. The shake is added to pos in
 * Update and taken off again in Draw, so the two must keep alternating.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Every_Other_Shooter
{
    public class Juggernaut : Enemy
    {
        /// <summary>
        /// The game whose level, textures, font and sounds this boss uses; the level's player,
        /// enemies, explosions and chunk systems are all reached through it.
        /// </summary>
        private GameEngine gameReference;

        // where Level puts the Juggernaut, and where it goes back to when the level restarts
        private Vector2 startPosition = new Vector2(GameEngine.center.X, GameEngine.center.Y - 100f);

        //Skulls: they ride on the Juggernaut at their offsets until it launches them at the player
        private List<Skull> skulls = new List<Skull>();
        /// <summary>
        /// skullOffsets[i] is the seat of skulls[i] relative to pos; AddSkulls builds skulls in the
        /// same order, which is what lets Update pair them by index.
        /// </summary>
        private List<Vector2> skullOffsets = new List<Vector2>();

        //Wander Variables
        private float idleCounter, explodeCounter, explosionTimer;
        /// <summary>
        /// Bounds for RandomDuration, in whole seconds.
        /// </summary>
        private int minWanderDuration = 2, maxWanderDuration = 4;
        /// <summary>
        /// Seconds the current direction lasts; it starts at 0, so the first WANDERING update with
        /// any elapsed time picks a direction at once.
        /// </summary>
        private float wanderDuration;
        private float timer;
        /// <summary>
        /// The shake last added to pos while EXPLODING, kept so Update or Draw can subtract it
        /// before pos is used again.
        /// </summary>
        private int randX, randY;

        const double fullCircle = 2 * Math.PI;

        //Health Bar
        private string message;

        public Juggernaut(Texture2D texture, Rectangle frameRect,
            Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel,
            float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, Texture2D hitMask,
            GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, true)
        {
            this.gameReference = gameReference;
            // With no hit points given the default is 200; BaseHitPoints copies the result so the
            // health bar measures against the starting value.
            if (hitPoints != null)
                HitPoints = hitPoints;
            else
                HitPoints = 200;

            hitMaskImage = hitMask;
            BaseHitPoints = HitPoints;

            // Two seats on each side, 144 pixels out from the centre and 40 above or below it.
            skullOffsets.Add(new Vector2(-144, -40));
            skullOffsets.Add(new Vector2(-144, 40));
            skullOffsets.Add(new Vector2(144, -40));
            skullOffsets.Add(new Vector2(144, 40));

            Type = "Juggernaut";
            currentState = Enemy.State.IDLE;
        }
        /// <summary>
        /// Puts the boss back, idle, at startPosition with every timer at zero, and resets the
        /// player's rumble, which the explosion may have started, before the base reset.
        /// </summary>
        public override void Reset()
        {
            idleCounter = 0;
            explodeCounter = 0;
            explosionTimer = 0;
            timer = 0;
            wanderDuration = 0;
            vel = Vector2.Zero;
            currentState = Enemy.State.IDLE;
            pos = startPosition;
            gameReference.level.player.GamepadRumbleReset();

            base.Reset();
        }

        // the skulls join the level's enemies after the Juggernaut, so it stays first in the list
        private void AddSkulls()
        {
            // Each skull starts on its seat, pos + offset, and is given twice the boss's MaxSpeed.
            foreach (Vector2 offset in skullOffsets)
            {
                Skull skull = new Skull(gameReference.skullSheet, new Rectangle(0, 0, 64, 64), new Vector2(32, 32),
                    pos + offset, null, null, null, null, 0, Color.White, SpriteEffects.None, null, null, false,
                    gameReference.skullHitMask, startPosition + offset, offset, gameReference.level);

                Animation skullAnim = new Animation(gameReference.skullSheet.Width, gameReference.skullSheet.Height, 1, 0, 0);
                skull.Animations.Add(0, skullAnim);
                skull.CurrentAnimation = 0;
                skull.MaxSpeed = MaxSpeed * 2;
                skull.BaseSpeed = MaxSpeed * 2;

                skulls.Add(skull);
                gameReference.level.enemies.Add(skull);
            }
        }
        /// <summary>
        /// Sends at most one skull per call: the first seated one (IDLE and not deleted) gets a
        /// straight velocity toward Target at its MaxSpeed and starts CHASING.
        /// </summary>
        private void LaunchSkull()
        {
            foreach (Skull skull in skulls)
            {
                if (skull.currentState == Enemy.State.IDLE && !skull.markedForDeletion)
                {
                    Vector2 skullVel = Target - skull.pos;
                    skullVel.Normalize();
                    skull.vel = skullVel * skull.MaxSpeed;
                    skull.currentState = Enemy.State.CHASING;
                    return;
                }
            }
        }
        /// <summary>
        /// The inner call adds 0 to 3 to the upper bound, so with 2 and 4 the result is 2 to 4
        /// seconds; an inner 3 gives Next(2, 5), and an inner 0 gives Next(2, 2), which returns 2.
        /// </summary>
        private int RandomDuration()
        {
            return GameEngine.random.Next(minWanderDuration, minWanderDuration + GameEngine.random.Next(maxWanderDuration));
        }
        private void RandomDirection()
        {
            // Eight outcomes, two per direction, so each of the four directions has the same odds;
            // the speed is MaxSpeed along one axis only.
            int direction = GameEngine.random.Next(8);

            switch (direction)
            {
                case 0: //RIGHT
                case 7:
                    vel.Y = 0;
                    vel.X = this.MaxSpeed;
                    break;
                case 1: //LEFT
                case 6:
                    vel.Y = 0;
                    vel.X = -this.MaxSpeed;
                    break;
                case 2: //DOWN
                case 5:
                    vel.Y = this.MaxSpeed;
                    vel.X = 0;
                    break;
                case 3: //UP
                case 4:
                    vel.Y = -this.MaxSpeed;
                    vel.X = 0;
                    break;
            }
            wanderDuration = RandomDuration();
        }
        private void ShockWaves(int shockWaves)
        {
            // A random starting angle, then the waves are spaced a full turn divided by their
            // count apart: ShockWaves(4) gives four waves 90 degrees apart, and ShockWaves(8)
            // gives eight waves 45 degrees apart.
            float shockWaveAngle = (float)(GameEngine.random.NextDouble() * fullCircle);

            for (int i = 0; i < shockWaves; ++i)
            {
                Matrix rotation = Matrix.CreateRotationZ(shockWaveAngle);

                Vector2 direction = Vector2.Transform(Vector2.UnitY, rotation);
                // Each wave moves outward at 3 pixels a frame plus half of the boss's own
                // velocity, and it spawns one pixel out from pos along its direction.
                Vector2 velocity = direction * 3.0f;
                velocity += (this.vel * 0.50f);

                Vector2 spawnPoint = this.pos + direction;

                Sprite explosion = new Sprite(gameReference.shockWaveSheet, new Rectangle(0, 0, 120, 120),
                    new Vector2(60f, 60f), spawnPoint, velocity, null, null, null, 0f, Color.White, SpriteEffects.None, null);

                Animation expAnim = new Animation(gameReference.shockWaveSheet.Width, gameReference.shockWaveSheet.Height, 7, 0, 0);
                expAnim.FramesPerSecond = 15;
                expAnim.AnimationType = Animation.animationType.FORWARD_ONCE;

                expAnim.KillOnComplete = true;

                explosion.Animations.Add(0, expAnim);
                explosion.CurrentAnimation = 0;
                gameReference.level.explosions.Add(explosion);

                shockWaveAngle += (float)(fullCircle / shockWaves);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // skulls is never emptied, so this runs only on the first Update; Reset doesn't
            // rebuild them.
            if (skulls.Count == 0)
            { AddSkulls(); }

            // One chance in 120 per update to send a seated skull; a boss that is idle or
            // exploding never launches one.
            if (GameEngine.random.Next(120) == 1 && currentState != Enemy.State.EXPLODING && currentState != Enemy.State.IDLE)
            { LaunchSkull(); }

            switch (currentState)
            {
                case (State.IDLE):
                    {
                        idleCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        // Waits just over 3 seconds before it starts to wander.
                        if (idleCounter > 3f)
                        {
                            idleCounter = 0;
                            currentState = Enemy.State.WANDERING;
                        }
                        break;
                    }
                case (State.WANDERING):
                    {
                        //Timer variables for changes in direction
                        timer = timer + (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (timer > wanderDuration)
                        {
                            RandomDirection();
                            timer = 0f;
                        }
                        break;
                    }
                case (State.EXPLODING):
                    {
                        // The boss stops moving while it explodes.
                        vel = Vector2.Zero;

                        // the skulls die with their master, or the level would never end
                        foreach (Skull skull in skulls)
                        {
                            // Each live skull gets one 1-second uniform burst of 6-pixel chunks
                            // and is marked for deletion, so this check makes the burst happen
                            // once per skull, on the first exploding update.
                            if (!skull.markedForDeletion)
                            {
                                gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM,
                                    GameEngine.gameBounds, skull.texture, skull.frameRect, skull.pos, 1, 6, true, false, false, true, false));
                                skull.markedForDeletion = true;
                            }
                        }

                        //explodeCounter is in seconds
                        explodeCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        // explodeCounter times the whole 8-second death in seconds; explosionTimer
                        // times the gap since the last burst in milliseconds.
                        explosionTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        // After 8 seconds: one last quake, rumble and explosion sound, eight shock
                        // waves, and then the boss deletes itself.
                        if (explodeCounter > 8f)
                        {
                            gameReference.level.screenQuakeTimer = 30;
                            gameReference.level.player.GamepadRumble(0.35f, 0.15f);

                            GameEngine.soundBank.PlayCue("BossExplosion");

                            ShockWaves(8);
                            this.markedForDeletion = true;
                        }
                        else
                        {
                            //Shake position
                            int min = -14;
                            // The shake offsets fall between -14 and 43 pixels on each axis.
                            int max = 43;

                            // undo a shake that no draw has undone yet
                            pos.X -= randX;
                            pos.Y -= randY;

                            randX = GameEngine.random.Next(min, max);
                            randY = GameEngine.random.Next(min, max);

                            pos.X += randX;
                            pos.Y += randY;

                            // Bursts come only during the even whole seconds of the countdown (0,
                            // 2, 4, 6), at most one per 50 ms. At explodeCounter 2.3, (int)2.3 % 2
                            // == 0, so a burst fires once 50 ms have passed. explosionTimer keeps
                            // counting through the odd seconds, so the first update of each even
                            // second bursts at once.
                            if ((int)explodeCounter % 2 == 0 && explosionTimer > 50.0f)
                            {
                                ShockWaves(4);
                                GameEngine.soundBank.PlayCue("BossExplosion");
                                gameReference.level.screenQuakeTimer = 30;
                                gameReference.level.player.GamepadRumble(0.35f, 0.15f);

                                // The boss's own frame scatters in 2-second random bursts of
                                // coarse 60-pixel chunks, drawn over the sprite, which is still
                                // whole.
                                gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.
                                    EXPLODE_RANDOM, GameEngine.gameBounds,
                                                                texture, frameRect, this.pos, 2f, 60,
                                                                false, false, false, true, false));
                                explosionTimer = 0f;
                            }
                        }
                        break;
                    }
                default:
                    break;
            }

            // Keeps the bounding box inside gameBounds: the centre is pinned half a box in from
            // the crossed edge and the velocity is reversed. Wander velocities lie on one axis, so
            // reversing the whole vector reverses just that axis.
            if (pos.X - boundingBox.Width / 2 < GameEngine.gameBounds.Left)
            {
                pos.X = GameEngine.gameBounds.Left + boundingBox.Width / 2;
                vel = -vel;
            }
            else if (pos.X + boundingBox.Width / 2 > GameEngine.gameBounds.Right)
            {
                pos.X = GameEngine.gameBounds.Right - boundingBox.Width / 2;
                vel = -vel;
            }

            if (pos.Y - boundingBox.Height / 2 < GameEngine.gameBounds.Top)
            {
                pos.Y = GameEngine.gameBounds.Top + boundingBox.Height / 2;
                vel = -vel;
            }
            else if (pos.Y + boundingBox.Height / 2 > GameEngine.gameBounds.Bottom)
            {
                pos.Y = GameEngine.gameBounds.Bottom - boundingBox.Height / 2;
                vel = -vel;
            }
            // base.Update applies vel to pos after the shake and the clamp, and it refreshes the
            // bounding box.
            base.Update(gameTime);

            // Skull flies home to BossPosition + its offset
            gameReference.level.BossPosition = pos;

            // carry the skulls that are home, and catch the ones flying home (Skull only stops on the exact pixel)
            for (int i = 0; i < skulls.Count; i++)
            {
                // A skull flying home is caught and made IDLE once it is within one step (its
                // MaxSpeed) of its seat.
                if (skulls[i].currentState == Enemy.State.EVADING &&
                    Vector2.Distance(skulls[i].pos, pos + skullOffsets[i]) <= skulls[i].MaxSpeed)
                {
                    skulls[i].currentState = Enemy.State.IDLE;
                }
                if (skulls[i].currentState == Enemy.State.IDLE)
                {
                    // Seated skulls are put on their seat on every update, so they follow the
                    // boss's movement and its shake.
                    skulls[i].pos = pos + skullOffsets[i];
                }
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The body is drawn first, with the shake from this frame's Update still in pos.
            base.Draw(spriteBatch);

            spriteBatch.Draw(gameReference.bossBarBorder, new Vector2((int)GameEngine.center.X - (gameReference.bossBarBorder.Width / 2), 676), ColorCycler.WilliamsUltra);

            // BaseHitPoints / 4 is integer division: with 200 base points the bar turns red below
            // 50. At 40 points it is red and 40/200 = 20% of the bar texture wide. Hit points
            // below 0 draw an empty bar.
            if (HitPoints < BaseHitPoints / 4)
            {
                spriteBatch.Draw(gameReference.bossBar, new Rectangle((int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678,
                    (int)(gameReference.bossBar.Width * (Math.Max(HitPoints.Value, 0) / (double)BaseHitPoints.Value)), 24),
                    new Rectangle(0, 0, gameReference.bossBar.Width, 24), ColorCycler.RedPulse);
            }
            else
            {
                spriteBatch.Draw(gameReference.bossBar, new Rectangle((int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678,
                    (int)(gameReference.bossBar.Width * (Math.Max(HitPoints.Value, 0) / (double)BaseHitPoints.Value)), 24),
                    new Rectangle(0, 0, gameReference.bossBar.Width, 24), ColorCycler.BluePulse);
            }
            // BOSS is centred on the screen, drawn first in black 2 pixels right and 2 down as a
            // shadow, then in cycling colour on top.
            message = "BOSS";
            spriteBatch.DrawString(gameReference.williamsFont, message, new Vector2((GameEngine.center.X - (gameReference.williamsFont.MeasureString(message).X / 2)) + 2, 680), Color.Black);
            spriteBatch.DrawString(gameReference.williamsFont, message, new Vector2((GameEngine.center.X - (gameReference.williamsFont.MeasureString(message).X / 2)), 678), ColorCycler.RGB);

            //Undo the EnemyExplosion random position before round is over...
            if (currentState == Enemy.State.EXPLODING && GameEngine.currentGameState != GameEngine.GameState.GAME_PAUSED
               && GameEngine.currentGameState != GameEngine.GameState.EXIT_LEVEL_PROMPT)
            {
                // Takes the shake off after drawing, so pos holds the unshaken position between
                // frames. While paused or at the exit prompt the shake stays, so repeated draws
                // show the same frame, and the next Update subtracts it instead.
                pos.X -= randX;
                pos.Y -= randY;
                randX = 0;
                randY = 0;
            }
        }
    }
}
