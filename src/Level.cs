/*
 * Holds and runs one playing level of the arena shooter: its sprite lists, particle and chunk
 * emitters, timers, a wave queue, pickup spawning state and two render targets. The constructor
 * only stores the level and stage numbers and the entity string. The first Update past the start
 * countdown hands that string to LoadEntities, which either queues delayed groups on waveList,
 * adds enemies straight to the list, or registers timers that spawn keys, bombs, slow downs and
 * crystal groups. Each Update advances the clocks, tests the player against every hazard and
 * pickup, awards score and lives through AdjustPlayerLives, and switches the engine's game state
 * when a wave is cleared, a boss falls or lives run out. Draw applies shake or scroll transforms
 * to the caller's sprite batch and draws the scene, either directly or through the render targets
 * for the slow-down trail, then the HUD and the transition squares. Level 31 is survival mode
 * throughout: random waves on timers and no time-limit warning.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Every_Other_Shooter
{
    /// <summary>
    /// Contains all of the data used in each level
    /// </summary>
    public class Level : IDisposable
    {
        // class objects
        private TimerCollection timers = new TimerCollection();
        /// <summary>
        /// Created by the constructor with root folder "Content" and unloaded by Dispose; every
        /// texture and font drawn here is read from gameEngine rather than from this manager.
        /// </summary>
        ContentManager content;
        /// <summary>
        /// Shared engine reference: supplies sprite sheets, hit masks, fonts, levelData,
        /// levelNames, gameStats, score, lives and game-state switching, so most of this class
        /// reads or writes through it.
        /// </summary>
        public GameEngine gameEngine;
        /// <summary>
        /// Not created by the constructor; Update builds a new Player when the transition squares
        /// have cleared. RandomPlacement, Update's collision passes and Dispose dereference it
        /// without a null check, so it has to be set before they run.
        /// </summary>
        public Player player;
        /// <summary>
        /// Built in the constructor around the same enemies list; LoadEntities queues EnemyWrapper
        /// groups into it whenever an entry has a trigger time above zero, and Update advances it
        /// only while the player is alive.
        /// </summary>
        public WaveManager waveList;

        // Spritelists
        public EnemyList enemies = new EnemyList();
        /// <summary>
        /// KillPlayer marks every entry here for deletion; touching one kills a player who is
        /// neither immune nor shielded.
        /// </summary>
        public SpriteList explosions = new SpriteList();
        /// <summary>
        /// Filled by ShrapnelBath; a piece kills the player on contact unless immune, a shield
        /// absorbs it, and a smart bomb empties the whole list.
        /// </summary>
        public SpriteList shrapnel = new SpriteList();
        /// <summary>
        /// Holds keys, smart bombs and slow downs; crystals live in their own list so
        /// CreateCrystalGrouping can wait for that list alone to be empty.
        /// </summary>
        public SpriteList pickups = new SpriteList();
        /// <summary>
        /// Crystal pickups from the current grouping; a new grouping starts only when this list is
        /// empty.
        /// </summary>
        public SpriteList crystals = new SpriteList();
        /// <summary>
        /// Level-wide enemy shots, separate from each enemy's own BulletList, which Update checks
        /// in a second pass; KillPlayer and the end of a wave turn every entry into a chunk burst.
        /// </summary>
        public SpriteList enemyBullets = new SpriteList();
        /// <summary>
        /// Holds the extra-life shine that appears at the player's position every 25 crystals.
        /// </summary>
        public ZoomSpriteList zoomSprites = new ZoomSpriteList();

        // Particle systems
        public ParticleEmitterList particleSystems = new ParticleEmitterList();
        /// <summary>
        /// Emitters that cut a sprite's current frame into pieces (slices, slashes or a uniform
        /// burst) for deaths and pickups; they advance by the possibly slowed elapsed seconds,
        /// tripled after the player's death during a slow down.
        /// </summary>
        public ChunkEmitterList chunkSystems = new ChunkEmitterList();

        // strings
        private string levelMessage;
        /// <summary>
        /// Drawn by DrawHud only while rankMessage1 is not null; rankMessage2 is drawn in the same
        /// block, so the two are meant to be set together.
        /// </summary>
        private string rankMessage1;
        private string rankMessage2;
        /// <summary>
        /// Scratch text for the HUD level label and the end-of-wave banner; on levels 5, 10, 15,
        /// 20, 25 and 30 DrawHud does not overwrite it, so whatever was last stored is shown.
        /// </summary>
        private string message;
        /// <summary>
        /// Rebuilt by DrawHud every frame while LevelStartTimer is above zero.
        /// </summary>
        public string levelText;

        // matrix targets
        private Matrix screenQuake;

        // render targets
        RenderTarget2D currentSceneRenderTarget;
        /// <summary>
        /// Like currentSceneRenderTarget, sized to the back buffer by LoadContent; during a slow
        /// down Draw keeps last frame's image here and blends it under the new frame to leave
        /// trails.
        /// </summary>
        RenderTarget2D previousSceneRenderTarget;

        // 2d cues
        public Cue warningSpeech;

        // bools
        public bool screenFlash;
        /// <summary>
        /// While true and slowDownTimer is above zero, Update scales the frame's game time to a
        /// third; once the timer runs out Update clears this flag and restores the timer to 10.
        /// </summary>
        public bool slowDownActive;
        /// <summary>
        /// Set to true when a boss's hit points fall to zero from a player bullet; nothing in this
        /// class clears it.
        /// </summary>
        public bool bossKillSequence;
        /// <summary>
        /// Toggled on every shaking frame so the offset from Shake is negated every other frame,
        /// making the screen jitter back and forth.
        /// </summary>
        private bool flipShakeDirection;
        /// <summary>
        /// One-shot flag: set by the constructor and cleared by the first Update past the start
        /// countdown, right after it launches LoadEntities.
        /// </summary>
        private bool loadEntities;
        /// <summary>
        /// Set when a normal wave is finished; Draw scrolls the view up 8 pixels per frame and
        /// clears it once scrollCounter passes 720, the screen height used throughout.
        /// </summary>
        public bool scrollScreenUp;
        public bool scrollScreenDown;
        /// <summary>
        /// Starts true and is cleared by AdjustPlayerLives on any negative change, so one lost life
        /// forfeits it for the level.
        /// </summary>
        public bool survivalBonus = true;

        // numbers
        const double fullCircle = Math.PI * 2;
        /// <summary>
        /// Separate generator from GameEngine.random; used by rand, Shake and GenerateRandomWave.
        /// </summary>
        private Random randomNumber = new Random();
        /// <summary>
        /// Counts KEY pickups touched on this level; gameStats.totalKeys keeps the running total
        /// across levels.
        /// </summary>
        public int keysCollected;
        /// <summary>
        /// Counts crystals picked up on this level; against maxCrystals it caps group sizes and
        /// halts deployment once the target is reached.
        /// </summary>
        public int crystalsCollected;
        /// <summary>
        /// Counts crystals created on this level, one for each crystal placed by Update.
        /// </summary>
        public int levelCrystalTotal;
        /// <summary>
        /// Frames of screen shake left; Draw shakes by half of it and decrements it once per frame,
        /// so the shake fades linearly.
        /// </summary>
        public int screenQuakeTimer;
        /// <summary>
        /// Radius of a crystal grouping; also passed as width and height to RandomPlacement so the
        /// group's centre stays at least that far inside each edge of gameBounds.
        /// </summary>
        private int crystalSpawnRadius = 100;
        /// <summary>
        /// Zero puts CreateSmartBomb in the mode where it spawns whenever no bomb is present, with
        /// no chance roll or cap; above zero it is the level cap compared with spawnedSmartBombs.
        /// </summary>
        private int maxSmartBombs;
        /// <summary>
        /// Same zero-versus-cap meaning as maxSmartBombs, applied by CreateSlowDown against
        /// spawnedSlowDowns.
        /// </summary>
        private int maxSlowDowns;
        /// <summary>
        /// Cap for CreateKey, taken from the KY entry's instance count.
        /// </summary>
        public int maxKeys;
        private int spawnedSmartBombs;
        private int spawnedSlowDowns;
        public int spawnedKeys;
        /// <summary>
        /// Counts down by 0.01 per Update while a slow down is active, from 10, which is 1000
        /// updates or about 16.7 seconds at 60 updates per second.
        /// </summary>
        public float slowDownTimer;
        /// <summary>
        /// Seconds accumulated after a boss level has ended; once over 2 it resets and the game
        /// switches to BOSS_DEFEATED.
        /// </summary>
        private float waitTimer;
        /// <summary>
        /// Milliseconds of game time since the last crystal was placed; it grows even during the
        /// start countdown and each placement resets it.
        /// </summary>
        private float crystalTimer;
        /// <summary>
        /// Comma-separated entity list from the constructor, parsed by LoadEntities; level 31 never
        /// reads it.
        /// </summary>
        private string levelData;
        /// <summary>
        /// True while Update is laying out a grouping one crystal at a time; CreateCrystalGrouping
        /// will not start another meanwhile.
        /// </summary>
        private bool deployingCrystals;
        /// <summary>
        /// Upward offset in pixels for the end-of-wave scroll, running from 0 past 720.
        /// </summary>
        private int scrollCounter;
        /// <summary>
        /// Crystal target for the level from the CR entry; group sizes are clamped to what is left
        /// of it.
        /// </summary>
        public int maxCrystals;
        /// <summary>
        /// Size of the grouping being deployed, 8 to 11, or less near the target.
        /// </summary>
        private int crystalCount;
        /// <summary>
        /// Centre of the grouping; each crystal is scattered within crystalSpawnRadius of it.
        /// </summary>
        private Vector2 crystalSpawnOrigin;
        /// <summary>
        /// Crystals placed from the current grouping; reset to zero when it reaches crystalCount.
        /// </summary>
        private int deployedCrystals;

        #region Delegates

        /// <summary>
        /// Signature matching LoadEntities so Update can hand it to AsyncHelper.FireAndForget with
        /// levelData as the argument.
        /// </summary>
        private delegate void LoadEntitiesDelegate(string levelData);
        #endregion

        // Primitives
        private Queue<Primitives> primitiveList = new Queue<Primitives>();
        /// <summary>
        /// Inset in pixels of the next transition square from each screen edge; starts at 350,
        /// drops 12 per frame and goes back to 350 when the transition ends.
        /// </summary>
        private int step = 350;

        // level numbers
        private int levelStartTimer;

        // level numbers
        private int levelNumber;
        /// <summary>
        /// Values 1 to 6 pick circuitBackground[stageNumber - 1]; anything above 6 draws the
        /// survival background.
        /// </summary>
        private int stageNumber;

        // level times
        public float levelTimer;
        /// <summary>
        /// True only in the last five seconds before a normal level's time limit; drives the
        /// blinking WARNING! text and the one-time speech.
        /// </summary>
        public bool levelWarning;
        /// <summary>
        /// While true, Update runs the shrinking-square animation, and Draw hides the scene until
        /// step reaches zero or below.
        /// </summary>
        public bool levelTransition;
        /// <summary>
        /// Stops warningSpeech from replaying every frame; Update clears it whenever the timer is
        /// outside the warning window, so the next window plays it again.
        /// </summary>
        public bool warningSoundPlayed;
        /// <summary>
        /// Milliseconds since the warning text last toggled.
        /// </summary>
        private float blinkTimer;
        /// <summary>
        /// Flips every 350 ms during a warning; DrawHud shows WARNING! only while it is false.
        /// </summary>
        private bool blink;
        /// <summary>
        /// Last smart bomb pickup made; CreateSmartBomb checks whether it is still in pickups to
        /// keep only one bomb on the board.
        /// </summary>
        Pickup megaBomb;
        /// <summary>
        /// Seconds since the last overtime Negatron; starting at 10, equal to maxReleaseDelay,
        /// makes the first one appear on the first frame past the time limit.
        /// </summary>
        public float nextReleaseTimer = 10;
        /// <summary>
        /// Seconds between overtime Negatrons; cut by 1 after each release down to a floor of 1.
        /// </summary>
        public int maxReleaseDelay = 10;

        // vectors
        public Vector2 BossPosition; // holds the boss start location so player can be put in correct place

        /// <summary>
        /// Index into ColorCycler.WilliamsStandard for the transition squares, wrapping after 7 and
        /// kept across frames so the colours rotate.
        /// </summary>
        private int colorCtr;

        #region Properties
        public string LevelMessage
        {
            get { return levelMessage; }
            set { levelMessage = value; }
        }

        public string RankMessage1
        {
            get { return rankMessage1; }
            set { rankMessage1 = value; }
        }

        public string RankMessage2
        {
            get { return rankMessage2; }
            set { rankMessage2 = value; }
        }

        /// <summary>
        /// Counted down by one per Update; while above zero Update returns early and DrawHud shows
        /// the level title.
        /// </summary>
        public int LevelStartTimer
        {
            get { return levelStartTimer; }
            set { levelStartTimer = value; }
        }

        /// <summary>
        /// One-based: levelData and levelNames are indexed with LevelNumber - 1, and 31 selects
        /// survival mode.
        /// </summary>
        public int LevelNumber
        {
            get { return levelNumber; }
            set { levelNumber = value; }
        }

        public int StageNumber
        {
            get { return stageNumber; }
            set { stageNumber = value; }
        }
        #endregion

        /// <summary>
        /// Sets up the level but loads no entities: loadEntities defers parsing of levelData to the
        /// first Update past the start countdown, and player stays unset until the transition
        /// creates one.
        /// </summary>
        public Level(IServiceProvider serviceProvider, GameEngine gameEngineReference, int level, int stage, string levelData)
        {
            content = new ContentManager(serviceProvider, "Content");
            LevelNumber = level;
            StageNumber = stage;
            this.levelData = levelData;
            gameEngine = gameEngineReference;
            // The wave manager receives this level's enemies list, the same list Update tests and
            // Draw renders.
            waveList = new WaveManager(enemies, gameEngine);
            loadEntities = true;
            // Runs last, after gameEngine has been assigned, because it reaches the graphics
            // device through it.
            LoadContent();
        }

        /// <summary>
        /// Fetches the warning cue and builds two screen-sized render targets for the slow-down
        /// trail; the back buffer format is set to Color before its size is read.
        /// </summary>
        protected void LoadContent()
        {
            warningSpeech = GameEngine.soundBank.GetCue("LevelWarning");
            gameEngine.GraphicsDevice.PresentationParameters.BackBufferFormat = SurfaceFormat.Color;
            PresentationParameters pp = gameEngine.GraphicsDevice.PresentationParameters;
            // Both targets match the back buffer so Draw can place them at Vector2.Zero and cover
            // the whole screen.
            currentSceneRenderTarget = new RenderTarget2D(gameEngine.GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight);
            previousSceneRenderTarget = new RenderTarget2D(gameEngine.GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight);
            gameEngine.GraphicsDevice.Clear(Color.Transparent);
        }

        /// <summary>
        /// Picks a random centre for a sprite of the given size inside GameEngine.gameBounds,
        /// keeping a margin of a full sprite width and height from each edge, and redraws until the
        /// sprite's rectangle misses player.spawnFreeZone. Example: bounds from 100 to 1180 wide
        /// with a 42-pixel sprite allow x from 142 to 1138. The loop has no retry limit, and player
        /// must already exist.
        /// </summary>
        public Vector2 RandomPlacement(int spriteWidth, int spriteHeight)
        {
            // used to set random placment entities and player.
            float left = GameEngine.gameBounds.Left + spriteWidth;
            float top = GameEngine.gameBounds.Top + spriteHeight;
            float right = GameEngine.gameBounds.Right - spriteWidth;
            float bottom = GameEngine.gameBounds.Bottom - spriteHeight;
            Vector2 position; // set position vector for return

            // spawn zone rectangle for the player so they don't appear
            // too close to the enemy and they can't kill the game by dying in a loop
            Rectangle spawnZone = new Rectangle();

            // loop until the random vaules don't intersect with the player spawn zone
            do
            {
                // create a vector from new random number
                position = new Vector2(
                    MathHelper.Lerp(left, right, (float)GameEngine.random.NextDouble()),
                    MathHelper.Lerp(top, bottom, (float)GameEngine.random.NextDouble()));

                // update the spawn zone rectangle
                spawnZone.X = (int)position.X - spriteWidth / 2;
                // The rectangle is centred on the candidate point, so it is tested at the size the
                // sprite will occupy there.
                spawnZone.Y = (int)position.Y - spriteHeight / 2;
                spawnZone.Height = spriteHeight;
                spawnZone.Width = spriteWidth;

            } while (spawnZone.Intersects(player.spawnFreeZone));

            return position;
        }

        /// <summary>
        /// Puts the board back after a player death: most enemies are moved to new random spots
        /// clear of the spawn zone, materialized again and reset.
        /// </summary>
        public void ResetLevel()
        {
            // first respawn any Mortars, Pods, or Missiles, because they can get
            // materialized off screen and then never show up.

            for (int i = 0; i < enemies.Count; i++)
            {
                Enemy enemy = enemies[i];
                // Impalers stay on their edges and bosses, Toby and Skull keep their position;
                // every other enemy, including missiles, pods, rockets and mortars, gets a new
                // spot.
                if (enemy.Type != "Impaler" && !enemy.IsBoss && enemy.Type != "Toby" && enemy.Type != "Skull")
                {
                    enemy.pos = RandomPlacement(enemy.frameRect.Width, enemy.frameRect.Height);
                }

                // Cruise Missile, Homing Pod, Rocket and Mortar are only moved; they get neither
                // Materialize nor Reset.
                if (enemy.Type != "Cruise Missile" && enemy.Type != "Homing Pod" && enemy.Type != "Rocket" && enemy.Type != "Mortar")
                {
                    // Impalers pass this test and are rematerialized where they stand; bosses,
                    // Toby and Skull are not.
                    if (!enemy.IsBoss && enemy.Type != "Toby" && enemy.Type != "Skull") // don't make the boss materialize
                    {
                        enemy.Materialize();
                    }
                    // Bosses and Skull are still reset here; only Toby is left as it is.
                    if (enemy.Type != "Toby")
                    {
                        enemy.Reset(); // resurrect all the enemies in the level. Don't reset Toby Mech
                    }
                }
            }
        }

        /// <summary>
        /// Parses entries of the form TYPE:instances:speed:triggerTime; for example
        /// "PH:10:3:0,MI:5:0:20" adds ten speed-3 Phobos now and queues five mines as a wave with
        /// trigger time 20. Every entry needs four fields with numeric values or the indexing and
        /// Convert calls throw; unknown type codes fall through the switch and are ignored. Update
        /// invokes it through AsyncHelper.FireAndForget.
        /// </summary>
        public void LoadEntities(string levelData) // load the level entities based on the levelData string that was parsed before
        {
            // Survival mode uses no entity string: three repeating timers drive random waves and
            // pickups, and Update also starts a random wave whenever the board empties.
            if (levelNumber == 31) // only 1 level defined for infinite survival mode
            {
                // Fires every 2 seconds however many enemies remain, so random waves pile on top
                // of each other.
                timers.Create(2.0f, true, (Timer timer) =>
                {
                    GenerateRandomWave(); // keep calling this method at 2 second intervals
                }
                );

                // maxSlowDowns is still 0 here, so each 12-second tick places a slow down if none
                // is on the board.
                timers.Create(12.0f, true, (Timer timer) =>
                {
                    // randomly create a slow down pickup at 12 second intervals
                    CreateSlowDown();
                }
                );

                // Same zero-cap mode as the slow downs: a bomb every 8 seconds whenever the
                // previous one is gone.
                timers.Create(8.0f, true, (Timer timer) =>
                {
                    // randomly create a smart bomb pickup at 8 second intervals
                    CreateSmartBomb();
                }
                );
                return; // don't go any further for survival level.
            }

            // Entries are split on commas and fields on colons with no trimming, so a space after
            // a comma leaves a type code that matches no case.
            string[] enemyList = levelData.Split(','); // split the data into a string array
            foreach (string enemy in enemyList)
            {
                string[] enemyData = enemy.Split(':');
                string enemyType = enemyData[0].ToString(); // set the enemy type
                // A count for regular enemies and a cap for pickups; impaler and boss codes ignore
                // it and make exactly one.
                int instances = Convert.ToInt32(enemyData[1]); // set the number of entities to make
                // Becomes MaxSpeed and BaseSpeed for enemies; for SB and SD a zero selects the
                // single-timer mode.
                int thisSpeed = Convert.ToInt32(enemyData[2]); // get the speed to be set to these enitities
                // For regular enemies a value above zero makes a queued wave instead of immediate
                // spawns; for pickup codes it is the timer period in seconds.
                int thisTriggerTime = Convert.ToInt32(enemyData[3]); // get the time in seconds to allow for spawn

                // Fourteen regular enemy codes share one pattern: with a trigger time they go into
                // one EnemyWrapper queued on waveList, otherwise straight into enemies. Impaler,
                // pickup and boss codes follow after them.
                switch (enemyType)
                {
                    #region Enemy Wave Case Statements

                    // Phobos use a 40x42 frame with its origin at the centre and a six-frame
                    // animation built over the full sheet size.
                    case "PH":
                        if (thisTriggerTime > 0) // testing phobos waves
                        {
                            // One wrapper carries the whole group and its trigger time, so the
                            // group is handed to the wave manager as a unit.
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Phobos phob = new Phobos(gameEngine.phobosSheet, new Rectangle(0, 0,
                                40, 42), new Vector2(20, 21), RandomPlacement(40, 42),
                                null, null, null, null, 1, Color.White,
                                SpriteEffects.None, null, 1, true);
                                Animation anim = new Animation(gameEngine.phobosSheet.Width,
                                    gameEngine.phobosSheet.Height, 6, 0, 0);
                                anim.FramesPerSecond = 15;
                                phob.Animations.Add(0, anim);
                                phob.CurrentAnimation = 0;
                                phob.MaxSpeed = thisSpeed;
                                phob.BaseSpeed = thisSpeed;
                                phob.defaultState = Enemy.State.CHASING;
                                myWrapper.enemies.Add(phob);
                            }
                            // Queued once after the loop, even when instances is zero, which
                            // queues an empty wrapper.
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved phobos to a different wave case statement
                        {
                            // Without a trigger time the group goes straight into enemies and is
                            // tested and updated from the next Update on.
                            for (int k = 0; k < instances; k++)
                            {
                                Phobos phob = new Phobos(gameEngine.phobosSheet, new Rectangle(0, 0,
                                40, 42), new Vector2(20, 21), RandomPlacement(40, 42),
                                null, null, null, null, 1, Color.White,
                                SpriteEffects.None, null, 1, true);
                                Animation anim = new Animation(gameEngine.phobosSheet.Width,
                                    gameEngine.phobosSheet.Height, 6, 0, 0);
                                anim.FramesPerSecond = 15;
                                phob.Animations.Add(0, anim);
                                phob.CurrentAnimation = 0;
                                phob.MaxSpeed = thisSpeed;
                                phob.BaseSpeed = thisSpeed;
                                phob.defaultState = Enemy.State.CHASING;
                                enemies.Add(phob);
                            }
                        }
                        break;

                    // Mines ignore the speed field; they take a random Duration and receive this
                    // level in their constructor.
                    case "MI":
                        if (thisTriggerTime > 0) // testing mine waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Mine mine = new Mine(gameEngine.mineSheet,
                                new Rectangle(0, 0, 36, 36), new Vector2(18, 18),
                                RandomPlacement(36, 36), null, null, null, null, 0,
                                Color.White, SpriteEffects.None, null, 4, false, this, true,
                                gameEngine.mineHitMask);
                                Animation anim = new Animation(gameEngine.mineSheet.Width,
                                    gameEngine.mineSheet.Height, 36, 0, 0);
                                anim.FramesPerSecond = 30;
                                // rand returns 0 to range minus 1, so rand(14) + 6 gives a
                                // whole-number Duration from 6 to 19.
                                mine.Duration = (rand(14) + 6);
                                mine.Animations.Add(0, anim);
                                mine.CurrentAnimation = 0;
                                myWrapper.enemies.Add(mine);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved mines to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Mine mine = new Mine(gameEngine.mineSheet,
                                                         new Rectangle(0, 0, 36, 36), new Vector2(18, 18),
                                                            RandomPlacement(36, 36), null, null, null, null, 0,
                                                            Color.White, SpriteEffects.None, null, 4, false, this, true, gameEngine.mineHitMask);
                                Animation anim = new Animation(gameEngine.mineSheet.Width,
                                    gameEngine.mineSheet.Height, 36, 0, 0);
                                anim.FramesPerSecond = 30;
                                mine.Duration = (rand(14) + 6);
                                mine.Animations.Add(0, anim);
                                mine.CurrentAnimation = 0;
                                enemies.Add(mine);
                            }
                        }
                        break;

                    // Martyrs receive this level along with their hit mask.
                    case "MA":
                        if (thisTriggerTime > 0) // testing martyr waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Martyr martyr = new Martyr(gameEngine.martyrSheet, new Rectangle(0, 0,
                                42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                                null, null, null, null, 1, Color.White,
                                SpriteEffects.None, null, 4, false, this, gameEngine.martyrHitMask);
                                Animation anim = new Animation(gameEngine.martyrSheet.Width,
                                    gameEngine.martyrSheet.Height, 4, 0, 0);
                                anim.FramesPerSecond = 15;
                                martyr.Animations.Add(0, anim);
                                martyr.CurrentAnimation = 0;
                                martyr.MaxSpeed = thisSpeed;
                                martyr.BaseSpeed = thisSpeed;
                                martyr.defaultState = Enemy.State.CHASING;
                                myWrapper.enemies.Add(martyr);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved martyrs to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Martyr martyr = new Martyr(gameEngine.martyrSheet, new Rectangle(0, 0,
                                42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                                null, null, null, null, 1, Color.White,
                                SpriteEffects.None, null, 4, false, this, gameEngine.martyrHitMask);
                                Animation anim = new Animation(gameEngine.martyrSheet.Width,
                                    gameEngine.martyrSheet.Height, 4, 0, 0);
                                anim.FramesPerSecond = 15;
                                martyr.Animations.Add(0, anim);
                                martyr.CurrentAnimation = 0;
                                martyr.MaxSpeed = thisSpeed;
                                martyr.BaseSpeed = thisSpeed;
                                martyr.defaultState = Enemy.State.CHASING;
                                enemies.Add(martyr);
                            }
                        }
                        break;

                    // Frenzy fills the rotation slots with 0 and -0.2f where most other types pass
                    // null.
                    case "FR":
                        if (thisTriggerTime > 0) // testing frenzy waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                // Queued Frenzies are built exactly like the immediate ones; only
                                // their destination differs.
                                Frenzy frenzy = new Frenzy(gameEngine.frenzySheet,
                                new Rectangle(0, 0, 42, 42), new Vector2(21, 21),
                                RandomPlacement(42, 42), null, null, 0, -0.2f, 1,
                                Color.White, SpriteEffects.None, null, 1, true, gameEngine);
                                Animation anim = new Animation(gameEngine.frenzySheet.Width,
                                    gameEngine.frenzySheet.Height, 18, 0, 0);
                                anim.FramesPerSecond = 15;
                                frenzy.Animations.Add(0, anim);
                                frenzy.CurrentAnimation = 0;
                                frenzy.MaxSpeed = thisSpeed;
                                frenzy.BaseSpeed = thisSpeed;
                                frenzy.defaultState = Enemy.State.CHASING;
                                myWrapper.enemies.Add(frenzy);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved frenzy to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Frenzy frenzy = new Frenzy(gameEngine.frenzySheet,
                                new Rectangle(0, 0, 42, 42), new Vector2(21, 21),
                                RandomPlacement(42, 42), null, null, 0, -0.2f, 1,
                                Color.White, SpriteEffects.None, null, 1, true, gameEngine);
                                Animation anim = new Animation(gameEngine.frenzySheet.Width,
                                    gameEngine.frenzySheet.Height, 18, 0, 0);
                                anim.FramesPerSecond = 15;
                                frenzy.Animations.Add(0, anim);
                                frenzy.CurrentAnimation = 0;
                                frenzy.MaxSpeed = thisSpeed;
                                frenzy.BaseSpeed = thisSpeed;
                                frenzy.defaultState = Enemy.State.CHASING;
                                enemies.Add(frenzy);
                            }
                        }
                        break;

                    // Hypercubes fill the rotation slots with 0 and 0.1f and are Reset right after
                    // setup, before being queued or added.
                    case "HY":
                        if (thisTriggerTime > 0) // testing hypercube waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Hypercube hyper = new Hypercube(gameEngine.hypercubeSheet,
                                new Rectangle(0, 0, 36, 36), new Vector2(18, 18),
                                RandomPlacement(36, 36), null, null, 0, 0.1f, 1,
                                Color.White, SpriteEffects.None, null, 1, false);
                                Animation anim = new Animation(gameEngine.hypercubeSheet.Width,
                                    gameEngine.hypercubeSheet.Height, 36, 0, 0);
                                anim.FramesPerSecond = 30;
                                hyper.Animations.Add(0, anim);
                                hyper.CurrentAnimation = 0;
                                hyper.MaxSpeed = thisSpeed;
                                hyper.BaseSpeed = thisSpeed;
                                hyper.defaultState = Enemy.State.CHASING;
                                hyper.Reset(); // rotation gets messed up when they materlialise because of rotation and sequencing
                                myWrapper.enemies.Add(hyper);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved hyper to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Hypercube hyper = new Hypercube(gameEngine.hypercubeSheet,
                                new Rectangle(0, 0, 36, 36), new Vector2(18, 18),
                                RandomPlacement(36, 36), null, null, 0, 0.1f, 1,
                                Color.White, SpriteEffects.None, null, 1, false);
                                Animation anim = new Animation(gameEngine.hypercubeSheet.Width,
                                    gameEngine.hypercubeSheet.Height, 36, 0, 0);
                                anim.FramesPerSecond = 30;
                                hyper.Animations.Add(0, anim);
                                hyper.CurrentAnimation = 0;
                                hyper.MaxSpeed = thisSpeed;
                                hyper.BaseSpeed = thisSpeed;
                                hyper.defaultState = Enemy.State.CHASING;
                                hyper.Reset(); // rotation gets messed up when they materlialise because of rotation and sequencing
                                enemies.Add(hyper);
                            }
                        }
                        break;

                    // Sparky receives this level as its last constructor argument.
                    case "SP":
                        if (thisTriggerTime > 0) // testing sparky waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Sparky sparky = new Sparky(gameEngine.sparkySheet,
                                new Rectangle(0, 0, 36, 36), new Vector2(18, 18),
                                RandomPlacement(36, 36), null, null, null, null, null,
                                Color.White, SpriteEffects.None, null, 1, false, true, this);
                                Animation anim = new Animation(gameEngine.sparkySheet.Width,
                                    gameEngine.sparkySheet.Height, 9, 0, 0);
                                anim.FramesPerSecond = 15;
                                sparky.Animations.Add(0, anim); // must change frame width size for electron blasts after boss level
                                sparky.CurrentAnimation = 0;
                                sparky.MaxSpeed = thisSpeed;
                                sparky.BaseSpeed = thisSpeed;
                                sparky.defaultState = Enemy.State.CHASING;
                                myWrapper.enemies.Add(sparky);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved sparky to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Sparky sparky = new Sparky(gameEngine.sparkySheet,
                                new Rectangle(0, 0, 36, 36), new Vector2(18, 18),
                                RandomPlacement(36, 36), null, null, null, null, null,
                                Color.White, SpriteEffects.None, null, 1, false, true, this);
                                Animation anim = new Animation(gameEngine.sparkySheet.Width,
                                    gameEngine.sparkySheet.Height, 9, 0, 0);
                                anim.FramesPerSecond = 15;
                                sparky.Animations.Add(0, anim); // must change frame width size for electron blasts after boss level
                                sparky.CurrentAnimation = 0;
                                sparky.MaxSpeed = thisSpeed;
                                sparky.BaseSpeed = thisSpeed;
                                sparky.defaultState = Enemy.State.CHASING;
                                enemies.Add(sparky);
                            }
                        }
                        break;

                    // Demons use a 40x28 frame with origin (20, 14), the centre of that frame.
                    case "DE":
                        if (thisTriggerTime > 0) // testing demon waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Demon demon = new Demon(gameEngine.demonSheet,
                                new Rectangle(0, 0, 40, 28), new Vector2(20, 14),
                                RandomPlacement(40, 28), null, null, null, null, 0,
                                Color.White, SpriteEffects.None, null, 1, false, gameEngine);
                                Animation anim = new Animation(gameEngine.demonSheet.Width,
                                    gameEngine.demonSheet.Height, 4, 0, 0);
                                anim.FramesPerSecond = 15;
                                demon.Animations.Add(0, anim); // must change frame width size for electron blasts after boss level
                                demon.CurrentAnimation = 0;
                                demon.MaxSpeed = thisSpeed;
                                demon.BaseSpeed = thisSpeed;
                                demon.defaultState = Enemy.State.CHASING;

                                myWrapper.enemies.Add(demon);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved demon to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Demon demon = new Demon(gameEngine.demonSheet,
                                new Rectangle(0, 0, 40, 28), new Vector2(20, 14),
                                RandomPlacement(40, 28), null, null, null, null, 0,
                                Color.White, SpriteEffects.None, null, 1, false, gameEngine);
                                Animation anim = new Animation(gameEngine.demonSheet.Width,
                                    gameEngine.demonSheet.Height, 4, 0, 0);
                                anim.FramesPerSecond = 15;
                                demon.Animations.Add(0, anim); // must change frame width size for electron blasts after boss level
                                demon.CurrentAnimation = 0;
                                demon.MaxSpeed = thisSpeed;
                                demon.BaseSpeed = thisSpeed;
                                demon.defaultState = Enemy.State.CHASING;

                                enemies.Add(demon);
                            }
                        }
                        break;

                    // Havoc receives its hit mask and this level.
                    case "HA":
                        if (thisTriggerTime > 0) // testing havoc waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Havoc havoc = new Havoc(gameEngine.havocSheet, new Rectangle(0, 0, 42, 42),
                                new Vector2(21, 21), RandomPlacement(42, 42),
                                null, null, null, null, 0, Color.White, SpriteEffects.None,
                                null, 8, false, true, gameEngine.havocHitMask, this);
                                Animation anim = new Animation(gameEngine.havocSheet.Width,
                                    gameEngine.havocSheet.Height, 5, 0, 0);
                                anim.FramesPerSecond = 15;
                                havoc.Animations.Add(0, anim);
                                havoc.CurrentAnimation = 0;
                                havoc.MaxSpeed = thisSpeed;
                                havoc.BaseSpeed = thisSpeed;
                                havoc.defaultState = Enemy.State.CHASING;
                                myWrapper.enemies.Add(havoc);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved havoc to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Havoc havoc = new Havoc(gameEngine.havocSheet, new Rectangle(0, 0, 42, 42),
                                new Vector2(21, 21), RandomPlacement(42, 42),
                                null, null, null, null, 0, Color.White, SpriteEffects.None,
                                null, 8, false, true, gameEngine.havocHitMask, this);
                                Animation anim = new Animation(gameEngine.havocSheet.Width,
                                    gameEngine.havocSheet.Height, 5, 0, 0);
                                anim.FramesPerSecond = 15;
                                havoc.Animations.Add(0, anim);
                                havoc.CurrentAnimation = 0;
                                havoc.MaxSpeed = thisSpeed;
                                havoc.BaseSpeed = thisSpeed;
                                havoc.defaultState = Enemy.State.CHASING;
                                enemies.Add(havoc);
                            }
                        }
                        break;

                    // Cyclones receive gameEngine as their last argument.
                    case "CY":
                        if (thisTriggerTime > 0) // testing cyclone waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Cyclone cyclone = new Cyclone(gameEngine.cycloneSheet,
                                new Rectangle(0, 0, 42, 42), new Vector2(21, 21),
                                RandomPlacement(42, 42), null, null, null, null, 0, Color.White, SpriteEffects.None,
                                null, 1, false, true, gameEngine);
                                Animation anim = new Animation(gameEngine.cycloneSheet.Width,
                                    gameEngine.cycloneSheet.Height, 7, 0, 0);
                                anim.FramesPerSecond = 15;
                                cyclone.Animations.Add(0, anim);
                                cyclone.CurrentAnimation = 0;
                                cyclone.MaxSpeed = thisSpeed;
                                cyclone.BaseSpeed = thisSpeed;
                                cyclone.defaultState = Enemy.State.CHASING;
                                myWrapper.enemies.Add(cyclone);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved cyclone to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Cyclone cyclone = new Cyclone(gameEngine.cycloneSheet,
                                new Rectangle(0, 0, 42, 42), new Vector2(21, 21),
                                RandomPlacement(42, 42), null, null, null, null, 0, Color.White, SpriteEffects.None,
                                null, 1, false, true, gameEngine);
                                Animation anim = new Animation(gameEngine.cycloneSheet.Width,
                                    gameEngine.cycloneSheet.Height, 7, 0, 0);
                                anim.FramesPerSecond = 15;
                                cyclone.Animations.Add(0, anim);
                                cyclone.CurrentAnimation = 0;
                                cyclone.MaxSpeed = thisSpeed;
                                cyclone.BaseSpeed = thisSpeed;
                                cyclone.defaultState = Enemy.State.CHASING;
                                enemies.Add(cyclone);
                            }
                        }
                        break;

                    // Negatrons from entries follow the common pattern; Update also creates
                    // Negatrons on its own once a normal level's time limit has passed.
                    case "NE":
                        if (thisTriggerTime > 0) // testing Negatron waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Negatron nega = new Negatron(gameEngine.negatronSheet, new Rectangle(0, 0,
                                42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                                null, null, null, null, 0, Color.White,
                                SpriteEffects.None, null, 32, false, gameEngine.negatronHitMask, this);
                                Animation anim = new Animation(gameEngine.negatronSheet.Width,
                                    gameEngine.negatronSheet.Height, 4, 0, 0);
                                anim.FramesPerSecond = 10;
                                nega.Animations.Add(0, anim);
                                nega.CurrentAnimation = 0;
                                nega.MaxSpeed = thisSpeed;
                                nega.BaseSpeed = thisSpeed;
                                nega.defaultState = Enemy.State.CHASING;
                                myWrapper.enemies.Add(nega);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved Negatrons to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Negatron nega = new Negatron(gameEngine.negatronSheet, new Rectangle(0, 0,
                                42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                                null, null, null, null, 0, Color.White,
                                SpriteEffects.None, null, 32, false, gameEngine.negatronHitMask, this);
                                Animation anim = new Animation(gameEngine.negatronSheet.Width,
                                    gameEngine.negatronSheet.Height, 4, 0, 0);
                                anim.FramesPerSecond = 10;
                                nega.Animations.Add(0, anim);
                                nega.CurrentAnimation = 0;
                                nega.MaxSpeed = thisSpeed;
                                nega.BaseSpeed = thisSpeed;
                                nega.defaultState = Enemy.State.CHASING;
                                enemies.Add(nega);
                            }
                        }
                        break;

                    // Chaosmongers get three rows of the sheet at y 0, 42 and 84; key 0 loops
                    // while keys 1 and 2 play once.
                    case "CH":
                        if (thisTriggerTime > 0) // testing chaosmonger waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Chaosmonger chaosmonger = new Chaosmonger(gameEngine.chaosmongerSheet,
                                    new Rectangle(0, 0, 42, 42), new Vector2(21, 21),
                                    RandomPlacement(42, 42), null, null, null, null,
                                    0, Color.White, SpriteEffects.None,
                                    null, 1, false, gameEngine);
                                Animation anim = new Animation(gameEngine.chaosmongerSheet.Width,
                                    42, 4, 0, 0);
                                Animation anim2 = new Animation(gameEngine.chaosmongerSheet.Width,
                                     42, 4, 0, 42);
                                Animation anim3 = new Animation(gameEngine.chaosmongerSheet.Width,
                                     42, 4, 0, 84);

                                anim.FramesPerSecond = 15;
                                // Queued Chaosmongers play their one-shot rows at 8 frames per
                                // second; the immediate ones and the survival ones use 4.
                                anim2.FramesPerSecond = 8;
                                anim3.FramesPerSecond = 8;
                                anim2.AnimationType = Animation.animationType.FORWARD_ONCE;
                                anim3.AnimationType = Animation.animationType.FORWARD_ONCE;

                                chaosmonger.Animations.Add(0, anim);
                                // Key 1 takes the row at y 84 and key 2 the row at y 42.
                                chaosmonger.Animations.Add(1, anim3);
                                chaosmonger.Animations.Add(2, anim2);
                                chaosmonger.CurrentAnimation = 0;
                                chaosmonger.MaxSpeed = thisSpeed;
                                chaosmonger.BaseSpeed = thisSpeed;
                                chaosmonger.defaultState = Enemy.State.CHASING;
                                myWrapper.enemies.Add(chaosmonger);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved chaosmonger to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Chaosmonger chaosmonger = new Chaosmonger(gameEngine.chaosmongerSheet,
                                    new Rectangle(0, 0, 42, 42), new Vector2(21, 21),
                                    RandomPlacement(42, 42), null, null, null, null,
                                    0, Color.White, SpriteEffects.None,
                                    null, 1, false, gameEngine);
                                Animation anim = new Animation(gameEngine.chaosmongerSheet.Width,
                                    42, 4, 0, 0);
                                Animation anim2 = new Animation(gameEngine.chaosmongerSheet.Width,
                                     42, 4, 0, 42);
                                Animation anim3 = new Animation(gameEngine.chaosmongerSheet.Width,
                                     42, 4, 0, 84);

                                anim.FramesPerSecond = 15;
                                anim2.FramesPerSecond = 4;
                                anim3.FramesPerSecond = 4;
                                anim2.AnimationType = Animation.animationType.FORWARD_ONCE;
                                anim3.AnimationType = Animation.animationType.FORWARD_ONCE;

                                chaosmonger.Animations.Add(0, anim);
                                chaosmonger.Animations.Add(1, anim3);
                                chaosmonger.Animations.Add(2, anim2);
                                chaosmonger.CurrentAnimation = 0;
                                chaosmonger.MaxSpeed = thisSpeed;
                                chaosmonger.BaseSpeed = thisSpeed;
                                chaosmonger.defaultState = Enemy.State.CHASING;
                                enemies.Add(chaosmonger);
                            }
                        }
                        break;

                    // Dingbot animations use fixed sizes rather than the sheet size.
                    case "DI":
                        if (thisTriggerTime > 0) // testing dingbot waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Dingbot dingbot = new Dingbot(gameEngine.dingbotSheet, new Rectangle(0, 0, 42, 42),
                                                              new Vector2(21, 21), RandomPlacement(42, 42),
                                                              null, null, null, null, 0,
                                                              Color.White, SpriteEffects.None,
                                                              null, 8, false, gameEngine.dingbotHitMask, gameEngine);
                                // 168 pixels across 4 frames matches the 42-pixel frame; the
                                // second animation is a single 42-pixel frame starting at x 168,
                                // just past the loop.
                                Animation anim = new Animation(168, 42, 4, 0, 0);
                                Animation anim2 = new Animation(42, 42, 1, 168, 0);
                                anim2.FramesPerSecond = 1;
                                anim.FramesPerSecond = 4;
                                dingbot.Animations.Add(0, anim);
                                dingbot.Animations.Add(1, anim2);
                                dingbot.CurrentAnimation = 0;
                                dingbot.MaxSpeed = thisSpeed;
                                dingbot.BaseSpeed = thisSpeed;
                                dingbot.defaultState = Enemy.State.CHASING;
                                myWrapper.enemies.Add(dingbot);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved dingbot to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Dingbot dingbot = new Dingbot(gameEngine.dingbotSheet, new Rectangle(0, 0, 42, 42),
                                                              new Vector2(21, 21), RandomPlacement(42, 42),
                                                              null, null, null, null, 0,
                                                              Color.White, SpriteEffects.None,
                                                              null, 8, false, gameEngine.dingbotHitMask, gameEngine);
                                Animation anim = new Animation(168, 42, 4, 0, 0);
                                Animation anim2 = new Animation(42, 42, 1, 168, 0);
                                anim2.FramesPerSecond = 1;
                                anim.FramesPerSecond = 4;
                                dingbot.Animations.Add(0, anim);
                                dingbot.Animations.Add(1, anim2);
                                dingbot.CurrentAnimation = 0;
                                dingbot.MaxSpeed = thisSpeed;
                                dingbot.BaseSpeed = thisSpeed;
                                dingbot.defaultState = Enemy.State.CHASING;
                                enemies.Add(dingbot);
                            }
                        }
                        break;

                    // Probots receive gameEngine as their last argument.
                    case "PR":
                        if (thisTriggerTime > 0) // testing Probot waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Probot pb = new Probot(gameEngine.probotSheet, new Rectangle(0, 0,
                                42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                                null, null, null, null, 0, Color.White,
                                SpriteEffects.None, null, 1, false, gameEngine);
                                Animation anim = new Animation(gameEngine.probotSheet.Width,
                                    gameEngine.probotSheet.Height, 6, 0, 0);
                                anim.FramesPerSecond = 15;
                                pb.Animations.Add(0, anim);
                                pb.CurrentAnimation = 0;
                                pb.MaxSpeed = thisSpeed;
                                pb.BaseSpeed = thisSpeed;
                                pb.defaultState = Enemy.State.CHASING;
                                myWrapper.enemies.Add(pb);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved Probot to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Probot pb = new Probot(gameEngine.probotSheet, new Rectangle(0, 0,
                                42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                                null, null, null, null, 0, Color.White,
                                SpriteEffects.None, null, 1, false, gameEngine);
                                Animation anim = new Animation(gameEngine.probotSheet.Width,
                                    gameEngine.probotSheet.Height, 6, 0, 0);
                                anim.FramesPerSecond = 15;
                                pb.Animations.Add(0, anim);
                                pb.CurrentAnimation = 0;
                                pb.MaxSpeed = thisSpeed;
                                pb.BaseSpeed = thisSpeed;
                                pb.defaultState = Enemy.State.CHASING;
                                enemies.Add(pb);
                            }
                        }
                        break;

                    // Cockroaches follow the common pattern with a four-frame animation.
                    case "CO":
                        if (thisTriggerTime > 0) // testing cockroach waves
                        {
                            EnemyWrapper myWrapper = new EnemyWrapper();
                            myWrapper.triggerTime = thisTriggerTime;

                            for (int k = 0; k < instances; k++)
                            {
                                Cockroach cockroach = new Cockroach(gameEngine.cockroachSheet, new Rectangle(0, 0,
                                42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                                null, null, null, null, 0, Color.White,
                                SpriteEffects.None, null, 1, false, gameEngine);
                                Animation anim = new Animation(gameEngine.cockroachSheet.Width,
                                    gameEngine.cockroachSheet.Height, 4, 0, 0);
                                anim.FramesPerSecond = 15;
                                cockroach.Animations.Add(0, anim); // must change frame width size for electron blasts after boss level
                                cockroach.CurrentAnimation = 0;
                                cockroach.MaxSpeed = thisSpeed;
                                cockroach.BaseSpeed = thisSpeed;
                                cockroach.defaultState = Enemy.State.CHASING;
                                myWrapper.enemies.Add(cockroach);
                            }
                            waveList.QueueEnemy(myWrapper); // add to the queue
                        }
                        else // moved cockroach to a different wave case statement
                        {
                            for (int k = 0; k < instances; k++)
                            {
                                Cockroach cockroach = new Cockroach(gameEngine.cockroachSheet, new Rectangle(0, 0,
                                42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                                null, null, null, null, 0, Color.White,
                                SpriteEffects.None, null, 1, false, gameEngine);
                                Animation anim = new Animation(gameEngine.cockroachSheet.Width,
                                    gameEngine.cockroachSheet.Height, 4, 0, 0);
                                anim.FramesPerSecond = 15;
                                cockroach.Animations.Add(0, anim); // must change frame width size for electron blasts after boss level
                                cockroach.CurrentAnimation = 0;
                                cockroach.MaxSpeed = thisSpeed;
                                cockroach.BaseSpeed = thisSpeed;
                                cockroach.defaultState = Enemy.State.CHASING;
                                enemies.Add(cockroach);
                            }
                        }
                        break;

                    // Each impaler code makes exactly one Impaler, ignoring instances and trigger
                    // time; it sits 25 pixels inside one edge of gameBounds, centred along that
                    // edge, and is put in CHASING for both state fields from the start.
                    case "IMHB":
                        // build the laser, using clamps on the byte size
                        Laser impalerLaserHorizontalBottom = new Laser(
                            gameEngine.impalerLaserVertical, new Rectangle(0, 0,
                            gameEngine.impalerLaserVertical.Width, gameEngine.impalerLaserVertical.Height));
                        // The bottom and top impalers get the impalerLaserVertical texture and the
                        // left and right ones impalerLaserHorizontal, each paired with its
                        // orientation value.
                        Impaler imp1 = new Impaler(gameEngine.impalerSheet, new Rectangle(0, 0,
                            42, 42), new Vector2(21, 21),
                            new Vector2(GameEngine.center.X, (GameEngine.gameBounds.Bottom - 25)),
                            null, null, null, null, 1, Color.White, SpriteEffects.None,
                            null, 12, false, Impaler.Orientation.HORIZONTAL_BOTTOM, gameEngine.impalerHitMask,
                            impalerLaserHorizontalBottom, this);
                        Animation imp11 = new Animation(gameEngine.impalerSheet.Width,
                            gameEngine.impalerSheet.Height, 4, 0, 0);
                        imp11.FramesPerSecond = 25;
                        imp1.Animations.Add(0, imp11);
                        imp1.CurrentAnimation = 0;
                        imp1.MaxSpeed = thisSpeed;
                        imp1.BaseSpeed = thisSpeed;
                        imp1.defaultState = Enemy.State.CHASING;
                        imp1.currentState = Enemy.State.CHASING;
                        enemies.Add(imp1);
                        break;

                    // Rotated 180 degrees to face down from the top edge.
                    case "IMHT":
                        // build the laser, using clamps on the byte size
                        Laser impalerLaserHorizontalTop = new Laser(
                            gameEngine.impalerLaserVertical, new Rectangle(0, 0,
                            gameEngine.impalerLaserVertical.Width, gameEngine.impalerLaserVertical.Height));
                        Impaler imp2 = new Impaler(gameEngine.impalerSheet, new Rectangle(0, 0,
                            42, 42), new Vector2(21, 21),
                            new Vector2(GameEngine.center.X, (GameEngine.gameBounds.Top + 25)),
                            null, null, MathHelper.ToRadians(180), null, 1, Color.White, SpriteEffects.None,
                            null, 12, false, Impaler.Orientation.HORIZONTAL_TOP, gameEngine.impalerHitMask,
                            impalerLaserHorizontalTop, this);
                        Animation imp22 = new Animation(gameEngine.impalerSheet.Width,
                            gameEngine.impalerSheet.Height, 4, 0, 0);
                        imp22.FramesPerSecond = 25;
                        imp2.Animations.Add(0, imp22);
                        imp2.CurrentAnimation = 0;
                        imp2.MaxSpeed = thisSpeed;
                        imp2.BaseSpeed = thisSpeed;
                        imp2.defaultState = Enemy.State.CHASING;
                        imp2.currentState = Enemy.State.CHASING;
                        enemies.Add(imp2);
                        break;

                    // Rotated 90 degrees for the left edge.
                    case "IMVL":
                        Laser impalerLaserVerticalLeft = new Laser(
                            gameEngine.impalerLaserHorizontal, new Rectangle(0, 0,
                            gameEngine.impalerLaserHorizontal.Width,
                            gameEngine.impalerLaserHorizontal.Height));
                        Impaler imp3 = new Impaler(gameEngine.impalerSheet, new Rectangle(0, 0,
                            42, 42), new Vector2(21, 21),
                            new Vector2((GameEngine.gameBounds.Left + 25), GameEngine.center.Y),
                            null, null, MathHelper.ToRadians(90), null, 1, Color.White, SpriteEffects.None,
                            null, 12, false, Impaler.Orientation.VERTICAL_LEFT, gameEngine.impalerHitMask,
                            impalerLaserVerticalLeft, this);
                        Animation imp33 = new Animation(gameEngine.impalerSheet.Width,
                            gameEngine.impalerSheet.Height, 4, 0, 0);
                        imp33.FramesPerSecond = 25;
                        imp3.Animations.Add(0, imp33);
                        imp3.CurrentAnimation = 0;
                        imp3.MaxSpeed = thisSpeed;
                        imp3.BaseSpeed = thisSpeed;
                        imp3.defaultState = Enemy.State.CHASING;
                        imp3.currentState = Enemy.State.CHASING;
                        enemies.Add(imp3);
                        break;

                    // Rotated 270 degrees for the right edge.
                    case "IMVR":
                        Laser impalerLaserVerticalRight = new Laser(
                            gameEngine.impalerLaserHorizontal, new Rectangle(0, 0,
                            gameEngine.impalerLaserHorizontal.Width,
                            gameEngine.impalerLaserHorizontal.Height));
                        Impaler imp4 = new Impaler(gameEngine.impalerSheet, new Rectangle(0, 0,
                            42, 42), new Vector2(21, 21),
                            new Vector2((GameEngine.gameBounds.Right - 25), GameEngine.center.Y),
                            null, null, MathHelper.ToRadians(270), null, 1, Color.White, SpriteEffects.None,
                            null, 12, false, Impaler.Orientation.VERTICAL_RIGHT, gameEngine.impalerHitMask,
                            impalerLaserVerticalRight, this);
                        Animation imp44 = new Animation(gameEngine.impalerSheet.Width,
                            gameEngine.impalerSheet.Height, 4, 0, 0);
                        imp44.FramesPerSecond = 25;
                        imp4.Animations.Add(0, imp44);
                        imp4.CurrentAnimation = 0;
                        imp4.MaxSpeed = thisSpeed;
                        imp4.BaseSpeed = thisSpeed;
                        imp4.defaultState = Enemy.State.CHASING;
                        imp4.currentState = Enemy.State.CHASING;
                        enemies.Add(imp4);
                        break;

                    // Same placement as IMVL; only the state differs, starting and defaulting to
                    // PATROLLING.
                    case "IVLP": // virtical laser patrol left to right
                        Laser impalerLaserHorizontalTest = new Laser(
                            gameEngine.impalerLaserHorizontal, new Rectangle(0, 0,
                            gameEngine.impalerLaserHorizontal.Width,
                            gameEngine.impalerLaserHorizontal.Height));
                        Impaler imp2Test = new Impaler(gameEngine.impalerSheet, new Rectangle(0, 0,
                            42, 42), new Vector2(21, 21),
                            new Vector2((GameEngine.gameBounds.Left + 25), GameEngine.center.Y),
                            null, null, MathHelper.ToRadians(90), null, 1, Color.White, SpriteEffects.None,
                            null, 12, false, Impaler.Orientation.VERTICAL_LEFT, gameEngine.impalerHitMask,
                            impalerLaserHorizontalTest, this);
                        Animation imp2Test2 = new Animation(gameEngine.impalerSheet.Width,
                            gameEngine.impalerSheet.Height, 4, 0, 0);
                        imp2Test2.FramesPerSecond = 25;
                        imp2Test.Animations.Add(0, imp2Test2);
                        imp2Test.CurrentAnimation = 0;
                        imp2Test.MaxSpeed = thisSpeed;
                        imp2Test.BaseSpeed = thisSpeed;
                        // defaultState matters because Update puts any idle non-boss enemy back
                        // into its defaultState each frame.
                        imp2Test.defaultState = Enemy.State.PATROLLING;
                        imp2Test.currentState = Enemy.State.PATROLLING;
                        enemies.Add(imp2Test);
                        break;

                    // Mirror of IVLP on the right edge.
                    case "IVRP":
                        Laser impalerLaserHorizontalLeft = new Laser(
                            gameEngine.impalerLaserHorizontal, new Rectangle(0, 0,
                            gameEngine.impalerLaserHorizontal.Width,
                            gameEngine.impalerLaserHorizontal.Height));
                        Impaler imp2Left = new Impaler(gameEngine.impalerSheet, new Rectangle(0, 0,
                            42, 42), new Vector2(21, 21),
                            new Vector2((GameEngine.gameBounds.Right - 25), GameEngine.center.Y),
                            null, null, MathHelper.ToRadians(270), null, 1, Color.White, SpriteEffects.None,
                            null, 12, false, Impaler.Orientation.VERTICAL_RIGHT, gameEngine.impalerHitMask,
                            impalerLaserHorizontalLeft, this);
                        Animation imp2Left2 = new Animation(gameEngine.impalerSheet.Width,
                            gameEngine.impalerSheet.Height, 4, 0, 0);
                        imp2Left2.FramesPerSecond = 25;
                        imp2Left.Animations.Add(0, imp2Left2);
                        imp2Left.CurrentAnimation = 0;
                        imp2Left.MaxSpeed = thisSpeed;
                        imp2Left.BaseSpeed = thisSpeed;
                        imp2Left.defaultState = Enemy.State.PATROLLING;
                        imp2Left.currentState = Enemy.State.PATROLLING;
                        enemies.Add(imp2Left);
                        break;

                    // Patrolling version of IMHB on the bottom edge.
                    case "IHBP":
                        Laser impalerLaserHorizontalBottomPatrol = new Laser(
                            gameEngine.impalerLaserVertical, new Rectangle(0, 0,
                            gameEngine.impalerLaserVertical.Width, gameEngine.impalerLaserVertical.Height));
                        Impaler bottomPatrol = new Impaler(gameEngine.impalerSheet, new Rectangle(0, 0,
                            42, 42), new Vector2(21, 21),
                            new Vector2(GameEngine.center.X, (GameEngine.gameBounds.Bottom - 25)),
                            null, null, null, null, 1, Color.White, SpriteEffects.None,
                            null, 12, false, Impaler.Orientation.HORIZONTAL_BOTTOM, gameEngine.impalerHitMask,
                            impalerLaserHorizontalBottomPatrol, this);
                        Animation bottomPatrol2 = new Animation(gameEngine.impalerSheet.Width,
                            gameEngine.impalerSheet.Height, 4, 0, 0);
                        bottomPatrol2.FramesPerSecond = 25;
                        bottomPatrol.Animations.Add(0, bottomPatrol2);
                        bottomPatrol.CurrentAnimation = 0;
                        bottomPatrol.MaxSpeed = thisSpeed;
                        bottomPatrol.BaseSpeed = thisSpeed;
                        bottomPatrol.defaultState = Enemy.State.PATROLLING;
                        bottomPatrol.currentState = Enemy.State.PATROLLING;
                        enemies.Add(bottomPatrol);
                        break;

                    // Patrolling version of IMHT on the top edge.
                    case "IHTP":
                        Laser impalerLaserHorizontalTopPatrol = new Laser(
                            gameEngine.impalerLaserVertical, new Rectangle(0, 0,
                            gameEngine.impalerLaserVertical.Width, gameEngine.impalerLaserVertical.Height));
                        Impaler topPatrol = new Impaler(gameEngine.impalerSheet, new Rectangle(0, 0,
                            42, 42), new Vector2(21, 21),
                            new Vector2(GameEngine.center.X, (GameEngine.gameBounds.Top + 25)),
                            null, null, MathHelper.ToRadians(180), null, 1, Color.White, SpriteEffects.None,
                            null, 12, false, Impaler.Orientation.HORIZONTAL_TOP, gameEngine.impalerHitMask,
                            impalerLaserHorizontalTopPatrol, this);
                        Animation topPatrol2 = new Animation(gameEngine.impalerSheet.Width,
                            gameEngine.impalerSheet.Height, 4, 0, 0);
                        topPatrol2.FramesPerSecond = 25;
                        topPatrol.Animations.Add(0, topPatrol2);
                        topPatrol.CurrentAnimation = 0;
                        topPatrol.MaxSpeed = thisSpeed;
                        topPatrol.BaseSpeed = thisSpeed;
                        topPatrol.defaultState = Enemy.State.PATROLLING;
                        topPatrol.currentState = Enemy.State.PATROLLING;
                        enemies.Add(topPatrol);
                        break;

                    // Here speed acts as a mode switch and trigger time as the period in seconds.
                    case "SB": // smart bombs
                        if (thisSpeed == 0) // if the speed is 0, then let the wait time kick in
                        {
                            // A zero cap sends CreateSmartBomb down its unconditional branch, so
                            // the single timer always yields a bomb unless one is already present.
                            maxSmartBombs = 0; // set global max to 0
                            timers.Create(thisTriggerTime, false, (Timer timer) =>
                            {
                                CreateSmartBomb(); // don't repeat
                            });
                        }
                        else //otherwise, spawn at most the number of bombs
                        {
                            // Repeating timer; each tick has only a one-in-six chance, so the cap
                            // is reached over many ticks.
                            maxSmartBombs = instances;
                            timers.Create(thisTriggerTime, true, (Timer timer) =>
                            {
                                CreateSmartBomb(); // create periodically
                            });
                        }
                        break;

                    // Same two modes as SB, for slow downs.
                    case "SD": // slow downs
                        if (thisSpeed == 0) // if the speed is 0, then let the wait time kick in
                        {
                            maxSlowDowns = 0; // set global max to 0
                            timers.Create(thisTriggerTime, false, (Timer timer) =>
                            {
                                CreateSlowDown(); // don't repeat
                            });
                        }
                        else //otherwise, spawn at most the number of slow downs
                        {
                            maxSlowDowns = instances;
                            timers.Create(thisTriggerTime, true, (Timer timer) =>
                            {
                                CreateSlowDown(); // create periodically
                            });
                        }
                        break;

                    case "KY": // keys
                        // A second KY entry would replace this cap but still add its own timer.
                        maxKeys = instances; // set global max key limit
                        timers.Create(thisTriggerTime, true, (Timer timer) =>
                        {
                            CreateKey(); // create periodically
                        });
                        break;

                    case "CR": // crystals
                        // A later CR entry replaces the target; the timer only starts groupings,
                        // Update places the crystals.
                        maxCrystals = instances; // set global max crystal limit
                        timers.Create(thisTriggerTime, true, (Timer timer) =>
                        {
                            CreateCrystalGrouping(); // create periodically
                        });
                        break;

                    // Bosses ignore instances and trigger time; each is placed above the centre of
                    // the screen and marked IsBoss, which keeps ResetLevel from moving it and
                    // changes how Update handles contact and death.
                    case "KG":
                        Korgull korgull = new Korgull(gameEngine.korgullSheet, new Rectangle(0, 0,
                        180, 180), new Vector2(90, 90),
                        new Vector2(GameEngine.center.X, (GameEngine.center.Y - 150)),
                        null, null, null, null, 0, Color.White, SpriteEffects.None,
                        null, 200, false, gameEngine.korgullHitMask, gameEngine);
                        // 1440 across 8 frames matches the 180-pixel frame; the same Animation
                        // object is registered under keys 0 and 1, so both keys share one playback
                        // state.
                        Animation korgarm = new Animation(1440, 180, 8, 0, 0);
                        korgull.Animations.Add(0, korgarm);
                        korgull.Animations.Add(1, korgarm);
                        korgull.CurrentAnimation = 0;
                        korgull.MaxSpeed = thisSpeed;
                        korgull.BaseSpeed = thisSpeed;
                        korgull.IsBoss = true;
                        enemies.Add(korgull);
                        break;

                    case "VL":
                        Vlad vlad = new Vlad(gameEngine.vladSheet, new Rectangle(0, 0, 352, 180), new Vector2(176, 90),
                        new Vector2(GameEngine.center.X, (GameEngine.center.Y - 150)),
                        null, null, null, null, 0, Color.White, SpriteEffects.None,
                        null, 200, false, gameEngine.vladHitMask, gameEngine);
                        // 1408 across 4 frames matches the 352-pixel frame; the animation object
                        // is shared by keys 0 and 1 as with Korgull.
                        Animation vladarm = new Animation(1408, 180, 4, 0, 0);
                        vlad.Animations.Add(0, vladarm);
                        vlad.Animations.Add(1, vladarm);
                        vlad.CurrentAnimation = 0;
                        vlad.MaxSpeed = thisSpeed;
                        vlad.BaseSpeed = thisSpeed;
                        vlad.IsBoss = true;
                        enemies.Add(vlad);
                        break;

                    case "TC":
                        Crushinator crushinator = new Crushinator(gameEngine.crushinatorSheet, new Rectangle(0, 0, 352, 180), new Vector2(176, 90),
                        new Vector2(GameEngine.center.X, (GameEngine.center.Y - 150)),
                        null, null, null, null, 0, Color.White, SpriteEffects.None,
                        null, 200, false, gameEngine.crushinatorHitMask, gameEngine);
                        // Crushinator is the only boss given an explicit frame rate, 16.
                        Animation crushingarm = new Animation(gameEngine.crushinatorSheet.Width, gameEngine.crushinatorSheet.Height, 8, 0, 0);
                        crushingarm.FramesPerSecond = 16;
                        crushinator.Animations.Add(0, crushingarm);
                        crushinator.CurrentAnimation = 0;
                        crushinator.MaxSpeed = thisSpeed;
                        crushinator.BaseSpeed = thisSpeed;
                        crushinator.IsBoss = true;
                        enemies.Add(crushinator);
                        break;

                    case "PD":
                        Piledriver piledriver = new Piledriver(gameEngine.piledriverSheet, new Rectangle(0, 0, 352, 248), new Vector2(176, 124),
                        new Vector2(GameEngine.center.X, (GameEngine.center.Y - 150)),
                        null, null, null, null, 0, Color.White, SpriteEffects.None,
                        null, 200, false, gameEngine.piledriverHitMask, gameEngine);
                        Animation piledarm = new Animation(gameEngine.piledriverSheet.Width, gameEngine.piledriverSheet.Height, 6, 0, 0);
                        piledriver.Animations.Add(0, piledarm);
                        piledriver.CurrentAnimation = 0;
                        piledriver.MaxSpeed = thisSpeed;
                        piledriver.BaseSpeed = thisSpeed;
                        piledriver.IsBoss = true;
                        enemies.Add(piledriver);
                        break;

                    // Juggernaut sits 100 pixels above centre instead of the 150 used by the other
                    // bosses.
                    case "JN":
                        Juggernaut jug = new Juggernaut(gameEngine.juggernautSheet,
                        new Rectangle(0, 0, 352, 180), new Vector2(176, 90),
                        new Vector2(GameEngine.center.X, (GameEngine.center.Y - 100)),
                        null, null, null, null, 0, Color.White, SpriteEffects.None,
                        null, 200, false, gameEngine.juggernautHitMask, gameEngine);
                        Animation jugarm = new Animation(gameEngine.juggernautSheet.Width,
                        gameEngine.juggernautSheet.Height, 8, 0, 0);
                        jug.Animations.Add(0, jugarm);
                        jug.CurrentAnimation = 0;
                        jug.MaxSpeed = thisSpeed;
                        jug.BaseSpeed = thisSpeed;
                        jug.IsBoss = true;
                        enemies.Add(jug);
                        break;

                    case "TB":
                        TobyMech toby = new TobyMech(gameEngine.tobyMechSheet, new Rectangle(0, 0, 312, 284), new Vector2(156, 142),
                        new Vector2(GameEngine.center.X, (GameEngine.center.Y - 150)),
                        null, null, null, null, 0, Color.White, SpriteEffects.None,
                        null, 200, false, gameEngine.tobyMechHitMask, gameEngine);
                        // 2496 across 8 frames matches the 312-pixel frame.
                        Animation tobyarm = new Animation(2496, 284, 8, 0, 0);
                        toby.Animations.Add(0, tobyarm);
                        toby.CurrentAnimation = 0;
                        toby.MaxSpeed = thisSpeed;
                        toby.BaseSpeed = thisSpeed;
                        toby.IsBoss = true;
                        enemies.Add(toby);
                        break;

                        #endregion
                }
            }
        }

        /// <summary>
        /// Create a key pickup
        /// </summary>
        private void CreateKey()
        {
            // first determine if key is to be created
            if (rand(4) == 2 && spawnedKeys < maxKeys)
            {
                // Called by the KY timer; each tick has a one-in-four chance (rand(4) == 2) and
                // nothing is made once spawnedKeys reaches maxKeys. Keys are worth no points, get
                // Duration 10 and, unlike the other pickups, are switched to COLLECTED on contact
                // rather than deleted.
                Pickup key = new Pickup(gameEngine.bonusKey, new Rectangle(0, 0, 48, 20), new Vector2(24, 10),
                                                RandomPlacement(48, 20), null, null, null, null, 0, Color.White,
                                                SpriteEffects.None, null, this);
                Animation anim = new Animation(gameEngine.bonusKey.Width,
                    gameEngine.bonusKey.Height, 1, 0, 0);
                key.pickupType = Pickup.PickupType.KEY;
                key.PointValue = 0;
                key.Duration = 10.0f;
                key.currentState = Pickup.CurrentState.IDLE;
                anim.FramesPerSecond = 1;
                key.Animations.Add(0, anim);
                key.CurrentAnimation = 0;
                pickups.Add(key);
                GameEngine.soundBank.PlayCue("KeyMaterialize");
                // Counts spawns, not collections, so keys that expire uncollected still use up the
                // cap.
                spawnedKeys++;
            }
        }

        /// <summary>
        /// Create a smart bomb pickup
        /// </summary>
        private void CreateSmartBomb()
        {
            // Two modes chosen by maxSmartBombs: zero spawns whenever the last bomb is gone, with
            // no chance roll or cap; otherwise each call has a one-in-six chance (Next(6) == 3)
            // while spawnedSmartBombs is under the cap. Either way only one bomb made here is on
            // the board at a time.
            if (maxSmartBombs == 0)
            {
                // allow only one on the level
                if (!pickups.Contains(megaBomb))
                {
                    // Placed with RandomPlacement, so never inside the player's spawn-free zone.
                    megaBomb = new Pickup(gameEngine.smartBomb, new Rectangle(0, 0, 64, 64), new Vector2(32, 32),
                                                        RandomPlacement(64, 64), null, null, null, null, 0, Color.White,
                                                        SpriteEffects.None, null, this);
                    megaBomb.pickupType = Pickup.PickupType.SMART_BOMB;
                    megaBomb.PointValue = 0;
                    megaBomb.Duration = 10.0f;
                    megaBomb.currentState = Pickup.CurrentState.IDLE;
                    pickups.Add(megaBomb);
                    GameEngine.soundBank.PlayCue("SmartBombMaterialize");
                    // Also incremented in the zero mode, where the cap comparison is never made.
                    spawnedSmartBombs++;
                }
            }
            else
            {
                if (GameEngine.random.Next(6) == 3 && spawnedSmartBombs < maxSmartBombs) // create bomb at random frequency
                {
                    // allow only one on the level
                    if (!pickups.Contains(megaBomb))
                    {
                        megaBomb = new Pickup(gameEngine.smartBomb, new Rectangle(0, 0, 64, 64), new Vector2(32, 32),
                                                                    RandomPlacement(64, 64), null, null, null, null, 0, Color.White,
                                                                    SpriteEffects.None, null, this);
                        megaBomb.pickupType = Pickup.PickupType.SMART_BOMB;
                        megaBomb.PointValue = 0;
                        megaBomb.Duration = 10.0f;
                        megaBomb.currentState = Pickup.CurrentState.IDLE;
                        pickups.Add(megaBomb);
                        GameEngine.soundBank.PlayCue("SmartBombMaterialize");
                        spawnedSmartBombs++;
                    }
                }
            }
        }

        /// <summary>
        /// Create a slow down pickup
        /// </summary>
        Pickup slowTime;         // create a slow down
        /// <summary>
        /// Same two-mode logic as CreateSmartBomb, driven by maxSlowDowns and spawnedSlowDowns and
        /// tracked through slowTime.
        /// </summary>
        private void CreateSlowDown()
        {
            if (maxSlowDowns == 0)
            {
                // allow only one on the level
                if (!pickups.Contains(slowTime))
                {
                    slowTime = new Pickup(gameEngine.slowDown, new Rectangle(0, 0, 64, 64), new Vector2(32, 32),
                                                        RandomPlacement(64, 64), null, null, null, null, 0, Color.White,
                                                        SpriteEffects.None, null, this);
                    slowTime.pickupType = Pickup.PickupType.SLOW_DOWN;
                    slowTime.PointValue = 0;
                    slowTime.Duration = 10.0f;
                    slowTime.currentState = Pickup.CurrentState.IDLE;
                    pickups.Add(slowTime);
                    GameEngine.soundBank.PlayCue("SmartBombMaterialize");
                    spawnedSlowDowns++;
                }
            }
            else
            {
                if (GameEngine.random.Next(6) == 3 && spawnedSlowDowns < maxSlowDowns) // create slow down at random frequency
                {
                    // allow only one on the level
                    if (!pickups.Contains(slowTime))
                    {
                        slowTime = new Pickup(gameEngine.slowDown, new Rectangle(0, 0, 64, 64), new Vector2(32, 32),
                                                                    RandomPlacement(64, 64), null, null, null, null, 0, Color.White,
                                                                    SpriteEffects.None, null, this);
                        slowTime.pickupType = Pickup.PickupType.SLOW_DOWN;
                        slowTime.PointValue = 0;
                        slowTime.Duration = 10.0f;
                        slowTime.currentState = Pickup.CurrentState.IDLE;
                        pickups.Add(slowTime);
                        GameEngine.soundBank.PlayCue("SmartBombMaterialize");
                        spawnedSlowDowns++;
                    }
                }
            }
        }

        /// <summary>
        /// Create a grouping of crystals
        /// </summary>
        private void CreateCrystalGrouping()
        {
            // Starts a grouping only when none is being laid out, no crystals remain and a
            // one-in-eight roll succeeds; the crystals themselves are placed by Update, one every
            // 100 ms.
            if (!deployingCrystals && crystals.Count == 0 && GameEngine.random.Next(8) == 1) // create crystals at random frequency
            {
                // set up random crystal amount per grouping
                crystalCount = GameEngine.random.Next(8, 12);
                // Next(8, 12) gave 8 to 11; the clamp keeps the group within the level target, so
                // maxCrystals 30 with 25 collected gives a group of 5.
                if (crystalCount > maxCrystals - crystalsCollected) // needs to meet the total required crystals on the level
                {
                    crystalCount = maxCrystals - crystalsCollected;
                }
                // set center point for the grouping
                crystalSpawnOrigin = RandomPlacement(crystalSpawnRadius, crystalSpawnRadius);
                // Update reads this flag together with crystalCount and crystalSpawnOrigin to
                // place the crystals.
                deployingCrystals = true;
            }
        }

        /// <summary>
        /// Create a random spawn vector in radius around a position
        /// </summary>
        /// <param name="position"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        private Vector2 RandomPointInCircle(Vector2 position, float radius, int spriteSize)
        {
            // The square root of a uniform value spreads points evenly over the disc's area
            // instead of crowding the centre. Half the sprite size is then taken off: with radius
            // 100 a draw of 0.25 gives 50, minus 21 for a 42-pixel crystal leaves 29. A distance
            // under half the sprite size goes negative and lands on the opposite side of the
            // centre.
            float distance = (float)(radius * Math.Sqrt(GameEngine.random.NextDouble())); // random radius distance
            double angle = GameEngine.random.NextDouble() * MathHelper.TwoPi; // random point angle
            distance = distance - (spriteSize / 2); // calculate distance within the radius to place the sprite and subtract its size
            float xOffset = distance * (float)Math.Cos(angle); // horizontal offset from the center
            float yOffset = distance * (float)Math.Sin(angle); // vertical offset from the center
            return new Vector2(position.X + xOffset, position.Y + yOffset); // create vector from random points
        }

        /// <summary>
        /// Disposes player without a check, so one must exist; then unloads this level's content
        /// and releases both render targets.
        /// </summary>
        public void Dispose()
        {
            player.Dispose();
            content.Unload();
            currentSceneRenderTarget.Dispose();
            previousSceneRenderTarget.Dispose();
        }

        /// <summary>
        /// Generate a random number for selecting the generator object
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        private int rand(int range)
        {
            // returns a random number from 0 to the range number
            return Math.Abs(randomNumber.Next()) % range;
        }

        /// <summary>
        /// Runs one frame of the level: materialize and transition animations, slow-down time
        /// scaling, the start countdown, one-time entity loading, level clock and overtime
        /// releases, crystal placement, every player collision pass, wave and boss completion, and
        /// finally the sprite list updates. Past the countdown the collision code dereferences
        /// player freely, so a player must exist by then.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // The materializer gets unscaled elapsed seconds, since this runs before the slow-down
            // scaling.
            if (player != null && player.isMaterializing)
            {
                // materialize the player
                player.materializer.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            }
            // Checked every frame so the flag drops on the frame the materializer marks itself
            // finished.
            if (player != null && player.isMaterializing && player.materializer.markedForDeletion == true)
            {
                // turn off player materializing when done
                player.isMaterializing = false;
            }
            if (levelTransition) // level transition screen animator
            {
                // Second phase: the queued squares are removed one per Update, oldest first, so
                // the effect unwinds in the order it was built.
                if (step < 0) // use the Y so square still transitions ok in case the player screws around with aspect ratio
                {
                    // wait for the primitive queue to clear
                    if (primitiveList.Count > 0)
                    {
                        primitiveList.Dequeue();
                    }
                    else
                    {
                        // Transition finished: step is restored for the next one and a fresh
                        // Player replaces the old object.
                        step = 350;
                        levelTransition = false;
                        player = new Player(new Rectangle(0, 0, 42, 42), new Vector2(21, 21),
                                                            null, null, null, null, null, 0, Color.White, null, null, gameEngine);

                        // Survival mode plays a different cue when play begins.
                        if (levelNumber == 31)
                        {
                            // change speech for survival level
                            GameEngine.soundBank.PlayCue("MyEyes");
                        }
                        else
                        {
                            GameEngine.soundBank.PlayCue("Connected");
                        }
                    }
                }
                else
                {
                    // First phase: one square per Update, inset step pixels from each side of a
                    // 1280x720 screen. At step 350 it runs from (350,350) to (930,370); at step 2,
                    // the last value before step turns negative, from (2,2) to (1278,718). That
                    // makes 30 squares.
                    Primitives primitive = new Primitives(gameEngine.graphics.GraphicsDevice); // making square transition
                    primitive.CreateSquare(new Vector2(step, step), new Vector2(1280 - step, 720 - step));
                    primitive.Thickness = 6;
                    primitiveList.Enqueue(primitive);
                    step -= 12;
                }
            }

            // Uses unscaled milliseconds because it runs before the slow-down scaling, so the
            // blink rate stays the same during a slow down.
            if (levelWarning)
            {
                blinkTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (blinkTimer > 350)
                {
                    blinkTimer = 0;
                    blink = !blink;
                }
            }
            #region Update and Collision Code

            // During a slow down every later use of gameTime in this Update sees total and elapsed
            // time at 0.33 of the real values, so timers, sprites and the level clock all advance
            // at a third of the speed.
            if (slowDownActive && slowDownTimer > 0)  // diable all timers on slowdown
            {
                // A fixed step per call rather than elapsed time, so the real length of a slow
                // down depends on the update rate: 1000 calls from 10.
                slowDownTimer -= 0.01f; // this needs to match with graphics at 60fps update
                // Tick counts go through float before being scaled and cast back to long.
                gameTime = new GameTime(new TimeSpan((long)((float)gameTime.TotalGameTime.Ticks * 0.33f)),
                        new TimeSpan((long)((float)gameTime.ElapsedGameTime.Ticks * 0.33f)));
            }
            else
            {
                // Runs on every frame without an active slow down, so the slow-down state, the
                // engine's slowDownFactor and a device clear are reapplied each time.
                slowDownActive = false;
                slowDownTimer = 10;
                GameEngine.slowDownFactor = 1.0f;
                gameEngine.GraphicsDevice.Clear(Color.Transparent);
            }

            // Counted before the countdown return so crystal timing keeps running during the level
            // intro.
            crystalTimer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            // Counts Update calls, not seconds; nothing after the return runs until it reaches
            // zero, so entities, collisions, timers and the player all wait for the intro.
            if (levelStartTimer > 0)
            {
                // start the level
                levelStartTimer -= 1;
                return;
            }
            else
            {
                levelStartTimer = 0;
            }

            // Runs once: the flag is cleared right after LoadEntities is launched.
            if (loadEntities) // load the enemey data from the string
            {

                LoadEntitiesDelegate method = LoadEntities;
                // The wave-end test also requires levelTimer above 2, so an enemies list that is
                // still empty just after this call does not end the wave.
                AsyncHelper.FireAndForget(method, levelData);
                loadEntities = false;
                // play materialze cue
                if (levelNumber != 5 && levelNumber != 10 && levelNumber != 15 && levelNumber != 20 && levelNumber != 25 && levelNumber != 30)
                {
                    // Levels 5, 10, 15, 20, 25 and 30 skip the materialize cue; the others pick
                    // the slowed version while a slow down is active.
                    if (slowDownActive)
                    {
                        GameEngine.soundBank.PlayCue("SlowMaterialize");
                    }
                    else
                    {
                        GameEngine.soundBank.PlayCue("Materialize");
                    }
                }
            } // end if entities to load

            // if its a wave level, increment the level timer to determine the end of wave, and bonus allowance stuff
            if (player != null && player.isAlive)
            {
                // The level clock runs only while the player is alive, so time spent dead does not
                // eat into the limit; during a slow down it gets scaled time.
                levelTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            // determine if we entered boss state, then don't grant the bonus, we don't know when the level is over!
            if ((levelTimer > (gameEngine.levelData[levelNumber - 1].TimeLimit - 5) &&
                levelTimer < gameEngine.levelData[levelNumber - 1].TimeLimit) && !gameEngine.levelData[levelNumber - 1].IsBossLevel
                && levelNumber != 31) // not the survival level
            {
                // With a TimeLimit of 60 the warning shows while levelTimer is strictly between 55
                // and 60; boss levels and survival never warn.
                levelWarning = true; // set the warning flag
            }
            else
            {
                // Resetting warningSoundPlayed outside the window lets the speech play again if a
                // window is entered again.
                levelWarning = false; // reset the warning flag
                warningSoundPlayed = false; // reset level warning sound cue
            }

            // Overtime: once a normal level's time limit has passed without the wave being
            // cleared, Negatrons keep appearing until it is.
            if (levelTimer >= gameEngine.levelData[levelNumber - 1].TimeLimit && !gameEngine.levelData[levelNumber - 1].IsBossLevel && levelNumber != 31)
            {
                // Mother Ship Release!
                if (player != null && player.isAlive)
                {
                    // The release clock, like the level clock, stands still while the player is
                    // dead.
                    nextReleaseTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                // With nextReleaseTimer starting at 10 the first Negatron comes at once; the
                // delays then run 9, 8, 7 down to 1, so releases fall at 0, 9, 17, 24, 30, 35, 39,
                // 42 and 44 seconds past the limit, then every second.
                if (nextReleaseTimer >= maxReleaseDelay)
                {
                    // Built like the NE entries but with its speed fixed at 2.
                    Negatron newNega = new Negatron(gameEngine.negatronSheet, new Rectangle(0, 0,
                    42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                    null, null, null, null, 0, Color.White,
                    SpriteEffects.None, null, 32, false, gameEngine.negatronHitMask, this);
                    Animation anim = new Animation(gameEngine.negatronSheet.Width,
                        gameEngine.negatronSheet.Height, 4, 0, 0);
                    anim.FramesPerSecond = 10;
                    newNega.Animations.Add(0, anim);
                    newNega.CurrentAnimation = 0;
                    newNega.MaxSpeed = 2;
                    newNega.BaseSpeed = 2;
                    enemies.Add(newNega);
                    if (slowDownActive)
                    {
                        GameEngine.soundBank.PlayCue("SlowMaterialize");
                    }
                    else
                    {
                        GameEngine.soundBank.PlayCue("Materialize");
                    }

                    // Reset to zero, so any time past the delay is dropped rather than carried
                    // over.
                    nextReleaseTimer = 0;

                    // make the release delay shorter
                    maxReleaseDelay = maxReleaseDelay - 1;
                    if (maxReleaseDelay < 1)
                    {
                        maxReleaseDelay = 1;
                    }
                }
            }

            // deploy random grouping of crystals for the dough bonus
            if (deployingCrystals && crystalTimer >= 100 && crystalsCollected < maxCrystals)
            {
                // One crystal per 100 ms of game time while collected stays below maxCrystals,
                // scattered within crystalSpawnRadius of the group centre, worth 250 points with
                // Duration 10; a group of 9 takes about 0.9 seconds, three times longer during a
                // slow down.
                Pickup crystal = new Pickup(gameEngine.crystalSheet, new Rectangle(0, 0,
                                                42, 42), new Vector2(21, 21),
                                                RandomPointInCircle(crystalSpawnOrigin, crystalSpawnRadius, 42), null, null,
                                                null, null, 0, Color.White, SpriteEffects.None, null, this);
                Animation crystalAnimation = new Animation(gameEngine.crystalSheet.Width,
                gameEngine.crystalSheet.Height, 36, 0, 0);
                crystal.pickupType = Pickup.PickupType.CRYSTAL;
                crystal.currentState = Pickup.CurrentState.IDLE;
                crystal.Duration = 10.0f;
                crystalAnimation.FramesPerSecond = 30;
                crystal.PointValue = 250;
                crystal.Animations.Add(0, crystalAnimation);
                crystal.CurrentAnimation = 0;
                crystals.Add(crystal);
                // Resetting here spaces the next crystal 100 ms after this one.
                crystalTimer = 0;
                deployedCrystals++;
                levelCrystalTotal++;

                // Ends the grouping once crystalCount crystals are out; CreateCrystalGrouping can
                // start another only after all of them are gone.
                if (deployedCrystals >= crystalCount)
                {
                    deployedCrystals = 0;
                    deployingCrystals = false;
                }
            }

            // CHECK COLLISION WITH SHRAPNEL
            for (int shrap = 0; shrap < shrapnel.Count; shrap++)
            {
                // The overlap is tested before the player checks, so a hit on an immune or dead
                // player leaves the piece in place.
                if (shrapnel[shrap].TransformedPixelCollision(player))
                {
                    if (player != null && player.isAlive && !player.isImmune)
                    {
                        // The shield absorbs shrapnel: the piece is removed and the player keeps
                        // the life.
                        if (player.isShieldActive)
                        {
                            particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION,
                                GameEngine.gameBounds, gameEngine.particle, gameEngine.smallGlow, player.pos,
                                1, 8, null, true));
                            GameEngine.soundBank.PlayCue("ShieldHit");
                            shrapnel[shrap].markedForDeletion = true;

                        }
                        else
                        {
                            // Death sequence shared by every fatal hit: KillPlayer runs the
                            // effects and clears the board, then isAlive is set false before
                            // AdjustPlayerLives, which relies on it to choose LEVEL_RESET. Every
                            // later check this frame tests isAlive, so a second hit in the same
                            // frame costs nothing more.
                            KillPlayer(gameTime);
                            shrapnel[shrap].markedForDeletion = true;
                            // The list is updated at once, while the loop is still walking it.
                            shrapnel.Update(gameTime);
                            player.markedForDeletion = true;
                            player.playerBulletList.Clear();
                            // there might be a few lost bullets still in flight, so kill them
                            player.isAlive = false;
                            AdjustPlayerLives(-1);
                        }
                    }
                }
            }

            // CHECK COLLISION WITH EXPLOSIONS
            for (int explosion = 0; explosion < explosions.Count; explosion++)
            {
                // A shielded player passes through explosions unharmed, with no effect or sound,
                // and the explosion stays.
                if (player.TransformedPixelCollision(explosions[explosion]))
                {
                    if (player != null && player.isAlive && !player.isImmune && !player.isShieldActive)
                    {
                        KillPlayer(gameTime);
                        player.markedForDeletion = true;
                        player.playerBulletList.Clear();
                        // there might be a few lost bullets still in flight, so kill them
                        player.isAlive = false;
                        AdjustPlayerLives(-1);
                    }
                }
            }

            // CHECK FOR COLLISIONS WITH ENEMY BULLETS
            for (int bullet = 0; bullet < enemyBullets.Count; bullet++)
            {
                if (enemyBullets[bullet].TransformedPixelCollision(player))
                {
                    if (player != null && player.isAlive && !player.isImmune)
                    {
                        // The bullet is marked and the list updated whether or not a shield is up,
                        // so the shield only decides whether a life is lost.
                        enemyBullets[bullet].markedForDeletion = true;
                        enemyBullets.Update(gameTime);
                        if (!player.isShieldActive)
                        {
                            KillPlayer(gameTime);
                            player.markedForDeletion = true;
                            player.playerBulletList.Clear();
                            // there might be a few lost bullets still in flight, so kill them
                            player.isAlive = false;
                            AdjustPlayerLives(-1);
                        }
                        else
                        {
                            particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION,
                                GameEngine.gameBounds, gameEngine.particle, gameEngine.smallGlow, player.pos,
                                1, 8, null, true));
                            GameEngine.soundBank.PlayCue("ShieldHit");
                        }
                    }
                }
            }

            // CHECK COLLISIONS WITH PICKUPS
            for (int pickupIndex = 0; pickupIndex < pickups.Count; pickupIndex++)
            {
                // Pickups respond only to a live player; Immune marks a key already collected so
                // it is handled once while it plays out its COLLECTED state.
                if (pickups[pickupIndex].TransformedPixelCollision(player))
                {
                    if (player != null && player.isAlive) // check for valid entity
                    {
                        // Entries are cast to Pickup, so anything else placed in pickups would
                        // throw here.
                        Pickup pickup = (Pickup)pickups[pickupIndex];
                        if (!pickup.Immune)
                        {
                            // Smart bombs and slow downs are deleted on contact and keys stay in
                            // the list; crystals never reach this switch because they live in
                            // their own list.
                            switch (pickup.pickupType)
                            {
                                case Pickup.PickupType.SMART_BOMB:
                                    player.TriggerSmartBomb();
                                    pickup.markedForDeletion = true;
                                    break;

                                case Pickup.PickupType.KEY:
                                    // COLLECTED plus Immune instead of deletion, leaving the
                                    // Pickup to finish its own collected state.
                                    pickup.currentState = Pickup.CurrentState.COLLECTED;
                                    pickup.Immune = true;
                                    GameEngine.soundBank.PlayCue("CashIn");
                                    keysCollected++;
                                    gameEngine.gameStats.totalKeys++;
                                    break;

                                case Pickup.PickupType.SLOW_DOWN:
                                    player.TriggerSlowDown();
                                    pickup.markedForDeletion = true;
                                    // Two slash emitters cut the slow-down icon into diagonal
                                    // halves over the full 1280x720 area, starting where the
                                    // pickup was.
                                    chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.LEFT_SLASH,
                                    new Rectangle(0, 0, 1280, 720), gameEngine.slowDown, new Rectangle(0, 0,
                                    gameEngine.slowDown.Width, gameEngine.slowDown.Height),
                                    pickups[pickupIndex].pos, 2, 2, true, false, false, true, true));
                                    chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.RIGHT_SLASH,
                                       new Rectangle(0, 0, 1280, 720), gameEngine.slowDown, new Rectangle(0, 0,
                                       gameEngine.slowDown.Width, gameEngine.slowDown.Height),
                                       pickups[pickupIndex].pos, 2, 2, true, false, false, true, true));
                                    GameEngine.soundBank.PlayCue("SlowDown");
                                    break;
                            }
                        }
                    }
                }
            }

            // CHECK COLLISIONS WITH CRYSTALS
            for (int crystalIndex = 0; crystalIndex < crystals.Count; crystalIndex++)
            {
                // Immune stops a crystal that is still touching the player from counting again on
                // later frames.
                Pickup pickup = (Pickup)crystals[crystalIndex];
                if (pickup.TransformedPixelCollision(player))
                {
                    if (!pickup.Immune && player != null && player.isAlive) // check that we are not checking the same collision over multiple frames
                    {
                        pickup.Immune = true;
                        pickup.currentState = Pickup.CurrentState.COLLECTED;
                        GameEngine.soundBank.PlayCue("CrystalPickup");
                        crystalsCollected++;
                        gameEngine.gameStats.totalCrystals++;
                        // crystalsForLife lives in gameStats and carries over between levels: with
                        // 24 carried in, the first crystal here makes 25, awards a life and resets
                        // the count to 0.
                        gameEngine.gameStats.crystalsForLife++;

                        // extra life check
                        if (gameEngine.gameStats.crystalsForLife >= 25)
                        {
                            // The shine is a 252-pixel strip of 6 frames, matching its 42-pixel
                            // frame.
                            ZoomSprite shine = new ZoomSprite(gameEngine.playerExtraLifeSheet,
                                new Rectangle(0, 0, 42, 42), player.pos, Vector2.Zero,
                                new Vector2(1, 1), null, null, 1, Color.White, SpriteEffects.None);
                            Animation explode = new Animation(252, 42, 6, 0, 0);
                            explode.FramesPerSecond = 15;
                            shine.Animations.Add(0, explode);
                            shine.CurrentAnimation = 0;
                            zoomSprites.Add(shine);
                            GameEngine.soundBank.PlayCue("ExtraLife");
                            gameEngine.gameStats.extraLivesEarned++;
                            gameEngine.gameStats.crystalsForLife = 0;
                            // A positive change only adds the life; AdjustPlayerLives changes no
                            // state while the player is alive.
                            AdjustPlayerLives(1);
                        }
                    }
                }
            }

            // CHECK FOR COLLISION BETWEEN PLAYER AND ENEMY BULLETS
            for (int hostileShots = 0; hostileShots < enemyBullets.Count; hostileShots++)
            {
                // Player shots and enemy shots destroy each other; the player shot stays in the
                // list for the rest of the pass, so one shot can cancel several enemy shots in the
                // same frame.
                for (int bullets = 0; bullets < player.playerBulletList.Count; bullets++)
                {
                    if (player.playerBulletList[bullets].TransformedPixelCollision(enemyBullets[hostileShots]))
                    {
                        enemyBullets[hostileShots].markedForDeletion = true;
                        player.playerBulletList[bullets].markedForDeletion = true;
                        GameEngine.soundBank.PlayCue("EnemyExplode");

                        // explode the enemy in pixel effect
                        chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM,
                        GameEngine.gameBounds, enemyBullets[hostileShots].texture, enemyBullets[hostileShots].frameRect,
                        enemyBullets[hostileShots].pos, 1, 6, true, false, false, true, false));
                    }
                }
            }

            // CHECK FOR COLLISION BETWEEN ENEMY AND PLAYER BULLETS, and Kill Enemies
            for (int i = 0; i < enemies.Count; i++)
            {
                // make sure the correct default state is saved -- for patrolling enemies to restore state after time expiration
                if (enemies[i].currentState == Enemy.State.IDLE && enemies[i].Type != "Korgull" &&
                    enemies[i].Type != "Crushinator" && enemies[i].Type != "Vlad" &&
                    enemies[i].Type != "Juggernaut" && enemies[i].Type != "Piledriver" &&
                    enemies[i].Type != "TobyMech")
                {
                    // Restores IDLE regular enemies to the state chosen at creation; the six
                    // listed boss types are left idle.
                    enemies[i].currentState = enemies[i].defaultState;
                }

                // Every enemy gets the player's position every frame.
                enemies[i].Target = player.pos; // for in case the enemy is smart, send info about the player

                // Draw counts smartBombTimer down once per frame, so this matches on a single
                // Update per bomb; at that point every enemy in the list, bosses included, is
                // marked, scored and counted.
                if (player.smartBombTimer == 59) // give instant kill player has picked up a smart bomb
                {
                    GameEngine.soundBank.PlayCue("MegaBomb");
                    GameEngine.soundBank.PlayCue("DestroyVoice");
                    enemies[i].markedForDeletion = true;
                    particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.CIRCLE,
                                GameEngine.gameBounds, gameEngine.particle, gameEngine.smallGlow, enemies[i].pos,
                                5, 50, null, true));
                    particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION,
                                GameEngine.gameBounds, gameEngine.particle, gameEngine.smallGlow, enemies[i].pos,
                                5, 50, null, true));
                    // Score and kill count are credited per enemy, and both voice cues play once
                    // for each enemy.
                    gameEngine.playerScore += enemies[i].PointValue;
                    gameEngine.gameStats.totalKills++;

                    // also clear other real time bullets and shrapnel on screen
                    for (int shrap = 0; shrap < shrapnel.Count; shrap++)
                    {
                        // Stepping the index back after RemoveAt empties the list; only the first
                        // enemy's pass finds anything to remove.
                        shrapnel.RemoveAt(shrap);
                        shrap--;
                    }

                    for (int enBullets = 0; enBullets < enemyBullets.Count; enBullets++)
                    {
                        enemyBullets.RemoveAt(enBullets);
                        enBullets--;
                    }
                }

                // Impaler lasers kill only while the impaler is SHOOTING, and a shield does not
                // stop them; only immunity does.
                if (enemies[i].Type == "Impaler")
                {
                    // collide with one of the impaler bolt lasers
                    Impaler imp = (Impaler)enemies[i];
                    if (imp.currentState == Enemy.State.SHOOTING)
                    {
                        if (imp.laser.PixelCollision(player) && player.isAlive && !player.isImmune)
                        {
                            KillPlayer(gameTime);
                            player.markedForDeletion = true;
                            player.playerBulletList.Clear();
                            // there might be a few lost bullets still in flight, so kill them
                            player.isAlive = false;
                            AdjustPlayerLives(-1);
                        }
                    }
                }

                // Vlad's laser follows the same rule as the impaler bolts.
                if (enemies[i].Type == "Vlad")
                {
                    Vlad vlad = (Vlad)enemies[i];
                    if (vlad.currentState == Enemy.State.SHOOTING)
                    {
                        if (vlad.laser.PixelCollision(player) && player.isAlive && !player.isImmune)
                        {
                            KillPlayer(gameTime);
                            player.markedForDeletion = true;
                            player.playerBulletList.Clear();
                            // there might be a few lost bullets still in flight, so kill them
                            player.isAlive = false;
                            AdjustPlayerLives(-1);
                        }
                    }
                }

                // checks to see if we are avoiding the immune state
                if (!enemies[i].Immune)
                {
                    // Contact is tested only for enemies that are not immune and only while the
                    // player is alive.
                    if (player.isAlive && player.TransformedPixelCollision(enemies[i]))
                    {
                        // With a shield up a regular enemy touched is destroyed and scored;
                        // bosses, Toby and Skull fall through to the other branch and still kill a
                        // player who is not immune.
                        if (player.isShieldActive && !enemies[i].IsBoss && enemies[i].Type != "Toby" && enemies[i].Type != "Skull")
                        {
                            gameEngine.gameStats.totalKills++;
                            gameEngine.playerScore += enemies[i].PointValue;
                            GameEngine.soundBank.PlayCue("EnemyExplode");
                            chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM,
                            GameEngine.gameBounds, enemies[i].texture, enemies[i].frameRect, enemies[i].pos, 1, 6, true, false, false, true, false));
                            enemies[i].markedForDeletion = true;
                        }
                        else
                        {
                            if (!player.isImmune)
                            {
                                // A regular enemy rammed by an unshielded player dies with them;
                                // bosses, Toby and Skull survive the contact.
                                if (!enemies[i].IsBoss && enemies[i].Type != "Toby" && enemies[i].Type != "Skull") // remove enemy
                                {
                                    enemies[i].markedForDeletion = true;
                                    enemies.Update(gameTime);
                                    // The list is updated at once and i stepped back so the loop
                                    // re-reads this slot after the enemy is gone rather than
                                    // skipping its neighbour.
                                    i--;
                                }
                                KillPlayer(gameTime);
                                player.markedForDeletion = true;
                                player.playerBulletList.Clear();
                                // there might be a few lost bullets still in flight, so kill them
                                player.isAlive = false;
                                AdjustPlayerLives(-1);
                            }
                        }
                    }
                }

                // Guarded because the contact step may have emptied the list.
                if (enemies.Count > 0)
                {
                    for (int bullets = 0; bullets < player.playerBulletList.Count; bullets++)
                    {
                        // Checked for each bullet, so once an enemy turns immune mid-loop the
                        // remaining bullets pass through it.
                        if (!enemies[i].Immune)  // avoid multiple collisions over many frames that would cause an index of zero error
                        {
                            if (player.playerBulletList[bullets].TransformedPixelCollision(enemies[i]))
                            {
                                // HitPoints is nullable, as the null test after it shows:
                                // decrementing null leaves null and null <= 0 is false, so an
                                // enemy without hit points takes hits forever but never dies from
                                // bullets.
                                enemies[i].HitPoints--; // decriment the hitpoints
                                gameEngine.gameStats.totalShotsHit++;
                                // Kept for its direction, which picks the slice shape on death and
                                // the pushback on a hit.
                                Bullet pb = (Bullet)player.playerBulletList[bullets];

                                // test for death, and no other enemy at the same place
                                if (enemies[i].HitPoints <= 0 && enemies[i].HitPoints != null)
                                {
                                    #region APPLY ENEMY DEATH
                                    // Regular enemies die at once: sliced along the bullet's path,
                                    // scored and marked. Bosses enter EXPLODING, Toby runs its big
                                    // explosion once, and Bombs and Mines run their own Explode.
                                    if (!enemies[i].IsBoss && enemies[i].Type != "Mine" && enemies[i].Type != "Toby" && enemies[i].Type != "Bomb") // do normal death if we are not a boss
                                    {
                                        // set enemy objects to markedToDelete
                                        GameEngine.soundBank.PlayCue("EnemyExplode");

                                        enemies[i].markedForDeletion = true; // play direction based chunked explosion

                                        // A vertical shot slices horizontally, a horizontal shot
                                        // vertically, and diagonal shots use the slash that
                                        // matches their angle.
                                        switch (pb.direction)
                                        {
                                            case Player.Direction.UP:
                                            case Player.Direction.DOWN:
                                                chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.HORIZONTAL_SLICE,
                                                GameEngine.gameBounds, enemies[i].texture, enemies[i].frameRect, enemies[i].pos, 1, 2, true, false, false, true, false));
                                                break;

                                            case Player.Direction.LEFT:
                                            case Player.Direction.RIGHT:
                                                chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.VERTICAL_SLICE,
                                                GameEngine.gameBounds, enemies[i].texture, enemies[i].frameRect, enemies[i].pos, 1, 2, true, false, false, true, false));
                                                break;

                                            case Player.Direction.UP_RIGHT:
                                            case Player.Direction.DOWN_LEFT:
                                                chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.LEFT_SLASH,
                                                GameEngine.gameBounds, enemies[i].texture, enemies[i].frameRect, enemies[i].pos, 1, 2, true, false, false, true, false));
                                                break;

                                            case Player.Direction.UP_LEFT:
                                            case Player.Direction.DOWN_RIGHT:
                                                chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.RIGHT_SLASH,
                                                GameEngine.gameBounds, enemies[i].texture, enemies[i].frameRect, enemies[i].pos, 1, 2, true, false, false, true, false));
                                                break;
                                        }

                                        gameEngine.playerScore += enemies[i].PointValue; // score the enemy points
                                    }
                                    else if (enemies[i].IsBoss) // -- boss level enemy death sequence
                                    {
                                        // The EXPLODING check makes the kill count once while
                                        // further bullets keep landing during the explosion.
                                        if (enemies[i].currentState != Enemy.State.EXPLODING)
                                        {
                                            gameEngine.gameStats.totalKills++; // count the kill only once
                                        }
                                        // Bosses are not marked for deletion here; they stay in
                                        // enemies while EXPLODING.
                                        bossKillSequence = true;
                                        enemies[i].currentState = Enemy.State.EXPLODING;
                                    }
                                    else if (enemies[i].Type == "Toby")
                                    {
                                        // Score, flash, cues and the five chunk emitters run only
                                        // on the first lethal hit; later hits just keep the state
                                        // at EXPLODING.
                                        if (enemies[i].currentState != Enemy.State.EXPLODING)
                                        {
                                            gameEngine.gameStats.totalKills++; // count the kill only once
                                            gameEngine.playerScore += enemies[i].PointValue;
                                            screenFlash = true;
                                            GameEngine.soundBank.PlayCue("PlayerExplosionOverlay");
                                            GameEngine.soundBank.PlayCue("PlayerExplode");
                                            chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.HORIZONTAL_SLICE,
                                            GameEngine.gameBounds, enemies[i].texture, enemies[i].frameRect, enemies[i].pos, 1, 2, true, false, false, true, true));
                                            chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.VERTICAL_SLICE,
                                            GameEngine.gameBounds, enemies[i].texture, enemies[i].frameRect, enemies[i].pos, 1, 2, true, false, false, true, true));
                                            chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.LEFT_SLASH,
                                            GameEngine.gameBounds, enemies[i].texture, enemies[i].frameRect, enemies[i].pos, 1, 2, true, false, false, true, true));
                                            chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.RIGHT_SLASH,
                                            GameEngine.gameBounds, enemies[i].texture, enemies[i].frameRect, enemies[i].pos, 1, 2, true, false, false, true, true));
                                            chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM,
                                            GameEngine.gameBounds, enemies[i].texture, enemies[i].frameRect, enemies[i].pos, 1, 2, true, false, false, true, true));
                                        }
                                        enemies[i].currentState = Enemy.State.EXPLODING;
                                    }
                                    else if (enemies[i].Type == "Bomb")
                                    {
                                        // Bombs and mines are neither scored nor marked here;
                                        // their Explode handles the rest.
                                        Bomb bomb = (Bomb)enemies[i];
                                        bomb.Explode();
                                    }
                                    else // mine
                                    {
                                        Mine mine = (Mine)enemies[i];
                                        mine.Explode();
                                    }

                                    // Counts regular deaths; bosses and Toby were just set to
                                    // EXPLODING, so they are skipped here, having been counted on
                                    // entry.
                                    if (enemies[i].currentState != Enemy.State.EXPLODING)
                                    {
                                        gameEngine.gameStats.totalKills++;
                                    }
                                    #endregion
                                }
                                else // hit, but not killed
                                {
                                    // Mines, bombs and bosses answer a hit with a metallic cue;
                                    // both branches add a small spark burst and a 0.1 rumble.
                                    if (enemies[i].Type == "Mine" || enemies[i].Type == "Bomb" || enemies[i].IsBoss)
                                    {
                                        GameEngine.soundBank.PlayCue("Clank2");
                                        particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION,
                                        GameEngine.gameBounds, gameEngine.particle, gameEngine.smallGlow, enemies[i].pos,
                                        1, 8, null, true));
                                        player.GamepadRumble(0.1f, 0.1f);
                                    }
                                    else
                                    {
                                        GameEngine.soundBank.PlayCue("hit");
                                        particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION,
                                        GameEngine.gameBounds, gameEngine.particle, gameEngine.smallGlow, enemies[i].pos,
                                        1, 8, null, true));
                                        player.GamepadRumble(0.1f, 0.1f);
                                    }

                                    // Each survived hit raises a Dingbot's MaxSpeed by 1 with no
                                    // upper limit, while BaseSpeed stays as set at creation.
                                    if (enemies[i].Type == "Dingbot") // special case for dingbot: speed up on every hit until death
                                    {
                                        enemies[i].MaxSpeed += 1;
                                    }

                                    // keep shooting pushback
                                    if (enemies[i].Type != "Impaler" && enemies[i].Type != "Mine" &&
                                        enemies[i].Type != "Vlad" && enemies[i].Type != "Juggernaut" &&
                                        enemies[i].Type != "Bomb" && enemies[i].Type != "Crushinator" &&
                                        enemies[i].Type != "TobyMech" && enemies[i].Type != "Piledriver" &&
                                        enemies[i].Type != "Korgull")
                                    {
                                        // Knockback of 12 pixels in the bullet's direction, on
                                        // both axes for diagonals (about 17 pixels overall); the
                                        // edge-bound, mine, bomb and boss types listed are not
                                        // pushed.
                                        switch (pb.direction)
                                        {
                                            case Player.Direction.UP:
                                                enemies[i].pos.Y -= 12;
                                                break;

                                            case Player.Direction.DOWN:
                                                enemies[i].pos.Y += 12;
                                                break;

                                            case Player.Direction.LEFT:
                                                enemies[i].pos.X -= 12;
                                                break;

                                            case Player.Direction.RIGHT:
                                                enemies[i].pos.X += 12;
                                                break;

                                            case Player.Direction.DOWN_LEFT:
                                                enemies[i].pos.X -= 12;
                                                enemies[i].pos.Y += 12;
                                                break;

                                            case Player.Direction.UP_LEFT:
                                                enemies[i].pos.X -= 12;
                                                enemies[i].pos.Y -= 12;
                                                break;

                                            case Player.Direction.UP_RIGHT:
                                                enemies[i].pos.X += 12;
                                                enemies[i].pos.Y -= 12;
                                                break;

                                            case Player.Direction.DOWN_RIGHT:
                                                enemies[i].pos.X += 12;
                                                enemies[i].pos.Y += 12;
                                                break;
                                        }
                                    }
                                }
                                // don't check for collisions any longer
                                player.playerBulletList[bullets].markedForDeletion = true;
                            }
                        }
                    }
                }
            }

            // CHECK FOR COLLISION BETWEEN ENEMY BULLETS and PLAYER
            if (enemies.Count > 0)
            {
                // Second bullet pass over each enemy's own BulletList, on top of the level-wide
                // enemyBullets tested earlier.
                for (int e = 0; e < enemies.Count; e++)
                {
                    for (int eb = 0; eb < enemies[e].BulletList.Count; eb++)
                    {
                        if (enemies[e].BulletList[eb].TransformedPixelCollision(player) && player.isAlive && !player.isImmune)
                        {
                            // A shield absorbs these shots: spark burst, cue, and the shot
                            // removed.
                            if (player.isShieldActive)
                            {
                                particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION,
                                GameEngine.gameBounds, gameEngine.particle, gameEngine.smallGlow, player.pos,
                                1, 8, null, true));
                                GameEngine.soundBank.PlayCue("ShieldHit");
                                enemies[e].BulletList[eb].markedForDeletion = true;
                            }
                            else
                            {
                                KillPlayer(gameTime);
                                // KillPlayer updates several lists first, so eb is checked against
                                // the current count before the bullet is marked.
                                if (eb < enemies[e].BulletList.Count)
                                {
                                    // this check is used to see if the Counting Board still has any bullets
                                    // in flight left to do a check on. Error was causing the game to crash.
                                    enemies[e].BulletList[eb].markedForDeletion = true;
                                }
                                enemies[e].BulletList.Update(gameTime);
                                player.markedForDeletion = true;
                                player.playerBulletList.Clear();
                                // there might be a few lost bullets still in flight, so kill them
                                player.isAlive = false;
                                AdjustPlayerLives(-1);
                            }
                        }
                    }
                }
            }

            // check if all enemies are gone and entity list is empty. Setup next wave
            if (enemies.Count == 0 && levelNumber == 31)
            {
                // create new random wave for survival level
                GenerateRandomWave();
            }

            // Normal wave cleared: no enemies on the board or waiting in the wave queue, lives
            // left, not a boss or survival level, and more than 2 seconds of level time so the
            // empty list at load time does not count.
            if (enemies.Count == 0 && waveList.enemyQueue.Count == 0 && gameEngine.numberOfLives > 0 &&
                !gameEngine.levelData[levelNumber - 1].IsBossLevel && levelTimer > 2 && levelNumber != 31)
            {
                // reset the shield sound effect for the player if it is active
                if (player.shieldSound != null && player.shieldSound.IsPlaying) //  pause the cue if we are not using it anymore
                {
                    // The shield cue is paused and the shield switched off so neither carries on
                    // after the wave.
                    player.shieldSound.Pause();
                }
                if (player.isShieldActive)
                {
                    player.isShieldActive = false; // reset status of shield
                }

                // clear enemy bullets still in flight
                for (int i = 0; i < enemyBullets.Count; i++)
                {
                    // explode the enemy in pixel effect
                    chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM,
                    GameEngine.gameBounds, enemyBullets[i].texture, enemyBullets[i].frameRect,
                    enemyBullets[i].pos, 1, 6, true, false, false, true, false));
                    enemyBullets[i].markedForDeletion = true;
                }
                // Enemy shots are burst into chunks and removed so the finished board is empty
                // before LEVEL_TALLY.
                enemyBullets.Update(gameTime); // deletes marked objects but doesn't play explosions

                for (int i = 0; i < player.playerBulletList.Count; i++)
                {
                    // clear last bullets on the stage
                    player.playerBulletList[i].markedForDeletion = true;
                }
                player.playerBulletList.Update(gameTime); // deletes marked objects but doesn't play explosions

                GameEngine.soundBank.PlayCue("WaveFinished");
                // The engine moves to its tally state; the engine fields after it are reset as
                // that state starts.
                gameEngine.SetGameState(GameEngine.GameState.LEVEL_TALLY);
                gameEngine.attractTimer = 2;
                gameEngine.timeElapsed = 0;
                gameEngine.counterDelay = 0;
                // reset the slowdown condition in case the player killed the last enemy
                slowDownActive = false;
                slowDownTimer = 10;
                GameEngine.slowDownFactor = 1.0f;

                // Starts Draw's upward scroll that pushes the finished board off screen.
                scrollScreenUp = true;
            }

            // end of boss level:
            if ((gameEngine.levelData[levelNumber - 1].IsBossLevel && enemies.Count == 0)
                || (gameEngine.levelData[levelNumber - 1].IsBossLevel && !player.isAlive && enemies[0].currentState == Enemy.State.EXPLODING))
            {
                // Boss levels end when the list empties, or when the player is dead and the first
                // enemy is EXPLODING; enemies[0] is read only when the list is not empty, since
                // the first test already covers an empty one. After 2 seconds of game time the
                // state moves to BOSS_DEFEATED.
                waitTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (waitTimer > 2)
                {
                    waitTimer = 0;
                    gameEngine.timeElapsed = 0;
                    gameEngine.SetGameState(GameEngine.GameState.BOSS_DEFEATED);
                }
            }
            #endregion
            if (slowDownActive)
            {
                // Slow-down time was scaled to a third, so multiplying by 3 gives close to real
                // seconds: 0.33 times 3 is 0.99.
                gameEngine.gameStats.totalSlowdownTime += ((float)(gameTime.ElapsedGameTime.TotalSeconds * 3));  // add slow down to total time
            }


            // While the player lives everything advances; after a death only the rumble and the
            // particle and chunk effects move, so enemies, bullets, timers and waves freeze until
            // the level resets.
            if (player.isAlive) // Update objects if the player is still alive
            {
                enemies.Update(gameTime); // create enemy release on time delay
                waveList.Update(gameTime); // check enemies if we are next wave
                player.Update(gameTime);
                // Timers tick only here, so pickup, key, crystal and survival wave timers pause
                // while the player is dead.
                timers.Update(gameTime);
                pickups.Update(gameTime);
                crystals.Update(gameTime);
                particleSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                chunkSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                explosions.Update(gameTime);
                shrapnel.Update(gameTime);
                zoomSprites.Update(gameTime);
                enemyBullets.Update(gameTime);
            }
            else
            {
                // still update explosions, shrapnel and enemy bullets if player dies
                player.RumbleUpdate(gameTime); // update the rumble for player dying
                if (slowDownActive)
                {
                    // After a death during a slow down the effects get three times the slowed
                    // time, so debris moves at about normal speed.
                    particleSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds * 3);
                    chunkSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds * 3);
                }
                else
                {
                    particleSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                    chunkSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                }
            }
        }

        /// <summary>
        /// Generates a random wave of enemie types. For the infinite survival level
        /// </summary>
        private void GenerateRandomWave()
        {
            // Picks one of 14 enemy types with Next(14), 0 to 13, and adds a whole group straight
            // into enemies without the wave queue. Next(min, max) excludes max, so the counts and
            // speeds in each case run from min to max minus 1.
            int randomLevel = randomNumber.Next(14); // random number for level selection

            switch (randomLevel)
            {
                case 0: // mines

                    // 8 to 11 mines, each with a Duration from 6 to 19.
                    int amount0 = randomNumber.Next(8, 12);

                    for (int k = 0; k < amount0; k++)
                    {
                        Mine mine = new Mine(gameEngine.mineSheet,
                                    new Rectangle(0, 0, 36, 36), new Vector2(18, 18),
                                    RandomPlacement(36, 36), null, null, null, null, 0,
                                    Color.White, SpriteEffects.None, null, 4, false, this, true, gameEngine.mineHitMask);
                        Animation anim = new Animation(gameEngine.mineSheet.Width,
                            gameEngine.mineSheet.Height, 36, 0, 0);
                        anim.FramesPerSecond = 30;
                        mine.Duration = (rand(14) + 6);
                        mine.Animations.Add(0, anim);
                        mine.CurrentAnimation = 0;
                        enemies.Add(mine);
                    }
                    break;

                case 1: // phobos

                    // 16 to 23 Phobos, all sharing one speed from 2 to 5.
                    int amount1 = randomNumber.Next(16, 24);
                    int phobosSpeed = randomNumber.Next(2, 6);

                    for (int k = 0; k < amount1; k++)
                    {
                        Phobos phob = new Phobos(gameEngine.phobosSheet, new Rectangle(0, 0,
                        40, 42), new Vector2(20, 21), RandomPlacement(40, 42),
                        null, null, null, null, 1, Color.White,
                        SpriteEffects.None, null, 1, true);
                        Animation anim = new Animation(gameEngine.phobosSheet.Width,
                            gameEngine.phobosSheet.Height, 6, 0, 0);
                        anim.FramesPerSecond = 15;
                        phob.Animations.Add(0, anim);
                        phob.CurrentAnimation = 0;
                        phob.MaxSpeed = phobosSpeed;
                        phob.BaseSpeed = phobosSpeed;
                        phob.defaultState = Enemy.State.CHASING;
                        enemies.Add(phob);
                    }
                    break;

                case 2: // martyr

                    // 2 to 5 Martyrs at speed 6 or 7.
                    int amount2 = randomNumber.Next(2, 6);
                    int martyrSpeed = randomNumber.Next(6, 8);

                    for (int k = 0; k < amount2; k++)
                    {
                        Martyr martyr = new Martyr(gameEngine.martyrSheet, new Rectangle(0, 0,
                        42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                        null, null, null, null, 1, Color.White,
                        SpriteEffects.None, null, 4, false, this, gameEngine.martyrHitMask);
                        Animation anim = new Animation(gameEngine.martyrSheet.Width,
                            gameEngine.martyrSheet.Height, 4, 0, 0);
                        anim.FramesPerSecond = 15;
                        martyr.Animations.Add(0, anim);
                        martyr.CurrentAnimation = 0;
                        martyr.MaxSpeed = martyrSpeed;
                        martyr.BaseSpeed = martyrSpeed;
                        martyr.defaultState = Enemy.State.CHASING;
                        enemies.Add(martyr);
                    }
                    break;

                case 3: // frenzy

                    // 3 to 5 Frenzies at speed 2 or 3.
                    int amount3 = randomNumber.Next(3, 6);
                    int frenzySpeed = randomNumber.Next(2, 4);

                    for (int k = 0; k < amount3; k++)
                    {
                        Frenzy frenzy = new Frenzy(gameEngine.frenzySheet,
                        new Rectangle(0, 0, 42, 42), new Vector2(21, 21),
                        RandomPlacement(42, 42), null, null, 0, -0.2f, 1,
                        Color.White, SpriteEffects.None, null, 1, true, gameEngine);
                        Animation anim = new Animation(gameEngine.frenzySheet.Width,
                            gameEngine.frenzySheet.Height, 18, 0, 0);
                        anim.FramesPerSecond = 15;
                        frenzy.Animations.Add(0, anim);
                        frenzy.CurrentAnimation = 0;
                        frenzy.MaxSpeed = frenzySpeed;
                        frenzy.BaseSpeed = frenzySpeed;
                        frenzy.defaultState = Enemy.State.CHASING;
                        enemies.Add(frenzy);
                    }
                    break;

                case 4: // hyper

                    // 6 to 11 Hypercubes at speed 4 or 5, each Reset after setup as in
                    // LoadEntities.
                    int amount4 = randomNumber.Next(6, 12);
                    int hyperSpeed = randomNumber.Next(4, 6);

                    for (int k = 0; k < amount4; k++)
                    {
                        Hypercube hyper = new Hypercube(gameEngine.hypercubeSheet,
                            new Rectangle(0, 0, 36, 36), new Vector2(18, 18),
                            RandomPlacement(36, 36), null, null, 0, 0.1f, 1,
                            Color.White, SpriteEffects.None, null, 1, false);
                        Animation anim = new Animation(gameEngine.hypercubeSheet.Width,
                            gameEngine.hypercubeSheet.Height, 36, 0, 0);
                        anim.FramesPerSecond = 30;
                        hyper.Animations.Add(0, anim);
                        hyper.CurrentAnimation = 0;
                        hyper.MaxSpeed = hyperSpeed;
                        hyper.BaseSpeed = hyperSpeed;
                        hyper.defaultState = Enemy.State.CHASING;
                        hyper.Reset();
                        enemies.Add(hyper);
                    }
                    break;

                case 5: // sparky

                    // 4 to 7 Sparkies at speed 3 to 5.
                    int amount5 = randomNumber.Next(4, 8);
                    int sparkySpeed = randomNumber.Next(3, 6);

                    for (int k = 0; k < amount5; k++)
                    {
                        Sparky sparky = new Sparky(gameEngine.sparkySheet,
                            new Rectangle(0, 0, 36, 36), new Vector2(18, 18),
                            RandomPlacement(36, 36), null, null, null, null, null,
                            Color.White, SpriteEffects.None, null, 1, false, true, this);
                        Animation anim = new Animation(gameEngine.sparkySheet.Width,
                            gameEngine.sparkySheet.Height, 9, 0, 0);
                        anim.FramesPerSecond = 15;
                        sparky.Animations.Add(0, anim);
                        sparky.CurrentAnimation = 0;
                        sparky.MaxSpeed = sparkySpeed;
                        sparky.BaseSpeed = sparkySpeed;
                        sparky.defaultState = Enemy.State.CHASING;
                        enemies.Add(sparky);
                    }
                    break;

                case 6: // demon

                    // 2 to 5 Demons at speed 2 or 3.
                    int amount6 = randomNumber.Next(2, 6);
                    int demonSpeed = randomNumber.Next(2, 4);

                    for (int k = 0; k < amount6; k++)
                    {
                        Demon demon = new Demon(gameEngine.demonSheet,
                        new Rectangle(0, 0, 40, 28), new Vector2(20, 14),
                        RandomPlacement(40, 28), null, null, null, null, 0,
                        Color.White, SpriteEffects.None, null, 1, false, gameEngine);
                        Animation anim = new Animation(gameEngine.demonSheet.Width,
                            gameEngine.demonSheet.Height, 4, 0, 0);
                        anim.FramesPerSecond = 15;
                        demon.Animations.Add(0, anim);
                        demon.CurrentAnimation = 0;
                        demon.MaxSpeed = demonSpeed;
                        demon.BaseSpeed = demonSpeed;
                        demon.defaultState = Enemy.State.CHASING;
                        enemies.Add(demon);
                    }
                    break;

                case 7: // havoc

                    // 2 or 3 Havocs at speed 2 or 3.
                    int amount7 = randomNumber.Next(2, 4);
                    int havoccSpeed = randomNumber.Next(2, 4);

                    for (int k = 0; k < amount7; k++)
                    {
                        Havoc havoc = new Havoc(gameEngine.havocSheet, new Rectangle(0, 0, 42, 42),
                            new Vector2(21, 21), RandomPlacement(42, 42),
                            null, null, null, null, 0, Color.White, SpriteEffects.None,
                            null, 8, false, true, gameEngine.havocHitMask, this);
                        Animation anim = new Animation(gameEngine.havocSheet.Width,
                            gameEngine.havocSheet.Height, 5, 0, 0);
                        anim.FramesPerSecond = 15;
                        havoc.Animations.Add(0, anim);
                        havoc.CurrentAnimation = 0;
                        havoc.MaxSpeed = havoccSpeed;
                        havoc.BaseSpeed = havoccSpeed;
                        havoc.defaultState = Enemy.State.CHASING;
                        enemies.Add(havoc);
                    }
                    break;

                case 8: // cyclone

                    // 2 or 3 Cyclones at speed 2 or 3.
                    int amount8 = randomNumber.Next(2, 4);
                    int cycloneSpeed = randomNumber.Next(2, 4);

                    for (int k = 0; k < amount8; k++)
                    {
                        Cyclone cyclone = new Cyclone(gameEngine.cycloneSheet,
                            new Rectangle(0, 0, 42, 42), new Vector2(21, 21),
                            RandomPlacement(42, 42), null, null, null, null, 0, Color.White, SpriteEffects.None,
                            null, 1, false, true, gameEngine);
                        Animation anim = new Animation(gameEngine.cycloneSheet.Width,
                            gameEngine.cycloneSheet.Height, 7, 0, 0);
                        anim.FramesPerSecond = 15;
                        cyclone.Animations.Add(0, anim);
                        cyclone.CurrentAnimation = 0;
                        cyclone.MaxSpeed = cycloneSpeed;
                        cyclone.BaseSpeed = cycloneSpeed;
                        cyclone.defaultState = Enemy.State.CHASING;
                        enemies.Add(cyclone);
                    }
                    break;

                case 9: // negatron

                    // Next(1, 2) always returns 1, so this case adds one Negatron, at speed 2 or
                    // 3.
                    int amount9 = randomNumber.Next(1, 2);
                    int negaSpeed = randomNumber.Next(2, 4);


                    for (int k = 0; k < amount9; k++)
                    {
                        Negatron nega = new Negatron(gameEngine.negatronSheet, new Rectangle(0, 0,
                                        42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                                        null, null, null, null, 0, Color.White,
                                        SpriteEffects.None, null, 32, false, gameEngine.negatronHitMask, this);
                        Animation anim = new Animation(gameEngine.negatronSheet.Width,
                            gameEngine.negatronSheet.Height, 4, 0, 0);
                        anim.FramesPerSecond = 10;
                        nega.Animations.Add(0, anim);
                        nega.CurrentAnimation = 0;
                        nega.MaxSpeed = negaSpeed;
                        nega.BaseSpeed = negaSpeed;
                        nega.defaultState = Enemy.State.CHASING;
                        enemies.Add(nega);
                    }
                    break;

                case 10: // chaosmonger

                    // 2 to 5 Chaosmongers at speed 2 or 3, with the 4 fps one-shot rows used by
                    // the immediate spawns in LoadEntities.
                    int amount10 = randomNumber.Next(2, 6);
                    int chaosmongerSpeed = randomNumber.Next(2, 4);

                    for (int k = 0; k < amount10; k++)
                    {
                        Chaosmonger chaosmonger = new Chaosmonger(gameEngine.chaosmongerSheet,
                                                                 new Rectangle(0, 0, 42, 42), new Vector2(21, 21),
                                                                 RandomPlacement(42, 42), null, null, null, null,
                                                                 0, Color.White, SpriteEffects.None,
                                                                 null, 1, false, gameEngine);
                        Animation anim = new Animation(gameEngine.chaosmongerSheet.Width,
                            42, 4, 0, 0);
                        Animation anim2 = new Animation(gameEngine.chaosmongerSheet.Width,
                             42, 4, 0, 42);
                        Animation anim3 = new Animation(gameEngine.chaosmongerSheet.Width,
                             42, 4, 0, 84);

                        anim.FramesPerSecond = 15;
                        anim2.FramesPerSecond = 4;
                        anim3.FramesPerSecond = 4;
                        anim2.AnimationType = Animation.animationType.FORWARD_ONCE;
                        anim3.AnimationType = Animation.animationType.FORWARD_ONCE;

                        chaosmonger.Animations.Add(0, anim);
                        chaosmonger.Animations.Add(1, anim3);
                        chaosmonger.Animations.Add(2, anim2);
                        chaosmonger.CurrentAnimation = 0;
                        chaosmonger.MaxSpeed = chaosmongerSpeed;
                        chaosmonger.BaseSpeed = chaosmongerSpeed;
                        chaosmonger.defaultState = Enemy.State.CHASING;
                        enemies.Add(chaosmonger);
                    }
                    break;

                case 11: // dingbot

                    // 2 or 3 Dingbots at speed 2 or 3.
                    int amount11 = randomNumber.Next(2, 4);
                    int dingbotSpeed = randomNumber.Next(2, 4);

                    for (int k = 0; k < amount11; k++)
                    {
                        Dingbot dingbot = new Dingbot(gameEngine.dingbotSheet, new Rectangle(0, 0, 42, 42),
                                                              new Vector2(21, 21), RandomPlacement(42, 42),
                                                              null, null, null, null, 0,
                                                              Color.White, SpriteEffects.None,
                                                              null, 8, false, gameEngine.dingbotHitMask, gameEngine);
                        Animation anim = new Animation(168, 42, 4, 0, 0);
                        Animation anim2 = new Animation(42, 42, 1, 168, 0);
                        anim2.FramesPerSecond = 1;
                        anim.FramesPerSecond = 4;
                        dingbot.Animations.Add(0, anim);
                        dingbot.Animations.Add(1, anim2);
                        dingbot.CurrentAnimation = 0;
                        dingbot.MaxSpeed = dingbotSpeed;
                        dingbot.BaseSpeed = dingbotSpeed;
                        dingbot.defaultState = Enemy.State.CHASING;
                        enemies.Add(dingbot);
                    }
                    break;

                case 12: // probot

                    // 2 to 5 Probots at speed 2 or 3.
                    int amount12 = randomNumber.Next(2, 6);
                    int probotSpeed = randomNumber.Next(2, 4);

                    for (int k = 0; k < amount12; k++)
                    {
                        Probot pb = new Probot(gameEngine.probotSheet, new Rectangle(0, 0,
                        42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                        null, null, null, null, 0, Color.White,
                        SpriteEffects.None, null, 1, false, gameEngine);
                        Animation anim = new Animation(gameEngine.probotSheet.Width,
                            gameEngine.probotSheet.Height, 6, 0, 0);
                        anim.FramesPerSecond = 15;
                        pb.Animations.Add(0, anim);
                        pb.CurrentAnimation = 0;
                        pb.MaxSpeed = probotSpeed;
                        pb.BaseSpeed = probotSpeed;
                        pb.defaultState = Enemy.State.CHASING;
                        enemies.Add(pb);
                    }
                    break;

                case 13: // cockroach
                    // 16 to 23 Cockroaches at speed 2 or 3.
                    int amount13 = randomNumber.Next(16, 24);
                    int cockroachSpeed = randomNumber.Next(2, 4);

                    for (int k = 0; k < amount13; k++)
                    {
                        Cockroach cockroach = new Cockroach(gameEngine.cockroachSheet, new Rectangle(0, 0,
                        42, 42), new Vector2(21, 21), RandomPlacement(42, 42),
                        null, null, null, null, 0, Color.White,
                        SpriteEffects.None, null, 1, false, gameEngine);
                        Animation anim = new Animation(gameEngine.cockroachSheet.Width,
                            gameEngine.cockroachSheet.Height, 4, 0, 0);
                        anim.FramesPerSecond = 15;
                        cockroach.Animations.Add(0, anim); // must change frame width size for electron blasts after boss level
                        cockroach.CurrentAnimation = 0;
                        cockroach.MaxSpeed = cockroachSpeed;
                        cockroach.BaseSpeed = cockroachSpeed;
                        cockroach.defaultState = Enemy.State.CHASING;
                        enemies.Add(cockroach);
                    }
                    break;
            }

            // give each entity a materialize, or slow materialize effect
            if (slowDownActive)
            {
                // One cue for the whole group, the slowed version during a slow down.
                GameEngine.soundBank.PlayCue("SlowMaterialize");
            }
            else
            {
                GameEngine.soundBank.PlayCue("Materialize");
            }
        }

        /// <summary>
        /// Adjust the player lives; losing a life cancels the survival bonus
        /// </summary>
        /// <param name="value"></param>
        public void AdjustPlayerLives(int value)
        {
            //adjust player lives
            if (value < 0)
            {
                // Any loss, whatever the cause, cancels the survival bonus for the level.
                survivalBonus = false; // if time expire or death, don't award survival bonus
            }
            // The value is added as given: callers pass -1 for a death and 1 for an extra life.
            gameEngine.numberOfLives += value;
            // Below one life the game ends; every enemy is told to ShutUp before GAME_OVER is set.
            if (gameEngine.numberOfLives < 1)
            {
                foreach (Enemy enemy in enemies)
                {
                    enemy.ShutUp(); // dispose of big velocity enemy sound effects
                }
                GameEngine.soundBank.PlayCue("GameOver"); // play game over
                gameEngine.SetGameState(GameEngine.GameState.GAME_OVER); // switch game state to end the game
            }
            else
            {
                // With lives left the level resets only if the caller has already set
                // player.isAlive to false; a positive change to a living player does nothing more.
                if (!player.isAlive)
                {
                    gameEngine.SetGameState(GameEngine.GameState.LEVEL_RESET);
                }
            }
        }

        /// <summary>
        /// Creates a ring shrapnel sprites to break up corpses
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="position"></param>
        public void ShrapnelBath(Texture2D texture, Vector2 position, int numPieces, string colorScheme)
        {
            // Spreads pieces evenly round a ring: angleStep is two pi divided by numPieces and
            // each piece moves at 350 along its angle. With 8 pieces they leave at 0, 45 and so on
            // to 315 degrees with velocity (350 cos a, 350 sin a); float rounding of the running
            // angle against the double bound decides whether one more piece appears just short of
            // 360 degrees.
            float angleStep = MathHelper.TwoPi / numPieces;
            int speed = 350;
            for (float angle = 0; angle < fullCircle; angle += angleStep)
            {
                // The source rectangle takes gameEngine.enemyShot's size whatever texture is
                // passed in.
                shrapnel.Add(new Shrapnel(
                    texture,
                    GameEngine.gameBounds,
                    colorScheme,
                    new Rectangle(0, 0, gameEngine.enemyShot.Width, gameEngine.enemyShot.Height),
                      position,
                      new Vector2(
                          speed * (float)Math.Cos(angle),
                          speed * (float)Math.Sin(angle)),
                          new Vector2(1, 1),
                    null,
                    null,
                    1,
                    6));
            }
        }

        /// <summary>
        /// Screen shake
        /// </summary>
        /// <param name="magnitude"></param>
        /// <returns></returns>
        private Vector3 Shake(int magnitude)
        {
            // Each axis gets NextDouble times magnitude minus 1, so the offset lies from -1 up to
            // just under magnitude minus 1: magnitude 30 gives -1 to just under 29. Draw negates
            // the vector on alternate frames so the screen swings both ways.
            return new Vector3((float)(randomNumber.NextDouble() * magnitude - 1.0f),
                            (float)(randomNumber.NextDouble() * magnitude - 1.0f), 0);
        }

        /// <summary>
        /// When player dies, show animation and replace with shrapnel, remove enemies on screen
        /// </summary>
        /// <param name="gameTime"></param>
        private void KillPlayer(GameTime gameTime)
        {
            // Shared death effects, called before the caller sets isAlive false: counts the death,
            // bursts and removes homing pods, cruise missiles, rockets, mortars and bombs, removes
            // explosions, bursts and removes every enemy shot and clears the player's shots.
            gameEngine.gameStats.totalDeaths++;

            foreach (Enemy enemy in enemies)
            {
                // Only these five types are removed; every other enemy stays for ResetLevel to
                // reposition or revive.
                if (enemy.Type == "Homing Pod" || enemy.Type == "Cruise Missile" || enemy.Type == "Rocket" || enemy.Type == "Mortar" || enemy.Type == "Bomb")
                {
                    // explode the enemy in pixel effect
                    chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM,
                    GameEngine.gameBounds, enemy.texture, enemy.frameRect, enemy.pos, 1, 6, true, false, false, true, false));
                    enemy.markedForDeletion = true;
                }
            }

            foreach (Sprite explosion in explosions)
            {
                explosion.markedForDeletion = true; // kill any old explosions
            }

            foreach (Sprite eBullets in enemyBullets)
            {
                // explode the enemy in pixel effect
                chunkSystems.Add(new ChunkEmitter(ChunkEmitter.ChunkEffect.EXPLODE_UNIFORM,
                GameEngine.gameBounds, eBullets.texture, eBullets.frameRect, eBullets.pos, 1, 4, true, false, false, true, false));
                eBullets.markedForDeletion = true;
            }

            foreach (Sprite bullets in player.playerBulletList)
            {
                bullets.markedForDeletion = true;
            }

            player.playerBulletList.Clear();
            player.playerBulletList.Update(gameTime); // bullet list but not including explosions on tile deletion

            // Updated immediately so the marked enemies, shots and explosions are processed during
            // this call.
            enemyBullets.Update(gameTime); // bullet list but not including explosions on tile deletion
            enemies.Update(gameTime);
            explosions.Update(gameTime);

            // reset any player rumble
            player.GamepadRumbleReset();

            // add gamepad rumble and play death coda
            player.GamepadRumble(0.55f, 0.35f);
            // The rumble is reset first so the death rumble starts clean, then the player's own
            // Explode runs.
            player.Explode();
        }
        /// <summary>
        /// Draw the cockpit display
        /// </summary>
        /// <param name="batch"></param>
        private void DrawHud(SpriteBatch batch)
        {
            // Draws the HUD into the caller's open sprite batch: survival time or score, shield
            // bar, level label, start titles, rank and level messages and the blinking warning.
            // Every text is drawn twice, in black 2 pixels down and right, then in colour, giving
            // a drop shadow.
            if (LevelNumber == 31)
            {
                // display survival time total
                // transform total time to hours, minutes, and seconds
                TimeSpan t = TimeSpan.FromSeconds(gameEngine.gameStats.totalTime);
                // gameStats.totalTime in seconds becomes HH:MM:SS; TimeSpan.Hours wraps at 24, so
                // 90061 seconds shows as 01:01:01.
                message = string.Format("{0:D2}:{1:D2}:{2:D2}",
                t.Hours,
                t.Minutes,
                t.Seconds);

                // draw the score
                batch.DrawString(gameEngine.williamsLargeFont, message, gameEngine.hudLocation +
                                                                        new Vector2(102, 60), Color.Black);
                batch.DrawString(gameEngine.williamsLargeFont, message, gameEngine.hudLocation +
                                                                        new Vector2(100, 58), ColorCycler.WilliamsUltra);
            }
            else
            {
                // draw the score
                batch.DrawString(gameEngine.williamsLargeFont, gameEngine.playerScore.ToString().PadLeft(8, '0'), gameEngine.hudLocation +
                                                                        new Vector2(82, 60), Color.Black);
                // The score is padded to 8 digits, so 1234 shows as 00001234; longer scores are
                // shown in full.
                batch.DrawString(gameEngine.williamsLargeFont, gameEngine.playerScore.ToString().PadLeft(8, '0'), gameEngine.hudLocation +
                                                                        new Vector2(80, 58), ColorCycler.WilliamsUltra);
            }

            if (player != null)
            {
                // Bar width is the texture width times currentShieldValue / 100, so a 200-pixel
                // bar at value 35 draws 70 pixels; it flashes while the shield is on, pulses red
                // below 40 and blue otherwise.
                if (player.isShieldActive) // indicate current shield power on hud
                {
                    batch.Draw(gameEngine.shieldBar, new Rectangle(80, 102,
                    (int)(gameEngine.shieldBar.Width * (player.currentShieldValue / 100.0)), 10),
                    new Rectangle(0, 0, gameEngine.shieldBar.Width, 10), ColorCycler.ShieldFlash);
                }
                else if (player.currentShieldValue < 40)
                {
                    batch.Draw(gameEngine.shieldBar, new Rectangle(80, 102,
                    (int)(gameEngine.shieldBar.Width * (player.currentShieldValue / 100.0)), 10),
                    new Rectangle(0, 0, gameEngine.shieldBar.Width, 10), ColorCycler.RedPulse);
                }
                else // indicate current shield condition on the hud
                {
                    batch.Draw(gameEngine.shieldBar, new Rectangle(80, 102,
                    (int)(gameEngine.shieldBar.Width * (player.currentShieldValue / 100.0)), 10),
                    new Rectangle(0, 0, gameEngine.shieldBar.Width, 10), ColorCycler.BluePulse);
                }
            }

            // draw the level number
            if (LevelNumber == 31)
            {
                message = "SURVIVAL MODE";
            }
            else
            {
                // Levels 5, 10, 15, 20, 25 and 30 leave message unchanged, so the label shows
                // whatever text it last held.
                if (levelNumber != 5 && levelNumber != 10 && levelNumber != 15 && levelNumber != 20 && levelNumber != 25 && levelNumber != 30)
                {
                    message = "LEVEL: " + LevelNumber.ToString();
                }
            }
            if (message != null)
            {
                // Centred horizontally on GameEngine.center.X at y 672, near the bottom of the
                // 720-pixel screen.
                batch.DrawString(gameEngine.williamsFont, message, new Vector2(GameEngine.center.X -
                    gameEngine.williamsFont.MeasureString(message).Length() / 2.0f, 672),
                    ColorCycler.RGB);
            }

            // message for start of level
            if (LevelStartTimer > 0) // Level messages:
            {
                // level start message:
                if (LevelNumber == 31)
                {
                    levelText = "SURVIVAL MODE";
                }
                else
                {
                    levelText = "LEVEL " + levelNumber.ToString();
                }
                // The start title sits 100 pixels above the middle of the title-safe area and the
                // level name 40 pixels above it; boss levels colour the name with ShieldFlash.
                batch.DrawString(gameEngine.williamsLargeFont, levelText, gameEngine.hudLocation +
                                    new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                                gameEngine.williamsLargeFont.MeasureString(levelText).Length() / 2
                                                + 2, gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2 - 100 + 2),
                                                Color.Black);
                batch.DrawString(gameEngine.williamsLargeFont, levelText, gameEngine.hudLocation +
                                    new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                                gameEngine.williamsLargeFont.MeasureString(levelText).Length() / 2
                                                , gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2 - 100),
                                                ColorCycler.WilliamsUltra);
                if (gameEngine.levelData[levelNumber - 1].IsBossLevel)
                {
                    // red boss level name message
                    batch.DrawString(gameEngine.williamsLargeFont, gameEngine.levelNames[levelNumber - 1], gameEngine.hudLocation +
                                        new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                                    gameEngine.williamsLargeFont.MeasureString(gameEngine.levelNames[levelNumber - 1]).Length() / 2
                                                    + 2, gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2 - 40 + 2),
                                                    Color.Black);
                    batch.DrawString(gameEngine.williamsLargeFont, gameEngine.levelNames[levelNumber - 1], gameEngine.hudLocation +
                                        new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                                    gameEngine.williamsLargeFont.MeasureString(gameEngine.levelNames[levelNumber - 1]).Length() / 2
                                                    , gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2 - 40),
                                                    ColorCycler.ShieldFlash);
                }
                else
                {
                    batch.DrawString(gameEngine.williamsLargeFont, gameEngine.levelNames[levelNumber - 1], gameEngine.hudLocation +
                                        new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                                    gameEngine.williamsLargeFont.MeasureString(gameEngine.levelNames[levelNumber - 1]).Length() / 2
                                                    + 2, gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2 - 40 + 2),
                                                    Color.Black);
                    batch.DrawString(gameEngine.williamsLargeFont, gameEngine.levelNames[levelNumber - 1], gameEngine.hudLocation +
                                        new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                                    gameEngine.williamsLargeFont.MeasureString(gameEngine.levelNames[levelNumber - 1]).Length() / 2
                                                    , gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2 - 40),
                                                    ColorCycler.WilliamsStandard[3]);
                }

            }

            // rank message for boss level
            if (rankMessage1 != null)
            {
                // rank message 1
                batch.DrawString(gameEngine.williamsLargeFont, rankMessage1, gameEngine.hudLocation +
                                        new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                                    gameEngine.williamsLargeFont.MeasureString(rankMessage1).Length() / 2
                                                    + 2, gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2 - 60 + 2),
                                                    Color.Black);
                // Rank lines sit 60 pixels above the middle of the title-safe area and at the
                // middle itself.
                batch.DrawString(gameEngine.williamsLargeFont, rankMessage1, gameEngine.hudLocation +
                                    new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                                gameEngine.williamsLargeFont.MeasureString(rankMessage1).Length() / 2
                                                , gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2 - 60),
                                                ColorCycler.ShieldFlash);

                // rank message 2
                batch.DrawString(gameEngine.williamsLargeFont, rankMessage2, gameEngine.hudLocation +
                                        new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                                    gameEngine.williamsLargeFont.MeasureString(rankMessage2).Length() / 2
                                                    + 2, gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2 + 2),
                                                    Color.Black);
                batch.DrawString(gameEngine.williamsLargeFont, rankMessage2, gameEngine.hudLocation +
                                    new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                                gameEngine.williamsLargeFont.MeasureString(rankMessage2).Length() / 2
                                                , gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2),
                                                ColorCycler.WilliamsUltra);

            }

            // draw level message for start of boss level
            if (levelMessage != null)
            {
                // Drawn at the middle of the title-safe area, the same spot as rank line two and
                // the warning.
                batch.DrawString(gameEngine.williamsLargeFont, levelMessage, gameEngine.hudLocation +
                    new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                gameEngine.williamsLargeFont.MeasureString(levelMessage).Length() / 2
                                 + 2, gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2 + 2), Color.Black);
                batch.DrawString(gameEngine.williamsLargeFont, levelMessage, gameEngine.hudLocation +
                    new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                gameEngine.williamsLargeFont.MeasureString(levelMessage).Length() / 2
                                 , gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2), ColorCycler.WilliamsUltra);
            }

            // draw warning message for boss level
            if (levelWarning) // make warning blink
            {
                // Hidden while paused or on game over; the speech still plays once per warning
                // window.
                if (blink == false && GameEngine.currentGameState != GameEngine.GameState.GAME_PAUSED &&
                    GameEngine.currentGameState != GameEngine.GameState.GAME_OVER)
                {
                    batch.DrawString(gameEngine.williamsLargeFont, "WARNING!", gameEngine.hudLocation +
                    new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                gameEngine.williamsLargeFont.MeasureString("WARNING!").Length() / 2
                                 + 2, gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2 + 2), Color.Black);
                    batch.DrawString(gameEngine.williamsLargeFont, "WARNING!", gameEngine.hudLocation +
                        new Vector2(gameEngine.titleSafeArea.X + gameEngine.titleSafeArea.Width / 2 -
                                    gameEngine.williamsLargeFont.MeasureString("WARNING!").Length() / 2
                                     , gameEngine.titleSafeArea.Y + gameEngine.titleSafeArea.Height / 2), ColorCycler.RedPulse);
                }

                // play warning sound
                if (!warningSoundPlayed)
                {
                    // Plays once per window; Update re-arms the flag when the window ends.
                    warningSpeech.Play();
                    warningSoundPlayed = true;
                }
            }
        }

        /// <summary>
        /// drawing of the level
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Expects the caller's sprite batch to be open: shake and scroll restart it in
            // Immediate mode with a translation, and the slow-down path leaves a fresh Begin open
            // at the end. The smart-bomb shake runs while smartBombTimer is above zero, using half
            // the timer as magnitude and counting it down here once per drawn frame.
            if (player != null && player.smartBombTimer > 0)
            {
                if (flipShakeDirection)
                {
                    screenQuake = Matrix.CreateTranslation(Shake(player.smartBombTimer / 2));
                }
                else
                {
                    screenQuake = Matrix.CreateTranslation(-Shake(player.smartBombTimer / 2));
                }
                // End then Begin with the new matrix replaces any transform set earlier this
                // frame, so with both timers running the general quake's offset wins.
                spriteBatch.End();
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, screenQuake);
                flipShakeDirection = !flipShakeDirection;
                // The countdown lives in Draw, so Update's test for 59 relies on Draw running once
                // for each Update.
                player.smartBombTimer--;
            }

            // General-purpose quake with the same halving and per-frame countdown as the bomb
            // shake.
            if (screenQuakeTimer > 0)
            {
                if (flipShakeDirection)
                {
                    screenQuake = Matrix.CreateTranslation(Shake(screenQuakeTimer / 2));
                }
                else
                {
                    screenQuake = Matrix.CreateTranslation(-Shake(screenQuakeTimer / 2));
                }
                spriteBatch.End();
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, screenQuake);
                flipShakeDirection = !flipShakeDirection;
                screenQuakeTimer--;
            }

            if (scrollScreenUp) // move camera up to kick old board off the screen
            {
                // Moving the whole batch up by scrollCounter slides everything drawn after this
                // off the top; the arena borders are drawn again 720 pixels lower so the next
                // board scrolls in behind.
                Matrix move = Matrix.CreateTranslation(new Vector3(0, -scrollCounter, 0));
                spriteBatch.End();
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, move);
                // 8 pixels per frame; the scroll ends when scrollCounter passes 720, reaching 728
                // after 91 frames.
                scrollCounter += 8;
                if (scrollCounter > 720)
                {
                    scrollCounter = 0;
                    scrollScreenUp = false;
                }

                // Each border layer gets its own WilliamsStandard colour, 1 through 6.
                spriteBatch.Draw(gameEngine.arenaBorder, new Vector2(GameEngine.center.X - gameEngine.arenaBorder.Width / 2, 720 + GameEngine.center.Y - gameEngine.arenaBorder.Height / 2), ColorCycler.WilliamsStandard[1]);
                spriteBatch.Draw(gameEngine.arenaBorder2, new Vector2(GameEngine.center.X - gameEngine.arenaBorder2.Width / 2, 720 + GameEngine.center.Y - gameEngine.arenaBorder2.Height / 2), ColorCycler.WilliamsStandard[2]);
                spriteBatch.Draw(gameEngine.arenaBorder3, new Vector2(GameEngine.center.X - gameEngine.arenaBorder3.Width / 2, 720 + GameEngine.center.Y - gameEngine.arenaBorder3.Height / 2), ColorCycler.WilliamsStandard[3]);
                spriteBatch.Draw(gameEngine.arenaBorder4, new Vector2(GameEngine.center.X - gameEngine.arenaBorder4.Width / 2, 720 + GameEngine.center.Y - gameEngine.arenaBorder4.Height / 2), ColorCycler.WilliamsStandard[4]);
                spriteBatch.Draw(gameEngine.arenaBorder5, new Vector2(GameEngine.center.X - gameEngine.arenaBorder5.Width / 2, 720 + GameEngine.center.Y - gameEngine.arenaBorder5.Height / 2), ColorCycler.WilliamsStandard[5]);
                spriteBatch.Draw(gameEngine.arenaBorder6, new Vector2(GameEngine.center.X - gameEngine.arenaBorder6.Width / 2, 720 + GameEngine.center.Y - gameEngine.arenaBorder6.Height / 2), ColorCycler.WilliamsStandard[6]);

                if (levelNumber != 31)
                {
                    // The COMPLETED banner is also drawn 720 pixels down, riding in with the new
                    // board.
                    message = "LEVEL " + levelNumber.ToString() + " COMPLETED";
                    spriteBatch.DrawString(gameEngine.williamsLargeFont, message, gameEngine.hudLocation +
                    new Vector2(GameEngine.center.X - gameEngine.williamsLargeFont.MeasureString(message).Length() / 2,
                                720 + gameEngine.titleSafeArea.Y + 140), ColorCycler.WilliamsUltra);
                }
            }

            if (screenFlash)
            {
                // flash the white background
                spriteBatch.Draw(gameEngine.whiteFlash, new Vector2(GameEngine.center.X - gameEngine.whiteFlash.Width / 2,
                                GameEngine.center.Y - gameEngine.whiteFlash.Height / 2), Color.White);
                // draw Border around arena
                spriteBatch.Draw(gameEngine.arenaBorder, new Vector2(GameEngine.center.X - gameEngine.arenaBorder.Width / 2,
                                GameEngine.center.Y - gameEngine.arenaBorder.Height / 2), ColorCycler.WilliamsStandard[0]);
                // The flash lasts one frame: it is drawn instead of the scene and the flag
                // cleared.
                screenFlash = false;
            }
            else
            {
                // While step is still positive during a transition the scene is not drawn, leaving
                // only the squares.
                if ((levelTransition && step <= 0) || !levelTransition) // normal drawing
                {
                    #region NonEdited Drawing Sequence
                    // Slow-down trail: this frame is drawn into currentSceneRenderTarget over a
                    // faded copy of the last frame, copied into previousSceneRenderTarget for next
                    // time, then drawn to the back buffer.
                    if (slowDownActive)
                    {
                        // The batch is ended before switching render targets and reopened on the
                        // new target.
                        spriteBatch.End();
                        gameEngine.GraphicsDevice.SetRenderTarget(currentSceneRenderTarget);
                        gameEngine.GraphicsDevice.Clear(Color.Transparent);
                        spriteBatch.Begin();
                        #region circuit Background Drawing Sequences
                        // The survival background is tinted with PythonPulse here and with
                        // WilliamsStandard[5] on the normal path.
                        if (stageNumber > 6) // stages
                        {
                            spriteBatch.Draw(gameEngine.survivalBackground, new Vector2(GameEngine.center.X -
                                gameEngine.whiteFlash.Width / 2,
                                GameEngine.center.Y - gameEngine.whiteFlash.Height / 2), ColorCycler.PythonPulse);
                        }
                        else
                        {
                            // Stages 1 to 6 pick circuitBackground[stageNumber - 1].
                            spriteBatch.Draw(gameEngine.circuitBackground[stageNumber - 1], new Vector2(GameEngine.center.X -
                                gameEngine.circuitBackground[stageNumber - 1].Width / 2,
                                GameEngine.center.Y - gameEngine.circuitBackground[stageNumber - 1].Height / 2),
                                Color.White);
                        }

                        #endregion

                        // draw Border around arena
                        spriteBatch.Draw(gameEngine.arenaBorder, new Vector2(GameEngine.center.X - gameEngine.arenaBorder.Width / 2,
                            GameEngine.center.Y - gameEngine.arenaBorder.Height / 2), ColorCycler.WilliamsStandard[0]);
                        pickups.Draw(spriteBatch);
                        crystals.Draw(spriteBatch);

                        // slowDown Effect:
                        spriteBatch.Draw(previousSceneRenderTarget, Vector2.Zero, new Color(240, 240, 240, 240));

                        // The previous frame has just been drawn with every channel at 240 of 255
                        // over the background and pickups but under the player and enemies, so
                        // moving sprites leave fading copies.
                        if (player != null && player.isAlive)
                        {
                            player.Draw(spriteBatch);
                        }
                        enemies.Draw(spriteBatch);
                        enemyBullets.Draw(spriteBatch);
                        particleSystems.Draw(spriteBatch);
                        chunkSystems.Draw(spriteBatch);
                        explosions.Draw(spriteBatch);
                        shrapnel.Draw(spriteBatch);
                        // The HUD is part of the trail frame, so its text and bar also ghost
                        // during a slow down.
                        DrawHud(spriteBatch);
                        zoomSprites.Draw(spriteBatch);
                        spriteBatch.End();
                        gameEngine.GraphicsDevice.SetRenderTarget(null);
                        // The finished frame is copied into previousSceneRenderTarget, where the
                        // next slowed frame will fade it in.
                        gameEngine.GraphicsDevice.SetRenderTarget(previousSceneRenderTarget);
                        gameEngine.GraphicsDevice.Clear(Color.Transparent);
                        spriteBatch.Begin();
                        // draw the previous frame offscreen
                        spriteBatch.Draw(currentSceneRenderTarget, Vector2.Zero, Color.White);
                        spriteBatch.End();
                        gameEngine.GraphicsDevice.SetRenderTarget(null);
                        // The back buffer is cleared to transparent and the frame drawn once more
                        // at full strength.
                        gameEngine.GraphicsDevice.Clear(Color.Transparent);
                        spriteBatch.Begin();
                        // draw the offscreen framebuffer
                        spriteBatch.Draw(currentSceneRenderTarget, Vector2.Zero, Color.White);
                        spriteBatch.End();
                        // Begin is reopened so the caller's batch is open again, as on the normal
                        // path.
                        spriteBatch.Begin();
                    }
                    else
                    {
                        #region circuit Background Drawing Sequences

                        // The normal path draws straight into the caller's batch in the same layer
                        // order, without the trail.
                        if (stageNumber > 6) // stages
                        {
                            spriteBatch.Draw(gameEngine.survivalBackground, new Vector2(GameEngine.center.X -
                                gameEngine.whiteFlash.Width / 2,
                                GameEngine.center.Y - gameEngine.whiteFlash.Height / 2), ColorCycler.WilliamsStandard[5]);
                        }
                        else
                        {
                            spriteBatch.Draw(gameEngine.circuitBackground[stageNumber - 1], new Vector2(GameEngine.center.X -
                                gameEngine.circuitBackground[stageNumber - 1].Width / 2,
                                GameEngine.center.Y - gameEngine.circuitBackground[stageNumber - 1].Height / 2), Color.White);
                        }

                        #endregion

                        // draw Border around arena
                        spriteBatch.Draw(gameEngine.arenaBorder, new Vector2(GameEngine.center.X - gameEngine.arenaBorder.Width / 2,
                            GameEngine.center.Y - gameEngine.arenaBorder.Height / 2), ColorCycler.WilliamsStandard[0]);

                        pickups.Draw(spriteBatch);
                        crystals.Draw(spriteBatch);
                        if (player != null && player.isAlive)
                        {
                            player.Draw(spriteBatch);
                        }
                        enemies.Draw(spriteBatch);
                        enemyBullets.Draw(spriteBatch);
                        particleSystems.Draw(spriteBatch);
                        chunkSystems.Draw(spriteBatch);
                        explosions.Draw(spriteBatch);
                        shrapnel.Draw(spriteBatch);
                        // The HUD comes after all game sprites so it sits on top; only zoom
                        // sprites go over it.
                        DrawHud(spriteBatch);
                        zoomSprites.Draw(spriteBatch);
                    }
                    #endregion
                }
            }

            // draw the transition motion lines
            if (levelTransition)
            {
                // Drawn every frame of a transition; the queue grows during the first phase and
                // shrinks during the second.
                foreach (Primitives primitive in primitiveList)
                {
                    // colorCtr keeps its value between frames, so each frame shifts every square's
                    // colour by the queue length modulo 8 and the squares cycle through eight
                    // colours.
                    primitive.Colour = ColorCycler.WilliamsStandard[colorCtr];
                    primitive.RenderSquarePrimitive(spriteBatch);
                    colorCtr++;
                    if (colorCtr > 7)
                    {
                        colorCtr = 0;
                    }
                }
            }
        }
    }
}
