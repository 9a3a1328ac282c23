/*
 * Declares the nested data types the engine shares: score and survival-time tables, saved options,
 * per-session statistics, and the game-state and option enums. It also holds static fields for the
 * global state machine, the storage device and the playfield rectangle, and it draws the options
 * screen. DrawConfigScreen reads highlightedItem, menuFlash and gameSettingsData from the engine.
 * It lays out six menu rows and a footer of control hints between one Begin and End on the given
 * SpriteBatch. It clears menuFlash itself, so a flash covers exactly one drawn frame.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
#endregion

namespace Every_Other_Shooter
{
    public partial class GameEngine : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Parallel arrays: entry i is PlayerName[i] paired with Score[i]. The constructor sizes
        /// both arrays to count and stores count, so all three agree after construction.
        /// </summary>
        public struct HighScoreData
        {
            public string[] PlayerName;
            public int[] Score;
            public int Count;
            public HighScoreData(int count)
            {
                this.PlayerName = new string[count];
                this.Score = new int[count];
                this.Count = count;
            }
        }
        /// <summary>
        /// Same layout as HighScoreData, but each entry pairs a name with a float Time and a Rank
        /// string. All three arrays are sized together from count.
        /// </summary>
        public struct SurvivalTimeData
        {
            public string[] PlayerName;
            public float[] Time;
            public string[] Rank;
            public int Count;
            public SurvivalTimeData(int count)
            {
                this.PlayerName = new string[count];
                this.Time = new float[count];
                this.Rank = new string[count];
                this.Count = count;
            }
        }
        /// <summary>
        /// The config screen prints these names directly through ToString, so renaming a member
        /// changes the text on screen.
        /// </summary>
        public enum Difficulty
        {
            EASY, NORMAL, HARD
        }

        /// <summary>
        /// Option values shown on the config screen: difficulty, rumble switch and the sound
        /// volume, printed as a plain integer. HighestLevelAchieved is not drawn on that screen.
        /// </summary>
        public struct GameSettingsData
        {
            public GameEngine.SwitchState GamePadRumble;
            public GameEngine.Difficulty GameDifficulty;
            public int GameSoundVolume;
            public int HighestLevelAchieved;
        }
        /// <summary>
        /// States of the engine's top-level state machine. The current one lives in the static
        /// currentGameState below.
        /// </summary>
        public enum GameState
        {
            STORAGE_DEVICE_SELECT, SELF_TEST_SCREEN, SAVE_DISABLED_MESSAGE, STORAGE_DEVICE_ERROR, PAUSED_FOR_GUIDE,
            TITLE_SCREEN, GAME_RUNNING, GAME_PAUSED, GAME_OVER, GAME_INSTRUCTION_DEMO, LEVEL_RESET, LEVEL_TALLY,
            ENTER_INITIALS_SCREEN, ENTER_SURVIVAL_INITIALS_SCREEN, HIGH_SCORE_SCREEN, BEST_TIMES_SCREEN, LEVEL_SELECT, ENEMIES_SCREEN, CREDITS_SCREEN, CONFIG_SCREEN,
            INSTRUCTIONS_SCREEN, THANKS_SCREEN, EXIT_GAME_PROMPT, EXIT_LEVEL_PROMPT,
            TRIAL_EXPIRED, BOSS_DEFEATED, MEGA_TALLY, SURVIVAL_UNLOCK, PLAYER_TAUNT
        }
        /// <summary>
        /// Static, so the whole process shares one state. Both fields start at storage-device
        /// selection, which is therefore the initial state.
        /// </summary>
        public static GameEngine.GameState currentGameState = GameEngine.GameState.STORAGE_DEVICE_SELECT;
        public static GameEngine.GameState lastGameState = GameEngine.GameState.STORAGE_DEVICE_SELECT;
        public static float slowDownFactor = 1;
        public static bool enableGlow = false;
        /// <summary>
        /// Starts null; no device is held until one is assigned.
        /// </summary>
        public static StorageDevice storageDevice = null;
        public static bool saveDisabled = false;
        static int lastHighScoreEntryNumber = 0;
        static int lastSurvivalTimeEntryNumber = 0;
        /// <summary>
        /// Playfield rectangle with X 71, Y 55, width 1139 and height 610. That gives Right = 71 +
        /// 1139 = 1210 and Bottom = 55 + 610 = 665.
        /// </summary>
        static public Rectangle gameBounds = new Rectangle(71, 55, 1139, 610);
        /// <summary>
        /// One generator shared by every user of the class through this static field.
        /// </summary>
        public static Random random = new Random();
        /// <summary>
        /// Running totals for a play session. shotAccuracy is a plain field, not computed from
        /// totalShotsFired and totalShotsHit, so it changes only when something assigns it.
        /// </summary>
        public struct GameStats
        {
            public int totalCrystals;
            public int crystalsForLife;
            public int totalKeys;
            public float totalTime;
            public int totalKills;
            public int totalDeaths;
            public int extraLivesEarned;
            public int totalBombsUsed;
            public int totalSlowdownsUsed;
            public float totalSlowdownTime;
            public int totalShotsFired;
            public int totalShotsHit;
            public float shotAccuracy;

        }

        /// <summary>
        /// ToString yields "ON" or "OFF", which is exactly what the config screen prints for
        /// rumble.
        /// </summary>
        public enum SwitchState
        {
            ON, OFF
        }

        /// <summary>
        /// Draws the options screen. While menuFlash is set, it draws only a full-screen white
        /// flash. Otherwise it draws the circuit backdrop, the wave-animated title, six menu rows
        /// and the footer hints.
        /// </summary>
        private void DrawConfigScreen(SpriteBatch batch)
        {
            batch.Begin();
            // The flag is reset inside this branch, so the flash lasts one frame and the menu
            // appears from the next draw on. Nothing else in this method clears it.
            if (menuFlash)
            {
                batch.Draw(whiteMenuFlash, new Rectangle(0,0,BackBufferWidth,BackBufferHeight),Color.White);
                menuFlash = false;
            }
            else
            {
                batch.Draw(circuitBackdrop, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), Color.White);
                // Title is centred horizontally: its left edge is center.X minus half the texture
                // width, for example 640 - 200 = 440 for a 400-wide title when center.X is 640. It
                // sits at a fixed y of 85.
                this.ApplySineWave(this.configTitle, batch, (int)center.X - this.configTitle.Width / 2, 85, false, "VERTICAL", ColorCycler.RGB, 6);
               
                // Every row follows the same pattern: rows are 60 pixels apart from
                // titleSafeArea.Y + 193 (193, 253, 313, 373, 433, 493), labels at x 300 and values
                // at x 900, all offset by hudLocation. The row whose index equals highlightedItem
                // gets a "* " prefix and WilliamsUltra colour; the rest use WilliamsStandard
                // indexed by row number.
                message = "DIFFICULTY LEVEL";
                if (highlightedItem == 0)
                {
                    batch.DrawString(williamsLargeFont, "* " + message, hudLocation + new Vector2(300,titleSafeArea.Y + 193), ColorCycler.WilliamsUltra);
                    batch.DrawString(williamsLargeFont, gameSettingsData.GameDifficulty.ToString(), hudLocation + new Vector2(900, titleSafeArea.Y + 193), ColorCycler.WilliamsUltra);
                }
                else
                {
                    batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(300, titleSafeArea.Y + 193), ColorCycler.WilliamsStandard[0]);
                    batch.DrawString(williamsLargeFont, gameSettingsData.GameDifficulty.ToString(), hudLocation + new Vector2(900, titleSafeArea.Y + 193), ColorCycler.WilliamsStandard[0]);
                }
                message = "GAMEPAD RUMBLE";
                if (highlightedItem == 1)
                {
                    batch.DrawString(williamsLargeFont, "* " + message, hudLocation + new Vector2(300, titleSafeArea.Y +253), ColorCycler.WilliamsUltra);
                    batch.DrawString(williamsLargeFont, gameSettingsData.GamePadRumble.ToString(), hudLocation + new Vector2(900, titleSafeArea.Y + 253), ColorCycler.WilliamsUltra);
                }
                else
                {
                    batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(300, titleSafeArea.Y + 253), ColorCycler.WilliamsStandard[1]);
                    batch.DrawString(williamsLargeFont, gameSettingsData.GamePadRumble.ToString(), hudLocation + new Vector2(900, titleSafeArea.Y + 253), ColorCycler.WilliamsStandard[1]);
                }
                // Volume is printed as its raw integer; this method enforces no range on it.
                message = "SFX VOLUME";
                if (highlightedItem == 2)
                {
                    batch.DrawString(williamsLargeFont, "* " + message, hudLocation + new Vector2(300, titleSafeArea.Y + 313), ColorCycler.WilliamsUltra);
                    batch.DrawString(williamsLargeFont, gameSettingsData.GameSoundVolume.ToString(), hudLocation + new Vector2(900,titleSafeArea.Y + 313), ColorCycler.WilliamsUltra);
                }
                else
                {
                    batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(300, titleSafeArea.Y + 313), ColorCycler.WilliamsStandard[2]);
                    batch.DrawString(williamsLargeFont, gameSettingsData.GameSoundVolume.ToString(), hudLocation + new Vector2(900, titleSafeArea.Y + 313), ColorCycler.WilliamsStandard[2]);
                }
                // Rows 3 to 5 are actions, so they have no value column.
                message = "HOW TO PLAY";
                if (highlightedItem == 3)
                {
                    batch.DrawString(williamsLargeFont, "* " + message, hudLocation + new Vector2(300, titleSafeArea.Y + 373), ColorCycler.WilliamsUltra);
                }
                else
                {
                    batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(300, titleSafeArea.Y + 373),  ColorCycler.WilliamsStandard[3]);
                }
                message = "VIEW CREDITS";
                if (highlightedItem == 4)
                {
                    batch.DrawString(williamsLargeFont, "* " + message, hudLocation + new Vector2(300, titleSafeArea.Y + 433), ColorCycler.WilliamsUltra);
                }
                else
                {
                    batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(300, titleSafeArea.Y + 433),  ColorCycler.WilliamsStandard[4]);
                }
                // Row 5 changes meaning with trial status: in trial mode the same slot reads
                // PURCHASE FULL GAME instead of RESET HIGH SCORES.
                if (Guide.IsTrialMode)
                    message = "PURCHASE FULL GAME";
                else
                    message = "RESET HIGH SCORES";
                if (highlightedItem == 5)
                {
                    batch.DrawString(williamsLargeFont, "* " + message, hudLocation + new Vector2(300, titleSafeArea.Y + 493), ColorCycler.WilliamsUltra);
                }
                else
                {
                    batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(300, titleSafeArea.Y + 493), ColorCycler.WilliamsStandard[5]);
                }
                // Centred by subtracting half the measured string size from center.X, at y offset
                // 581 like the two labels drawn after it.
                message = "USE MOVE UP OR MOVE DOWN TO SELECT";
             
                batch.DrawString(williamsFont, message, hudLocation + 
                    new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 581), ColorCycler.BluePulse);

                // MOVE UP and MOVE DOWN are drawn again on the same line, at fixed offsets of -190
                // and -35 from center.X, in WilliamsUltra instead of BluePulse.
                message = "MOVE UP";
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - 190, titleSafeArea.Y + 581), ColorCycler.WilliamsUltra);
                message = "MOVE DOWN";
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - 35, titleSafeArea.Y + 581), ColorCycler.WilliamsUltra);
                // Rows 0 to 2 change a value, so the hint says CHANGE; the action rows say
                // CONFIRM. The A icon's fixed x moves from 601 to 597 because the two centred
                // strings start at different x positions.
                if (highlightedItem <= 2)
                {
                    message = "PRESS    TO CHANGE";
                    batch.DrawString(williamsFont, message, hudLocation +                     
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 610), ColorCycler.BluePulse);
                    batch.Draw(buttonA, hudLocation + new Vector2(601, titleSafeArea.Y + 611), Color.White);
                }
                else
                {
                    message = "PRESS    TO CONFIRM";
                    batch.DrawString(williamsFont, message, hudLocation +                     
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 610), ColorCycler.BluePulse);
                    batch.Draw(buttonA, hudLocation + new Vector2(597, titleSafeArea.Y + 611), Color.White);
                }
                // The B hint and its icon are the same for every row.
                message = "PRESS    TO GO BACK";
                batch.DrawString(williamsFont, message, hudLocation +                 
                    new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 640),  ColorCycler.BluePulse);
                batch.Draw(buttonB, hudLocation + new Vector2(597, titleSafeArea.Y + 641), Color.White);
            }
            batch.End();
        }

    }
}
