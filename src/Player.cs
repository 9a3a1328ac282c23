using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Every_Other_Shooter
{
    /// <summary>
    /// The player class, contains all information and methods related to the player
    /// </summary>
    public class Player : Sprite, IDisposable
    {
        /// <summary>
        /// The possible firing directions of the player
        /// </summary>
        public enum Direction { LEFT, RIGHT, UP, DOWN,
                                UP_LEFT, UP_RIGHT, DOWN_LEFT, DOWN_RIGHT };

        /// <summary>
        /// The player's bullet
        /// </summary>
        Bullet bullet;

        /// <summary>
        /// List of bullets that the player has "active"
        /// </summary>
        public SpriteList playerBulletList = new SpriteList();

        /// <summary>
        /// The damage the player's bullets do
        /// </summary>
        public float weaponDamage = 1.0f;

        // Player Graphics - need only a few here as other will be housed in the Level class
        Texture2D normalShot;
        Texture2D shotGlow;
        Texture2D playerSpriteSheet;
        Texture2D shieldSpriteSheet;
        Texture2D particle;
        Animation shotAnim;
        Animation playerScanning;
        Animation shieldGlowing;
        Sprite playerShield;

        GameEngine gameReference;    // Reference to the game engine class

        /// <summary>
        /// The chunk emitter that plays the player's materialization
        /// </summary>
        public ChunkEmitter materializer;

        /// <summary>
        /// The threshold which the right stick on the gamepad must cross to register a
        /// shoot command
        /// </summary>
        private const float shootThreshold = 0.25f;

        /// <summary>
        /// Sensitivity of the right stick on the gamepad, lower the value, the more sensitive
        /// </summary>
        public float shootStickSensitivity = 0.1f; // Governs Squareness of shooting

        /// <summary>
        /// The current state of the gamepad during input polling loop
        /// </summary>
        public GamePadState currentGamePadState;
        /// <summary>
        /// Previous frame's pad state, used for press-edge detection of Start and Back. It is only
        /// refreshed while the player is not materializing.
        /// </summary>
        GamePadState lastGamePadState;

        /// <summary>
        /// The rumble speed when the player is hit by an enemy bullet, controls rumbler in wheel
        /// </summary>
        private const float largeMotorSpeed = 0.5f;
        
        /// <summary>
        /// how long the small wheel of the rumble the player has been hit,
        /// </summary>
        private float smallMotorTimer = 0;

        /// <summary>
        /// The rumble speed when the player has been hit by an enemy bullet, controls the rumbler on grip
        /// </summary>
        private const float smallMotorSpeed = 0.5f;

        /// <summary>
        /// how long the large wheel of the rumble the player has been hit
        /// </summary>
        private float largeMotorTimer = 0;

        /// <summary>
        /// Determines how often the player's bullets shoot, lower limit means faster
        /// </summary>
        public int bulletFrameCounterLimit = 8;

        /// <summary>
        /// Current frame counter value
        /// </summary>
        public int bulletFrameCounter;

        /// <summary>
        /// If the player's alive this gets set to true, controls game over states
        /// </summary>
        public bool isAlive = true;

        /// <summary>
        /// The composition of the player -> materialized or not now
        /// </summary>
        public bool isMaterializing = false;

        /// <summary>
        /// Immunity Demarcator, set true for few seconds after materialization
        /// </summary>
        public bool isImmune = false;

        /// <summary>
        /// The time the player is immune to being hit, creates blink rate
        /// </summary>
        public float immunityCounter = 0.0f;

        /// <summary>
        /// Blink timer, controls visibility of sprite frames
        /// </summary>
        private float blinkTimer = 0;

        /// <summary>
        /// Blink rate, default but gets set higher by countdown from materialization
        /// </summary>
        private float blinkRate = 100.0f;

        /// <summary>
        /// Flag set to true when the immunity blink is active and the player is hidden
        /// </summary>
        private bool blink = false;
        
        /// <summary>
        /// Set when the shield is active
        /// </summary>
        public bool isShieldActive = false;

        /// <summary>
        /// The percentage value 0-100% of the the shield
        /// </summary>
        public float currentShieldValue = 100.0f; // defaults at max value 

        /// <summary>
        /// The direction the bullet is currently shooting
        /// </summary>
        private float bulletRot = 0;

        /// <summary>
        /// The speed of the bullet in the level
        /// </summary>
        public float bulletSpeed = 15.0f;

        /// <summary>
        /// The pixel by pixel offset of the bullet when firing -> makes all bullets emit
        /// from the same point
        /// </summary>
        private Vector2 bulletOffset = new Vector2();

        /// <summary>
        /// Velocity of the bullet once fired
        /// </summary>
        Vector2 bulletVel = new Vector2();

        /// <summary>
        /// How long to show the smart bomb visuals
        /// </summary>
        public int smartBombTimer = 0;

        /// <summary>
        /// Region around player that does not spawn rectangle, concentrates gameplay around
        /// the center screen and helps prevent spawn kills
        /// </summary>
        public Rectangle spawnFreeZone = new Rectangle();

        /// <summary>
        /// Plays the shield noise indefinitely when active, linked with the shield functions
        /// </summary>
        public Microsoft.Xna.Framework.Audio.Cue shieldSound = null;

        /// <summary>
        /// Sets the player materialization values, gets run from contructor
        /// to spawn player object as well as after a reset and live lost
        /// </summary>
        /// <param name="frameRect"></param>
        /// <param name="pivot"></param>
        /// <param name="pos"></param>
        /// <param name="vel"></param>
        /// <param name="scale"></param>
        /// <param name="rot"></param>
        /// <param name="rotVel"></param>
        /// <param name="depth"></param>
        /// <param name="colour"></param>
        /// <param name="boundingBox"></param>
        public Player(Rectangle frameRect, Vector2? pivot, Vector2? pos, Vector2? vel,
                      Vector2? scale, float? rot, float? rotVel, float? depth, Color? colour,
                      SpriteEffects? spriteFlip, float? collisionRadius, GameEngine gameRef)
            : base(frameRect, pivot, pos, vel, scale, rot, rotVel, depth, colour, spriteFlip, collisionRadius)
        {
            // Must be set before Initialize, which loads all content through it.
            gameReference = gameRef;        // Set the game reference to gameref
             
            // Initialize must run before Materialize, because the materializer is built from the
            // texture and pos that Initialize sets.
            Initialize();
            Materialize();
        }

        /// <summary>
        /// Loads player assets and creates player Sprite and Animation instances
        /// </summary>
        protected void Initialize()
        {
            //Load player bullet graphics
            normalShot = gameReference.Content.Load<Texture2D>("Graphics/LaserShot");
            shotGlow = gameReference.Content.Load<Texture2D>("Graphics/LaserGlow");

            // Load player graphics
            playerSpriteSheet = gameReference.Content.Load<Texture2D>("Graphics/Player");

            // Load particle when player blows up, other explosions come from the level
            particle = gameReference.Content.Load<Texture2D>("Graphics/Particle");

            // Load player shields
            shieldSpriteSheet = gameReference.Content.Load<Texture2D>("Graphics/Shield");

            // The texture is assigned here rather than passed to the base constructor. Materialize
            // and Explode both read it.
            texture = playerSpriteSheet;

            // Create the shield Sprite
            playerShield = new Sprite(shieldSpriteSheet, new Rectangle(0, 0, 78, 78),
                                      new Vector2(39, 39), pos, vel, scale, 
                                      rot, rotVel, depth, Color.White,
                                      spriteFlip);

            // animations we'll use to make the player look pretty when he moves ... and lots of other stuff
            playerScanning = new Animation(252, 42, 6, 0, 0);
            playerScanning.FramesPerSecond = 15;
            this.Animations.Add(0, playerScanning);
            this.CurrentAnimation = 0;

            // 2184 / 28 = 78, the same 78-pixel square as the shield frame rectangle above, just
            // as 252 / 6 = 42 for the player sheet.
            shieldGlowing = new Animation(2184, 78, 28, 0, 0);
            shieldGlowing.FramesPerSecond = 60;
            this.playerShield.Animations.Add(0, shieldGlowing);

            // position the player at the center of the screen (plus some arbitrary offset for
            // visibility)
            pos.X = GameEngine.center.X;
            // Spawn point is 50 below the screen centre. Reset repeats this placement and the zone
            // below, so keep the two in step.
            pos.Y = GameEngine.center.Y + 50;

            // create a "spawn-free zone" around the player to keep the game
            // focused around him for now.
            spawnFreeZone.X = (int)pos.X - 200;
            // The zone is a 400 x 400 square centred on the player. For pos (640, 410) it spans
            // (440, 210) to (840, 610).
            spawnFreeZone.Y = (int)pos.Y - 200;
            spawnFreeZone.Width = 400;
            spawnFreeZone.Height = 400;
        }

        public void Dispose()
        {
            // The cue only exists once the shield has been used, so it may still be null here.
            if (shieldSound != null)
            {
                shieldSound.Dispose();
            }
        }

        /// <summary>
        /// Set's the player's teleportation, gets called from the constructor on game start and also from
        /// the Player.Reset() method when you need to respawn after dying
        /// </summary>
        public void Materialize()
        {
            // materialize the Player with his 3D chunk emitter
            materializer = new ChunkEmitter(ChunkEmitter.ChunkEffect.PLAYER_IMPLODE,
                                            GameEngine.gameBounds,
                                            texture,
                                            frameRect,
                                            pos,
                                            0.9f, 2, false, false, true, true, false);

            // play the materialize sound when the player spawns into the level
            GameEngine.soundBank.PlayCue("PlayerMaterialize");

            // This flag gates everything in Update. No code in this class sets it back to false.
            isMaterializing = true; // start the materialization state in the player object
            // The immunity countdown only advances once materializing ends, because the blink
            // block sits inside the not-materializing branch.
            isImmune = true; // start the immunity blinking
        }

        /// <summary>
        /// Resets the player when a new level is selected/created
        /// </summary>
        public void Reset()
        {
            // reset the player's firing, movement and shield
            bulletFrameCounter = 0;

            // Shield and cooldown go back to full so a respawn starts ready to fire and shield.
            vel = Vector2.Zero;
            isAlive = true;
            currentShieldValue = 100.0f;

            // position the player at the center of the screen (plus some arbitrary offset for
            // visibility)
            pos.X = GameEngine.center.X;
            pos.Y = GameEngine.center.Y + 50;

            // create a "spawn-free zone" around the player to keep the game
            // focused around him for now.
            spawnFreeZone.X = (int)pos.X - 200;
            spawnFreeZone.Y = (int)pos.Y - 200;
            spawnFreeZone.Width = 400;
            spawnFreeZone.Height = 400;

            // reset the slowdown state
            gameReference.level.slowDownActive = false;
            // Same 10-second value that TriggerSlowDown uses.
            gameReference.level.slowDownTimer = 10; // 10 seconds


            // if the release count down is below the maximum delay, restart it
            if (gameReference.level.nextReleaseTimer < gameReference.level.maxReleaseDelay)
            {
                // Only a count-down still below the maximum is restarted. One at or above it is
                // left as it is.
                gameReference.level.nextReleaseTimer = 0; // restart the count down
            }

            // Base slow down factor back to full
            GameEngine.slowDownFactor = 1.0f;

            // delete all the shrapnel
            for (int i = 0; i < gameReference.level.shrapnel.Count; i--, i++)
            {
              gameReference.level.shrapnel.RemoveAt(i);
            }
            
            // Runs after pos is reset, so the implosion plays at the spawn point and immunity
            // starts again.
            Materialize(); // materialize the player on reset to level
        }

        /// <summary>
        /// Make the player blow up, can be called from level.update or player.update
        /// controled by collisions
        /// </summary>
        public void Explode()
        {
            // Stop the shield if active to play death sound
            if (shieldSound != null && shieldSound.IsPlaying)
                shieldSound.Pause();

            // Cleared so Draw stops drawing the shield and Update no longer treats the player as
            // shielded.
            isShieldActive = false;
            gameReference.level.screenFlash = true;

            // play the explosion overlay and the explosion sounds
            GameEngine.soundBank.PlayCue("PlayerExplosionOverlay");
            GameEngine.soundBank.PlayCue("PlayerExplode");

            // create a new emitter for player debris and add it to the level
            gameReference.level.particleSystems.Add(
                new ParticleEmitter(ParticleEmitter.ParticleEffect.CIRCLE,
                                    GameEngine.gameBounds,
                                    particle,
                                    gameReference.smallGlow,
                                    pos,
                                    7.0f,
                                    75));


            // create a random particle emitter on top of the level one
            // for the players death animation
            gameReference.level.particleSystems.Add(
                new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION,
                                    GameEngine.gameBounds,
                                    particle,
                                    gameReference.smallGlow,
                                    pos,
                                    10.0f,
                                    200));

            // explode the player into chunks
            gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM,
                                                    GameEngine.gameBounds,
                                                    texture,
                                                    frameRect,
                                                    pos,
                                                    2.0f,
                                                    4,
                                                    true, false, false, true, false));

            // explode the horizontal slices of the player
            gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.HORIZONTAL_SLICE,
                                        GameEngine.gameBounds,
                                        texture,
                                        frameRect,
                                        pos,
                                        2.0f,
                                        4,
                                        true, false, false, true, false));

            // explode the vertical slices
            gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.VERTICAL_SLICE,
                                        GameEngine.gameBounds,
                                        texture,
                                        frameRect,
                                        pos,
                                        2.0f,
                                        4,
                                        true, false, false, true, false));

            // explode the diagnol slashes
            gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.LEFT_SLASH,
                                        GameEngine.gameBounds,
                                        texture,
                                        frameRect,
                                        pos,
                                        2.0f,
                                        4,
                                        true, false, false, true, false));

            // same
            gameReference.level.chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.RIGHT_SLASH,
                                        GameEngine.gameBounds,
                                        texture,
                                        frameRect,
                                        pos,
                                        2.0f,
                                        4,
                                        true, false, false, true, false));

            // make the screen shake a little
            gameReference.level.screenQuakeTimer = 30; // extend time so it's not too abrupt
        }

        /// <summary>
        /// Called from update when the player attempts to fire, if the bullet counter is
        /// ready the bullet will fire in the selected direction at the assigned speed
        /// </summary>
        /// <param name="fireDirection"></param>
        public void FireBullet(Player.Direction fireDirection)
        {
            // Fires only when the cooldown is zero, then sets it to the limit. Update decrements
            // it after input, so with a limit of 8 a shot leaves every 8 updates, and every 24 in
            // slow-down.
            if (bulletFrameCounter == 0)
            {
                // each if statement sets the bullet offset and velocity
                // based on the direction the player is shooting -> change bullets speed by
                // dynamic setting the velocity here (not composable sort of) 

                if (fireDirection == Player.Direction.UP)
                {
                    // Offsets place the muzzle relative to pos. Slow-down pushes the four straight
                    // directions 10 px further out along the firing axis; diagonals are
                    // unaffected.
                    bulletOffset.X = -1;
                   
                    // fudge for the tr grid ui
                    if (gameReference.level.slowDownActive)
                        bulletOffset.Y = -42;
                    else
                        bulletOffset.Y = -32;

                    bulletVel.X = 0;
                    bulletVel.Y = -bulletSpeed;

                    // Rotation 0 points the shot up. The other directions go clockwise in
                    // 45-degree steps: right 90, down 180, left 270.
                    bulletRot = 0;
                }
                if (fireDirection == Player.Direction.DOWN)
                {
                    bulletOffset.X = 2;
                    // fudge for the tr grid ui
                    if (gameReference.level.slowDownActive)
                        bulletOffset.Y = 42;
                    else
                        bulletOffset.Y = 32;

                    bulletVel.X = 0;
                    bulletVel.Y = bulletSpeed;

                    bulletRot = MathHelper.ToRadians(180);
                }
                if (fireDirection == Player.Direction.LEFT)
                {
                    // fudge for the tr grid ui
                    if (gameReference.level.slowDownActive)
                        bulletOffset.X = -52;
                    else
                        bulletOffset.X = -42;

                    bulletOffset.Y = 0;

                    bulletVel.X = -bulletSpeed;
                    bulletVel.Y = 0;

                    bulletRot = MathHelper.ToRadians(270);
                }
                if (fireDirection == Player.Direction.RIGHT)
                {
                    // fudge for the tr grid ui
                    if (gameReference.level.slowDownActive)
                        bulletOffset.X = 52;
                    else
                        bulletOffset.X = 42;

                    bulletOffset.Y = -3;

                    bulletVel.X = bulletSpeed;
                    bulletVel.Y = 0;

                    bulletRot = MathHelper.ToRadians(90);
                }

                if (fireDirection == Player.Direction.UP_LEFT)
                {
                    bulletOffset.X = -36;
                    bulletOffset.Y = -32;

                    // Diagonals use bulletSpeed on both axes, so they travel about 1.41 times
                    // faster. At 15, that is roughly 21.2 per frame against 15 for straight shots.
                    bulletVel.X = -bulletSpeed;
                    bulletVel.Y = -bulletSpeed;

                    bulletRot = MathHelper.ToRadians(315);
                }
                if (fireDirection == Player.Direction.UP_RIGHT)
                {
                    bulletOffset.X = 32;
                    bulletOffset.Y = -32;

                    bulletVel.X = bulletSpeed;
                    bulletVel.Y = -bulletSpeed;

                    bulletRot = MathHelper.ToRadians(45);
                }
                if (fireDirection == Player.Direction.DOWN_LEFT)
                {
                    bulletOffset.X = -38;
                    bulletOffset.Y = 36;

                    bulletVel.X = -bulletSpeed;
                    bulletVel.Y = bulletSpeed;

                    bulletRot = MathHelper.ToRadians(225);
                }
                if (fireDirection == Player.Direction.DOWN_RIGHT)
                {
                    bulletOffset.X = 42;
                    bulletOffset.Y = 32;

                    bulletVel.X = bulletSpeed;
                    bulletVel.Y = bulletSpeed;

                    bulletRot = MathHelper.ToRadians(135);
                }

                // bullet offset so bullets come from the same point - velocity of player
                Vector2 bulletPos = pos + bulletOffset + vel;

                // create the bullet with the offset, speed and direction that were determined above
                // this set the bullets fucntional mechanisms
                bullet = new Bullet(normalShot,
                                    shotGlow,
                                    Color.White,
                                    new Rectangle(0, 0, 4, 64),
                                    new Rectangle(0, 0, 4, 64),
                                    bulletPos,
                                    bulletVel,
                                    bulletRot,
                                    fireDirection);
                
                // set the animation values
                shotAnim = new Animation(normalShot.Width,
                                    normalShot.Height,
                                    3, 0, 0);

                // adjust the bullet's visual appearance
                bullet.Animations.Add(0, shotAnim);
                bullet.CurrentAnimation = 0;
                shotAnim.FramesPerSecond = 15;

                // increment the game stats for the player class
                gameReference.gameStats.totalShotsFired++;

                // add the bullet to the playerBulletList
                playerBulletList.Add(bullet);
                GameEngine.soundBank.PlayCue("PlayerShot");

                // reset the bullet frame counter
                bulletFrameCounter = bulletFrameCounterLimit;
            }
        }
        /// <summary>
        /// Makes the hardware gamepad rumble when shot by a bullet, controls the rumble to
        /// only rumble when the rumble index is choosen
        /// </summary>
        /// <param name="largeMotorTime"> </param>
        /// <param name="smallMotorTime"></param>
        public void GamepadRumble(float largeMotorTime, float smallMotorTime)
        {
            // Max keeps the longer remaining time, so a short rumble request never cuts a longer
            // one short.
            this.largeMotorTimer = Math.Max(largeMotorTimer, largeMotorTime);
            this.smallMotorTimer = Math.Max(smallMotorTimer, smallMotorTime);
        }

        /// <summary>
        /// Resets the rumble ... rumble actually needs a loop
        /// </summary>
        public void GamepadRumbleReset()
        {
            // Timers are zeroed as well, otherwise the next RumbleUpdate would switch the
            // vibration back on.
            GamePad.SetVibration(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One),
                                                   0f, 0f);
            largeMotorTimer = 0;
            smallMotorTimer = 0;
        }

        /// <summary>
        /// Resets the smart bomb until the next state
        /// </summary>
        public void TriggerSmartBomb()
        {
            gameReference.gameStats.totalBombsUsed++;
            gameReference.level.screenFlash = true;

            // jigger the gamepad rumble
            this.GamepadRumble(1.0f, 0.35f);

            smartBombTimer = 60;
        }

        /// <summary>
        /// Resets the slow down until the next state
        /// </summary>
        public void TriggerSlowDown()
        {
            gameReference.level.screenFlash = true;
            gameReference.gameStats.totalSlowdownsUsed++;
            gameReference.level.slowDownActive = true;
            gameReference.level.slowDownTimer = 10; // 10 seconds
            // Scales shield drain and regeneration in Update. At 0.33, drain is about 0.41 per
            // frame instead of 1.25.
            GameEngine.slowDownFactor = 0.33f;
        }

        /// <summary>
        /// Updates the state and effect of the player until next iteration
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // only run the core methods is the player has materiailzed
            if (!isMaterializing)
            {
                // Immunity Blinking Control
                #region IMMUNITY BLINKING CONTROL
                if (isImmune)
                {
                    // increment the blink frame timer
                    blinkTimer += gameTime.ElapsedGameTime.Milliseconds;

                    // toggle a var to turn blinking on/off 
                    if (blinkTimer > blinkRate)
                    {
                        blinkTimer = 0; // reset timer
                        blink = !blink; // toggle
                    }

                    // accumulate time for immunity state
                    immunityCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    // Immunity lasts just over 2 s: blinking every 100 ms for the first second and
                    // every 50 ms for the second. Then all blink fields return to their defaults,
                    // ready for the next Materialize.
                    if (immunityCounter > 1.0f)
                    {
                        blinkRate = 50.0f;
                    }

                    // toggle off the blinks and turn off all immunity states and markers
                    if (immunityCounter > 2.0f)
                    {
                        immunityCounter = 0.0f;
                        isImmune = false;
                        blinkRate = 100.0f;
                        blink = false;
                    }
                }

                #endregion

                // poll gamepad
                #region GAMEPAD CONTROL 

                // get the gamepad state for the device plugged into the logical player one
                currentGamePadState = GamePad.GetState(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One));

                // SlowDown State
                if (gameReference.level.slowDownActive)
                {
                    // Slow-down triples the gap between shots, 24 updates instead of 8.
                    bulletFrameCounterLimit = 24;
                }
                else
                {
                    bulletFrameCounterLimit = 8;
                }

                // check to see if the start button has been pressed or the gamepad has been
                // disconnected, if so pause the game and show the gamepad pause menu
                if (currentGamePadState.Buttons.Start == ButtonState.Pressed &&
                    lastGamePadState.Buttons.Start == ButtonState.Released ||
                    currentGamePadState.IsConnected == false)
                {
                    // fill the gamepadstate in the engine class with the 
                    // current polled state
                    gameReference.prevGamePadState = GamePad.GetState(
                                LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One));
                    
                    // set the game state to paused
                    gameReference.SetGameState(GameEngine.GameState.GAME_PAUSED);
                 
                    // pause all enemy machine sounds during pause state
                    foreach (Enemy enemy in gameReference.level.enemies)
                    {
                        enemy.ShutUp();
                    }

                    // Reached on a fresh Start press, or on every frame the pad reads as
                    // disconnected, since && binds tighter than || in the condition above.
                    this.GamepadRumbleReset();
                }

                // Press edge only. Start and Back can both be handled in the same frame, and
                // Back's SetGameState call comes last.
                if (currentGamePadState.Buttons.Back == ButtonState.Pressed &&
                    lastGamePadState.Buttons.Back == ButtonState.Released)
                {
                    gameReference.SetGameState(GameEngine.GameState.EXIT_LEVEL_PROMPT); // show quit menu

                    // pause all enemy machine sounds during pause state
                    foreach (Enemy enemy in gameReference.level.enemies)
                    {
                        enemy.ShutUp();
                    }
                    
                    GamepadRumbleReset(); // stop rumble
                }
                #region GAMEPIAD RUMBLE
                // Rumble timers tick down here on every frame the player is not materializing.
                this.RumbleUpdate(gameTime);
                #endregion

                // move char using left stick of gamepad, polled every game loop
                vel.X = currentGamePadState.ThumbSticks.Left.X * 5;
                // Invert the y value of the stick
                vel.Y = -currentGamePadState.ThumbSticks.Left.Y * 5;
                
                // Update bullet position and fire
                #region BULLET MANAGEMENT 
                // read the right stick for direction to shoot and fire bullets, the
                // Vector2 stickVelocity of the stick determines direction with squareness
                // controlled by the shootThreshold const
                Vector2 stickVelocity = currentGamePadState.ThumbSticks.Right;
                // The stick's Y axis is positive upward and screen Y is positive downward, so it
                // is flipped to match vel and the direction checks.
                stickVelocity.Y *= -1;
                
                // call FireBullet if the stick has moved in an aimed way
                // the length is the magnitude/threshold that governs "controller squareness"
                // which is extra emulated since we are doing a grid type game
                if (stickVelocity.Length() > shootStickSensitivity && !isShieldActive)
                {
                    // With a threshold of 0.25, (0.9, 0.2) fires RIGHT, (0.6, -0.6) fires
                    // UP_RIGHT, and (0.2, 0.2) passes the 0.1 length test but fires nothing. At
                    // exactly ±0.25 two checks can both match, but only the first fires because
                    // FireBullet sets the cooldown. No shots while the shield is up.
                    Vector2 normalStickVelocity = stickVelocity;
                    // The checkers for the thumbstick direction
                    // The real values for each direction are without the 
                    // threshold value, i.e - x >= 0.25
                    if (normalStickVelocity.X >= shootThreshold &&
                        (normalStickVelocity.Y <= shootThreshold && 
                         normalStickVelocity.Y >= -shootThreshold)) // snap to x axis, right
                        FireBullet(Player.Direction.RIGHT);

                    if (normalStickVelocity.X <= -shootThreshold &&
                        (normalStickVelocity.Y <= shootThreshold && 
                         normalStickVelocity.Y >= -shootThreshold)) // snap to x axis, left
                        FireBullet(Player.Direction.LEFT);

                    if (normalStickVelocity.X >= -shootThreshold && 
                        normalStickVelocity.X <= shootThreshold &&
                        normalStickVelocity.Y <= -shootThreshold) // snap to y axis, up
                        FireBullet(Player.Direction.UP);

                    if (normalStickVelocity.X >= -shootThreshold && 
                        normalStickVelocity.X <= shootThreshold &&
                        normalStickVelocity.Y >= shootThreshold) // snap to y axis, down
                        FireBullet(Player.Direction.DOWN);

                    if (normalStickVelocity.X <= -shootThreshold &&
                        normalStickVelocity.Y <= -shootThreshold) // diagonal, up left
                        FireBullet(Player.Direction.UP_LEFT);

                    if (normalStickVelocity.X >= shootThreshold &&
                        normalStickVelocity.Y <= -shootThreshold) // diagonal, up right
                        FireBullet(Player.Direction.UP_RIGHT);

                    if (normalStickVelocity.X <= -shootThreshold &&
                        normalStickVelocity.Y >= shootThreshold) // diagonal, down left
                        FireBullet(Player.Direction.DOWN_LEFT);

                    if (normalStickVelocity.X >= shootThreshold && 
                        normalStickVelocity.Y >= shootThreshold) // diagonal, down right
                        FireBullet(Player.Direction.DOWN_RIGHT);
                }
               
                #endregion

                #region SHIELD MANAGEMENT AND REGENERATION
                // charge state on the player -> either regen or decrement
                // if the level is still ongoing, if complete, no state modification
                if (GameEngine.currentGameState != GameEngine.GameState.LEVEL_TALLY)
                {
                    // Not run during LEVEL_TALLY, so the shield value freezes there. At normal
                    // speed, holding drains 1.25 per frame, so a full shield lasts 80 frames.
                    // Release regenerates 0.5 per frame, so refilling from 0 takes 200 frames.
                    if (currentGamePadState.Buttons.RightShoulder == ButtonState.Pressed ||
                        currentGamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                    {
                        // decrement the shield while a shoulder button is held
                        currentShieldValue -= 1.25f * GameEngine.slowDownFactor;

                        // Once empty, holding the button keeps clamping to 0 each frame. The
                        // shield cannot come back until the button is released and some charge
                        // regenerates.
                        if (currentShieldValue <= 0.0f)
                        {
                            // shield sound off if shield dies
                            if (shieldSound != null && shieldSound.IsPlaying)
                                shieldSound.Pause();

                            currentShieldValue = 0.0f;
                            isShieldActive = false;
                        }
                        else
                        {
                            // manages the shield looping sound
                            if (shieldSound == null || 
                                shieldSound.IsDisposed == true ||
                                shieldSound.IsStopped == true)
                            {
                                // A new cue is fetched only when none exists or the last one has
                                // ended. A paused cue is resumed instead, so the loop continues
                                // from where it stopped.
                                shieldSound = GameEngine.soundBank.GetCue("Shield");
                            
                                if (shieldSound.IsPlaying== false)
                                    shieldSound.Play();
                            }
                            // if it's paused for any reason the reset
                            if (shieldSound.IsPaused == true)
                                shieldSound.Resume();

                            isShieldActive = true;
                        }
                    }
                    else
                    {
                        // Pausing rather than stopping keeps the same cue for the next time the
                        // shield is raised.
                        if (shieldSound != null &&
                            shieldSound.IsPlaying)
                            shieldSound.Pause();

                        // regenerate the shield and reset the active flag
                        isShieldActive = false;
                        currentShieldValue += 0.5f * GameEngine.slowDownFactor;

                        // cap the shield value at 100
                        if (currentShieldValue >= 100.0f)
                            currentShieldValue = 100.0f;
                    }
                }
                #endregion

                // set the lastGamePadState so that button presses can be detected in the next loop
                lastGamePadState = currentGamePadState; 
                #endregion
                
                // adjust the bulletFrameCounter
                if (bulletFrameCounter > 0)
                {
                    // Runs after input, so a shot fired this frame leaves the counter at limit
                    // minus one.
                    bulletFrameCounter--;
                }

                // make sure player doesn't wander outside of camera bounds
                #region PLAYER SCREEN BOUNDS BOX
                if (pos.X + vel.X - boundingBox.Width/2 < GameEngine.gameBounds.Left)
                {
                    // Tests the next position, pos plus vel, but snaps pos to half a bounding box
                    // inside the edge. Width/2 is integer division. Each axis is clamped
                    // independently.
                    pos.X = GameEngine.gameBounds.Left + boundingBox.Width/2;
                    vel.X = 0;
                }
                else if (pos.X + vel.X + boundingBox.Width/2 > GameEngine.gameBounds.Right)
                {
                    pos.X = GameEngine.gameBounds.Right - boundingBox.Width/2;
                    vel.X = 0;
                }
                if (pos.Y + vel.Y - boundingBox.Height/2 < GameEngine.gameBounds.Top)
                {
                    pos.Y = GameEngine.gameBounds.Top + boundingBox.Height/2;
                    vel.Y = 0;
                }
                else if (pos.Y + vel.Y + boundingBox.Height/2 > GameEngine.gameBounds.Bottom)
                {
                    pos.Y = GameEngine.gameBounds.Bottom - boundingBox.Height/2;
                    vel.Y = 0;
                }
                #endregion

                // remove any bullets that aren't in the visible window
                // remove things that have gone out of the visible grid space
                // makes bullet wall side particles on impact
                for (int i = 0; i < playerBulletList.Count; ++i)
                {
                    // Tests the bullet's next position. Hits spawn a small directed burst at its
                    // current position.
                    if (playerBulletList[i].pos.X + playerBulletList[i].vel.X <= GameEngine.gameBounds.Left
                        || playerBulletList[i].pos.Y + playerBulletList[i].vel.Y <= GameEngine.gameBounds.Top
                        || playerBulletList[i].pos.X + playerBulletList[i].vel.X >= GameEngine.gameBounds.Right
                       || playerBulletList[i].pos.Y + playerBulletList[i].vel.Y >= GameEngine.gameBounds.Bottom)
                    {
                        playerBulletList[i].markedForDeletion = true;

                        // some particle effects on hitting walls
                        gameReference.level.particleSystems.Add(
                            new ParticleEmitter(ParticleEmitter.ParticleEffect.DIRECTED_EXPLOSION,
                                                GameEngine.gameBounds,
                                                gameReference.particle,
                                                gameReference.smallGlow,
                                                new Vector2(playerBulletList[i].pos.X,
                                                            playerBulletList[i].pos.Y),
                                                1.0f,
                                                5));

                        GameEngine.soundBank.PlayCue("WallHit");
                    }
                }

                // Update the player bullet list to fire
                playerBulletList.Update(gameTime);

                #region SHIELD MANAGEMENT
                // Update the shield Sprite, create subtle flashing effect or ripple
                if (isShieldActive==true)
                {
                    // Offset by one frame of velocity from the player's current position.
                    playerShield.pos = new Vector2(this.pos.X + this.vel.X, this.pos.Y + this.vel.Y); 
                    playerShield.Update(gameTime);
                }
                #endregion

                // super call main sprite update
                base.Update(gameTime);

                // update the spawn free zone position every tick, guarantee correct positiom
                spawnFreeZone.X = (int)pos.X - 200;
                // Recomputed after base.Update, so the zone follows the player's latest position.
                spawnFreeZone.Y = (int)pos.Y - 200;
                spawnFreeZone.Width = 400;
                spawnFreeZone.Height = 400;
            }
        }

        /// <summary>
        /// Polls the rumble counter every tick
        /// </summary>
        /// <param name="gameTime"></param>
        public void RumbleUpdate(GameTime gameTime)
        {
            // create a dynamic time based var to communicate in easily
            float secs = (float)(gameTime.ElapsedGameTime.TotalSeconds);

            // reduce the time since hit
            smallMotorTimer -= secs;
            // The timers keep going negative. GamepadRumble's Math.Max still works, because any
            // positive request exceeds them.
            largeMotorTimer -= secs;

            // if the user selects it
            if (GameEngine.gameSettingsData.GamePadRumble 
                == GameEngine.SwitchState.ON)
                GamePad.SetVibration(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One),
                                     largeMotorTimer > 0 ? largeMotorSpeed : 0f,
                                     smallMotorTimer > 0 ? smallMotorSpeed : 0f);
        }

        #region REGION DRAW

        /// <summary>
        /// Draws the player instance on the screen
        /// </summary>
        /// <param name="spriteBatch"></param>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // check for materialization, player only appears after the materialize has fired
            // once all the "particles" (3D chunks) have been moved back into the player sprite
            if (isMaterializing)
            {
                // Only the materializer is drawn, so bullets still in flight are hidden until
                // materializing ends.
                materializer.Draw(spriteBatch);

            }
            else
            {
                // Bullets are drawn first, so the player and shield appear over them.
                playerBulletList.Draw(spriteBatch);

                // basic immunity drawing check, if immunityframe is true, and the 
                // blink bool is true then the player is not drawn for the blinking
                // effect
                    if (isImmune)
                {
                    if (!blink)
                    {
                        base.Draw(spriteBatch);
                    }
                }
                else
                {
                    base.Draw(spriteBatch);
                }

                // Draw the shield if it is active, shield/bullet state is 
                // regulated in the update loop above
                if (isShieldActive)
                {
                    playerShield.Draw(spriteBatch);                
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Particle emitter list on top of list<T> with some convenience methods
    /// </summary> 
    public class ParticleEmitterList : List<ParticleEmitter>
    {
        /// <summary>
        /// Updates the Particle Emitter System
        /// </summary>
        /// <param name="elapsed"></param>
        public void Update(float elapsed)
        {
            // check each emitter for lifespan, stuff can get a little backed up
            // streamlines Garbage Collector work
            for (int i = 0; i < this.Count; ++i)
            {
                // Flagged emitters are removed without a final update. The i-- makes the emitter
                // that shifts into slot i get checked in this same pass.
                if (this[i].markedForDeletion == true)
                {
                    this.RemoveAt(i);
                    i--;
                }

                else
                {
                    this[i].Update(elapsed);
                }
            }
        }

        /// <summary>
        /// No flag check here. An emitter flagged after the last Update is still drawn until the
        /// next Update removes it.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < this.Count; ++i)
                this[i].Draw(spriteBatch);
        }
    }
}
