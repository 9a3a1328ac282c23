/*
 * Loads every texture and font the game draws into fields of the GameEngine instance, and builds
 * the default high-score and survival-time tables. The framework calls LoadContent once before the
 * first draw, so drawing code can rely on these fields being set; UnloadContent releases them
 * again through the same ContentManager. Each of the four static table methods replaces a static
 * table object with a new one. That object holds fixed rows in descending order. The two Reset
 * methods also save the new table and set their last-entry number to 0. The two Initialize methods
 * only change memory.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;              // needed to serialize high scores
#endregion

namespace Every_Other_Shooter
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class GameEngine : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// LoadContent will be called once per game and is the place to load
		/// all of your content.
		/// </summary>
        protected override void LoadContent()
		{
			// Create a new SpriteBatch, which can be used to draw textures.
			spriteBatch = new SpriteBatch(GraphicsDevice);

			// Load the textures.
            
			// Arena backgrounds
            for (int i = 0; i < 6; ++i)
            {
		    // Asset names are built by appending i+1, so slots 0 through 5 receive
		    // CircuitBackground1 through CircuitBackground6. circuitBackground must already exist
		    // and hold at least six elements, or this assignment throws.
		    circuitBackground[i] = Content.Load<Texture2D>("Graphics/CircuitBackground"+ (i+1));
            }
            // The seventh circuit background goes into its own field instead of the array, so the
            // array covers only indices 0 to 5. Like every Content.Load call here, this throws
            // ContentLoadException if the named asset is not in the built content. That aborts
            // LoadContent and leaves every field after the failing one unset.
            survivalBackground = Content.Load<Texture2D>("Graphics/CircuitBackground7");

			// Load the fonts.
			williamsFont = Content.Load<SpriteFont>("Fonts/williams");
			williamsLargeFont = Content.Load<SpriteFont>("Fonts/williams_large");
			sinistarFont = Content.Load<SpriteFont>("Fonts/sinistar");

			// Set the line spacing to match the original games.
			williamsFont.Spacing = 2f;
			// SpriteFont.Spacing adds that many pixels between adjacent characters whenever text
			// is measured or drawn. Changing these values therefore widens or narrows every string
			// drawn with that font, including any layout computed from MeasureString.
			williamsLargeFont.Spacing = 3f;
			sinistarFont.Spacing = 6f;

            // Controller stuff
            gamePad = Content.Load<Texture2D>("Graphics/controller");
            gamePadLeftStickSheet = Content.Load<Texture2D>("Graphics/controller_leftstick");
            gamePadRightStickSheet = Content.Load<Texture2D>("Graphics/controller_rightstick");
            gamePadBumpersSheet = Content.Load<Texture2D>("Graphics/controller_shoulder");
            gamePadStartSheet = Content.Load<Texture2D>("Graphics/controller_start");
            gamePadBackSheet = Content.Load<Texture2D>("Graphics/controller_back");

            bossBar = Content.Load<Texture2D>("Graphics/BossBar");
            bossBarBorder = Content.Load<Texture2D>("Graphics/BossBarBorder");

            seizureCat = Content.Load<Texture2D>("Graphics/SeizureCat");
            ccLogo = Content.Load<Texture2D>("Graphics/CCLogo");
            particle = Content.Load<Texture2D>("Graphics/Particle");

            // Title screen
            titleOutline = Content.Load<Texture2D>("Graphics/PerspectiveLogoBase");
            titleCenter = Content.Load<Texture2D>("Graphics/PerspectiveLogoTop");
            highScores = Content.Load<Texture2D>("Graphics/HighScores");
            topSurvivors = Content.Load<Texture2D>("Graphics/TopSurvivors");
            enemies = Content.Load<Texture2D>("Graphics/Enemies");
            creditsTitle = Content.Load<Texture2D>("Graphics/Credits");
            configTitle = Content.Load<Texture2D>("Graphics/Options");

            // Additional screens
            buttonA = Content.Load<Texture2D>("Graphics/ButtonA");
            buttonB = Content.Load<Texture2D>("Graphics/ButtonB");
            circuitBackdrop = Content.Load<Texture2D>("Graphics/CircuitBackdrop");
            whiteMenuFlash = Content.Load<Texture2D>("Graphics/WhiteMenuFlash");
            cursor = Content.Load<Texture2D>("Graphics/Cursor");

            // Stage select screen
            arenaBorder = Content.Load<Texture2D>("Graphics/ArenaBorder");
            // The first border asset has no number suffix while the others run from 2 to 6. That
            // is why these are six separate fields and not a loop like the backgrounds.
            arenaBorder2 = Content.Load<Texture2D>("Graphics/ArenaBorder2");
            arenaBorder3 = Content.Load<Texture2D>("Graphics/ArenaBorder3");
            arenaBorder4 = Content.Load<Texture2D>("Graphics/ArenaBorder4");
            arenaBorder5 = Content.Load<Texture2D>("Graphics/ArenaBorder5");
            arenaBorder6 = Content.Load<Texture2D>("Graphics/ArenaBorder6");
            survivalBonus = Content.Load<Texture2D>("Graphics/SurvivalBonus");
            // This is the same asset name already loaded into circuitBackground[0]. ContentManager
            // caches assets by name, so this returns that same Texture2D instance, not a second
            // copy, and Content.Unload disposes it once for both fields.
            instructionsBackground = Content.Load<Texture2D>("Graphics/CircuitBackground1");
            selectLevel = Content.Load<Texture2D>("Graphics/SelectLevel");
            previewBorder = Content.Load<Texture2D>("Graphics/PreviewBorder");
            selectionBorder = Content.Load<Texture2D>("Graphics/SelectionBorder");
            // The six numbered stage previews, the survival preview and the locked-stage preview
            // each get their own field. Adding a stage means adding a field and a load line here
            // rather than growing an array.
            stage1Preview = Content.Load<Texture2D>("Graphics/Stage1Preview");
            stage2Preview = Content.Load<Texture2D>("Graphics/Stage2Preview");
            stage3Preview = Content.Load<Texture2D>("Graphics/Stage3Preview");
            stage4Preview = Content.Load<Texture2D>("Graphics/Stage4Preview");
            stage5Preview = Content.Load<Texture2D>("Graphics/Stage5Preview");
            stage6Preview = Content.Load<Texture2D>("Graphics/Stage6Preview");
            survivalPreview = Content.Load<Texture2D>("Graphics/SurvivalPreview");
            lockedStagePreview = Content.Load<Texture2D>("Graphics/LockedStagePreview");
            padlock = Content.Load<Texture2D>("Graphics/Padlock");
            blackBox = Content.Load<Texture2D>("Graphics/BlackBox");

            // Pause & Game Over screens
            bigButtonA = Content.Load<Texture2D>("Graphics/BigButtonA");
            bigButtonB = Content.Load<Texture2D>("Graphics/BigButtonB");
            smallGlow = Content.Load<Texture2D>("Graphics/SmallGlow");

            // Weapons stuff
            megaShockWaveSheet = Content.Load<Texture2D>("Graphics/MassiveShockWave");
            blastShot = Content.Load<Texture2D>("Graphics/BlastShot");
            probotShot = Content.Load<Texture2D>("Graphics/ProbotShot");
            square = Content.Load<Texture2D>("Graphics/Square");
            shockWaveSheet = Content.Load<Texture2D>("Graphics/ShockWave");

            // Enemy stuff
            enemyMine = Content.Load<Texture2D>("Graphics/EnemyMine");
            explosionSheet = Content.Load<Texture2D>("Graphics/Explosion");
            enemyShot = Content.Load<Texture2D>("Graphics/EnemyShot");
            enemyShot2 = Content.Load<Texture2D>("Graphics/EnemyShot2");
            megaShrapnel = Content.Load<Texture2D>("Graphics/MegaShrapnel");

            // Masks
            mineHitMask = Content.Load<Texture2D>("Graphics/MineHitMask");
            bombHitMask = Content.Load<Texture2D>("Graphics/BombHitMask");
            martyrHitMask = Content.Load<Texture2D>("Graphics/MartyrHitMask");
            havocHitMask = Content.Load<Texture2D>("Graphics/HavocHitMask");
            negatronHitMask = Content.Load<Texture2D>("Graphics/NegatronHitMask");
            dingbotHitMask = Content.Load<Texture2D>("Graphics/DingBotHitMask");

            // impaler stuff
            impalerLaserHorizontal = Content.Load<Texture2D>("Graphics/HorizontalLaserBeam");
            impalerLaserVertical = Content.Load<Texture2D>("Graphics/VerticalLaserBeam");

            // Boss masks
            impalerHitMask = Content.Load<Texture2D>("Graphics/ImpalerHitMask");
            korgullHitMask = Content.Load<Texture2D>("Graphics/KorgullHitMask");
            vladHitMask = Content.Load<Texture2D>("Graphics/VladHitMask");
            piledriverHitMask = Content.Load<Texture2D>("Graphics/PiledriverHitMask");
            crushinatorHitMask = Content.Load<Texture2D>("Graphics/CrushinatorHitMask");
            juggernautHitMask = Content.Load<Texture2D>("Graphics/JuggernautHitMask");
            skullHitMask = Content.Load<Texture2D>("Graphics/SkullHitMask");
            tobyHitMask = Content.Load<Texture2D>("Graphics/TobyHitMask");
            tobyMechHitMask = Content.Load<Texture2D>("Graphics/TobyMechHitMask");

            // Diminutive stuff
            smartBomb = Content.Load<Texture2D>("Graphics/SmartBomb");
            slowDown = Content.Load<Texture2D>("Graphics/SlowDown");

            // Game props
            playerExtraLifeSheet = Content.Load<Texture2D>("Graphics/PlayerExtraLife");
            shieldBar = Content.Load<Texture2D>("Graphics/ShieldBar");
            whiteFlash = Content.Load<Texture2D>("Graphics/WhiteArenaFlash");

            // New cooler weapons
            boltShot = Content.Load<Texture2D>("Graphics/BoltShot");
            boltGlow = Content.Load<Texture2D>("Graphics/BoltGlow");
            flameShot = Content.Load<Texture2D>("Graphics/FlameShot");
            lightningShot = Content.Load<Texture2D>("Graphics/LightningShot");
            acidShot = Content.Load<Texture2D>("Graphics/AcidShot");
            bombSheet = Content.Load<Texture2D>("Graphics/Bomb");
            homingMineSheet = Content.Load<Texture2D>("Graphics/HomingMine");
            phobosSheet = Content.Load<Texture2D>("Graphics/Phobos");
            frenzySheet = Content.Load<Texture2D>("Graphics/Frenzy");
            hypercubeSheet = Content.Load<Texture2D>("Graphics/Hypercube");
            probotSheet = Content.Load<Texture2D>("Graphics/Probot");

            // Enemy sprites
            mineSheet = Content.Load<Texture2D>("Graphics/Mine");
            cockroachSheet = Content.Load<Texture2D>("Graphics/Cockroach");
            chaosmongerSheet = Content.Load<Texture2D>("Graphics/Chaosmonger");
            dingbotSheet = Content.Load<Texture2D>("Graphics/Dingbot");
            negatronSheet = Content.Load<Texture2D>("Graphics/Negatron");
            crystalSheet = Content.Load<Texture2D>("Graphics/Crystal");
            cycloneSheet = Content.Load<Texture2D>("Graphics/Cyclone");
            impalerSheet = Content.Load<Texture2D>("Graphics/Impaler");
            martyrSheet = Content.Load<Texture2D>("Graphics/Martyr");
            demonSheet = Content.Load<Texture2D>("Graphics/Demon");
            sparkySheet = Content.Load<Texture2D>("Graphics/Sparky");
            havocSheet = Content.Load<Texture2D>("Graphics/Havoc");
            korgullSheet = Content.Load<Texture2D>("Graphics/Korgull");
            vladSheet = Content.Load<Texture2D>("Graphics/Vlad");
            piledriverSheet = Content.Load<Texture2D>("Graphics/Piledriver");
            crushinatorSheet = Content.Load<Texture2D>("Graphics/Crushinator");
            juggernautSheet = Content.Load<Texture2D>("Graphics/Juggernaut");
            skullSheet = Content.Load<Texture2D>("Graphics/Skull");
            tobySheet = Content.Load<Texture2D>("Graphics/Toby");
            tobyMechSheet = Content.Load<Texture2D>("Graphics/TobyMech");
            
            // Diminutive sprites
            bonusKey = Content.Load<Texture2D>("Graphics/Key");

            // Player sprite
            playerSpriteSheet = Content.Load<Texture2D>("Graphics/Player");

            // Text stuff
            noneTextSheet = Content.Load<Texture2D>("Graphics/NoneText");
            bonus3000Sheet = Content.Load<Texture2D>("Graphics/Bonus3000");
            timeBonusSheet = Content.Load<Texture2D>("Graphics/TimeBonus");
		}
        /// <summary>
        /// UnloadContent will be called once per game.
        /// </summary>
        protected override void UnloadContent()
        {
            // ContentManager.Unload disposes every asset loaded through Content, which covers all
            // textures and fonts above. The fields are not cleared and still reference the
            // disposed objects, so nothing may draw with them until LoadContent runs again.
            Content.Unload();
        }

        /// <summary>
        /// Restores the 24 default high-score rows, saves them and sets lastHighScoreEntryNumber to
        /// 0. Because it is static, it changes state shared by the whole class, not one game
        /// instance.
        /// </summary>
        private static void ResetHighScores()
        {
            // Indices 0 to 23 are written below, so the count passed here must stay at least 24.
            // Adding a row means raising this number as well as adding the assignments.
            highScoreData = new HighScoreData(24);
            // Each name shares its index with its score. Scores fall strictly from 523122 at index
            // 0 to 3450 at index 23, so the table starts out already sorted from highest to
            // lowest.
            highScoreData.PlayerName[0] = "RCW";
            highScoreData.Score[0] = 523122;
            highScoreData.PlayerName[1] = "YAK";
            highScoreData.Score[1] = 362771;
            highScoreData.PlayerName[2] = "DRJ";
            highScoreData.Score[2] = 100024;
            highScoreData.PlayerName[3] = "LED";
            highScoreData.Score[3] = 95100;
            highScoreData.PlayerName[4] = "HMW";
            highScoreData.Score[4] = 43520;
            highScoreData.PlayerName[5] = "SAW";
            highScoreData.Score[5] = 28275;
            highScoreData.PlayerName[6] = "ZAW";
            highScoreData.Score[6] = 18975;
            highScoreData.PlayerName[7] = "ATC";
            highScoreData.Score[7] = 6775;
            highScoreData.PlayerName[8] = "ZIP";
            highScoreData.Score[8] = 6500;
            highScoreData.PlayerName[9] = "ZAP";
            highScoreData.Score[9] = 6425;
            highScoreData.PlayerName[10] = "EJB";
            highScoreData.Score[10] = 6275;
            highScoreData.PlayerName[11] = "JCV";
            highScoreData.Score[11] = 6150;
            highScoreData.PlayerName[12] = "TRA";
            highScoreData.Score[12] = 6070;
            highScoreData.PlayerName[13] = "MLZ";
            highScoreData.Score[13] = 6035;
            highScoreData.PlayerName[14] = "ELP";
            highScoreData.Score[14] = 5965;
            highScoreData.PlayerName[15] = "GNP";
            highScoreData.Score[15] = 5825;
            highScoreData.PlayerName[16] = "POP";
            highScoreData.Score[16] = 5810;
            highScoreData.PlayerName[17] = "VIC";
            highScoreData.Score[17] = 5475;
            highScoreData.PlayerName[18] = "STU";
            highScoreData.Score[18] = 5225;
            highScoreData.PlayerName[19] = "MUJ";
            highScoreData.Score[19] = 4875;
            highScoreData.PlayerName[20] = "BAL";
            highScoreData.Score[20] = 4650;
            highScoreData.PlayerName[21] = "SAX";
            highScoreData.Score[21] = 4500;
            highScoreData.PlayerName[22] = "EDS";
            highScoreData.Score[22] = 4210;
            highScoreData.PlayerName[23] = "SUX";
            highScoreData.Score[23] = 3450;
            // Saving comes after all 24 rows are set, so the stored table is the complete default
            // one. Moving this call earlier would store rows that have not yet been assigned.
            SaveHighScores();
            // Setting this after SaveHighScores keeps the reset value out of whatever that method
            // writes or checks during the save.
            lastHighScoreEntryNumber = 0;
        }

       //to start:
       private static void InitializeHighScores(){
           // Builds exactly the same 24 rows as ResetHighScores but neither saves them nor touches
           // lastHighScoreEntryNumber, so only the in-memory table changes. The two lists are
           // written out separately, so both must be edited together to keep the defaults
           // identical.
           highScoreData = new HighScoreData(24);
        highScoreData.PlayerName[0] = "RCW";
        highScoreData.Score[0] = 523122;
        highScoreData.PlayerName[1] = "YAK";
        highScoreData.Score[1] = 362771;
        highScoreData.PlayerName[2] = "DRJ";
        highScoreData.Score[2] = 100024;
        highScoreData.PlayerName[3] = "LED";
        highScoreData.Score[3] = 95100;
        highScoreData.PlayerName[4] = "HMW";
        highScoreData.Score[4] = 43520;
        highScoreData.PlayerName[5] = "SAW";
        highScoreData.Score[5] = 28275;
        highScoreData.PlayerName[6] = "ZAW";
        highScoreData.Score[6] = 18975;
        highScoreData.PlayerName[7] = "ATC";
        highScoreData.Score[7] = 6775;
        highScoreData.PlayerName[8] = "ZIP";
        highScoreData.Score[8] = 6500;
        highScoreData.PlayerName[9] = "ZAP";
        highScoreData.Score[9] = 6425;
        highScoreData.PlayerName[10] = "EJB";
        highScoreData.Score[10] = 6275;
        highScoreData.PlayerName[11] = "JCV";
        highScoreData.Score[11] = 6150;
        highScoreData.PlayerName[12] = "TRA";
        highScoreData.Score[12] = 6070;
        highScoreData.PlayerName[13] = "MLZ";
        highScoreData.Score[13] = 6035;
        highScoreData.PlayerName[14] = "ELP";
        highScoreData.Score[14] = 5965;
        highScoreData.PlayerName[15] = "GNP";
        highScoreData.Score[15] = 5825;
        highScoreData.PlayerName[16] = "POP";
        highScoreData.Score[16] = 5810;
        highScoreData.PlayerName[17] = "VIC";
        highScoreData.Score[17] = 5475;
        highScoreData.PlayerName[18] = "STU";
        highScoreData.Score[18] = 5225;
        highScoreData.PlayerName[19] = "MUJ";
        highScoreData.Score[19] = 4875;
        highScoreData.PlayerName[20] = "BAL";
        highScoreData.Score[20] = 4650;
        highScoreData.PlayerName[21] = "SAX";
        highScoreData.Score[21] = 4500;
        highScoreData.PlayerName[22] = "EDS";
        highScoreData.Score[22] = 4210;
        highScoreData.PlayerName[23] = "SUX";
        highScoreData.Score[23] = 3450;
       }

        //used to start
        private static void InitializeSurvivalTimes(){

            // Six rows are written at indices 0 to 5, so the count passed here must stay at least
            // 6. As with InitializeHighScores, nothing is saved, and lastSurvivalTimeEntryNumber
            // is left as it was.
            survivalTimeData = new SurvivalTimeData(6);
            // Each row stores three values at one index: a name, a Time and a Rank string. Times
            // fall from 185 at index 0 to 34 at index 5. The rank strings are fixed text set
            // alongside each time; nothing here computes them from the time.
            survivalTimeData.PlayerName[0] = "RCW";
            survivalTimeData.Time[0] = 185;
            survivalTimeData.Rank[0] = "GENERAL";
            survivalTimeData.PlayerName[1] = "ZAW";
            survivalTimeData.Time[1] = 162;
            survivalTimeData.Rank[1] = "CAPTAIN";
            survivalTimeData.PlayerName[2] = "YAK";
            survivalTimeData.Time[2] = 121;
            survivalTimeData.Rank[2] = "COLONEL";
            survivalTimeData.PlayerName[3] = "MUJ";
            survivalTimeData.Time[3] = 97;
            survivalTimeData.Rank[3] = "CADET";
            survivalTimeData.PlayerName[4] = "EPJ";
            survivalTimeData.Time[4] = 76;
            survivalTimeData.Rank[4] = "INTRUDER";
            survivalTimeData.PlayerName[5] = "LED";
            survivalTimeData.Time[5] = 34;
            survivalTimeData.Rank[5] = "CHICKEN";
        }

        /// <summary>
        /// Restores the same six default rows as InitializeSurvivalTimes, then saves them and sets
        /// lastSurvivalTimeEntryNumber to 0, following the same order as ResetHighScores.
        /// </summary>
        private static void ResetSurvivalTimes()
        {
            // A new object replaces survivalTimeData instead of overwriting the old rows. Any
            // other reference to the previous table keeps its old rows and does not see the
            // defaults.
            survivalTimeData = new SurvivalTimeData(6);
            survivalTimeData.PlayerName[0] = "RCW";
            survivalTimeData.Time[0] = 185;
            survivalTimeData.Rank[0] = "GENERAL";
            survivalTimeData.PlayerName[1] = "ZAW";
            survivalTimeData.Time[1] = 162;
            survivalTimeData.Rank[1] = "CAPTAIN";
            survivalTimeData.PlayerName[2] = "YAK";
            survivalTimeData.Time[2] = 121;
            survivalTimeData.Rank[2] = "COLONEL";
            survivalTimeData.PlayerName[3] = "MUJ";
            survivalTimeData.Time[3] = 97;
            survivalTimeData.Rank[3] = "CADET";
            survivalTimeData.PlayerName[4] = "EPJ";
            survivalTimeData.Time[4] = 76;
            survivalTimeData.Rank[4] = "INTRUDER";
            survivalTimeData.PlayerName[5] = "LED";
            survivalTimeData.Time[5] = 34;
            survivalTimeData.Rank[5] = "CHICKEN";
            // Called only after all six rows, including their rank strings, are assigned, so the
            // saved copy matches the in-memory defaults.
            SaveSurvivalTimes();
            // Set after the save, as in ResetHighScores, so the save runs before this field
            // changes.
            lastSurvivalTimeEntryNumber = 0;
        }
    }
}
