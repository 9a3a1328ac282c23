/*
 * Drives a boss enemy that idles, wanders, fires radial bullet streams, rockets and mortars,
 * speaks queued voice clips, and on death runs an eight-second explosion before enabling a hidden
 * Toby enemy at its position. The constructor builds Toby, the projectile textures and the launch
 * offsets, and registers Speak with a timer collection. Update then plays and captions any queued
 * words, advances the state machine and the random attacks, keeps the mech inside the game bounds,
 * and ticks the timers. Draw works with Update: it ends the SHOOTING state after a count of frames
 * and undoes the explosion shake offset that Update applies. Draw also renders the boss health bar
 * and label.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Every_Other_Shooter
{
    public class TobyMech : Enemy
    {
        /// <summary>
        /// Toby's fighting mech
        /// </summary>
        #region Fields
        private TimerCollection timers = new TimerCollection();

        /// <summary>
        /// Cue names still to be played in order; Speak only replaces it once it is empty, and
        /// Update dequeues one name per finished cue.
        /// </summary>
        Queue<string> voiceQueue = new Queue<string>();

        // boss mech
        Toby toby;

        // weapon stuff
        Texture2D mortarShot;
        Texture2D rocketShot;

        /// <summary>
        /// The cue now playing and its name; Update waits for this cue to stop before dequeuing the
        /// next, and uses the name for the on-screen caption.
        /// </summary>
        Cue word;
        string nextWord;

        /// <summary>
        /// Launch points relative to the mech's centre, in two mirrored clusters at x = ±116 and
        /// ±136; each volley spawns one projectile per entry, so sixteen per volley.
        /// </summary>
        List<Vector2> mortarOffsets = new List<Vector2>();
        private Vector2 mortarVel = new Vector2();

        List<Vector2> rocketOffsets = new List<Vector2>();
        private Vector2 rocketVel;

        // boss logic
        private int minDuration = 2;
        private int maxDuration = 4;
        private GameEngine gameReference;

        /// <summary>
        /// Seconds spent in IDLE; after more than 2 the mech starts wandering.
        /// </summary>
        private float idleCounter;
        /// <summary>
        /// Seconds since the explosion began; explosionTimer is the same span in milliseconds,
        /// reset after each burst to space the bursts apart.
        /// </summary>
        private float explodeCounter;
        private float explosionTimer;
        /// <summary>
        /// Counts Draw calls while shooting; shotTimer counts seconds outside IDLE, MATERIALIZING
        /// and EXPLODING before SHOOTING is forced.
        /// </summary>
        private float shotDuration;
        private float shotTimer;
        private int bulletCount;
        /// <summary>
        /// Current angles of the two bullet streams in radians; shot1 turns one way and shot2 the
        /// other by interval per update.
        /// </summary>
        private float shot1Angle = 0f;
        private float shot2Angle = 0f;
        /// <summary>
        /// Magnitude of each bullet's vector, and the angle step between bullets: a full circle
        /// divided by bulletCount.
        /// </summary>
        private int length;
        private float interval;
        private float timer;
        private float duration;
        private bool timerActive = true;

        public bool mechDestroyed;
        /// <summary>
        /// Random shake offset currently added to pos during the explosion; it is subtracted again
        /// before a new one is applied and after drawing.
        /// </summary>
        private int randX;
        private int randY;
        private string message;
        private int direction = -1;
        private bool firstWord = true;
        private const double fullCircle = Math.PI * 2;

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        #endregion


        #region Initialization
        public TobyMech(Texture2D texture, Rectangle frameRect,
            Vector2? pivot, Vector2? pos, Vector2? vel, Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour,
            SpriteEffects? spriteFlip, float? collisionRadius, int? hitPoints, bool materializeRandom, Texture2D hitMask, GameEngine gameReference)
            : base(texture, frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius, hitPoints, materializeRandom, true)
        {
            this.gameReference = gameReference;
            HitPoints = hitPoints;
            hitMaskImage = hitMask;
            BaseHitPoints = HitPoints;

            // More bullets per circle on harder settings. With 16 on EASY, interval is 2π/16 ≈
            // 0.39 rad. With 48 on HARD it is about 0.13 rad, giving a denser ring.
            if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
            {
                bulletCount = 16;
            }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
            {
                bulletCount = 32;
            }
            else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
            {
                bulletCount = 48;
            }

            interval = (float)fullCircle / bulletCount;
            length = 350;

            // Speak is only ever called by this timer, so phrases start only as often as the timer
            // fires.
            timers.Create(5, true, timer => { Speak(); });

            // Toby is added to the level now but disabled, so it stays inactive until Update
            // enables it after the mech's explosion finishes.
            toby = new Toby(gameReference.tobySheet, new Rectangle(0, 0, 88, 84), new Vector2(44, 42),
                     Vector2.Zero, null, null, null, null, 0, Color.White, SpriteEffects.None, null,
                            25, false, true, gameReference.tobyHitMask, gameReference.level);

            // Both strips are 704 px wide with 8 frames, so each frame is 88 px, matching the
            // 88x84 frame rectangle. The captured strip starts at y = 85 and plays once, then
            // removes Toby.
            Animation idle = new Animation(704, 84, 8, 0, 0);

            Animation captured = new Animation(704, 84, 8, 0, 85);
            captured.AnimationType = Animation.animationType.FORWARD_ONCE;

            idle.FramesPerSecond = 15;
            captured.FramesPerSecond = 4;
            captured.KillOnComplete = true;

            // Animation keys 0 and 1 are how Toby's code selects idle or captured.
            toby.Animations.Add(0, idle);
            toby.Animations.Add(1, captured);
            toby.CurrentAnimation = 0;
            toby.Enabled = false;
            gameReference.level.enemies.Add(toby);

            mortarShot = gameReference.Content.Load<Texture2D>("Graphics/MortarShot");
            rocketShot = gameReference.Content.Load<Texture2D>("Graphics/RocketShot");

            mortarOffsets.Add(new Vector2(-136, -94));
            mortarOffsets.Add(new Vector2(-136, -74));
            mortarOffsets.Add(new Vector2(-136, -54));
            mortarOffsets.Add(new Vector2(-116, -114));
            mortarOffsets.Add(new Vector2(-116, -94));
            mortarOffsets.Add(new Vector2(-116, -74));
            mortarOffsets.Add(new Vector2(-116, -54));
            mortarOffsets.Add(new Vector2(-116, -34));
            mortarOffsets.Add(new Vector2(136, -94));
            mortarOffsets.Add(new Vector2(136, -74));
            mortarOffsets.Add(new Vector2(136, -54));
            mortarOffsets.Add(new Vector2(116, -114));
            mortarOffsets.Add(new Vector2(116, -94));
            mortarOffsets.Add(new Vector2(116, -74));
            mortarOffsets.Add(new Vector2(116, -54));
            mortarOffsets.Add(new Vector2(116, -34));

            rocketOffsets.Add(new Vector2(-136, -94));
            rocketOffsets.Add(new Vector2(-136, -74));
            rocketOffsets.Add(new Vector2(-136, -54));
            rocketOffsets.Add(new Vector2(-116, -114));
            rocketOffsets.Add(new Vector2(-116, -94));
            rocketOffsets.Add(new Vector2(-116, -74));
            rocketOffsets.Add(new Vector2(-116, -54));
            rocketOffsets.Add(new Vector2(-116, -34));
            rocketOffsets.Add(new Vector2(136, -94));
            rocketOffsets.Add(new Vector2(136, -74));
            rocketOffsets.Add(new Vector2(136, -54));
            rocketOffsets.Add(new Vector2(116, -114));
            rocketOffsets.Add(new Vector2(116, -94));
            rocketOffsets.Add(new Vector2(116, -74));
            rocketOffsets.Add(new Vector2(116, -54));
            rocketOffsets.Add(new Vector2(116, -34));

            Type = "TobyMech";
            // Starts IDLE, so the first two seconds of Update pass with the animation stopped and
            // no rockets or mortars.
            currentState = State.IDLE;
        }
        #endregion


        public override void Reset()
        {
            // An exploding mech keeps its place and state, so a reset during the death sequence
            // does not put it back in the arena's upper middle.
            if (currentState != State.EXPLODING)
            {
                idleCounter = 0;
                vel = Vector2.Zero;
                currentState = State.IDLE;
                pos = new Vector2(GameEngine.center.X, GameEngine.center.Y - 150);
            }

            // Rumble is reset in every case, including during the explosion, which itself starts
            // rumble.
            gameReference.level.player.GamepadRumbleReset();
            base.Reset();
        }


        #region Speech
        public void Speak()
        {
            // Only starts a new phrase when the previous one has fully drained, and never while
            // exploding. firstWord makes Update play the first word at once, without waiting for a
            // cue to stop.
            if (voiceQueue.Count == 0 && currentState != State.EXPLODING)
            {
                firstWord = true;

                // The phrase source depends on remaining health. For BaseHitPoints 200, above 100
                // uses GetPhrase, 51 to 100 uses MakePhrase, and 50 or less uses MakeNoSense.
                if (HitPoints > BaseHitPoints / 2)
                {
                    voiceQueue = PhraseGenerator.GetPhrase();
                }
                else if (HitPoints <= BaseHitPoints / 2 && HitPoints > BaseHitPoints / 4)
                {
                    voiceQueue = PhraseGenerator.MakePhrase();
                }
                else
                {
                    voiceQueue = PhraseGenerator.MakeNoSense();
                }
            }
        }
        #endregion


        #region Functions
        /// <summary>
        /// Random duration in which mech will travel in a given direction
        /// </summary>
        private int RandomDuration()
        {
            // The inner draw gives 0 to maxDuration−1, so the upper bound runs from minDuration to
            // minDuration+maxDuration−1. For example, an inner 3 gives Next(2, 5), so 2, 3 or 4.
            // An inner 0 gives Next(2, 2), which returns 2.
            return GameEngine.random.Next(minDuration,
                minDuration + GameEngine.random.Next(maxDuration));
        }


        /// <summary>
        /// Random Vector for for determining mortar attack angle
        /// </summary>
        private Vector2 RandomVector(int minValue, int maxValue)
        {
            // Each component is drawn from minValue up to maxValue−1; for (−4, 4) that is −4 to 3.
            return new Vector2(GameEngine.random.Next(minValue, maxValue), GameEngine.random.Next(minValue, maxValue));
        }


        /// <summary>
        /// Have the mech move in a random direction on screen
        /// </summary>
        private int RandomDirection()
        {
            // Eight outcomes map in pairs onto four axis-aligned directions, each with chance 1/4:
            // right, left, down and up at MaxSpeed.
            int dir = GameEngine.random.Next(8);

            switch (dir)
            {
                case 0:
                case 7:
                    vel.Y = 0;
                    vel.X = MaxSpeed;
                    break;

                case 1:
                case 6:
                    vel.Y = 0;
                    vel.X = -MaxSpeed;
                    break;

                case 2:
                case 5:
                    vel.Y = MaxSpeed;
                    vel.X = 0;
                    break;

                case 3:
                case 4:
                    vel.Y = -MaxSpeed;
                    vel.X = 0;
                    break;
            }

            // The caller in Update also assigns a fresh duration right after this returns.
            duration = RandomDuration();

            return dir;
        }


        /// <summary>
        /// Shoot the mortar attacks
        /// </summary>
        public void FireMortars()
        {
            foreach (Vector2 offset in mortarOffsets)
            {
                // A zero vector is redrawn because Normalize on it would give NaN components.
                do
                {
                    mortarVel = RandomVector(-4, 4);
                } while (mortarVel == Vector2.Zero);
                // Normalizing makes the speed depend only on difficulty, 6, 8 or 10, while the
                // direction stays random.
                mortarVel.Normalize();

                if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                {
                    mortarVel *= 6;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                {
                    mortarVel *= 8;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                {
                    mortarVel *= 10;
                }

                // Each shell gets its own random direction and a Duration of 2 to 5. It is added
                // to the enemies list so the level updates and collides it like any enemy.
                Mortar mortarShell = new Mortar(mortarShot, new Rectangle(0, 0, 12, 12), new Vector2(6, 6), pos + offset,
                                                                       mortarVel, null, null, null, 1, null, SpriteEffects.None, null, 1, gameReference.level);

                Animation anim = new Animation(12, 12, 1, 0, 0);
                mortarShell.Animations.Add(0, anim);
                mortarShell.CurrentAnimation = 0;

                anim.FramesPerSecond = 1;
                mortarShell.Duration = GameEngine.random.Next(2, 6);
                gameReference.level.enemies.Add(mortarShell);

                // The cue plays once per shell, so a volley triggers it sixteen times.
                GameEngine.soundBank.PlayCue("MortarLaunch");
            }
        }


        /// <summary>
        /// Shoot rockets at player
        /// </summary>
        public void FireRockets(Vector2 vel)
        {
            // Every rocket in a volley shares the same velocity, so the sixteen launch points move
            // toward the target as a parallel group.
            foreach (Vector2 offset in rocketOffsets)
            {
                Rocket rocketShell = new Rocket(rocketShot, new Rectangle(0, 0, 16, 16), new Vector2(8, 8), pos + offset,
                                                            vel, null, null, null, 1, null, SpriteEffects.None, null, 1, gameReference.level);

                Animation anim = new Animation(16, 16, 1, 0, 0);
                rocketShell.Animations.Add(0, anim);
                rocketShell.CurrentAnimation = 0;

                anim.FramesPerSecond = 1;
                gameReference.level.enemies.Add(rocketShell);

                GameEngine.soundBank.PlayCue("MissileLaunch");
            }
        }
        #endregion



        #region Updates and Draws
        public override void Update(GameTime gameTime)
        {
            #region State Machine
            // Plays queued words one after another. The first word starts immediately; each later
            // word starts once the previous cue has stopped. The caption shows the current word
            // while its cue plays, except for the "pause" entry, which clears it.
            if (voiceQueue.Count > 0)
            {
                if (firstWord == true)
                {
                    nextWord = voiceQueue.Dequeue();
                    word = GameEngine.soundBank.GetCue(nextWord);
                    word.Play();
                    firstWord = false;
                }

                if (firstWord == false && !word.IsPlaying)
                {
                    nextWord = voiceQueue.Dequeue();
                    word = GameEngine.soundBank.GetCue(nextWord);
                    word.Play();
                }

                if (nextWord != "pause" && word.IsPlaying)
                {
                    gameReference.level.LevelMessage = nextWord;
                }
                else
                {
                    gameReference.level.LevelMessage = "";
                }
            }


            // Outside idle, materializing and exploding, shotTimer accumulates. Once it exceeds 2
            // seconds this forces SHOOTING on every update, until Draw resets shotTimer after 30
            // shooting frames.
            if (currentState != State.IDLE && currentState != State.MATERIALIZING && currentState != State.EXPLODING)
            {
                shotTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (shotTimer > 2f)
                {
                    currentState = State.SHOOTING;
                }
            }


            // About one update in a hundred fires a rocket volley, in any state but EXPLODING and
            // IDLE.
            if (GameEngine.random.Next(100) == 1 && currentState != State.EXPLODING && currentState != State.IDLE)
            {
                // add 20-40 pixel scatter to the rocket target on easy, normal and hard aim directly with faster rockets
                if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.EASY)
                {
                    // The scatter is 20 to 39 px on each axis, so the aim point always shifts
                    // right and down from Target. The rockets also travel slower here (10) than on
                    // NORMAL (12) or HARD (14).
                    Vector2 shotScatter = new Vector2(GameEngine.random.Next(20, 40), GameEngine.random.Next(20, 40));
                    rocketVel = Target + shotScatter - pos;
                    rocketVel.Normalize();
                    rocketVel *= 10;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.NORMAL)
                {
                    rocketVel = Target - pos;
                    rocketVel.Normalize();
                    rocketVel *= 12;
                }
                else if (GameEngine.gameSettingsData.GameDifficulty == GameEngine.Difficulty.HARD)
                {
                    rocketVel = Target - pos;
                    rocketVel.Normalize();
                    rocketVel *= 14;
                }

                FireRockets(rocketVel);
            }


            // About one update in four hundred launches a mortar volley, under the same state rule
            // as rockets.
            if (GameEngine.random.Next(400) == 1 && currentState != State.EXPLODING && currentState != State.IDLE)
            {
                FireMortars();
            }


            switch (currentState)
            {
                // if we're wandering, perform the wandering timer
                case State.WANDERING:
                    // Each direction lasts for duration seconds. Hitting a wall also sets a new
                    // duration in the movement block below.
                    if (timerActive == true)
                    {
                        timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                        //If mech has been wandering in a certain direction for longer than the alotted duration,
                        //pick a new direction at random
                        if (timer > duration)
                        {
                            direction = RandomDirection();
                            duration = RandomDuration();
                            timer = 0;
                        }
                    }
                    break;

                // if we're idle, perform the idle timer
                case State.IDLE:
                    idleCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    // Called every idle frame, so the sprite stays frozen until the 2-second idle
                    // ends and StartAnimation runs.
                    StopAnimation();
                    if (idleCounter > 2f)
                    {
                        idleCounter = 0;
                        StartAnimation();
                        currentState = State.WANDERING;
                    }
                    break;

                // if we are shooting 
                case State.SHOOTING:

                    // calculate the angles to shoot
                    shot1Angle += interval;
                    // Each update fires one bullet from each side, 36 px left and right of centre
                    // and 14 px below. The angles step by interval, so one stream sweeps a full
                    // circle over roughly bulletCount updates.
                    shot2Angle -= interval;

                    // shoot out two streams of bullets and we're done
                    gameReference.level.shrapnel.Add(new Shrapnel(gameReference.enemyShot, GameEngine.gameBounds, "RGB",
                                                    new Rectangle(0, 0, gameReference.enemyShot.Width, gameReference.enemyShot.Height),
                                                    new Vector2(pos.X - 36, pos.Y + 14),
                                                    new Vector2(length * (float)Math.Cos(shot1Angle), length * (float)Math.Sin(shot1Angle)),
                                                    new Vector2(1, 1), null, null, 0, 6));

                    gameReference.level.shrapnel.Add(new Shrapnel(gameReference.enemyShot, GameEngine.gameBounds, "RGB",
                                                    new Rectangle(0, 0, gameReference.enemyShot.Width, gameReference.enemyShot.Height),
                                                    new Vector2(pos.X + 36, pos.Y + 14),
                                                    new Vector2(length * (float)Math.Cos(shot2Angle), length * (float)Math.Sin(shot2Angle)),
                                                    new Vector2(1, 1), null, null, 0, 6));

                    GameEngine.soundBank.PlayCue("Shot");

                    // Only shot1Angle is tested, since both angles step by the same amount. The
                    // state returns to WANDERING, but while shotTimer stays above 2 the earlier
                    // check sets SHOOTING again next update.
                    if (shot1Angle > fullCircle)
                    {
                        shot1Angle = 0;
                        shot2Angle = 0;
                        currentState = State.WANDERING;
                    }
                    break;

                // if we are exploding, make more explosions 
                case State.EXPLODING:
                    // Velocity is zeroed so the wreck stays put, and it adds nothing to the
                    // shockwave velocities below.
                    vel = Vector2.Zero;
                    explodeCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    explosionTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

                    // done exploding, we're dead
                    if (explodeCounter > 8)
                    {
                        // Final blast after more than 8 seconds: screen quake, rumble and a ring
                        // of 8 shockwaves. Then the mech is marked for deletion and mechDestroyed
                        // hands over to Toby later in this same update.
                        gameReference.level.screenQuakeTimer = 30;
                        gameReference.level.player.GamepadRumble(.35f, .15f);
                        GameEngine.soundBank.PlayCue("BossExplosion");
                        // create ring of shockwaves
                        int numBoom = 8;
                        // A random start angle, stepped by 2π/8 (45°), spreads the 8 shockwaves
                        // evenly around the mech.
                        float boomAngle = (float)(GameEngine.random.NextDouble() * fullCircle);

                        for (int i = 0; i < numBoom; i++)
                        {
                            Matrix mat = Matrix.CreateRotationZ(boomAngle);
                            // Rotating UnitY by the angle gives a unit direction. Each shockwave
                            // starts one pixel out from the centre and drifts outward at 3 px per
                            // update.
                            Vector2 dir = Vector2.Transform(Vector2.UnitY, mat);
                            Vector2 boomVel = dir * 3;
                            boomVel += vel * 0.5f;

                            Vector2 boomPos = pos + dir;

                            Sprite shockWaveAnim = new Sprite(gameReference.shockWaveSheet, new Rectangle(0, 0, 120, 120), new Vector2(60, 60),
                                                                    boomPos, boomVel,
                                                                    null, null, null, 0f, Color.White, SpriteEffects.None, null);

                            Animation anim = new Animation(gameReference.shockWaveSheet.Width, gameReference.shockWaveSheet.Height, 7, 0, 0);

                            anim.FramesPerSecond = 15;
                            anim.AnimationType = Animation.animationType.FORWARD_ONCE;
                            anim.KillOnComplete = true;
                            shockWaveAnim.Animations.Add(0, anim);
                            shockWaveAnim.CurrentAnimation = 0;

                            gameReference.level.explosions.Add(shockWaveAnim);
                            boomAngle += (float)(fullCircle / numBoom);
                        }

                        markedForDeletion = true;
                        mechDestroyed = true;
                    }
                    // not done, make boom and screen quake
                    else
                    {
                        int min = -14;
                        int max = 43;

                        // undo a shake that no draw has undone yet
                        pos.X -= randX;
                        pos.Y -= randY;

                        // Offsets range from −14 to 42 on each axis, so the shake leans right and
                        // down. Draw subtracts the offset after drawing, so the sprite is shaken
                        // only while it is drawn.
                        randX = GameEngine.random.Next(min, max);
                        randY = GameEngine.random.Next(min, max);

                        pos.X += randX;
                        pos.Y += randY;

                        // Bursts happen only in even whole seconds, 0–1, 2–3, 4–5 and 6–7. Within
                        // those seconds a burst fires once more than 50 ms have passed since the
                        // last one.
                        if ((int)explodeCounter % 2 == 0)
                        {
                            int numBoom = 4;
                            // Four shockwaves, 90° apart from a random start.
                            float boomAngle = (float)(GameEngine.random.NextDouble() * fullCircle);

                            if (explosionTimer > 50f)
                            {
                                for (int i = 0; i < numBoom; i++)
                                {
                                    Matrix mat = Matrix.CreateRotationZ(boomAngle);
                                    Vector2 dir = Vector2.Transform(Vector2.UnitY, mat);
                                    Vector2 boomVel = dir * 3;
                                    boomVel += vel * 0.5f;

                                    Vector2 boomPos = pos + dir;

                                    Sprite shockWaveAnim = new Sprite(gameReference.shockWaveSheet, new Rectangle(0, 0, 120, 120), new Vector2(60, 60),
                                                                            boomPos, boomVel,
                                                                            null, null, null, 0f, Color.White, SpriteEffects.None, null);

                                    Animation anim = new Animation(gameReference.shockWaveSheet.Width, gameReference.shockWaveSheet.Height, 7, 0, 0);

                                    anim.FramesPerSecond = 15;
                                    anim.AnimationType = Animation.animationType.FORWARD_ONCE;
                                    anim.KillOnComplete = true;
                                    shockWaveAnim.Animations.Add(0, anim);
                                    shockWaveAnim.CurrentAnimation = 0;

                                    gameReference.level.explosions.Add(shockWaveAnim);
                                    boomAngle += (float)(fullCircle / numBoom);
                                }

                                GameEngine.soundBank.PlayCue("destroyed");
                                GameEngine.soundBank.PlayCue("BossExplosion");

                                gameReference.level.screenQuakeTimer = 30;
                                gameReference.level.player.GamepadRumble(.35f, .15f);
                                // Breaks the mech's current frame into chunks at its shaken
                                // position, in addition to the shockwaves.
                                gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_RANDOM, GameEngine.gameBounds, texture,
                                                        frameRect, pos, 2, 64, false, false, false, true, false));
                                explosionTimer = 0;
                            }
                        }

                    }
                    break;


            }

            // the mech has died, bring toby online
            if (mechDestroyed == true)
            {
                // Toby takes over at the mech's final position; clearing the flag makes the
                // handover happen once.
                toby.pos = this.pos;
                toby.Enabled = true;
                mechDestroyed = false;
            }
            #endregion


            #region Movement
            // check our bounds and bounce back if we are outside the box
            if (pos.X - boundingBox.Width / 2 < GameEngine.gameBounds.Left)
            {
                pos.X = GameEngine.gameBounds.Left + boundingBox.Width / 2;
                duration = RandomDuration();
                direction = 0;
                vel = -vel;
            }
            else if (pos.X + boundingBox.Width / 2 > GameEngine.gameBounds.Right)
            {
                pos.X = GameEngine.gameBounds.Right - boundingBox.Width / 2;
                duration = RandomDuration();
                direction = 1;
                vel = -vel;
            }

            if (pos.Y - boundingBox.Height / 2 < GameEngine.gameBounds.Top)
            {
                pos.Y = GameEngine.gameBounds.Top + boundingBox.Height / 2;
                duration = RandomDuration();
                direction = 2;
                vel = -vel;
            }
            else if (pos.Y + boundingBox.Height / 2 > GameEngine.gameBounds.Bottom)
            {
                pos.Y = GameEngine.gameBounds.Bottom - boundingBox.Height / 2;
                duration = RandomDuration();
                direction = 3;
                vel = -vel;
            }

            // Timers tick after movement, so a Speak from the timer fills the queue, and its words
            // start playing on the following update.
            timers.Update(gameTime);
            #endregion

            // The base update runs last and acts on the velocity and state set above.
            base.Update(gameTime);
        }


        public override void Draw(SpriteBatch spriteBatch)
        {
            // Draw calls are counted while shooting. After 30 the mech returns to its default
            // state, and shotTimer restarts the 2-second wait before the next forced volley.
            if (currentState == State.SHOOTING)
            {
                shotDuration++;

                if (shotDuration > 30)
                {
                    currentState = defaultState;
                    shotDuration = 0;
                    shotTimer = 0;
                }
            }


            base.Draw(spriteBatch);

            // boss bar graphics and level boss message
            spriteBatch.Draw(gameReference.bossBarBorder, new Vector2((int)GameEngine.center.X - 
                                gameReference.bossBarBorder.Width / 2, 676), ColorCycler.WilliamsUltra);

            // The bar turns red below 50 hit points. Its width is the bar texture width times
            // HitPoints/200, so 100 hit points draws half the texture.
            if (HitPoints < 50)
            {
                spriteBatch.Draw(gameReference.bossBar,
                                 new Rectangle((int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678,
                                              (int)(gameReference.bossBar.Width * ((double)HitPoints / 200.0d)), 24),
                                              new Rectangle(0, 0, gameReference.bossBar.Width, 24),
                                              ColorCycler.RedPulse);
            }
            else
            {
                spriteBatch.Draw(gameReference.bossBar,
                                 new Rectangle((int)GameEngine.center.X - gameReference.bossBar.Width / 2, 678,
                                              (int)(gameReference.bossBar.Width * ((double)HitPoints / 200.0d)), 24),
                                              new Rectangle(0, 0, gameReference.bossBar.Width, 24),
                                              ColorCycler.BluePulse);
            }

            // The label is drawn twice: a black copy 2 px right and down acts as a shadow under
            // the colour-cycling copy.
            message = "BOSS";
            spriteBatch.DrawString(gameReference.williamsFont, message,
                                   new Vector2(GameEngine.center.X - gameReference.williamsFont.MeasureString(message).X / 2 + 2, 680), Color.Black);
            spriteBatch.DrawString(gameReference.williamsFont, message,
                                   new Vector2(GameEngine.center.X - gameReference.williamsFont.MeasureString(message).X / 2, 678), ColorCycler.RGB);

            // return our position back to the way it was
            if (currentState == State.EXPLODING && GameEngine.currentGameState != GameEngine.GameState.GAME_PAUSED &&
                GameEngine.currentGameState != GameEngine.GameState.EXIT_LEVEL_PROMPT)
            {
                pos.X -= randX;
                pos.Y -= randY;
                randX = 0;
                randY = 0;
            }
        }
        #endregion
    }
}
