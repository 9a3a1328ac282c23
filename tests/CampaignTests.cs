/*
 * Plays the campaign through separate game processes and checks where each one ends up. Seed makes
 * a fresh save folder with levels unlocked, and StartAll runs several GameRun processes in
 * parallel threads. Each test script is an iterator that yields one bool per frame: true goes on,
 * and false fails the run. StartLevel, DefeatBoss and Aim are the shared steps: menu navigation,
 * the boss fight, and right-stick aiming. Saved files are read only after every process has ended.
 * The rank bands are checked by calling the private rank method directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Every_Other_Shooter;
using Xunit;

namespace EveryOtherShooter.Tests
{
    /// <summary>
    /// The campaign from level select on: the end of the trial, the six bosses, and the survival level.
    /// Fights are shortened by lowering a boss's hit points once it is on screen; everything else is
    /// played with the pad. Independent games run side by side, each in its own process.
    /// </summary>
    public class CampaignTests
    {
        #region helpers
        // a save folder whose config has levels up to highestLevel unlocked
        static string Seed(int highestLevel)
        {
            // The game is first run to the title without a pad so it writes its save files. Then
            // one tag in the config is rewritten, for example Seed(30) turns
            // "<HighestLevelAchieved>1<" into "<HighestLevelAchieved>30<". This relies on the
            // fresh config holding 1 there; any other text is left as it was.
            string home = GameRun.NewSaveFolder();
            GameRun.Start(home, StartTests.ReachTitle, withPad: false);
            string cfg = GameRun.SaveFile(home, "eos_game.cfg");
            File.WriteAllText(cfg, File.ReadAllText(cfg).Replace("<HighestLevelAchieved>1<", "<HighestLevelAchieved>" + highestLevel + "<"));
            return home;
        }

        // several games at once, each its own process; rethrows the first failure
        static void StartAll(params Action[] runs)
        {
            // Every thread writes to this one variable, and the ?? keeps whichever failure was
            // stored first.
            Exception failure = null;
            Thread[] threads = runs.Select(r => new Thread(() =>
            {
                try { r(); }
                catch (Exception e) { failure = failure ?? e; }
            })).ToArray();
            // Every thread is started before any is joined, so the processes overlap. A failure is
            // rethrown only after all of them have ended.
            foreach (Thread t in threads) t.Start();
            foreach (Thread t in threads) t.Join();
            if (failure != null)
                throw failure;
        }

        // from the title through level select into the level
        static IEnumerable<bool> StartLevel(GameRun run, int number)
        {
            foreach (bool b in StartTests.ReachTitle(run)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.Start)) yield return b;
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.LEVEL_SELECT), 60)) yield return b;
            // Survival, level 31, is one press left from the first entry. Every other level takes
            // number − 1 presses right, so level 5 takes four.
            if (number == 31)
                foreach (bool b in run.Press(GameRun.Button.DPadLeft)) yield return b;
            else
                for (int i = 1; i < number; i++)
                    foreach (bool b in run.Press(GameRun.Button.DPadRight)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.GAME_RUNNING), 60)) yield return b;
            // Catches a menu press that was missed or doubled, since the level number would then
            // be off.
            Assert.Equal(number, run.Game.level.LevelNumber);
        }

        // right stick towards the target, in the nearest of the eight directions the ship fires
        static void Aim(GameRun run, Vector2? target)
        {
            // With no target both axes stay at 0, which centres the stick and stops the firing.
            short x = 0, y = 0;
            if (target != null)
            {
                Vector2 d = target.Value - run.Game.level.player.pos;
                // The direction is snapped to the nearest multiple of 45°. For d = (10, 9), atan2
                // is 0.733 rad, 0.733 / 0.785 rounds to 1, and the angle becomes 45°.
                double angle = Math.Round(Math.Atan2(d.Y, d.X) / (Math.PI / 4)) * (Math.PI / 4);
                // A 45° angle gives x = y = round(0.7071 × 32767) = 23170. Straight right gives
                // (32767, 0).
                x = (short)Math.Round(Math.Cos(angle) * 32767);
                y = (short)Math.Round(Math.Sin(angle) * 32767);     // axis 3 is inverted: + fires down the screen
            }
            run.SetAxis(2, x);
            run.SetAxis(3, y);
        }

        /// <summary>
        /// Waits for the boss with its bar, brings it (and Toby) down to one hit point once it is on
        /// screen and shoots at it until the game shows BOSS_DEFEATED and then the tally
        /// </summary>
        static IEnumerable<bool> DefeatBoss(GameRun run, string bossType)
        {
            Level level = run.Game.level;
            // The run fails if no boss has appeared within 900 frames.
            foreach (bool b in run.Until(() => level.enemies.Any(e => e.IsBoss), 900)) yield return b;
            Enemy boss = level.enemies.First(e => e.IsBoss);
            Assert.Equal(bossType, boss.Type);
            Assert.Equal(200, boss.HitPoints);
            Assert.True(run.Game.levelData[level.LevelNumber - 1].IsBossLevel);

            // This loops once per frame until BOSS_DEFEATED. It yields false after 3600 frames, or
            // on GAME_OVER, which fails the run.
            for (int i = 0; !GameRun.In(GameEngine.GameState.BOSS_DEFEATED); i++)
            {
                Enemy target = null;
                // Hit points are changed and targets chosen only while the level is actually
                // playing.
                if (GameRun.In(GameEngine.GameState.GAME_RUNNING))
                {
                    // The boss is preferred, since OrderBy puts it first, and Toby is the
                    // fallback. Enemies that are materializing or exploding are passed over, so
                    // the ship does not aim at them.
                    target = level.enemies.Where(e => (e.IsBoss || e.Type == "Toby") &&
                                                      e.currentState != Enemy.State.MATERIALIZING &&
                                                      e.currentState != Enemy.State.EXPLODING)
                                          .OrderBy(e => e.IsBoss ? 0 : 1).FirstOrDefault();
                    // With one hit point left, the next shot that lands destroys the target.
                    if (target != null && target.HitPoints > 1)
                        target.HitPoints = 1;
                }
                Aim(run, target == null ? (Vector2?)null : target.pos);
                yield return i < 60 * 60 && !GameRun.In(GameEngine.GameState.GAME_OVER);
            }
            // The stick is centred so that no more shots are fired while the game moves on to the
            // tally.
            Aim(run, null);
            Assert.Equal(bossType, boss.Type);
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.LEVEL_TALLY), 600)) yield return b;
        }
        #endregion

        #region 9: the trial ends after level 5
        public static IEnumerable<bool> TrialEndsAfterLevel5(GameRun run)
        {
            foreach (bool b in StartLevel(run, 5)) yield return b;
            foreach (bool b in DefeatBoss(run, "Korgull")) yield return b;
            // The tally is allowed up to 90 seconds of frames to finish.
            foreach (bool b in run.Until(() => !GameRun.In(GameEngine.GameState.LEVEL_TALLY), 60 * 90)) yield return b;
            // In trial mode the game shows this screen after level 5 instead of starting level 6.
            Assert.Equal(GameEngine.GameState.TRIAL_EXPIRED, GameEngine.currentGameState);

            // A offers the purchase, but nothing is bought here: still the trial, still this screen
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            foreach (bool b in run.Wait(60)) yield return b;
            // A was pressed and 60 frames have passed. Guide still reports trial mode and the game
            // has stayed on this screen.
            Assert.True(Guide.IsTrialMode);
            Assert.Equal(GameEngine.GameState.TRIAL_EXPIRED, GameEngine.currentGameState);

            // B quits: the game ends by itself, this script never finishes
            run.Set(GameRun.Button.B, true);
            // B is held with Set rather than Press, since the game exits before a release could be
            // read. Exiting ends the process with no failure recorded. If 120 frames go by
            // instead, Assert.Fail fails the run.
            for (int i = 0; i < 120; i++)
                yield return true;
            Assert.Fail("B on the trial expired screen did not quit the game");
        }

        public static IEnumerable<bool> FullVersionGoesOnToLevel6(GameRun run)
        {
            foreach (bool b in StartLevel(run, 5)) yield return b;
            foreach (bool b in DefeatBoss(run, "Korgull")) yield return b;
            foreach (bool b in run.Until(() => !GameRun.In(GameEngine.GameState.LEVEL_TALLY), 60 * 90)) yield return b;
            // Same path as the trial script but with trial off: after the tally, level 6 is
            // running.
            Assert.Equal(GameEngine.GameState.GAME_RUNNING, GameEngine.currentGameState);
            Assert.Equal(6, run.Game.level.LevelNumber);
        }

        [Fact]
        public void TrialEndsAfterLevel5WhereANeverBuysAndBQuits()
        {
            // Both processes start from the same kind of seed and differ only in the trial flag.
            StartAll(() => GameRun.Start(Seed(5), TrialEndsAfterLevel5),
                     () => GameRun.Start(Seed(5), FullVersionGoesOnToLevel6, trial: false));
        }
        #endregion

        #region 10: the bosses
        public static IEnumerable<bool> Crushinator(GameRun run)
        {
            foreach (bool b in StartLevel(run, 10)) yield return b;
            foreach (bool b in DefeatBoss(run, "Crushinator")) yield return b;
        }

        public static IEnumerable<bool> VladThenTheTaunt(GameRun run)
        {
            foreach (bool b in StartLevel(run, 15)) yield return b;

            // Vlad's laser: its sound starts once an attack, not again on every frame of the beam
            Func<bool> shooting = () => run.Game.level.enemies.Any(e => e.Type == "Vlad" && e.currentState == Enemy.State.SHOOTING);
            // The run fails if Vlad has not entered SHOOTING within 20 seconds.
            foreach (bool b in run.Until(shooting, 60 * 20)) yield return b;
            // The list is fetched once by reflection from AudioEngine's private field. Because it
            // is the engine's own list object, reading it each frame shows the cues active at that
            // moment.
            List<Cue> cues = (List<Cue>)typeof(AudioEngine).GetField("ActiveCues", BindingFlags.NonPublic | BindingFlags.Instance)
                                                           .GetValue(run.Game.audioEngine);
            HashSet<Cue> blasts = new HashSet<Cue>();
            // The HashSet collects every distinct LaserBlast cue seen while Vlad is shooting. A
            // cue that stays active for many frames is counted once. Assert.Single then requires
            // exactly one over the whole attack.
            foreach (bool b in run.Until(() => { blasts.UnionWith(cues.Where(c => c.Name == "LaserBlast")); return !shooting(); }, 600)) yield return b;
            Assert.Single(blasts);

            foreach (bool b in DefeatBoss(run, "Vlad")) yield return b;
            foreach (bool b in run.Until(() => !GameRun.In(GameEngine.GameState.LEVEL_TALLY), 60 * 90)) yield return b;
            // After the Vlad level the game shows PLAYER_TAUNT and then goes on to level 16 within
            // 10 seconds.
            Assert.Equal(GameEngine.GameState.PLAYER_TAUNT, GameEngine.currentGameState);
            foreach (bool b in run.Until(() => !GameRun.In(GameEngine.GameState.PLAYER_TAUNT), 60 * 10)) yield return b;
            Assert.Equal(GameEngine.GameState.GAME_RUNNING, GameEngine.currentGameState);
            Assert.Equal(16, run.Game.level.LevelNumber);
        }

        public static IEnumerable<bool> Juggernaut(GameRun run)
        {
            foreach (bool b in StartLevel(run, 20)) yield return b;
            foreach (bool b in DefeatBoss(run, "Juggernaut")) yield return b;
        }

        public static IEnumerable<bool> Piledriver(GameRun run)
        {
            foreach (bool b in StartLevel(run, 25)) yield return b;
            foreach (bool b in DefeatBoss(run, "Piledriver")) yield return b;
        }

        public static IEnumerable<bool> TobyMechThenTheMegaTally(GameRun run)
        {
            foreach (bool b in StartLevel(run, 30)) yield return b;
            foreach (bool b in DefeatBoss(run, "TobyMech")) yield return b;
            // Beating TobyMech leaves no Toby behind, apart from any that are still exploding.
            Assert.DoesNotContain(run.Game.level.enemies, e => e.Type == "Toby" && e.currentState != Enemy.State.EXPLODING);
            foreach (bool b in run.Until(() => !GameRun.In(GameEngine.GameState.LEVEL_TALLY), 60 * 90)) yield return b;
            // After the last boss the game shows MEGA_TALLY, which must give way to THANKS_SCREEN
            // within 25 seconds.
            Assert.Equal(GameEngine.GameState.MEGA_TALLY, GameEngine.currentGameState);
            foreach (bool b in run.Until(() => !GameRun.In(GameEngine.GameState.MEGA_TALLY), 60 * 25)) yield return b;
            Assert.Equal(GameEngine.GameState.THANKS_SCREEN, GameEngine.currentGameState);
        }

        // Korgull (level 5) is fought in the trial test above
        [Fact]
        public void EachBossLevelBringsItsBossAndLeadsOn()
        {
            // Each of the five boss runs gets its own folder with every level up to 30 unlocked,
            // and all five run at once.
            StartAll(() => GameRun.Start(Seed(30), Crushinator, trial: false),
                     () => GameRun.Start(Seed(30), VladThenTheTaunt, trial: false),
                     () => GameRun.Start(Seed(30), Juggernaut, trial: false),
                     () => GameRun.Start(Seed(30), Piledriver, trial: false),
                     () => GameRun.Start(Seed(30), TobyMechThenTheMegaTally, trial: false));
        }
        #endregion

        #region 11: survival
        public static IEnumerable<bool> SurviveAndEnterInitials(GameRun run)
        {
            foreach (bool b in StartLevel(run, 31)) yield return b;
            Level level = run.Game.level;

            // waves keep coming, and a smart bomb and a slow-down show up, until the ship is lost
            int waves = 0, enemies = 0;
            bool smartBomb = false, slowDown = false;
            for (int i = 0; !GameRun.In(GameEngine.GameState.GAME_OVER); i++)
            {
                // A wave is counted each frame the enemy count rises during play. Two arrivals on
                // the same frame count as one.
                if (level.enemies.Count > enemies && GameRun.In(GameEngine.GameState.GAME_RUNNING))
                    waves++;
                enemies = level.enemies.Count;
                // OfType keeps only the Pickup items in level.pickups.
                foreach (Pickup p in level.pickups.OfType<Pickup>())
                {
                    smartBomb |= p.pickupType == Pickup.PickupType.SMART_BOMB;
                    slowDown |= p.pickupType == Pickup.PickupType.SLOW_DOWN;
                }
                if (smartBomb && slowDown && run.Game.numberOfLives > 1)
                    run.Game.numberOfLives = 1;     // seen enough: the next ship lost ends the game
                // The run fails if the ship has not been lost within 7200 frames.
                yield return i < 60 * 120;
            }
            float time = run.Game.gameStats.totalTime;
            // Requires about one wave every two seconds. At 45.3 s, (int)22.65 is 22, so at least
            // 21 waves are needed.
            Assert.True(waves >= (int)(time / 2) - 1, waves + " waves in " + time + " s");
            Assert.True(smartBomb && slowDown);

            // the rank for the time survived, then the initials for the best times table
            foreach (bool b in run.Until(() => level.RankMessage2 != null && level.RankMessage2 != "", 60 * 10)) yield return b;
            // The expected rank follows the bands checked in SurvivalRankBoundaries, so 75 s, for
            // example, must read INTRUDER.
            Assert.Equal(time < 30 ? "UNLISTED, TRY PRACTICING" : time < 60 ? "CHICKEN" : time < 90 ? "INTRUDER" :
                         time < 120 ? "CADET" : time < 150 ? "COLONEL" : time < 180 ? "CAPTAIN" : "GENERAL", level.RankMessage2);
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.ENTER_SURVIVAL_INITIALS_SCREEN), 60 * 10)) yield return b;
            // Up moves the first letter from A to B. The three A presses accept it and the two
            // letters still at A, which gives the BAA checked by the test below.
            foreach (bool b in run.Press(GameRun.Button.DPadUp)) yield return b;         // A -> B
            for (int i = 0; i < 3; i++)
                foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.BEST_TIMES_SCREEN), 60 * 5)) yield return b;
        }

        public static IEnumerable<bool> FiftyKeysThenGameOver(GameRun run)
        {
            foreach (bool b in StartLevel(run, 1)) yield return b;
            // as if the keys of ten levels had been collected; the last life is then lost
            run.Game.gameStats.totalKeys = 50;
            run.Game.numberOfLives = 1;
            // No stick or button is touched here, so the ship is left to be hit; the run fails if
            // that takes more than 60 seconds.
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.GAME_OVER), 60 * 60)) yield return b;
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.SURVIVAL_UNLOCK), 60 * 10)) yield return b;
            // Survival becomes the highest level in the settings, and the test below also finds it
            // in the saved config.
            Assert.Equal(31, GameEngine.gameSettingsData.HighestLevelAchieved);
        }

        [Fact]
        public void SurvivalTimeIsRankedAndKeptAndFiftyKeysUnlockIt()
        {
            // These are assigned inside the threads and read only after StartAll has joined them
            // all.
            string survivor = null, collector = null, times = null;
            StartAll(() =>
            {
                // any time beats the last of the table
                survivor = Seed(31);
                times = GameRun.SaveFile(survivor, "eos_survivaltimes.lst");
                // The stored time 34 becomes 1, the rewrite the existing comment above relies on.
                File.WriteAllText(times, File.ReadAllText(times).Replace("<float>34</float>", "<float>1</float>"));
                GameRun.Start(survivor, SurviveAndEnterInitials, trial: false);
            }, () =>
            {
                collector = Seed(1);
                GameRun.Start(collector, FiftyKeysThenGameOver, trial: false);
            });

            // Once both processes have ended, the table on disk holds BAA, no longer holds LED,
            // and the collector's config lists level 31.
            string kept = File.ReadAllText(times);
            Assert.Contains("<string>BAA</string>", kept);
            Assert.DoesNotContain("<string>LED</string>", kept);
            Assert.Contains("<HighestLevelAchieved>31<", File.ReadAllText(GameRun.SaveFile(collector, "eos_game.cfg")));
        }

        // the rank kept with a best time: each band starts at a whole half minute
        [Fact]
        public void SurvivalRankBoundaries()
        {
            // The private method is called by reflection on an object created without running
            // GameEngine's constructor, so no game or window is made. This works only while the
            // method uses no instance state.
            MethodInfo rank = typeof(GameEngine).GetMethod("GetSurvivalRank", BindingFlags.NonPublic | BindingFlags.Instance);
            object game = RuntimeHelpers.GetUninitializedObject(typeof(GameEngine));
            // Each pair tests both sides of a band edge, for example 29.99 vs 30, with 3600
            // checking that GENERAL has no upper limit.
            var expected = new (float, string)[] {
                (0f, "UNLISTED, TRY PRACTICING"), (29.99f, "UNLISTED, TRY PRACTICING"),
                (30f, "CHICKEN"), (59.99f, "CHICKEN"), (60f, "INTRUDER"), (89.99f, "INTRUDER"),
                (90f, "CADET"), (119.99f, "CADET"), (120f, "COLONEL"), (149.99f, "COLONEL"),
                (150f, "CAPTAIN"), (179.99f, "CAPTAIN"), (180f, "GENERAL"), (3600f, "GENERAL") };
            foreach ((float time, string name) in expected)
                Assert.Equal(name, (string)rank.Invoke(game, new object[] { time }));
        }
        #endregion
    }
}
