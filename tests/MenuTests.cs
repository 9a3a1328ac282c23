/*
 * Drives the game through its menus with a scripted pad and checks both the game's state machine
 * and the files it saves. Each scenario is an iterator handed to GameRun.Start that yields one
 * bool per frame, and a false yield ends the run as a failure. The tests seed or read files in a
 * fresh save folder around each run, and some start a second run on the same folder to see what
 * the first one left. Reflection reads private fields of GameEngine and of MonoGame's
 * AudioCategory, so renaming those fields breaks the tests at run time, not at compile time.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Every_Other_Shooter;
using Xunit;

namespace EveryOtherShooter.Tests
{
    public class MenuTests
    {
        // the game's own fields the screens draw from
        static T Field<T>(GameEngine game, string name)
        {
            // If the name is wrong, GetField returns null and the call throws
            // NullReferenceException. If T does not match the field's type, the cast throws
            // InvalidCastException.
            return (T)typeof(GameEngine).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        // the volume the "Default" audio category plays at
        static float SfxVolume(GameEngine game)
        {
            // This reads the first element of the category's private _volume array. It depends on
            // MonoGame's internal layout, not on any public API.
            FieldInfo volume = typeof(AudioCategory).GetField("_volume", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((float[])volume.GetValue(game.sfxCategory))[0];
        }

        /// <summary>
        /// On the title, A opens the options screen, while Start goes to level select in the other
        /// scenarios. The state is asserted straight after the press, so the switch must happen
        /// within it.
        /// </summary>
        static IEnumerable<bool> ToOptions(GameRun run)
        {
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.TITLE_SCREEN))) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.CONFIG_SCREEN));
        }

        /// <summary>
        /// A count of zero yields no frames. Each press is finished before the next one starts.
        /// </summary>
        static IEnumerable<bool> Presses(GameRun run, GameRun.Button button, int count)
        {
            for (int i = 0; i < count; i++)
                foreach (bool b in run.Press(button)) yield return b;
        }

        static void WriteXml<T>(string home, string name, T data)
        {
            // The directory is created first because a new save folder has none yet. File.Create
            // then overwrites any file already there.
            Directory.CreateDirectory(Path.GetDirectoryName(GameRun.SaveFile(home, name)));
            using (Stream stream = File.Create(GameRun.SaveFile(home, name)))
                new XmlSerializer(typeof(T)).Serialize(stream, data);
        }

        #region Options

        /// <summary>
        /// The cursor starts on difficulty, so A here changes difficulty without any movement
        /// first.
        /// </summary>
        public static IEnumerable<bool> ChangeOptions(GameRun run)
        {
            foreach (bool b in ToOptions(run)) yield return b;
            Assert.Equal(GameEngine.Difficulty.NORMAL, GameEngine.gameSettingsData.GameDifficulty);

            // difficulty cycles NORMAL, HARD, EASY
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            Assert.Equal(GameEngine.Difficulty.HARD, GameEngine.gameSettingsData.GameDifficulty);
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            Assert.Equal(GameEngine.Difficulty.EASY, GameEngine.gameSettingsData.GameDifficulty);

            foreach (bool b in run.Press(GameRun.Button.DPadDown)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            // The cursor is now on rumble; a single A turns it from its default ON to OFF.
            Assert.Equal(GameEngine.SwitchState.OFF, GameEngine.gameSettingsData.GamePadRumble);

            // the volume steps up to 11, then back to 0, and the sound category follows
            Assert.Equal(0.8f, SfxVolume(run.Game), 3);
            foreach (bool b in run.Press(GameRun.Button.DPadDown)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            Assert.Equal(9, GameEngine.gameSettingsData.GameSoundVolume);
            Assert.Equal(0.9f, SfxVolume(run.Game), 3);
            // From 9, three more presses step to 10, then 11, then wrap to 0.
            foreach (bool b in Presses(run, GameRun.Button.A, 3)) yield return b;
            Assert.Equal(0, GameEngine.gameSettingsData.GameSoundVolume);
            Assert.Equal(0f, SfxVolume(run.Game), 3);

            // Leaving with B is what writes the settings file that the test then reads after the
            // run.
            foreach (bool b in run.Press(GameRun.Button.B)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.TITLE_SCREEN));
        }

        /// <summary>
        /// This runs on the same save folder as ChangeOptions and presses nothing. Every value
        /// checked here must therefore come from the saved file, including the sound category's
        /// volume at 0.
        /// </summary>
        public static IEnumerable<bool> OptionsReadBack(GameRun run)
        {
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.TITLE_SCREEN))) yield return b;
            Assert.Equal(GameEngine.Difficulty.EASY, GameEngine.gameSettingsData.GameDifficulty);
            Assert.Equal(GameEngine.SwitchState.OFF, GameEngine.gameSettingsData.GamePadRumble);
            Assert.Equal(0, GameEngine.gameSettingsData.GameSoundVolume);
            Assert.Equal(0f, SfxVolume(run.Game), 3);
        }

        [Fact]
        public void OptionsChangeSettingsSaveThemOnBackAndTheNextStartReadsThem()
        {
            string home = GameRun.NewSaveFolder();
            GameRun.Start(home, ChangeOptions);

            // The run has ended by now, so the file holds whatever Back wrote in ChangeOptions.
            string cfg = File.ReadAllText(GameRun.SaveFile(home, "eos_game.cfg"));
            Assert.Contains("<GameDifficulty>EASY</GameDifficulty>", cfg);
            Assert.Contains("<GamePadRumble>OFF</GamePadRumble>", cfg);
            Assert.Contains("<GameSoundVolume>0</GameSoundVolume>", cfg);

            GameRun.Start(home, OptionsReadBack, withPad: false);
        }

        #endregion

        #region How to play and thanks

        /// <summary>
        /// Counting from difficulty at the top, three steps down reach the fourth item, which is
        /// how to play. Thanks is one step further.
        /// </summary>
        public static IEnumerable<bool> HowToPlay(GameRun run)
        {
            foreach (bool b in ToOptions(run)) yield return b;
            foreach (bool b in Presses(run, GameRun.Button.DPadDown, 3)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.GAME_INSTRUCTION_DEMO));

            // the pad diagram (pad, sticks, bumpers, start, back), then the four pickups
            SpriteList pad = Field<SpriteList>(run.Game, "demoSprites");
            SpriteList pickups = Field<SpriteList>(run.Game, "demoPickups");
            // The pickups appear over time; 1500 frames is the limit for all four. The state is
            // then checked again so that a return to options during the wait is caught.
            foreach (bool b in run.Until(() => pickups.Count == 4, 1500)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.GAME_INSTRUCTION_DEMO));
            Assert.Equal(6, pad.Count);

            // The demo goes back to options by itself, with no button pressed.
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.CONFIG_SCREEN), 700)) yield return b;
        }

        [Fact]
        public void HowToPlayShowsThePadAndTheFourPickupsAndReturnsToOptions()
        {
            GameRun.Start(GameRun.NewSaveFolder(), HowToPlay);
        }

        public static IEnumerable<bool> Thanks(GameRun run)
        {
            foreach (bool b in ToOptions(run)) yield return b;
            foreach (bool b in Presses(run, GameRun.Button.DPadDown, 4)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            // The press must switch to the thanks screen at once.
            Assert.True(GameRun.In(GameEngine.GameState.THANKS_SCREEN));

            // The thanks screen returns to options by itself within 1300 frames; B from there goes
            // on to the title.
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.CONFIG_SCREEN), 1300)) yield return b;
            // the list scrolled up (it moves as it is drawn, so a busy machine scrolls it less far)
            Assert.True(Field<int>(run.Game, "scrollPositionY") < 360);

            foreach (bool b in run.Press(GameRun.Button.B)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.TITLE_SCREEN));
        }

        [Fact]
        public void ThanksScrollsAndGoesBackThroughOptionsToTheTitle()
        {
            GameRun.Start(GameRun.NewSaveFolder(), Thanks);
        }

        #endregion

        #region Purchase

        /// <summary>
        /// Every seeded entry is named TST, so after a reset the absence of TST proves all rows
        /// were replaced. The descending values, 999999 down and 999 down, put them in ranked
        /// order.
        /// </summary>
        static void SeedScores(string home)
        {
            GameEngine.HighScoreData scores = new GameEngine.HighScoreData(24);
            for (int i = 0; i < scores.Count; i++)
            {
                scores.PlayerName[i] = "TST";
                scores.Score[i] = 999999 - i;
            }
            WriteXml(home, "eos_highscores.lst", scores);

            GameEngine.SurvivalTimeData times = new GameEngine.SurvivalTimeData(6);
            for (int i = 0; i < times.Count; i++)
            {
                times.PlayerName[i] = "TST";
                times.Time[i] = 999 - i;
                times.Rank[i] = "GENERAL";
            }
            WriteXml(home, "eos_survivaltimes.lst", times);
        }

        // the last item, reached by wrapping up from the first
        static IEnumerable<bool> PressLastItem(GameRun run)
        {
            // Up from the first item wraps to the last one. The 30 frames afterwards give the
            // press time to take effect before the caller checks.
            foreach (bool b in ToOptions(run)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.DPadUp)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            foreach (bool b in run.Wait(30)) yield return b;
        }

        /// <summary>
        /// This uses the default trial mode. Here the last item changes neither the screen nor the
        /// seeded table, whose top is still 999999.
        /// </summary>
        public static IEnumerable<bool> PurchaseInTrial(GameRun run)
        {
            foreach (bool b in PressLastItem(run)) yield return b;
            Assert.True(Guide.IsTrialMode);
            Assert.True(GameRun.In(GameEngine.GameState.CONFIG_SCREEN));
            Assert.Equal(999999, GameEngine.highScoreData.Score[0]);
        }

        /// <summary>
        /// In the full version the same item replaces both tables with the game's built-in entries.
        /// The asserted values are the built-in top rows.
        /// </summary>
        public static IEnumerable<bool> ResetInFullVersion(GameRun run)
        {
            foreach (bool b in PressLastItem(run)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.CONFIG_SCREEN));
            Assert.Equal("RCW", GameEngine.highScoreData.PlayerName[0]);
            Assert.Equal(523122, GameEngine.highScoreData.Score[0]);
            Assert.Equal(185, GameEngine.survivalTimeData.Time[0]);
        }

        [Fact]
        public void PurchaseSellsNothingInTrialAndResetsTheTablesInTheFullVersion()
        {
            string home = GameRun.NewSaveFolder();
            SeedScores(home);

            // Both runs use the same folder, so the second one starts from the unchanged seeded
            // tables that the trial run has saved.
            GameRun.Start(home, PurchaseInTrial);
            Assert.Contains("<int>999999</int>", File.ReadAllText(GameRun.SaveFile(home, "eos_highscores.lst")));

            // trial: false makes the second run a full version, in which the item resets the
            // tables.
            GameRun.Start(home, ResetInFullVersion, trial: false);
            string scores = File.ReadAllText(GameRun.SaveFile(home, "eos_highscores.lst"));
            Assert.Contains("<int>523122</int>", scores);
            Assert.DoesNotContain("TST", scores);
            string times = File.ReadAllText(GameRun.SaveFile(home, "eos_survivaltimes.lst"));
            Assert.Contains("<float>185</float>", times);
            Assert.DoesNotContain("TST", times);
        }

        #endregion

        #region Pause and leave

        /// <summary>
        /// Waits for the prompt's private box size factor to reach 32 before a button is pressed.
        /// The run fails after 600 frames.
        /// </summary>
        static IEnumerable<bool> UntilPromptOpen(GameRun run)
        {
            return run.Until(() => Field<float>(run.Game, "boxSizeFactor") >= 32, 600);
        }

        public static IEnumerable<bool> PauseAndLeave(GameRun run)
        {
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.TITLE_SCREEN))) yield return b;
            foreach (bool b in run.Press(GameRun.Button.Start)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.LEVEL_SELECT));
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.GAME_RUNNING));
            Assert.Equal(1, run.Game.level.LevelNumber);
            // the ship reads the pad once it has materialized and the level's start message is over
            foreach (bool b in run.Until(() => run.Game.level.player != null && !run.Game.level.player.isMaterializing &&
                                               run.Game.level.LevelStartTimer == 0, 900)) yield return b;

            // Start pauses and resumes
            foreach (bool b in run.Press(GameRun.Button.Start)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.GAME_PAUSED));
            foreach (bool b in run.Press(GameRun.Button.Start)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.GAME_RUNNING));

            // Back asks; B plays on
            foreach (bool b in run.Press(GameRun.Button.Back)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.EXIT_LEVEL_PROMPT));
            foreach (bool b in UntilPromptOpen(run)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.B)) yield return b;
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.GAME_RUNNING), 600)) yield return b;
            // the ship reads Back again once it has seen it up
            foreach (bool b in run.Wait(5)) yield return b;

            // Back asks; A leaves to level select, B from there to the title
            foreach (bool b in run.Press(GameRun.Button.Back)) yield return b;
            foreach (bool b in UntilPromptOpen(run)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.LEVEL_SELECT));
            foreach (bool b in run.Press(GameRun.Button.B)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.TITLE_SCREEN));

            // Back on the title asks; B stays
            foreach (bool b in run.Press(GameRun.Button.Back)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.EXIT_GAME_PROMPT));
            foreach (bool b in UntilPromptOpen(run)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.B)) yield return b;
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.TITLE_SCREEN), 600)) yield return b;

            // A quits: the game ends its run by itself before the script does
            foreach (bool b in run.Press(GameRun.Button.Back)) yield return b;
            foreach (bool b in UntilPromptOpen(run)) yield return b;
            // A is held, not pressed and released, because the game is expected to end while it is
            // still down.
            run.Set(GameRun.Button.A, true);
            foreach (bool b in run.Wait(120)) yield return b;
            // This is reached only if the game is still running after 120 frames. The false then
            // fails the run.
            yield return false;
        }

        [Fact]
        public void StartPausesAndBackAsksBeforeLeavingTheLevelAndTheGame()
        {
            GameRun.Start(GameRun.NewSaveFolder(), PauseAndLeave);
        }

        #endregion

        #region Storage trouble

        /// <summary>
        /// An unreadable settings file puts the game into the storage error state within 120
        /// frames. Every setting is then at its default, and both tables have their full sizes of
        /// 24 and 6.
        /// </summary>
        public static IEnumerable<bool> UnreadableConfig(GameRun run)
        {
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.STORAGE_DEVICE_ERROR), 120)) yield return b;
            Assert.Equal(GameEngine.Difficulty.NORMAL, GameEngine.gameSettingsData.GameDifficulty);
            Assert.Equal(GameEngine.SwitchState.ON, GameEngine.gameSettingsData.GamePadRumble);
            Assert.Equal(8, GameEngine.gameSettingsData.GameSoundVolume);
            Assert.Equal(1, GameEngine.gameSettingsData.HighestLevelAchieved);
            Assert.Equal(24, GameEngine.highScoreData.Count);
            Assert.Equal(6, GameEngine.survivalTimeData.Count);

            // The error screen gives way to the title within 400 frames. The volume there is 0.8,
            // matching the default setting of 8.
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.TITLE_SCREEN), 400)) yield return b;
            Assert.Equal(0.8f, SfxVolume(run.Game), 3);

            // and the game plays on from there
            foreach (bool b in run.Press(GameRun.Button.Start)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.LEVEL_SELECT));
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            Assert.True(GameRun.In(GameEngine.GameState.GAME_RUNNING));
            foreach (bool b in run.Wait(10)) yield return b;
        }

        [Fact]
        public void UnreadableConfigShowsTheStorageErrorThenDefaultsAndTheTitle()
        {
            string home = GameRun.NewSaveFolder();
            string cfg = GameRun.SaveFile(home, "eos_game.cfg");
            Directory.CreateDirectory(Path.GetDirectoryName(cfg));
            // Text that is not XML makes loading the settings fail.
            File.WriteAllText(cfg, "garbage");
            GameRun.Start(home, UnreadableConfig);
        }

        /// <summary>
        /// A score table of the wrong size leads to the same error state. Difficulty reads NORMAL
        /// even though the settings file says HARD, so the saved settings are replaced by defaults
        /// too, not just the table.
        /// </summary>
        public static IEnumerable<bool> ShortScoreTable(GameRun run)
        {
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.STORAGE_DEVICE_ERROR), 600)) yield return b;
            Assert.Equal(24, GameEngine.highScoreData.Count);
            Assert.Equal(GameEngine.Difficulty.NORMAL, GameEngine.gameSettingsData.GameDifficulty);

            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.TITLE_SCREEN), 400)) yield return b;
            // the self test loaded the levels already: once is enough
            Assert.Equal(31, run.Game.levelData.Count);
        }

        [Fact]
        public void ScoreTableOfTheWrongSizeFailsTheSelfTestTheSameWay()
        {
            string home = GameRun.NewSaveFolder();
            // A table of 10 entries, where the game keeps 24, is the only thing wrong in this save
            // folder.
            WriteXml(home, "eos_highscores.lst", new GameEngine.HighScoreData(10));
            // No CreateDirectory is needed here because WriteXml has already made the folder.
            string cfg = GameRun.SaveFile(home, "eos_game.cfg");
            // The settings are valid and differ from every default. A NORMAL difficulty afterwards
            // therefore shows that the settings were reset along with the short table, not merely
            // left unread.
            File.WriteAllText(cfg, "<?xml version=\"1.0\"?><GameSettingsData><GamePadRumble>OFF</GamePadRumble>" +
                "<GameDifficulty>HARD</GameDifficulty><GameSoundVolume>2</GameSoundVolume><HighestLevelAchieved>4</HighestLevelAchieved></GameSettingsData>");
            GameRun.Start(home, ShortScoreTable, withPad: false);
        }

        #endregion
    }
}
