/*
 * Holds the shared state of the whole game as one partial class derived from the XNA Game: audio
 * objects, fonts, textures, menu and input cursors, and many flags for the level tally and ranking
 * screens. The constructor fixes a 1280x720 back buffer and a fixed time step of about 1/60 s.
 * Initialize sets the screen rectangles, builds the XACT audio objects, then calls base.Initialize
 * and afterwards resets statistics and fills the sine table. WrapAngle is a static helper that
 * brings any finite angle into the range from -Pi to Pi.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Every_Other_Shooter
{
    public partial class GameEngine : Game
    {
        // Default target is 720p
        const int BackBufferWidth = 1280;
        const int BackBufferHeight = 720;
        /// <summary>
        /// Matches the tick count set in the constructor: 10,000,000 ticks per second divided by 60
        /// gives about 166,666.
        /// </summary>
        const int TargetFrameRate = 60;
        public static GameState origLastGameState;
        public int numberOfLives;
        public int startingLevel;
        public double lastAttractTimer = 0;
        public AudioEngine audioEngine;
        public WaveBank waveBank;
        /// <summary>
        /// Static, so it is reached as GameEngine.soundBank without an engine instance; it stays
        /// null until Initialize creates it.
        /// </summary>
        public static SoundBank soundBank;
        public AudioCategory sfxCategory;
        public GameStats gameStats;
        bool gameDataLoaded = false;
        bool levelDebug = false;
        float timer = 0f;
        float textYPos = 0f;
        public bool isGameCompleted = false;
        public float timeElapsed = 0f;
        public float counterDelay = 0f;
        bool buyInSoundPlayed = false;
        bool tauntSoundPlayed = false;

        //Added wave xml data
        public List<LevelStructure> levelData = new List<LevelStructure>();

        // Graphics
        public GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        SpriteList enemyScoreList = new SpriteList();
        SpriteList tallyItems = new SpriteList();
        SpriteList demoSprites = new SpriteList();
        SpriteList demoPickups = new SpriteList();
        ZoomSpriteList zoomSprites = new ZoomSpriteList();
        ParticleEmitterList particleSystems = new ParticleEmitterList();
        ChunkEmitterList chunkSystems = new ChunkEmitterList();
        float zoomValue = 1f;

        // Input
        public GamePadState prevGamePadState;
        int selectedLevel = 0;
        int currentSelectInitial = 1;
        int sinIndex = 0;
        float delayTimer = 0f; //added to slow down non-movement input from thumbstick
        /// <summary>
        /// Holds 31 names at indexes 0 to 30; any code indexing this array must stay inside that
        /// range.
        /// </summary>
        public string[] levelNames = new string[] { "SKIING WITH FORKS", "HORIZONTAL HOLD", "SEIZURE SALAD", "CAT BOOTS",
        "KORGULL THE EXTERMINATOR", "MAZE OF TORMENT", "INTO MY HYPERCUBE", "YAM JUICE", "PORK BEEF",
        "THE CRUSHINATOR", "CLEAR_JEYBUG", "WIN BACK YOUR HAIR", "JOCK EYE", "IT'S ALL ONE NACHO", "VLAD THE IMPALER",
        "WELCOME TO THE EARTH", "1BDI", "BANANA STICKERS", "EXPLOSIVO", "THE JUGGERNAUT", "FOR VERY BRIGHT KIDS",
        "EVERY VILLIAN IS LEMONS", "DIFFERENT LENGTHS OF WIRE", "HISSING GRITS","ENTER PILEDRIVER", 
        "IS THIS ON EASY?", "BUILD YOUR WEAPONS", "TEMPLE OF OSTX", "TOBY AWAITS", "WELCOME TO HELL", 
        "ENDLESS APPROACH"};
        float frameLength = .125f;
        string message;
        int levelNumber = 1;
        int stageNumber = 1;
        /// <summary>
        /// Holds 28 entries: a blank at index 0, A to Z at 1 to 26 and "@" at 27.
        /// </summary>
        string[] validInitials = { " ", "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z","@" };
        /// <summary>
        /// Each letter here should equal validInitials at the matching index in
        /// playerInitialsIndex; both start at "A", which is index 1.
        /// </summary>
        string[] playerInitials = { "A", "A", "A" };
        int[] playerInitialsIndex = { 1, 1, 1 };
        int charCounter = 1;
        public double attractTimer = 5;
        /// <summary>
        /// Starts at the back buffer height, 720, which is the bottom edge of the screen.
        /// </summary>
        int scrollPositionY = BackBufferHeight;
        float boxSizeFactor = 1f;
        int highlightedItem = 0;

        // Level Info
        public Level level;
        public SpriteFont williamsLargeFont;
        public SpriteFont williamsFont;
        public SpriteFont sinistarFont;
        /// <summary>
        /// Holds six slots that stay null until textures are assigned to them.
        /// </summary>
        public Texture2D[] circuitBackground = new Texture2D[6];
        public Texture2D whiteFlash;
        public Texture2D seizureCat;
        public Texture2D survivalBackground;
        public Texture2D arenaBorder;
        public Texture2D arenaBorder2;
        public Texture2D arenaBorder3;
        public Texture2D arenaBorder4;
        public Texture2D arenaBorder5;
        public Texture2D arenaBorder6;
        Texture2D instructionsBackground;
        Texture2D titleOutline;
        Texture2D titleCenter;
        Texture2D selectLevel;
        Texture2D highScores;
        Texture2D topSurvivors;
        Texture2D enemies;
        Texture2D creditsTitle;
        Texture2D configTitle;
        Texture2D circuitBackdrop;
        Texture2D whiteMenuFlash;
        bool menuFlash = false;
        Texture2D buttonA, buttonB;

        // Sprites
        public Texture2D phobosSheet;
        public Texture2D frenzySheet;
        public Texture2D hypercubeSheet;
        public Texture2D probotSheet;
        public Texture2D mineSheet;
        public Texture2D cockroachSheet;
        public Texture2D chaosmongerSheet;
        public Texture2D dingbotSheet;
        public Texture2D negatronSheet;
        public Texture2D crystalSheet;
        public Texture2D cycloneSheet;
        public Texture2D impalerSheet;
        public Texture2D martyrSheet;
        public Texture2D demonSheet;
        public Texture2D sparkySheet;
        public Texture2D havocSheet;
        public Texture2D korgullSheet;
        public Texture2D impalerHitMask;
        public Texture2D bombHitMask;

        // Particles
        public Texture2D particle;

        // Backdrops
        Texture2D cursor;
        Texture2D ccLogo;
        Texture2D previewBorder;
        Texture2D selectionBorder;
        Texture2D stage1Preview, stage2Preview, stage3Preview, stage4Preview, stage5Preview, stage6Preview, 
            survivalPreview, lockedStagePreview, padlock, blackBox, bigButtonA, bigButtonB;
        Texture2D survivalBonus;
        Texture2D playerSpriteSheet;
        Texture2D noneTextSheet;
        Texture2D bonus3000Sheet;
        Texture2D timeBonusSheet;
        public Texture2D enemyMine;
        public Texture2D smallGlow;
        public Texture2D bonusKey;
        public Texture2D bombSheet;
        public Texture2D homingMineSheet;
        public Texture2D megaShockWaveSheet;

        // Enemy weapon sprites
        public Texture2D blastShot;
        public Texture2D probotShot;
        public Texture2D square;
        public Texture2D shockWaveSheet;
        public Texture2D explosionSheet;
        public Texture2D enemyShot;
        public Texture2D enemyShot2;
        public Texture2D megaShrapnel;
        public Texture2D mineHitMask;
        public Texture2D martyrHitMask;
        public Texture2D havocHitMask;
        public Texture2D negatronHitMask;
        public Texture2D dingbotHitMask;
        public Texture2D impalerLaserHorizontal;
        public Texture2D impalerLaserVertical;
        public Texture2D korgullHitMask;
        public Texture2D smartBomb;
        public Texture2D slowDown;
        public Texture2D playerExtraLifeSheet;
        public Texture2D shieldBar;

        //Reaper weapons
        public Texture2D boltShot, flameShot, lightningShot, acidShot, boltGlow;

        //Boss textures
        public Texture2D vladSheet, vladHitMask, piledriverSheet, piledriverHitMask,
            crushinatorSheet, crushinatorHitMask, 
            juggernautSheet, juggernautHitMask, tobySheet, tobyHitMask, tobyMechSheet, tobyMechHitMask, 
            skullSheet, skullHitMask;

        // Boss status bar sprites

        public Texture2D bossBar;
        public Texture2D bossBarBorder;
        public Vector2 hudLocation;
        public Rectangle titleSafeArea;

        Pickup nuke;
        Pickup slow;
        Pickup key;
        Pickup crystal;

        //XBox 360 gamepad sprites
        Texture2D gamePad;
        Texture2D gamePadLeftStickSheet;
        Texture2D gamePadRightStickSheet;
        Texture2D gamePadBumpersSheet;
        Texture2D gamePadStartSheet;
        Texture2D gamePadBackSheet;
        Sprite gameController;
        Sprite gameControllerLeftStick;
        Sprite gameControllerRightStick;
        Sprite gameControllerBumpers;
        Sprite gameControllerStart;
        Sprite gameControllerBack;

        //Rank group
        bool initialsEntryDone = false;
        bool shrinkBox = false;
        bool assignedRank = false;
        Phobos phobos;
        Frenzy frenzy;
        Dingbot dingbot;
        Cockroach cockroach;
        Negatron negatron;
        Hypercube hypercube;
        Chaosmonger chaosmonger;
        Probot probot;
        Mine mine;
        Cyclone cyclone;
        Impaler impaler;
        Martyr martyr;
        Demon demon;
        Sparky sparky;
        Havoc havoc;
        Cue enterInitialsSound;

        //Level completed / bonus screen stuff
        bool crystalsDone = false;
        bool timeDone = false;
        bool totalKeysDone = false;
        bool totalCrystalsDone = false;
        int crystalsCounter = 0;
        bool keysDone = false;
        int keysCounter = 0;
        bool livesDone = false;
        int livesCounter = 0;
        int timeCounter = 0;
        bool tallyDone = false;
        bool message1Done = false;
        bool noneDrawn = false;
        int shotPercent = 0;
        bool congratsSoundPlayed = false;
        bool completedSoundPlayed = false;
        bool crystalTextSoundPlayed = false;
        bool keysTextSoundPlayed = false;
        bool timeTextSoundPlayed = false;
        bool livesTextSoundPlayed = false;
        bool totalCrystalsTextSoundPlayed = false;
        bool totalKeysTextSoundPlayed = false;
        bool survivalBonusSoundPlayed = false;
        bool totalDeathsSoundPlayed = false;
        bool totalLivesEarnedSoundPlayed = false;
        bool totalNukesSoundPlayed = false;
        bool totalSlowdownsSoundPlayed = false;
        bool slowdownTimeSoundPlayed = false;
        bool totalShotsFiredSoundPlayed = false;
        bool totalShotsHitSoundPlayed = false;
        bool overallShotAccuracySoundPlayed = false;
        bool line1SoundDone = false;
        bool line2SoundDone = false;
        bool line3SoundDone = false;
        bool line4SoundDone = false;
        bool vibrationDone = false;
        bool totalKillsDone = false;
        bool totalDeathsDone = false;
        bool totalLivesDone = false;
        bool totalNukesDone = false;
        bool totalSlowdownsDone = false;
        bool totalSlowdownTimeDone = false;
        bool totalShotsFiredDone = false;
        bool totalShotsHitDone = false;
        bool shotAccuracyDone = false;
        bool megaTallyDone = false;
        bool loveItSoundPlayed = false;
        bool unlockSoundPlayed = false;
        bool unlockCongratsSoundPlayed = false;
        float elapsedTime = 0f;

        /// <summary>
        /// Stays null until a cue is assigned, so code using it must check for null first.
        /// </summary>
        Cue timeCountSound = null;
        string timeCounterString;
        string timeLimitString;

        bool scrollBossScreenUp = false;
        int scrollBossScreenCounter = 0;
        string bonusText;

        public int playerScore;

        //high score data instance
        public static HighScoreData highScoreData;

        //settings instance
        public static GameSettingsData gameSettingsData;

        //survival time instance
        public static SurvivalTimeData survivalTimeData;

        static public Vector2 center;

        /// <summary>
        /// Holds 512 entries that stay zero until InitializeSineTable fills them from Initialize.
        /// </summary>
        public short[] sine_table = new short[512];
        /// <summary>
        /// A value of 1 means fully opaque.
        /// </summary>
        float alphaValue = 1f;


        /// <summary>
        /// Creates the GraphicsDeviceManager here because XNA needs it before Initialize; the
        /// preferred 1280x720 size takes effect when the device is created. The later
        /// TargetElapsedTime of 166666 ticks, at 100 ns each, is 16.6666 ms, about one frame at 60
        /// Hz.
        /// </summary>
        public GameEngine()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = BackBufferWidth;
            graphics.PreferredBackBufferHeight = BackBufferHeight;

            // Asset names passed to Content.Load are resolved under this folder.
            Content.RootDirectory = "Content";

            // might as well make this a little more responsive.
            TargetElapsedTime = System.TimeSpan.FromTicks(166666); 
        }


        /// <summary>
        /// Order matters here: the gamer services component and the audio objects are created
        /// before base.Initialize, and base.Initialize starts the added components and runs
        /// LoadContent. ResetGameStats and the sine table come only after that.
        /// </summary>
        protected override void Initialize()
        {

            // Added before base.Initialize so that Initialize of the base class also starts this
            // component along with the others.
            this.Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
            // Init safe area
            titleSafeArea = new Rectangle(0, 0, BackBufferWidth, BackBufferHeight);
            // Both the HUD origin and the safe area start at the top-left corner (0, 0), because
            // the safe area covers the whole back buffer.
            hudLocation = new Vector2(titleSafeArea.X, titleSafeArea.Y);
            // With the 0,0,1280,720 safe area this gives (640, 360); it is static, so other
            // classes can read it through the type.
            center = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f, titleSafeArea.Y + titleSafeArea.Height / 2f);

            // These paths include the "Content/" prefix because XACT files are opened by path and
            // not through the ContentManager root.
            audioEngine = new AudioEngine("Content/Sounds/SoundEffects.xgs");
            // Both the wave bank and the sound bank need the audio engine created above, so the
            // engine line must come first.
            waveBank = new WaveBank(audioEngine, "Content/Sounds/Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, "Content/Sounds/Sound Bank.xsb");
            // sfxCategory gives access to the sounds in the XACT "Default" category; its volume
            // can be set through it.
            sfxCategory = audioEngine.GetCategory("Default");
            // In XNA this call initializes the registered components and runs LoadContent, so
            // loaded content can already use the audio objects built above.
            base.Initialize();

            // Runs after base.Initialize, so content loaded there exists before the statistics are
            // reset.
            ResetGameStats();

            
            // Fills sine_table; nothing in the table can be read with meaning before this call.
            InitializeSineTable(8f);
        }


        /// <summary>
        /// Adds or subtracts 2*Pi until the angle lies between -Pi and Pi, both ends included;
        /// exactly Pi or -Pi is returned as it is. For example, 4 is above Pi, so it becomes 4 -
        /// 6.2832 = -2.2832, and -7 becomes -7 + 6.2832 = -0.7168. An angle of 20 takes three
        /// passes through the second loop and ends as 20 - 18.8496 = 1.1504.
        /// </summary>
        public static float WrapAngle(float radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }
    }
}
