/*
 * Boss enemy run by a timed state machine. It waits while IDLE, then cycles through CHASING with
 * hopping jumps, EVADING and WANDERING. In EXPLODING it shakes for eight seconds, throws
 * shockwaves and marks itself for deletion. While active it randomly fires bolt rings and homing
 * pods into the level's lists through the GameEngine reference it holds. Wall hits bounce it and
 * may switch its state. Draw adds the boss health bar. randX and randY carry the shake offset from
 * Update to Draw, which removes it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Every_Other_Shooter
{
    public class Korgull : Enemy
    {
        private Vector2 bulletOffset = Vector2.Zero;

        /// <summary>
        /// Sheet for homing pods, loaded once in the constructor and shared by every pod this boss
        /// fires.
        /// </summary>
        private Texture2D homingDeviceSheet;
        /// <summary>
        /// Unit direction for the next pod, set in Update just before FireHomingdevice.
        /// </summary>
        private Vector2 podVel = new Vector2();
        /// <summary>
        /// Counts down by one each Update while positive; Reset sets it back to zero.
        /// </summary>
        private int bulletFrameCounter;

        private GameEngine gameReference;

        /// <summary>
        /// Jump cycle state. jumpSpeed is added to the vertical velocity on each chasing update and
        /// rises by one until it reaches 16, when the boss lands and the following update restarts
        /// it at -16.
        /// </summary>
        bool IsJumping = true;
        float jumpSpeed;

        //Wander Variables
        private float evasionCounter, chaseCounter, wanderCounter, idleCounter, explodeCounter, explosionTimer;
        /// <summary>
        /// With these bounds RandomDuration gives wander spells of 2 to 4 seconds.
        /// </summary>
        private int minWanderDuration = 2, maxWanderDuration = 4;

        /// <summary>
        /// Holds the raw 0 to 7 roll returned by RandomDirection.
        /// </summary>
        private int wanderDirection = -1;
        private Vector2 desiredVelocity;
        /// <summary>
        /// Seconds since the last wander direction change, compared against wanderDuration.
        /// </summary>
        private float timer;
        /// <summary>
        /// Shake offset currently added to pos during EXPLODING. Draw subtracts it and zeroes it.
        /// </summary>
        private int randX, randY;

        /// <summary>
        /// shrapnelCount is fixed by difficulty in the constructor. homingMaxSpeed is chosen by
        /// difficulty in Update before each pod is built.
        /// </summary>
        private int shrapnelCount, homingMaxSpeed;

        private float wanderDuration;
        public float WanderDuration
        {
            get { return wanderDuration; }
            set { wanderDuration = value; }
        }

        //Weapon Systems:::
        const double fullCircle = 2 * Math.PI;
        /// <summary>
        /// angle is where the next bolt ring resumes. interval is the step between bolts, a full
        /// turn divided by bulletCount.
        /// </summary>
        private float angle, interval;
        /// <summary>
        /// length is the bolt speed: each bolt's velocity vector has magnitude 5.
        /// </summary>
        private int length, bulletCount;

        //Health Bar
        private string message;

        public Korgull(Texture2D texture, Rectangle frameRect,
            Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel,
            float? depth, Color? colour, SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, Texture2D hitMask,
            GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, true)
        {
            this.gameReference = gameReference;
            // HitPoints is taken straight from the argument with no default, and BaseHitPoints
            // copies it.
            HitPoints = hitPoints;
            
            hitMaskImage = hitMask;
            BaseHitPoints = HitPoints;

            length = 5;

            homingDeviceSheet = gameReference.Content.Load<Texture2D>("Graphics/HomingDevice");

            // Difficulty sets the ring size and shrapnel count: EASY 16 and 16, NORMAL 24 and 32,
            // HARD 32 and 48.
            if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
            {
                bulletCount = 16;
                shrapnelCount = 16;
            }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
            {
                bulletCount = 24;
                shrapnelCount = 32;
            }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
            {
                bulletCount = 32;
                shrapnelCount = 48;
            }
            // For example, on EASY this is 2π / 16, about 0.393 radians or 22.5 degrees between
            // bolts.
            interval = (float)fullCircle / bulletCount;

            Type = "Korgull";
            // A new boss starts IDLE, so Update fires nothing and leaves its velocity alone for
            // the first three seconds.
            currentState = Enemy.State.IDLE;
        }
        public override void Reset()
        {
            // Clears the bullet list and the chase, evade, wander, idle and explode timers. It
            // stops the boss and places it 150 units above the screen centre in IDLE, so a restart
            // replays the opening wait. Player rumble is reset before the base reset runs.
            bulletFrameCounter = 0;
            BulletList.Clear();
            evasionCounter = 0;
            chaseCounter = 0;
            wanderCounter = 0;
            idleCounter = 0;
            explodeCounter = 0;
            explosionTimer = 0;
            vel = Vector2.Zero;
            currentState = Enemy.State.IDLE;
            pos = new Vector2(GameEngine.center.X, GameEngine.center.Y - 150f);
            gameReference.level.player.GamepadRumbleReset();

            base.Reset();
        }

        public void FireLasers()
        {
            do
            {
                // The angle is advanced before each shot, so a ring started at 0 fires its first
                // bolt one interval in, not at 0. Each bolt leaves the boss centre along (cos,
                // sin) of its angle and plays its own shock cue.
                angle += interval;
                GlowShot t_bullet = new GlowShot(gameReference.boltShot, gameReference.boltGlow, Color.Blue, null, null,
                    new Rectangle(0, 0, 40, 44),
                    new Vector2(pos.X, pos.Y),
                    new Vector2(length * (float)Math.Cos(angle), length * (float)Math.Sin(angle)),
                    null, gameReference.level);
                Animation bulletAnim = new Animation(gameReference.boltShot.Width, gameReference.boltShot.Height, 7, 0, 0);
                bulletAnim.FramesPerSecond = 20;
                t_bullet.Animations.Add(0, bulletAnim);
                t_bullet.CurrentAnimation = 0;
                // Bolts go to the level's enemyBullets list, not to this boss's BulletList, so the
                // edge check in Update never sees them.
                gameReference.level.enemyBullets.Add(t_bullet);
                GameEngine.soundBank.PlayCue("ElectricShock");

                // A bolt is still fired on the step that passes a full turn, and that path resets
                // angle to 0 for the next ring. If the while test ends the loop instead, angle
                // keeps its value and the next call continues from there.
                if (angle > fullCircle)
                {
                    angle = 0;
                    break;
                }

            } while (angle < fullCircle);
        }
        public void FireHomingdevice(Vector2 vel)
        {
            // The pod uses a 22 by 22 frame pivoted on its centre. It is launched from the boss
            // position with the unit direction chosen in Update.
            HomingPod t_pod = new HomingPod(homingDeviceSheet, new Rectangle(0, 0, 22, 22), new Vector2(11, 11),
                pos, vel, null, null, null, 0, Color.White, SpriteEffects.None, 0f, 1,
                gameReference);


            Animation podAnim = new Animation(homingDeviceSheet.Width, homingDeviceSheet.Height, 4, 0, 0);
            podAnim.FramesPerSecond = 12;

            t_pod.Animations.Add(0, podAnim);
            t_pod.CurrentAnimation = 0;
            // homingMaxSpeed must already be set for this shot. It stays 0 until Update first
            // picks it by difficulty.
            t_pod.MaxSpeed = homingMaxSpeed;
            t_pod.BaseSpeed = homingMaxSpeed;

            // Pods are added to the level's enemies list alongside the other enemies.
            gameReference.level.enemies.Add(t_pod);
        }
        private int RandomDuration()
        {
            // Random.Next excludes its upper bound. The inner roll gives 0 to 3, so the outer
            // bound is 2 to 5 and the result is 2, 3 or 4. An inner 0 makes Next(2, 2), which
            // returns 2.
            return GameEngine.random.Next(minWanderDuration, minWanderDuration + GameEngine.random.Next(maxWanderDuration));
        }
        private Vector2 RandomVector(int minValue, int maxValue)
        {
            // Each axis is drawn independently from minValue to maxValue - 1. For example, (-350,
            // 350) gives components from -350 to 349.
            return new Vector2(GameEngine.random.Next(minValue, maxValue), GameEngine.random.Next(minValue, maxValue));
        }
        private int RandomDirection()
        {
            // Two of the eight rolls map to each axis direction, so right, left, down and up are
            // equally likely, each at MaxSpeed and never diagonal.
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
            // This sets a new duration, which the wandering caller then overwrites with another
            // roll.
            wanderDuration = RandomDuration();
            return direction;
        }

        public override void Update(GameTime gameTime)
        {
            // Each update makes two independent one-in-a-hundred rolls, one for a bolt ring and
            // one for a homing pod, so both can fire on the same update. Neither fires while IDLE
            // or EXPLODING.
            if (GameEngine.random.Next(100) == 1 && currentState != Enemy.State.EXPLODING && currentState != Enemy.State.IDLE)
            { FireLasers(); }

            if (GameEngine.random.Next(100) == 1 && currentState != Enemy.State.EXPLODING && currentState != Enemy.State.IDLE)
            {
                if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                {
                    // EASY aims 20 to 39 units past the target on each axis, with the pod capped
                    // at 4. NORMAL aims straight at the target at 6, and HARD at 8.
                    Vector2 randOffset = new Vector2(GameEngine.random.Next(20, 40), GameEngine.random.Next(20, 40));
                    podVel = (Target + randOffset) - pos;
                    podVel.Normalize();

                    homingMaxSpeed = 4;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                {
                    podVel = Target - pos;
                    podVel.Normalize();

                    homingMaxSpeed = 6;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                {
                    podVel = Target - pos;
                    podVel.Normalize();

                    homingMaxSpeed = 8;
                }
                FireHomingdevice(podVel);
            }
            switch (currentState)
            {
                case (State.IDLE):
                    {
                        // The boss waits three seconds of game time after spawning or Reset before
                        // it starts chasing.
                        idleCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (idleCounter > 3f)
                        {
                            idleCounter = 0;
                            currentState = Enemy.State.CHASING;
                        }
                        break;
                    }
                case (State.CHASING):
                    {
                        // After four seconds of chasing it switches to evading. The chase velocity
                        // below is still applied for this update.
                        chaseCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (chaseCounter > 4f)
                        {
                            currentState = Enemy.State.EVADING;
                            chaseCounter = 0;
                        }

                        //Update Velocity to seek Target, basic think code        
                        desiredVelocity = (Target - pos);
                        // Chasing speed is MaxSpeed straight at the target, before the jump term
                        // is added.
                        desiredVelocity.Normalize();      //Normalize Vector, sets this vector to it's unit vector

                        vel = desiredVelocity * MaxSpeed;

                        // Jump steps are counted in updates, not seconds. Starting from -16, vel.Y
                        // gains -16, -15 and so on up to 15, a rise then a fall. The boss lands on
                        // the update where jumpSpeed reaches 16.
                        if (IsJumping)
                        {
                            currentAnimation = 0;
                            vel.Y += jumpSpeed;
                            jumpSpeed++;
                            if (jumpSpeed >= 16.0f)
                            {
                                IsJumping = false;
                                currentAnimation = 1;
                                // One landing in ten is a heavy slam: a longer screen quake,
                                // stronger rumble and shrapnelCount pieces with random velocities.
                                // The rest are a light stomp.
                                if (GameEngine.random.Next(10) == 1)
                                {
                                    gameReference.level.screenQuakeTimer = 40;
                                    GameEngine.soundBank.PlayCue("MegaBomb");
                                    gameReference.level.player.GamepadRumble(0.55f, 0.35f);

                                    //Fireshrapnel during doKorgullJump
                                    for (int i = 0; i < shrapnelCount; i++)
                                    {
                                        gameReference.level.shrapnel.Add(new Shrapnel(gameReference.blastShot,
                                            GameEngine.gameBounds, "WILLIAMS_ULTRA", new Rectangle(0, 0,
                                                gameReference.blastShot.Width, gameReference.blastShot.Height),
                                                this.pos, RandomVector(-350, 350),
                                                new Vector2(1.0f, 1.0f), null, null, 0, 6));
                                    }
                                }
                                else
                                {
                                    gameReference.level.screenQuakeTimer = 20;
                                    gameReference.level.player.GamepadRumble(0.35f, 0.15f);
                                    GameEngine.soundBank.PlayCue("Stomp");
                                }
                            }
                        }
                        else
                        {
                            // The update after a landing arms the next jump at -16, so that update
                            // gets no vertical term.
                            IsJumping = true;
                            jumpSpeed = -16.0f;
                        }
                        break;
                    }
                case (State.EVADING):
                    {
                        // After two seconds of evading, one roll in four returns to chasing and
                        // the rest go to wandering.
                        evasionCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (evasionCounter > 2f)
                        {
                            evasionCounter = 0;
                            if (GameEngine.random.Next(4) == 1)
                            {
                                currentState = Enemy.State.CHASING;
                            }
                            else
                            {
                                currentState = Enemy.State.WANDERING;
                            }
                        }
                        //Update Velocity to flee from Target
                        desiredVelocity = (pos - Target);
                        desiredVelocity.Normalize();      //Normalize Vector, sets this vector to it's unit vector
                        // Fleeing ignores MaxSpeed and runs directly away at a fixed 12.
                        vel = desiredVelocity * 12f;

                        break;
                    }
                case (State.WANDERING):
                    {
                        // A wander spell lasts four seconds. Within it the boss keeps its current
                        // velocity until timer passes wanderDuration, then RandomDirection sets a
                        // new axis-aligned one.
                        wanderCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        if (wanderCounter > 4f)
                        {
                            wanderCounter = 0f;
                            currentState = Enemy.State.CHASING;
                        }

                        //Timer variables for changes in direction
                        timer = timer + (float)gameTime.ElapsedGameTime.TotalSeconds;
                        // wanderDuration starts at 0, so the first wandering update with any
                        // elapsed time picks a direction at once.
                        if (timer > wanderDuration)
                        {
                            wanderDirection = RandomDirection();
                            wanderDuration = RandomDuration();
                            timer = 0f;
                        }
                        break;
                    }
                case (State.EXPLODING):
                    {
                        // Exploding pins the boss in place. explodeCounter counts seconds and
                        // explosionTimer counts milliseconds, and both advance on every update.
                        vel = Vector2.Zero;

                        //explodeCounter is in seconds
                        explodeCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                        explosionTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                        // After eight seconds the boss throws a final ring of eight shockwaves 45
                        // degrees apart from a random start angle, then is marked for deletion.
                        if (explodeCounter > 8f)
                        {
                            gameReference.level.screenQuakeTimer = 30;
                            gameReference.level.player.GamepadRumble(0.35f, 0.15f);

                            GameEngine.soundBank.PlayCue("BossExplosion");

                            int shockWaves = 8;
                            float shockWaveAngle = (float)(GameEngine.random.NextDouble() * fullCircle);

                            for (int i = 0; i < shockWaves; ++i)
                            {
                                Matrix rotation = Matrix.CreateRotationZ(shockWaveAngle);

                                // Rotating UnitY gives the unit heading. Each wave moves at 3
                                // along it plus half the boss velocity, and spawns one unit out
                                // from the centre.
                                Vector2 direction = Vector2.Transform(Vector2.UnitY, rotation);
                                Vector2 velocity = direction * 3.0f;
                                velocity += (this.vel * 0.50f);

                                Vector2 spawnPoint = this.pos + direction;

                                Sprite explosion = new Sprite(gameReference.shockWaveSheet, new Rectangle(0, 0, 120, 120),
                                    new Vector2(60f, 60f), spawnPoint, velocity, null, null, null, 0f, Color.White, SpriteEffects.None, null);

                                Animation expAnim = new Animation(gameReference.shockWaveSheet.Width, gameReference.shockWaveSheet.Height, 7, 0, 0);
                                expAnim.FramesPerSecond = 15;
                                // Each wave's animation plays forward once with KillOnComplete
                                // set.
                                expAnim.AnimationType = Animation.animationType.FORWARD_ONCE;

                                expAnim.KillOnComplete = true;

                                explosion.Animations.Add(0, expAnim);
                                explosion.CurrentAnimation = 0;
                                gameReference.level.explosions.Add(explosion);

                                // Steps by a full turn over the wave count: 45 degrees for eight
                                // waves, 90 for four.
                                shockWaveAngle += (float)(fullCircle / shockWaves);
                            }
                            this.markedForDeletion = true;
                        }
                        else
                        {
                            //Shake position
                            int min = -14;
                            int max = 43;

                            // undo a shake that no draw has undone yet
                            pos.X -= randX;
                            pos.Y -= randY;

                            // New offsets run from -14 to 42 on each axis, since the upper bound
                            // is excluded.
                            randX = GameEngine.random.Next(min, max);
                            randY = GameEngine.random.Next(min, max);

                            pos.X += randX;
                            pos.Y += randY;

                            // Bursts come only in even whole seconds of the countdown. For
                            // example, 2.3 truncates to 2 and qualifies, but 3.1 truncates to 3
                            // and does not. Within those seconds explosionTimer allows at most one
                            // burst per 50 ms. It keeps counting through odd seconds, so the first
                            // qualifying update of an even second fires at once.
                            if ((int)explodeCounter % 2 == 0)
                            {
                                int shockWaves = 4;
                                float shockWaveAngle = (float)(GameEngine.random.NextDouble() * fullCircle);

                                if (explosionTimer > 50.0f)
                                {
                                    for (int i = 0; i < shockWaves; ++i)
                                    {
                                        Matrix rotation = Matrix.CreateRotationZ(shockWaveAngle);

                                        Vector2 direction = Vector2.Transform(Vector2.UnitY, rotation);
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
                                    GameEngine.soundBank.PlayCue("BossExplosion");
                                    gameReference.level.screenQuakeTimer = 30;
                                    gameReference.level.player.GamepadRumble(0.35f, 0.15f);

                                    // Each burst also adds a chunk emitter built from the boss's
                                    // own texture and frame at its current shaken position.
                                    gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.
                                        EXPLODE_RANDOM, GameEngine.gameBounds,
                                                                    texture, frameRect, this.pos, 2f, 60,
                                                                    false, false, false, true, false));
                                    explosionTimer = 0f;
                                }
                            }

                        }
                        break;
                    }
                case (State.PATROLLING):
                    break;
                default:
                    break;
            }

            if (bulletFrameCounter > 0)
            {
                bulletFrameCounter--;
            }

            //Remove bullets that reach the edge of the play area
            for (int i = 0; i < BulletList.Count; i++)
            {
                // A bullet is removed when pos plus vel is at or past any edge. A directed
                // particle burst and a wall-hit sound are left at its current position.
                if (BulletList[i].pos.X + BulletList[i].vel.X <= GameEngine.gameBounds.Left
                   || BulletList[i].pos.Y + BulletList[i].vel.Y <= GameEngine.gameBounds.Top
                   || BulletList[i].pos.X + BulletList[i].vel.X >= GameEngine.gameBounds.Right
                   || BulletList[i].pos.Y + BulletList[i].vel.Y >= GameEngine.gameBounds.Bottom)
                {
                    BulletList[i].markedForDeletion = true;
                    gameReference.level.particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.DIRECTED_EXPLOSION, GameEngine.gameBounds,
                        gameReference.particle, gameReference.smallGlow, new Vector2(BulletList[i].pos.X, BulletList[i].pos.Y),
                        1f, 5, null, true));
                    GameEngine.soundBank.PlayCue("WallHit");
                }
            }

            BulletList.Update(gameTime);

            // Each wall hit clamps the centre half a bounding box inside the edge and reverses the
            // whole velocity, not just one axis. Unless the boss is exploding, it also picks
            // chasing or wandering at even odds, which can cut short any state, IDLE included.
            if (pos.X - boundingBox.Width / 2 < GameEngine.gameBounds.Left)
            {
                pos.X = GameEngine.gameBounds.Left + boundingBox.Width / 2;
                vel = -vel;
                if (currentState != Enemy.State.EXPLODING)
                {
                    if (GameEngine.random.Next(2) == 1)
                    { currentState = Enemy.State.CHASING; }
                    else { currentState = Enemy.State.WANDERING; }
                }
            }
            else if (pos.X + boundingBox.Width / 2 > GameEngine.gameBounds.Right)
            {
                pos.X = GameEngine.gameBounds.Right - boundingBox.Width / 2;
                vel = -vel;
                if (currentState != Enemy.State.EXPLODING)
                {
                    if (GameEngine.random.Next(2) == 1)
                    { currentState = Enemy.State.CHASING; }
                    else { currentState = Enemy.State.WANDERING; }
                }
            }

            if (pos.Y - boundingBox.Height / 2 < GameEngine.gameBounds.Top)
            {
                pos.Y = GameEngine.gameBounds.Top + boundingBox.Height / 2;
                vel = -vel;
                if (currentState != Enemy.State.EXPLODING)
                {
                    if (GameEngine.random.Next(2) == 1)
                    { currentState = Enemy.State.CHASING; }
                    else { currentState = Enemy.State.WANDERING; }
                }
            }
            else if (pos.Y + boundingBox.Height / 2 > GameEngine.gameBounds.Bottom)
            {
                pos.Y = GameEngine.gameBounds.Bottom - boundingBox.Height / 2;
                vel = -vel;
                if (currentState != Enemy.State.EXPLODING)
                {
                    if (GameEngine.random.Next(2) == 1)
                    { currentState = Enemy.State.CHASING; }
                    else { currentState = Enemy.State.WANDERING; }
                }
            }
            // The base update runs last, after the state machine, firing and wall checks.
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            BulletList.Draw(spriteBatch);

            // The border is centred horizontally at y 676, and the bar is drawn at 678 inside it.
            spriteBatch.Draw(gameReference.bossBarBorder, new Vector2((int)GameEngine.center.X - (gameReference.bossBarBorder.Width / 2), 676), ColorCycler.WilliamsUltra);

            if(HitPoints < 50)
            {
                // Bar width scales with HitPoints out of 200, squeezing the full source width into
                // it. For example, 100 hit points draws half the bar's width. Below 50 the bar
                // pulses red, otherwise blue.
                spriteBatch.Draw(gameReference.bossBar, new Rectangle((int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678,
                    (int)(gameReference.bossBar.Width * (HitPoints.Value / 200d)), 24),
                    new Rectangle(0, 0, gameReference.bossBar.Width, 24), ColorCycler.RedPulse);
            }
            else
            {
                spriteBatch.Draw(gameReference.bossBar, new Rectangle((int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678,
                    (int)(gameReference.bossBar.Width * (HitPoints.Value / 200d)), 24),
                    new Rectangle(0, 0, gameReference.bossBar.Width, 24), ColorCycler.BluePulse);
            }
            message = "BOSS";
            // The label is drawn twice, centred by its measured width: a black copy 2 units right
            // and down as a shadow, then the colour-cycled copy on top.
            spriteBatch.DrawString(gameReference.williamsFont, message, new Vector2((GameEngine.center.X - (gameReference.williamsFont.MeasureString(message).X / 2)) + 2, 680), Color.Black);
            spriteBatch.DrawString(gameReference.williamsFont, message, new Vector2((GameEngine.center.X - (gameReference.williamsFont.MeasureString(message).X / 2)), 678), ColorCycler.RGB);

            //Undo the EnemyExplosion random position before round is over...
            if (currentState == Enemy.State.EXPLODING && GameEngine.currentGameState != GameEngine.GameState.GAME_PAUSED
               && GameEngine.currentGameState != GameEngine.GameState.EXIT_LEVEL_PROMPT)
            {
                // The shake is removed only after this frame has drawn at the shaken spot. While
                // paused or at the exit prompt the offset stays, and the next shaking update
                // subtracts it before adding a new one.
                pos.X -= randX;
                pos.Y -= randY;
                randX = 0;
                randY = 0;
            }
        }
    }
}
