/*
 * Starts the game from an empty save folder until it reaches the title screen. It then checks that
 * the config and both score lists were written, and that an edited config is read back on a second
 * start.
 */
using System.Collections.Generic;
using System.IO;
using Every_Other_Shooter;
using Xunit;

namespace EveryOtherShooter.Tests
{
    public class StartTests
    {
        public static IEnumerable<bool> ReachTitle(GameRun run)
        {
            return run.Until(() => GameRun.In(GameEngine.GameState.TITLE_SCREEN));
        }

        public static IEnumerable<bool> ReachTitleAtVolume3(GameRun run)
        {
            foreach (bool b in ReachTitle(run)) yield return b;
            Assert.Equal(3, GameEngine.gameSettingsData.GameSoundVolume);
        }

        [Fact]
        public void StartsToTitleWritingSavesAndReadsThemBack()
        {
            string home = GameRun.NewSaveFolder();
            GameRun.Start(home, ReachTitle, withPad: false);

            foreach (string name in new[] { "eos_game.cfg", "eos_highscores.lst", "eos_survivaltimes.lst" })
                Assert.True(File.Exists(GameRun.SaveFile(home, name)), name);

            string cfg = GameRun.SaveFile(home, "eos_game.cfg");
            // Replace matches only if the first run wrote a volume of exactly 8. Otherwise the
            // file stays unchanged and the second run's volume check fails.
            File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("<GameSoundVolume>8<", "<GameSoundVolume>3<"));
            GameRun.Start(home, ReachTitleAtVolume3, withPad: false);
        }
    }
}
