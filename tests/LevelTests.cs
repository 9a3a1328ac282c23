using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Every_Other_Shooter;
using Xunit;

namespace EveryOtherShooter.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Private instance members of the game are read and called through reflection; a renamed
        /// member makes GetField or GetMethod return null and the test fails with a
        /// NullReferenceException.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        #region Pad and game helpers

        static int SelectedLevel(GameRun run)
        {
            return (int)typeof(GameEngine).GetField("selectedLevel", Private).GetValue(run.Game);
        }

        // whether a cue of the sound bank is sounding now (MonoGame keeps one sound object per cue name)
        static bool Sounding(string cue)
        {
            object sounds = typeof(SoundBank).GetField("_sounds", Private).GetValue(GameEngine.soundBank);
            // Takes the first sound object stored under the cue name.
            object sound = ((Array)((System.Collections.IDictionary)sounds)[cue]).GetValue(0);
            // The Playing property is looked up as public or non-public, so either visibility is
            // found.
            return (bool)sound.GetType().GetProperty("Playing", Private | BindingFlags.Public).GetValue(sound);
        }

        static short Axis(float v)
        {
            // Maps a stick value in -1..1 to the pad's short range, clamped to ±32767 so -1 gives
            // -32767 and never -32768; 0.5 gives 16383, since the cast truncates 16383.5.
            return (short)MathHelper.Clamp(v * 32767, -32767, 32767);
        }

        /// <summary>
        /// Set by the scripts around single phases and read by every Steer call; being static, they
        /// stay set for later runs in the process if a script stops before clearing them.
        /// </summary>
        static bool holdFire;
        static bool seekDeath;

        // One frame of a simple player: keeps away from enemies (shield up when one comes close), walks to
        // pickups and crystals, and fires at the nearest enemy with the right stick. Seeking death, it walks
        // into the nearest enemy instead.
        static void Steer(GameRun run)
        {
            Level level = run.Game.level;
            Player player = level.player;
            Vector2 move = Vector2.Zero, aim = Vector2.Zero;
            bool shield = false;
            if (player != null && player.isAlive)
            {
                // Any enemy bullet or shrapnel within 80 of the ship raises the shield.
                foreach (SpriteList shots in new[] { level.enemyBullets, level.shrapnel })
                    for (int i = 0; i < shots.Count; i++)
                        shield |= Vector2.Distance(shots[i].pos, player.pos) < 80;
                float nearest = float.MaxValue;
                for (int i = 0; i < level.enemies.Count; i++)
                {
                    Enemy enemy = level.enemies[i];
                    Vector2 away = player.pos - enemy.pos;
                    // At least 1, so a ship sitting on an enemy does not divide by zero.
                    float distance = Math.Max(away.Length(), 1);
                    // The push grows as the enemy comes closer: a non-mine at 100 pushes (200 -
                    // 100) / 50 = 2, a mine at 100 pushes nothing.
                    float keep = enemy.Type == "Mine" ? 100 : 200;
                    if (distance < keep)
                        move += away / distance * (keep - distance) / 50;
                    shield |= distance < 70;
                    // Immune enemies are never aimed at; aim points from the ship to the nearest
                    // other enemy.
                    if (!enemy.Immune && distance < nearest)
                    {
                        nearest = distance;
                        aim = -away;
                    }
                }
                Sprite goal = null;
                List<Sprite> goals = new List<Sprite>(level.pickups);
                goals.AddRange(level.crystals);
                foreach (Sprite pickup in goals)
                    if (goal == null || Vector2.Distance(pickup.pos, player.pos) < Vector2.Distance(goal.pos, player.pos))
                        goal = pickup;
                if (goal != null)
                    move += 2 * Vector2.Normalize(goal.pos - player.pos + new Vector2(0.01f, 0));
                Rectangle bounds = GameEngine.gameBounds;
                // Within 60 of an edge the ship is pushed back inward, up to 2 at the edge itself:
                // 30 from the left adds +1.
                move.X += Math.Max(0, 60 - (player.pos.X - bounds.Left)) / 30 - Math.Max(0, 60 - (bounds.Right - player.pos.X)) / 30;
                move.Y += Math.Max(0, 60 - (player.pos.Y - bounds.Top)) / 30 - Math.Max(0, 60 - (bounds.Bottom - player.pos.Y)) / 30;
                if (seekDeath)
                {
                    // Heads straight for the nearest non-immune enemy and drops the avoidance,
                    // pickups and shield gathered above.
                    move = aim;
                    shield = false;
                }
                // Only a vector longer than 1 is shortened, so small moves keep their size.
                if (move.Length() > 1)
                    move.Normalize();
                if (aim != Vector2.Zero)
                    aim.Normalize();
                // A zero right stick fires nothing.
                if (holdFire || seekDeath)
                    aim = Vector2.Zero;
            }
            // && stops before the player is read when shield is false, so a missing player does no
            // harm; with no living player, both sticks stay centred.
            run.Set(GameRun.Button.RightShoulder, shield && player.currentShieldValue > 10);
            run.SetAxis(0, Axis(move.X));
            run.SetAxis(1, Axis(move.Y)); // the raw Y axes point down, as the screen does
            run.SetAxis(2, Axis(aim.X));
            run.SetAxis(3, Axis(aim.Y));
        }

        static string Census(GameRun run)
        {
            Level level = run.Game.level;
            string census = run.Frame + " " + GameEngine.currentGameState + " t=" + level.levelTimer.ToString("0.0") +
                            " score=" + run.Game.playerScore + " lives=" + run.Game.numberOfLives +
                            " crystals=" + level.crystalsCollected + " keys=" + level.keysCollected +
                            " waves=" + level.waveList.enemyQueue.Count + " enemies:";
            // Copied to an array before the enemy list is walked.
            foreach (Enemy enemy in level.enemies.ToArray())
                census += " " + enemy.Type;
            return census;
        }

        // plays (steering) until the condition holds; the run fails after maxFrames
        static IEnumerable<bool> PlayUntil(GameRun run, Func<bool> condition, int maxFrames)
        {
            // The condition is tested before every frame, so one already true runs no frame; the
            // value turns false once maxFrames frames have passed.
            for (int i = 0; !condition(); i++)
            {
                Steer(run);
                // Logs the state every 120 frames.
                if (run.Frame % 120 == 0)
                    Console.WriteLine(Census(run));
                yield return i < maxFrames;
            }
        }

        // a pickup as the level makes it (at random, when it makes one), moved near the player
        static void PlaceNear(GameRun run, string create)
        {
            Level level = run.Game.level;
            int count = level.pickups.Count;
            // The Create method is private and may make nothing; only a pickup it added, found at
            // the old count, is moved.
            typeof(Level).GetMethod(create, Private).Invoke(level, null);
            if (level.pickups.Count > count)
                level.pickups[count].pos = level.player.pos + new Vector2(level.player.pos.X < GameEngine.center.X ? 80 : -80, 0);
        }

        static bool Any(GameRun run, string type)
        {
            return Array.Exists(run.Game.level.enemies.ToArray(), e => e.Type == type);
        }

        static IEnumerable<bool> StartLevelOne(GameRun run)
        {
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.TITLE_SCREEN))) yield return b;
            foreach (bool b in run.Press(GameRun.Button.Start)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            Assert.Equal(GameEngine.GameState.GAME_RUNNING, GameEngine.currentGameState);
            Assert.Equal(1, run.Game.level.LevelNumber);
        }

        // a GameEngine without a running game, for the rules that need none
        static GameEngine IdleEngine()
        {
            // Built without running its constructor, so no window or device is made; only fields a
            // test sets hold values.
            GameEngine engine = (GameEngine)RuntimeHelpers.GetUninitializedObject(typeof(GameEngine));
            // The finalizer must not run on an object whose constructor never ran.
            GC.SuppressFinalize(engine);
            return engine;
        }

        #endregion

        #region Level select

        public static IEnumerable<bool> WalkLevelSelect(GameRun run)
        {
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.TITLE_SCREEN))) yield return b;
            foreach (bool b in run.Press(GameRun.Button.Start)) yield return b;
            Assert.Equal(GameEngine.GameState.LEVEL_SELECT, GameEngine.currentGameState);
            // A new save starts the selection at level 1.
            Assert.Equal(1, SelectedLevel(run));

            // left from level 1 wraps to 31, right from 31 back to 1
            foreach (bool b in run.Press(GameRun.Button.DPadLeft)) yield return b;
            Assert.Equal(31, SelectedLevel(run));
            foreach (bool b in run.Press(GameRun.Button.DPadRight)) yield return b;
            Assert.Equal(1, SelectedLevel(run));
            foreach (bool b in run.Press(GameRun.Button.DPadRight)) yield return b;
            Assert.Equal(2, SelectedLevel(run));

            // level 2 is locked on a new save: A refuses it and stays
            Assert.False(Sounding("ImpossibleEcho"));
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            Assert.True(Sounding("ImpossibleEcho"));
            Assert.Equal(GameEngine.GameState.LEVEL_SELECT, GameEngine.currentGameState);
            Assert.Equal(2, SelectedLevel(run));

            // B goes back to the title
            foreach (bool b in run.Press(GameRun.Button.B)) yield return b;
            Assert.Equal(GameEngine.GameState.TITLE_SCREEN, GameEngine.currentGameState);

            // Start from an attract screen (the title's wait skipped) comes back; A on level 1 starts it
            run.Game.attractTimer = 0;
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.HIGH_SCORE_SCREEN), 60)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.Start)) yield return b;
            Assert.Equal(GameEngine.GameState.LEVEL_SELECT, GameEngine.currentGameState);
            foreach (bool b in run.Press(GameRun.Button.DPadLeft)) yield return b;
            Assert.Equal(1, SelectedLevel(run));
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            Assert.Equal(GameEngine.GameState.GAME_RUNNING, GameEngine.currentGameState);
            Assert.Equal(1, run.Game.level.LevelNumber);
            Assert.Equal(5, run.Game.numberOfLives);
        }

        [Fact]
        public void LevelSelectWalksWrapsRefusesLockedLevelsAndStartsUnlockedOnes()
        {
            GameRun.Start(GameRun.NewSaveFolder(), WalkLevelSelect);
        }

        [Fact]
        public void HighestLevelAchievedUnlocksTheLevelsUpToIt()
        {
            GameEngine engine = IdleEngine();
            engine.levelData = new List<LevelStructure>();
            // gameSettingsData is static and shared by the other tests; the saved value is put
            // back even if LoadLevelData throws.
            GameEngine.GameSettingsData settings = GameEngine.gameSettingsData;
            try
            {
                GameEngine.gameSettingsData.HighestLevelAchieved = 3;
                typeof(GameEngine).GetMethod("LoadLevelData", Private).Invoke(engine, null);
            }
            finally
            {
                GameEngine.gameSettingsData = settings;
            }

            Assert.Equal(31, engine.levelData.Count);
            for (int level = 1; level <= 31; level++)
            {
                Assert.Equal(level, engine.levelData[level - 1].LevelNumber);
                // Levels above HighestLevelAchieved are locked: with 3, levels 1 to 3 are open.
                Assert.Equal(level > 3, engine.levelData[level - 1].IsLocked);
            }
        }

        #endregion

        #region Playing a level

        public static IEnumerable<bool> PlayLevelOne(GameRun run)
        {
            foreach (bool b in StartLevelOne(run)) yield return b;
            Level level = run.Game.level;

            // the enemies of level 1 (NORMAL) materialize: 4 mines and 12 Phobos; five waves wait in the queue
            foreach (bool b in run.Until(() => level.enemies.Count == 16 && level.waveList.enemyQueue.Count == 5, 600)) yield return b;

            // fight: shots destroy enemies for points; the first wave (two Martyrs) comes at 10 s,
            // or as soon as the field is clear
            float waveOutAt = 0;
            bool fieldCleared = false;
            // Ends at 10.5 s on the level timer; the run fails after 1800 frames.
            for (int f = 0; level.levelTimer < 10.5f; f++)
            {
                Steer(run);
                int queued = level.waveList.enemyQueue.Count;
                // The first wave may leave early once the field is empty, so the timing check
                // below is waived then.
                fieldCleared |= queued == 5 && level.enemies.Count == 0;
                yield return f < 60 * 30;
                // Tested after the frame: the queue dropping from 5 to 4 marks the first wave
                // leaving.
                if (queued == 5 && level.waveList.enemyQueue.Count == 4)
                {
                    waveOutAt = level.levelTimer;
                    Assert.True(Any(run, "Martyr"));
                }
            }
            int kills = run.Game.gameStats.totalKills;
            Assert.True(kills > 0);
            // At least 100 points per kill.
            Assert.True(run.Game.playerScore >= 100 * kills);
            // The window of 9.9 to 10.2 s allows for the wave leaving between frames.
            Assert.True(fieldCleared || (waveOutAt >= 9.9f && waveOutAt <= 10.2f), "wave out at " + waveOutAt);

            // a key and a group of crystals, collected (holding fire, so the level goes on); each is made again
            // while it is missing, as crystals lying on the field hold a new group back and a life lost lets both time out
            int keys = level.keysCollected;
            holdFire = true;
            foreach (bool b in PlayUntil(run, () =>
            {
                // A key is made again only while none was collected and none lies on the field.
                if (level.keysCollected == keys && !level.pickups.Exists(p => ((Pickup)p).pickupType == Pickup.PickupType.KEY))
                    PlaceNear(run, "CreateKey");
                if (level.crystalsCollected == 0)
                    typeof(Level).GetMethod("CreateCrystalGrouping", Private).Invoke(level, null);
                return level.keysCollected > keys && level.crystalsCollected > 0;
            }, 1800)) yield return b;
            holdFire = false;
            Assert.Equal(level.keysCollected, run.Game.gameStats.totalKeys);
            Assert.Equal(level.crystalsCollected, run.Game.gameStats.totalCrystals);

            // when the last wave is out, skip to the end of the time limit: the warning, then the Negatron release
            foreach (bool b in PlayUntil(run, () => level.waveList.enemyQueue.Count == 0, 60 * 20)) yield return b;
            // levelData[0] is level 1; the timer is set just short of its limit.
            level.levelTimer = run.Game.levelData[0].TimeLimit - 0.1f;
            foreach (bool b in PlayUntil(run, () => level.levelWarning, 60)) yield return b;
            foreach (bool b in PlayUntil(run, () => Any(run, "Negatron"), 60)) yield return b;
            Assert.False(level.levelWarning);

            // a slow-down runs the level at a third of the speed
            PlaceNear(run, "CreateSlowDown");
            foreach (bool b in PlayUntil(run, () => level.slowDownActive, 600)) yield return b;
            Assert.Equal(0.33f, GameEngine.slowDownFactor);
            float time = level.levelTimer;
            // About one second of frames at a third of the speed moves the timer about 0.33 s; the
            // check is skipped if the ship dies before the 60 frames end.
            for (int f = 0; f < 60 && level.player.isAlive; f++)
            {
                Steer(run);
                yield return true;
            }
            if (level.player.isAlive)
                Assert.InRange(level.levelTimer - time, 0.25f, 0.4f);

            // a smart bomb clears the field for points, which ends the level
            PlaceNear(run, "CreateSmartBomb");
            int score = run.Game.playerScore;
            foreach (bool b in PlayUntil(run, () => run.Game.gameStats.totalBombsUsed == 1, 600)) yield return b;
            foreach (bool b in run.Until(() => !Any(run, "Negatron"), 60)) yield return b;
            // Clearing the field with the bomb is worth at least 425 points.
            Assert.True(run.Game.playerScore >= score + 425);

            // the last enemy gone, the tally counts up and level 2 starts, with the bonus for the lives left
            // (and the survival bonus if none was lost)
            foreach (bool b in PlayUntil(run, () => GameRun.In(GameEngine.GameState.LEVEL_TALLY), 60 * 20)) yield return b;
            // Taken before the tally: a final score of 12000 with 4 lives and none lost expects
            // 12000 + 3000 + 4000 = 19000.
            score = run.Game.playerScore + (level.survivalBonus ? 3000 : 0);
            int lives = run.Game.numberOfLives;
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.GAME_RUNNING), 60 * 90)) yield return b;
            Assert.Equal(2, run.Game.level.LevelNumber);
            Assert.Equal(score + 1000 * lives, run.Game.playerScore);
            Assert.Equal(2, GameEngine.gameSettingsData.HighestLevelAchieved);
        }

        [Fact]
        public void LevelOnePlaysThroughToLevelTwo()
        {
            string home = GameRun.NewSaveFolder();
            GameRun.Start(home, PlayLevelOne);

            // reaching level 2 unlocks it on the save
            Assert.Contains("<HighestLevelAchieved>2<", File.ReadAllText(GameRun.SaveFile(home, "eos_game.cfg")));
        }

        #endregion

        #region Losing

        public static IEnumerable<bool> LoseAllLives(GameRun run)
        {
            foreach (bool b in StartLevelOne(run)) yield return b;
            Level level = run.Game.level;
            foreach (bool b in PlayUntil(run, () => run.Game.playerScore > 0, 60 * 15)) yield return b;

            // two lives are enough to see both ends: a hit with a life to spare resets the level
            run.Game.numberOfLives = 2;
            seekDeath = true;
            foreach (bool b in PlayUntil(run, () => !level.player.isAlive, 60 * 15)) yield return b;
            Assert.Equal(GameEngine.GameState.LEVEL_RESET, GameEngine.currentGameState);
            Assert.Equal(1, run.Game.numberOfLives);
            int score = run.Game.playerScore;
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.GAME_RUNNING), 300)) yield return b;
            Assert.Same(level, run.Game.level);
            Assert.True(level.player.isAlive);

            // the last one ends the game
            foreach (bool b in PlayUntil(run, () => !level.player.isAlive, 60 * 15)) yield return b;
            Assert.Equal(GameEngine.GameState.GAME_OVER, GameEngine.currentGameState);
            Assert.Equal(0, run.Game.numberOfLives);
            seekDeath = false;
            // With seekDeath cleared and the ship dead, this centres both sticks before the
            // initials are entered.
            Steer(run); // the sticks let go
            score = run.Game.playerScore;

            // the score beats the table's bottom half: initials C, A, B with the pad
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.ENTER_INITIALS_SCREEN), 60 * 10)) yield return b;
            // Each slot starts at A: Up twice then A gives C, A alone gives A, Up once then A
            // gives B.
            foreach (bool b in run.Press(GameRun.Button.DPadUp)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.DPadUp)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.DPadUp)) yield return b;
            foreach (bool b in run.Press(GameRun.Button.A)) yield return b;
            foreach (bool b in run.Until(() => GameRun.In(GameEngine.GameState.HIGH_SCORE_SCREEN), 60 * 5)) yield return b;
            // The 13th place: the first of the bottom half, which holds only zeroes.
            Assert.Equal("CAB", GameEngine.highScoreData.PlayerName[12]);
            Assert.Equal(score, GameEngine.highScoreData.Score[12]);
        }

        [Fact]
        public void LosingTheLastLifeEndsTheGameAndAHighScoreIsEntered()
        {
            string home = GameRun.NewSaveFolder();
            // The first start, without a pad, only makes the game write its default table.
            GameRun.Start(home, StartTests.ReachTitle, withPad: false);

            // a table whose top half no first game beats, and whose bottom half any score does
            string table = GameRun.SaveFile(home, "eos_highscores.lst");
            int rank = 0;
            // The first 12 scores become 1000000, 999999, … 999989 and the rest 0; rank counts up
            // only in the first branch.
            File.WriteAllText(table, Regex.Replace(File.ReadAllText(table), @"<int>\d+</int>",
                m => "<int>" + (rank < 12 ? 1000000 - rank++ : 0) + "</int>"));

            GameRun.Start(home, LoseAllLives);

            MatchCollection names = Regex.Matches(File.ReadAllText(table), @"<string>(.*)</string>");
            MatchCollection scores = Regex.Matches(File.ReadAllText(table), @"<int>(\d+)</int>");
            Assert.Equal(24, names.Count);
            Assert.Equal("TRA", names[13].Groups[1].Value);
            Assert.Equal("JCV", names[11].Groups[1].Value);
            Assert.Equal("CAB", names[12].Groups[1].Value);
            Assert.True(int.Parse(scores[12].Groups[1].Value) > 0);
            Assert.Equal("999989", scores[11].Groups[1].Value);
            Assert.Equal("0", scores[13].Groups[1].Value);
            Assert.Equal("EDS", names[23].Groups[1].Value);
        }

        [Fact]
        public void HighScoreEntryLandsAtItsRankAndPushesTheRestDown()
        {
            GameEngine engine = IdleEngine();
            typeof(GameEngine).GetField("playerInitials", Private).SetValue(engine, new[] { "N", "E", "W" });
            GameEngine.HighScoreData table = GameEngine.highScoreData;
            bool saveDisabled = GameEngine.saveDisabled;
            try
            {
                // Both statics are replaced here and put back in finally, as the other tests share
                // them.
                GameEngine.saveDisabled = true;
                GameEngine.highScoreData = new GameEngine.HighScoreData(5);
                int[] scores = { 500, 400, 300, 200, 100 };
                for (int i = 0; i < 5; i++)
                {
                    GameEngine.highScoreData.PlayerName[i] = "P" + i;
                    GameEngine.highScoreData.Score[i] = scores[i];
                }

                // a tie does not beat an entry: 300 goes below the 300 there
                engine.playerScore = 300;
                typeof(GameEngine).GetMethod("SaveHighScore", Private).Invoke(engine, null);
                Assert.Equal(new[] { "P0", "P1", "P2", "NEW", "P3" }, GameEngine.highScoreData.PlayerName);
                // The earlier entry wins a tie, and the 100 at the bottom falls off.
                Assert.Equal(new[] { 500, 400, 300, 300, 200 }, GameEngine.highScoreData.Score);

                // the best score goes to the top
                engine.playerScore = 501;
                typeof(GameEngine).GetMethod("SaveHighScore", Private).Invoke(engine, null);
                // The 200 at the bottom falls off; the earlier NEW, now last, keeps its place.
                Assert.Equal(new[] { "NEW", "P0", "P1", "P2", "NEW" }, GameEngine.highScoreData.PlayerName);
                Assert.Equal(new[] { 501, 500, 400, 300, 300 }, GameEngine.highScoreData.Score);

                // one too low leaves the table as it is
                engine.playerScore = 300;
                typeof(GameEngine).GetMethod("SaveHighScore", Private).Invoke(engine, null);
                // 300 only ties the last entry, so it is not entered.
                Assert.Equal(new[] { 501, 500, 400, 300, 300 }, GameEngine.highScoreData.Score);
            }
            finally
            {
                GameEngine.highScoreData = table;
                GameEngine.saveDisabled = saveDisabled;
            }
        }

        #endregion
    }
}
