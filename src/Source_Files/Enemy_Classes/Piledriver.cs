/*
 * Runs a boss enemy as a state machine checked once per update. It waits in IDLE, then moves
 * between hopping toward Target (CHASING), fleeing (EVADING) and wandering along the axes, each on
 * a timer. Random rolls each update start spiral volleys of bolts, launch homing mines and release
 * its two bombs. The bombs are created and pinned under it in Update, so Update must run before
 * Reset or DropBombs touches them. Everything it spawns goes into the level's shared lists. In
 * EXPLODING, Update shakes pos by a random offset and DrawHealthMeter removes it after drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Every_Other_Shooter
{
    public class Piledriver : Enemy
    {
        /// <summary>
        /// One full turn in radians, used for the bolt spirals and the shock wave spacing.
        /// </summary>
        private const double fullCircle = (2 * Math.PI);

        /// <summary>
        /// Spawn points for the four homing mines, relative to pos, in a horizontal row.
        /// </summary>
        private List<Vector2> mineOffsets = new List<Vector2>();

        /// <summary>
        /// Speed given to every mine that ShootMines launches; the constructor sets it from the
        /// difficulty.
        /// </summary>
        private int homingMaxSpeed;

        /// <summary>
        /// Counted down toward zero each update and cleared by Reset.
        /// </summary>
        private int bulletFrameCounter;

        /// <summary>
        /// Offsets from pos where the two bolt streams of a SHOOTING volley start.
        /// </summary>
        private Vector2 eyeSocket1Pos;
        private Vector2 eyeSocket2Pos;

        private Vector2 mineVel = new Vector2();
        private Vector2 bulletOffset = Vector2.Zero;
        /// <summary>
        /// Offsets from pos where each bomb is held until it is dropped.
        /// </summary>
        private Vector2 bomb1Offset;
        private Vector2 bomb2Offset;

        /// <summary>
        /// Created in Update; null until the first Update runs.
        /// </summary>
        private Bomb bomb1;
        private Bomb bomb2;

        private GameEngine gameReference;

        /// <summary>
        /// Extra vertical velocity for the hop in CHASING; it climbs by 1 per update from -16, and
        /// the hop lands when it reaches 16.
        /// </summary>
        private float jumpSpeed;

        /// <summary>
        /// Seconds built up while in the matching state, checked against that state's time limit.
        /// </summary>
        private float evasionCounter;
        private float chaseCounter;
        private float wanderCounter;
        private float idleCounter;
        private float explodeCounter;
        /// <summary>
        /// Milliseconds since the last burst during EXPLODING; a new burst needs more than 50.
        /// </summary>
        private float explosionTimer;

        private Vector2 desiredVelocity;

        /// <summary>
        /// Seconds since WANDERING last picked a direction; it only grows while wandering and keeps
        /// its value through other states.
        /// </summary>
        private float timer;

        /// <summary>
        /// Shake offset currently added to pos during EXPLODING, kept so it can be taken off again
        /// before the next shake or after drawing.
        /// </summary>
        private int randX;
        private int randY;

        /// <summary>
        /// Seconds WANDERING keeps one direction before picking another; it starts at 0, so the
        /// first wandering update picks a direction at once.
        /// </summary>
        public float WanderDuration
        {
            get { return wanderDuration; }
            set { wanderDuration = value; }
        }
        private float wanderDuration;

        /// <summary>
        /// Bolt angles in radians; each SHOOTING update turns shotAngle1 one way and shotAngle2 the
        /// other by interval, giving two spirals that turn in opposite directions.
        /// </summary>
        private float shotAngle1;
        private float shotAngle2;
        /// <summary>
        /// Angle step per bolt pair, fullCircle / bulletCount; on NORMAL that is 2π/16, about 0.39
        /// radians.
        /// </summary>
        private float interval;

        /// <summary>
        /// Speed of each bolt: its velocity is (length·cos a, length·sin a), a vector of length 5.
        /// </summary>
        private int length;
        private int bulletCount;

        private string message;

        bool IsJumping = true;

        /// <summary>
        /// Bounds used by RandomDuration, in seconds.
        /// </summary>
        private int minWanderDuration = 2;
        private int maxWanderDuration = 4;
        private int wanderDirection = -1;
        
        public Piledriver(Texture2D texture, Rectangle frameRect, Nullable<Vector2> pivot, Nullable<Vector2> pos, Nullable<Vector2> vel, Nullable<Vector2> scale, Nullable<float> rot, Nullable<float> rotVel,
        Nullable<float> depth, Nullable<Color> colour, Nullable<SpriteEffects> spriteFlip, Nullable<float> collisionRadius, Nullable<int> hitPoints, bool materializeRandom, Texture2D hitMask, GameEngine gameReference)
        : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, true)
        {
            this.gameReference = gameReference;

            // The given count is stored unchanged and also copied to BaseHitPoints below.
            HitPoints = hitPoints;

            hitMaskImage = hitMask;

            BaseHitPoints = HitPoints;

            length = 5;

            // Difficulty sets how many bolt pairs make up one full volley turn and how fast the
            // mines move; harder settings mean denser spirals and faster mines.
            if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
            {
                bulletCount = 12;
                homingMaxSpeed = 4;
            }
            if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
            {
                bulletCount = 16;
                homingMaxSpeed = 6;
            }
            if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
            {
                bulletCount = 24;
                homingMaxSpeed = 8;
            }

            interval = (float)(fullCircle / bulletCount);

            eyeSocket1Pos = new Vector2(-68, -32);
            eyeSocket2Pos = new Vector2(68, -32);

            bomb1Offset = new Vector2(-60, 80);
            bomb2Offset = new Vector2(60, 80);

            mineOffsets.Add(new Vector2(-84, 0));
            mineOffsets.Add(new Vector2(-36 ,0));
            mineOffsets.Add(new Vector2(36, 0));
            mineOffsets.Add(new Vector2(84, 0));

            Type = "Piledriver";

            // The boss starts idle; IDLE lasts 3 seconds before chasing begins.
            currentState = State.IDLE;
        }

        /// <summary>
        /// Returns the boss to its starting state. It clears the state timers and the velocity,
        /// marks both bombs for deletion so Update builds new ones once they leave the enemy list,
        /// stops the rumble and moves the boss 150 above the screen centre. bomb1 and bomb2 must
        /// already exist, so at least one Update must have run first.
        /// </summary>
        public override void Reset()
        {
            bulletFrameCounter = 0;

            BulletList.Clear();

            evasionCounter = 0;
            chaseCounter = 0;
            wanderCounter = 0;
            idleCounter = 0;
            explodeCounter = 0;
            explosionTimer = 0;

            vel = Vector2.Zero;

            currentState = State.IDLE;

            bomb1.markedForDeletion = true;
            bomb2.markedForDeletion = true;

            pos = new Vector2(GameEngine.center.X, GameEngine.center.Y - 150);

            gameReference.level.player.GamepadRumbleReset();

            base.Reset();
        }

        /// <summary>
        /// Launches one homing mine per entry in mineOffsets, all with the same velocity vel. Each
        /// gets a 5-frame spin at 10 frames per second and homingMaxSpeed as both its maximum and
        /// base speed. The mines are added to the level's enemy list, not kept here.
        /// </summary>
        public void ShootMines(Vector2 vel)
        {
            foreach (Vector2 mineOffset in mineOffsets)
            {
                HomingMine mine = new HomingMine(gameReference.homingMineSheet, new Rectangle(0, 0, 16, 16), new Vector2(8, 8),
                            new Vector2(pos.X, pos.Y) + mineOffset, vel, null, null, null, 0.0f,
                            Color.White, SpriteEffects.None, 0.0f, 1, gameReference);
                Animation mineSpin = new Animation(gameReference.homingMineSheet.Width, gameReference.homingMineSheet.Height, 5, 0, 0);
                mineSpin.FramesPerSecond = 10;
                mine.Animations.Add(0, mineSpin);
                mine.CurrentAnimation = 0;
                mine.MaxSpeed = homingMaxSpeed;
                mine.BaseSpeed = homingMaxSpeed;
                gameReference.level.enemies.Add(mine);
            }
        }

        /// <summary>
        /// Releases whichever bombs are still held. Once Dropped is set, Update stops pinning that
        /// bomb to the boss, and a held bomb only comes back after the dropped one has left the
        /// enemy list.
        /// </summary>
        public void DropBombs()
        {
            if (!bomb1.Dropped)
            {
                bomb1.Dropped = true;
                bomb1.Visible = true;
            }

            if (!bomb2.Dropped)
            {
                bomb2.Dropped = true;
                bomb2.Visible = true;
            }
        }
        /// <summary>
        /// Picks a whole number of seconds from 2 to 4. The inner call gives 0 to 3, so the upper
        /// bound is 2 to 5, exclusive. For example, inner 3 gives Next(2, 5), which is one of 2, 3
        /// or 4; inner 0 gives Next(2, 2), which returns 2.
        /// </summary>
        private int RandomDuration()
        {
            return GameEngine.random.Next(minWanderDuration, minWanderDuration +
                GameEngine.random.Next(maxWanderDuration));
        }

        private Vector2 RandomVector(int minValue, int maxValue)
        {
            return new Vector2(GameEngine.random.Next(minValue, maxValue), GameEngine.random.Next(minValue, maxValue));
        }

        /// <summary>
        /// Sets vel to one of four axis directions at MaxSpeed. Each direction is chosen by two of
        /// the eight possible rolls, so all four are equally likely. It also sets wanderDuration
        /// and returns the raw roll.
        /// </summary>
        private int RandomDirection()
        {
            int _randomDirection = GameEngine.random.Next(8);
            switch (_randomDirection)
            {
                case 0:
                case 7:
                {
                    vel.Y = 0;
                    vel.X = MaxSpeed;
                    break;
                }
                case 1:
                case 6:
                {
                    vel.Y = 0;
                    vel.X = -MaxSpeed;
                    break;
                }
                case 2:
                case 5:
                {
                    vel.Y = MaxSpeed;
                    vel.X = 0;
                    break;
                }
                case 3:
                case 4:
                {
                    vel.Y = -MaxSpeed;
                    vel.X = 0;
                    break;
                }
                default:
                break;
            }

            wanderDuration = RandomDuration();

            return _randomDirection;
        }

        public override void Update(GameTime gameTime)
        {
            // A bomb is rebuilt whenever it is missing from the level's enemy list. That covers
            // the first update, when bomb1 is null, and any bomb that has since been removed from
            // the list. Otherwise an undropped bomb is kept at its offset under the boss.
            if (!gameReference.level.enemies.Contains(bomb1))
            {
                bomb1 = new Bomb(gameReference.bombSheet, new Rectangle(0, 0, 40, 40), new Vector2(20, 20),
                            new Vector2(pos.X, pos.Y) + bomb1Offset, null, null, null, null, 1.0f,
                            null, SpriteEffects.None, null, 4, gameReference.level, gameReference.bombHitMask);
                Animation bombPulse = new Animation(gameReference.bombSheet.Width, gameReference.bombSheet.Height, 4, 0, 0);
                bombPulse.FramesPerSecond = 8;
                bomb1.Animations.Add(0, bombPulse);
                bomb1.CurrentAnimation = 0;

                gameReference.level.enemies.Add(bomb1);
            }
            else
            {
                if (!bomb1.Dropped)
                    bomb1.pos = pos + bomb1Offset;
            }

            if (!gameReference.level.enemies.Contains(bomb2))
            {
                bomb2 = new Bomb(gameReference.bombSheet, new Rectangle(0, 0, 40, 40), new Vector2(20, 20),
                            new Vector2(pos.X, pos.Y) + bomb2Offset, null, null, null, null, 1.0f,
                            null, SpriteEffects.None, null, 4, gameReference.level, gameReference.bombHitMask);
                Animation bombPulse = new Animation(gameReference.bombSheet.Width, gameReference.bombSheet.Height, 4, 0, 0);
                bombPulse.FramesPerSecond = 8;
                bomb2.Animations.Add(0, bombPulse);
                bomb2.CurrentAnimation = 0;

                gameReference.level.enemies.Add(bomb2);
            }
            else
            {
                if (!bomb2.Dropped)
                    bomb2.pos = pos + bomb2Offset;
            }

            /*------------------
                MINE LAYING
             *------------------*/
            if (GameEngine.random.Next(400) == 1 && currentState != State.EXPLODING && currentState != State.IDLE)
            {
                // A 1-in-400 roll per update, outside IDLE and EXPLODING, fires four mines along
                // the unit vector from the boss to Target.
                mineVel = Target - pos;
                mineVel.Normalize();

                ShootMines(mineVel);
            }

            /*------------------
                SHOOTING
             *------------------*/
            if (GameEngine.random.Next(100) == 1 && currentState != State.EXPLODING && currentState != State.IDLE && currentState != State.SHOOTING)
            {
                // A 1-in-100 roll per update starts a volley unless one is already running; the
                // state changes before the switch below, so the first bolts fire in this same
                // update.
                currentState = State.SHOOTING;
            }

            /*------------------
                DROP BOMBS
             *------------------*/
            if (GameEngine.random.Next(25) == 1 && currentState != State.EXPLODING && currentState != State.IDLE && currentState != State.CHASING && pos.Y < gameReference.titleSafeArea.Y + gameReference.titleSafeArea.Height / 2f + 200)
            {
                DropBombs();
            }

            switch (currentState)
            {
                case State.IDLE:
                    {
                        // IDLE only counts time; after more than 3 seconds it hands over to
                        // CHASING.
                        idleCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (idleCounter > 3.0f)
                        {
                            idleCounter = 0;
                            currentState = State.CHASING;
                        }
                        break;
                    }
                case State.CHASING:
                    {
                        // After more than 4 seconds of chasing the state becomes EVADING, but the
                        // rest of this case still runs in this update.
                        chaseCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (chaseCounter > 4.0f)
                        {
                            currentState = State.EVADING;
                            chaseCounter = 0;
                        }

                        // Find a vector that points from the computer to the player with length one
                        desiredVelocity = Target - pos;
                        desiredVelocity.Normalize();
                        // vel is rebuilt from scratch each update, so the hop below adds jumpSpeed
                        // as an offset for this update only, not as a running total.
                        vel = desiredVelocity * MaxSpeed;

                        // A hop runs jumpSpeed from -16 up to 16 in steps of 1. On reaching 16 the
                        // landing shakes the screen, rumbles the pad and plays the stomp, and the
                        // next update restarts at -16 without adding any hop offset that update.
                        // The very first hop starts from jumpSpeed 0, its field default.
                        if (IsJumping)
                        {
                            currentAnimation = 0;
                            vel.Y += jumpSpeed;
                            jumpSpeed += 1.0f;
                            if (jumpSpeed >= 16)
                            {
                                IsJumping = false;

                                gameReference.level.screenQuakeTimer = 20;
                                gameReference.level.player.GamepadRumble(0.35f, 0.15f);

                                GameEngine.soundBank.PlayCue("Stomp");
                            }
                        }
                        else
                        {
                            IsJumping = true;

                            jumpSpeed = -16;
                        }

                        break;
                    }
                case State.EVADING:
                    {
                        // After more than 2 seconds of evading, a 1-in-4 roll goes back to
                        // CHASING; otherwise the boss starts WANDERING.
                        evasionCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (evasionCounter > 2.0f)
                        {
                            evasionCounter = 0;

                            if (GameEngine.random.Next(4) == 1)
                            {
                                currentState = State.CHASING;
                            }

                            else
                            {
                                currentState = State.WANDERING;
                            }
                        }

                        // Find a vector that points from the player to the computer with length one
                        desiredVelocity = pos - Target;
                        desiredVelocity.Normalize();

                        // Evasion ignores MaxSpeed and flees at a fixed speed of 12.
                        vel = desiredVelocity * 12;
                        break;
                    }
                case State.WANDERING:
                    {
                        // Wandering ends after more than 4 seconds. Until a direction is picked,
                        // vel keeps whatever the previous state left, such as the evasion speed.
                        wanderCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;

                        if (wanderCounter > 4.0f)
                        {
                            wanderCounter = 0;
                            currentState = State.CHASING;
                        }

                        timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                        // When the current direction has used up its time, pick a new axis
                        // direction and a new 2 to 4 second duration.
                        if (timer > wanderDuration)
                        {
                            wanderDirection = RandomDirection();
                            wanderDuration = RandomDuration();
                            timer = 0;
                        }

                        break;
                    }
                case State.SHOOTING:
                    {
                        // Each SHOOTING update fires one bolt from each eye, both at speed length,
                        // with their angles stepping by interval in opposite directions.
                        shotAngle1 += interval;
                        shotAngle2 -= interval;

                        GlowShot bullet = new GlowShot(gameReference.lightningShot, gameReference.boltGlow, Color.Yellow, null,
                            null, new Rectangle(0, 0, 40, 44), pos + eyeSocket1Pos, new Vector2((float)(length * Math.Cos(shotAngle1)), (float)(length * Math.Sin(shotAngle1))), null, gameReference.level);
                        Animation boltAnim = new Animation(gameReference.lightningShot.Width, gameReference.lightningShot.Height, 7, 0, 0);
                        boltAnim.FramesPerSecond = 20;
                        bullet.Animations.Add(0, boltAnim);
                        bullet.CurrentAnimation = 0;
                        gameReference.level.enemyBullets.Add(bullet);

                        GlowShot bullet2 = new GlowShot(gameReference.lightningShot, gameReference.boltGlow, Color.Yellow, null,
                            null, new Rectangle(0, 0, 40, 44), pos + eyeSocket2Pos, new Vector2((float)(length * Math.Cos(shotAngle2)), (float)(length * Math.Sin(shotAngle2))), null, gameReference.level);
                        Animation boltAnim2 = new Animation(gameReference.lightningShot.Width, gameReference.lightningShot.Height, 7, 0, 0);
                        boltAnim2.FramesPerSecond = 20;
                        bullet2.Animations.Add(0, boltAnim2);
                        bullet2.CurrentAnimation = 0;
                        gameReference.level.enemyBullets.Add(bullet2);

                        GameEngine.soundBank.PlayCue("LightningBlast");

                        // The volley ends once shotAngle1 passes a full turn, after about
                        // bulletCount updates (16 on NORMAL), and both angles then restart at 0.
                        // If a wall bounce changes the state mid-volley, the angles keep their
                        // values and the next volley continues from there.
                        if (shotAngle1 > fullCircle)
                        {
                            shotAngle1 = 0;
                            shotAngle2 = 0;
                            currentState = State.CHASING;
                        }

                        break;
                    }
                case State.EXPLODING:
                    {
                        // While exploding, the boss stands still and both bombs are marked for
                        // deletion every update.
                        vel = Vector2.Zero;

                        bomb1.markedForDeletion = true;
                        bomb2.markedForDeletion = true;

                        explodeCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;

                        // explodeCounter counts seconds toward the final blast at 8;
                        // explosionTimer counts milliseconds to space out the bursts.
                        explosionTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                        if (explodeCounter > 8.0f)
                        {
                            gameReference.level.screenQuakeTimer = 30;
                            gameReference.level.player.GamepadRumble(0.35f, 0.15f);

                            GameEngine.soundBank.PlayCue("BossExplosion");

                            // Final blast: eight shock waves 45 degrees apart from a random
                            // starting angle, then the boss marks itself for deletion.
                            int numOfShockWaves = 8;

                            double initialShockWaveAngle = GameEngine.random.NextDouble() * fullCircle;

                            for (int i = 0; i < numOfShockWaves; i++)
                            {
                                // Rotating the unit Y vector by the current angle gives the wave's
                                // direction; its impulse is 3 units along that direction plus half
                                // of vel.
                                Matrix shockWaveRotation = Matrix.CreateRotationZ((float)initialShockWaveAngle);
                                Vector2 shockWaveDirection = Vector2.Transform(Vector2.UnitY, shockWaveRotation);
                                Vector2 impulse = shockWaveDirection * 3;
                                impulse += vel * .5f;
                                Vector2 sourcePosition = pos + shockWaveDirection;  // Offset source so all waves dont crash into each other

                                Sprite shockWave = new Sprite(gameReference.shockWaveSheet, new Rectangle(0, 0, 120, 120),
                                    new Vector2(60, 60), sourcePosition, impulse, null, null, null, 0.0f, Color.White, SpriteEffects.None, null);
                                Animation shockWaveAnim = new Animation(gameReference.shockWaveSheet.Width,
                                    gameReference.shockWaveSheet.Height, 7, 0, 0);
                                shockWaveAnim.FramesPerSecond = 15;
                                shockWaveAnim.AnimationType = Animation.animationType.FORWARD_ONCE;
                                shockWaveAnim.KillOnComplete = true;
                                shockWave.Animations.Add(0, shockWaveAnim);
                                shockWave.CurrentAnimation = 0;

                                gameReference.level.explosions.Add(shockWave);

                                // Step the angle by one eighth of a turn for the next wave.
                                initialShockWaveAngle += fullCircle / numOfShockWaves;
                            }   
                            
                            markedForDeletion = true;
                        }
                        else
                        {
                            // Each shake offset is a whole number from -14 to 42 on each axis,
                            // since Next leaves out the upper bound.
                            int min = -14;
                            int max = 43;

                            // undo a shake that no draw has undone yet
                            pos.X -= randX;
                            pos.Y -= randY;

                            randX = GameEngine.random.Next(min, max);
                            randY = GameEngine.random.Next(min, max);
                            pos.X += randX;
                            pos.Y += randY;

                            // Bursts happen only during even whole seconds: 0–1, 2–3, 4–5 and 6–7.
                            // explosionTimer keeps counting through the odd seconds, so the first
                            // update of each even second bursts at once.
                            if ((int)explodeCounter % 2 == 0)
                            {
                                int numOfShockWaves = 4;

                                double initialShockWaveAngle = GameEngine.random.NextDouble() * fullCircle;

                                // Within those seconds, a burst fires whenever more than 50 ms
                                // have passed since the last one. Each burst is four waves 90
                                // degrees apart, a chunk spray of this sprite, a sound, screen
                                // shake and rumble.
                                if (explosionTimer > 50)
                                {
                                    for (int i = 0; i < numOfShockWaves; i++)
                                    {
                                        Matrix shockWaveRotation = Matrix.CreateRotationZ((float)initialShockWaveAngle);
                                        Vector2 shockWaveDirection = Vector2.Transform(Vector2.UnitY, shockWaveRotation);
                                        Vector2 impulse = shockWaveDirection * 3;
                                        impulse += vel * .5f;
                                        Vector2 sourcePosition = pos + shockWaveDirection;  // Offset source so all waves dont crash into each other

                                        Sprite shockWave = new Sprite(gameReference.shockWaveSheet, new Rectangle(0, 0, 120, 120),
                                            new Vector2(60, 60), sourcePosition, impulse, null, null, null, 0.0f, Color.White, SpriteEffects.None, null);

                                        Animation shockWaveAnim = new Animation(gameReference.shockWaveSheet.Width,
                                            gameReference.shockWaveSheet.Height, 7, 0, 0);

                                        shockWaveAnim.FramesPerSecond = 15;
                                        shockWaveAnim.AnimationType = Animation.animationType.FORWARD_ONCE;
                                        shockWaveAnim.KillOnComplete = true;

                                        shockWave.Animations.Add(0, shockWaveAnim);
                                        shockWave.CurrentAnimation = 0;

                                        gameReference.level.explosions.Add(shockWave);

                                        initialShockWaveAngle += fullCircle / numOfShockWaves;

                                    }

                                    GameEngine.soundBank.PlayCue("BossExplosion");

                                    gameReference.level.screenQuakeTimer = 30;
                                    gameReference.level.player.GamepadRumble(0.35f, 0.15f);

                                    gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_RANDOM,
                                        GameEngine.gameBounds,
                                        this.texture,
                                        this.frameRect,
                                        pos,
                                        2.0f,
                                        60,
                                        false,
                                        false,
                                        false,
                                        true,
                                        false));

                                    // Restart the 50 ms spacing.
                                    explosionTimer = 0;
                                }
                            }
                        }

                        break;
                    }
                // These states have no behaviour of their own in this boss.
                case State.PATROLLING:
                    {
                        break;
                    }
                case State.MATERIALIZING:
                    {
                        break;
                    }
                case State.DEMATERIALIZING:
                    {
                        break;
                    }
            }

            /*----------------------------
                BOUNDARY COLLISIONS 
             *---------------------------*/
            if (bulletFrameCounter > 0)
                bulletFrameCounter--;

            // Bullets in BulletList whose next step, pos plus vel, would reach or cross the game
            // bounds are marked for deletion, with a spark burst and a wall sound, before the list
            // updates them.
            for (int i = 0; i < BulletList.Count; i++)
            {
                // Collision Detection with boundaries of the playable area
                if (BulletList[i].pos.X + BulletList[i].vel.X <= GameEngine.gameBounds.Left ||
                    BulletList[i].pos.Y + BulletList[i].vel.Y <= GameEngine.gameBounds.Top ||
                    BulletList[i].pos.X + BulletList[i].vel.X >= GameEngine.gameBounds.Right ||
                    BulletList[i].pos.Y + BulletList[i].vel.Y >= GameEngine.gameBounds.Bottom)
                {
                    BulletList[i].markedForDeletion = true;
                    gameReference.level.particleSystems.Add(new ParticleEmitter(
                        ParticleEmitter.ParticleEffect.DIRECTED_EXPLOSION, GameEngine.gameBounds,
                    gameReference.particle, gameReference.smallGlow,
                    new Vector2(BulletList[i].pos.X, BulletList[i].pos.Y), 1.0f, 5, null, true));

                    GameEngine.soundBank.PlayCue("WallHit");
                }
            }

            BulletList.Update(gameTime);

            /*------------------
                 WALL HIT
             * ------------------*/
            if (pos.X - boundingBox.Width / 2 < GameEngine.gameBounds.Left + 45)
            {
                // Wall hits use inner margins of 45 on the left, right and bottom and 20 at the
                // top. The boss is clamped back inside, both velocity components are reversed, and
                // unless it is exploding a coin flip sends it to CHASING or WANDERING.
                pos.X = GameEngine.gameBounds.Left + boundingBox.Width / 2 + 45;
                vel = -vel;

                if (currentState != State.EXPLODING)
                {
                    if (GameEngine.random.Next(2) == 1)
                        currentState = State.CHASING;
                    else
                        currentState = State.WANDERING;
                }
            }
            else if (pos.X + boundingBox.Width / 2 > GameEngine.gameBounds.Right - 45)
            {
                pos.X = GameEngine.gameBounds.Right - boundingBox.Width / 2 - 45;
                vel = -vel;

                if (currentState != State.EXPLODING)
                {
                    if (GameEngine.random.Next(2) == 1)
                        currentState = State.CHASING;
                    else
                        currentState = State.WANDERING;
                }
            }

            // The vertical check is separate from the horizontal one, so a corner hit reverses vel
            // twice and leaves it pointing its original way.
            if (pos.Y - boundingBox.Height / 2 < GameEngine.gameBounds.Top + 20)
            {
                pos.Y = GameEngine.gameBounds.Top + boundingBox.Height / 2 + 20;
                vel = -vel;

                if (currentState != State.EXPLODING)
                {
                    if (GameEngine.random.Next(2) == 1)
                        currentState = State.CHASING;
                    else
                        currentState = State.WANDERING;
                }
            }
            else if (pos.Y + boundingBox.Height / 2 > GameEngine.gameBounds.Bottom - 45)
            {
                pos.Y = GameEngine.gameBounds.Bottom - boundingBox.Height / 2 - 45;
                vel = -vel;

                if (currentState != State.EXPLODING)
                {
                    if (GameEngine.random.Next(2) == 1)
                        currentState = State.CHASING;
                    else
                        currentState = State.WANDERING;
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// The boss is drawn first, so during EXPLODING it appears at its shaken position before
        /// DrawHealthMeter takes the shake out of pos.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            BulletList.Draw(spriteBatch);

            DrawHealthMeter(spriteBatch);
        }

        /// <summary>
        /// Draws the boss bar near the bottom of the screen, with its width in proportion to
        /// HitPoints out of 200 (100 points fill half). The bar is red below 50 and blue otherwise,
        /// and carries a shadowed BOSS label. The method also removes the explosion shake from pos.
        /// </summary>
        void DrawHealthMeter(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(gameReference.bossBarBorder, new Vector2((int)GameEngine.center.X - gameReference.bossBarBorder.Width / 2, 676), ColorCycler.WilliamsUltra);

            if (HitPoints < 50 && HitPoints != null)
                spriteBatch.Draw(gameReference.bossBar, new Rectangle((int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678,
                (int)(gameReference.bossBar.Width * ((double)HitPoints / 200)), 24), new Rectangle(0, 0, gameReference.bossBar.Width, 24), ColorCycler.RedPulse);
            else
                spriteBatch.Draw(gameReference.bossBar, new Rectangle((int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678,
                (int)(gameReference.bossBar.Width * ((double)HitPoints / 200)), 24), new Rectangle(0, 0, gameReference.bossBar.Width, 24), ColorCycler.BluePulse);

            message = "BOSS";

            // The label is drawn twice, first a black copy 2 pixels right and 2 down as a shadow,
            // then the coloured copy; both are centred by measuring the string.
            spriteBatch.DrawString(gameReference.williamsFont, message, new Vector2(GameEngine.center.X - gameReference.williamsFont.MeasureString(message).X / 2 + 2, 680), Color.Black);
            spriteBatch.DrawString(gameReference.williamsFont, message, new Vector2(GameEngine.center.X - gameReference.williamsFont.MeasureString(message).X / 2, 680 - 2), ColorCycler.RGB);

            // Take the shake back out of pos and zero it, so the next update starts from the
            // unshaken position; while paused or at the exit prompt the shake is left in place.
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
