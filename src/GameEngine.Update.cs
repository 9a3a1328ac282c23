using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Every_Other_Shooter
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class GameEngine : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Guide handling runs before the switch, so a state it changes is dispatched in the same
        /// frame.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // The Guide can open over the pause menu without a state change. This block is also
            // skipped once PAUSED_FOR_GUIDE is set, because re-entering it would overwrite the
            // saved states with PAUSED_FOR_GUIDE.
            if (Guide.IsVisible && (currentGameState != GameState.GAME_PAUSED) &&
                                   (currentGameState != GameState.PAUSED_FOR_GUIDE))
            {
                if (currentGameState == GameState.GAME_RUNNING)
                {
                    if (level != null)
                    {
                        foreach (Enemy baddies in level.enemies)
                        {
                            baddies.ShutUp();
                        }

                        if (level.player != null)
                            level.player.GamepadRumbleReset();
                    }
                }

                // These fields form a two-deep stack. origLastGameState keeps what lastGameState
                // held, so both fields can be put back when the Guide closes. The states are
                // assigned directly rather than through SetGameState, so delayTimer is not zeroed
                // and a LEVEL_RESET or GAME_OVER countdown resumes where it stopped.
                origLastGameState = lastGameState;
                lastGameState = currentGameState;
                currentGameState = GameState.PAUSED_FOR_GUIDE;
            }

            else if (currentGameState == GameState.PAUSED_FOR_GUIDE)
            {
                // The saved states come back only after the Guide has closed. Until then
                // UpdateGuidePaused runs and does nothing.
                if (Guide.IsVisible == false)
                {
                    currentGameState = lastGameState;
                    lastGameState = origLastGameState;
                }
            }

            switch (currentGameState)
            {

                case GameState.GAME_PAUSED:

                    // The level is not updated in this state, so a playing shield loop is paused
                    // here on each frame.
                    if (level.player.shieldSound != null)
                        if (level.player.shieldSound.IsPlaying)
                            level.player.shieldSound.Pause();

                    UpdatePauseMenu(gameTime);
                    break;

                case GameState.STORAGE_DEVICE_SELECT:
                    UpdateStorageDeviceSelectScreen(gameTime);
                    break;

                case GameState.SAVE_DISABLED_MESSAGE:
                    UpdateSaveDisabledScreen(gameTime);
                    break;

                case GameState.STORAGE_DEVICE_ERROR:
                    UpdateStorageDeviceErrorScreen(gameTime);
                    break;

                case GameState.PAUSED_FOR_GUIDE:
                    UpdateGuidePaused(gameTime);
                    break;

                case GameState.TITLE_SCREEN:
                    UpdateTitleScreen(gameTime);
                    HandleInput();
                    break;

                case GameState.GAME_RUNNING:

                    // Update Play Stats
                    gameStats.totalTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

                    level.Update(gameTime);
                    break;

                case GameState.LEVEL_RESET:

                    // delayTimer was zeroed on entry. The level keeps updating for 4 s before the
                    // player and level are reset.
                    delayTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (delayTimer >= 4.0f)
                    {
                        message = "";
                        level.player.Reset();
                        level.ResetLevel();
                        SetGameState(GameState.GAME_RUNNING);
                    }

                    else
                    {
                        level.Update(gameTime);
                    }

                    break;

                case GameState.LEVEL_TALLY:
                    UpdateTallyScreen(gameTime);
                    break;


                case GameState.LEVEL_SELECT:
                    UpdateLevelSelectScreen(gameTime);
                    break;


                case GameState.GAME_OVER:

                    // These are set on every GAME_OVER frame. The next screen starts with a 15 s
                    // attract timer at normal speed unless a later branch changes it.
                    attractTimer = 15.0f;
                    slowDownFactor = 1.0f;
                    delayTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    level.LevelMessage = "GAME OVER";




                    // If is survival then display Survival instead of high score
                    if (level.LevelNumber == 31)
                    {

                        // delayTimer counts from zero because SetGameState zeroed it on entry to
                        // GAME_OVER. The rank appears at 8 s and the game moves on at 16 s.
                        if (delayTimer >= 8.0f)
                        {
                            // This block runs on every frame from 8 s on, so assignedRank keeps
                            // the rank and its voice cue to once per game. It is cleared at 16 s.
                            if (assignedRank == false)
                            {
                                assignedRank = true;

                                // totalTime is truncated to whole seconds before ranking, so 59.9
                                // s becomes 59 and ranks CHICKEN. The 30-second bands must match
                                // GetSurvivalRank: under 30 UNLISTED, then 30–59, 60–89, 90–119,
                                // 120–149 and 150–179, and 180 or more GENERAL.
                                int t = (int)gameStats.totalTime;

                                level.RankMessage1 = "YOUR RANK IS:";


                                if (t < 30.0f)
                                {
                                    level.RankMessage2 = "UNLISTED, TRY PRACTICING";
                                    soundBank.PlayCue("hahahahu");
                                }
                                else if (t >= 30.0f && t < 60.0f)
                                {
                                    level.RankMessage2 = "CHICKEN";
                                    soundBank.PlayCue("chicken");
                                }

                                else if (t >= 60.0f && t < 90.0f)
                                {
                                    level.RankMessage2 = "INTRUDER";
                                    soundBank.PlayCue("intruder");
                                }

                                else if (t >= 90.0f && t < 120.0f)
                                {
                                    level.RankMessage2 = "CADET";
                                    soundBank.PlayCue("cadet");
                                }

                                else if (t >= 120.0f && t < 150.0f)
                                {
                                    level.RankMessage2 = "COLONEL";
                                    soundBank.PlayCue("colonel");
                                }

                                else if (t >= 150.0f && t < 180.0f)
                                {
                                    level.RankMessage2 = "CAPTAIN";
                                    soundBank.PlayCue("captain");
                                }


                                else
                                {
                                    level.RankMessage2 = "GENERAL";
                                    soundBank.PlayCue("general");
                                }

                            }

                            level.LevelMessage = "";
                        }
                            
                        // Need to give a bit more time to see this screen
                        if (delayTimer >= 16.0f) 
                        {
                            assignedRank = false;

                            // The first entry the survival time beats sends the player to initials
                            // entry and ends the loop. Each unbeaten entry before it calls
                            // SetGameState(BEST_TIMES_SCREEN), so lastGameState may already be
                            // BEST_TIMES_SCREEN when the initials state is set directly. With an
                            // empty table the loop does nothing and the state stays GAME_OVER.
                            // VerifyGameData rebuilds a table that does not hold 6 entries.
                            for (int i = 0; i < survivalTimeData.Count; i++)
                            {
                                if (gameStats.totalTime > survivalTimeData.Time[i])
                                {
                                    initialsEntryDone = false;
                                    currentSelectInitial = 0;
                                    playerInitials[0] = "A";
                                    playerInitials[1] = "A";
                                    playerInitials[2] = "A";
                                    playerInitialsIndex[0] = 1;
                                    playerInitialsIndex[1] = 1;
                                    playerInitialsIndex[2] = 1;
                                    attractTimer = 18.0f;
                                    currentGameState = GameState.ENTER_SURVIVAL_INITIALS_SCREEN;
                                    enterInitialsSound = soundBank.GetCue("EnterInitials");
                                    enterInitialsSound.Play();
                                    break;
                                }

                                else
                                {
                                    attractTimer = 15.0f;
                                    SetGameState(GameState.BEST_TIMES_SCREEN);
                                }
                            }
                        }

                        else
                        {
                            // Until the game moves on, only rumble and the chunk and particle
                            // systems keep running, so the last effects play out behind the
                            // message. The level itself is not updated.
                            level.player.RumbleUpdate(gameTime);

                            level.chunkSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                            level.particleSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                        }
                    }

                    // Otherwise deal with high scores normally
                    else
                    {
                        if (delayTimer >= 8.0f)
                        {
                            // This is the same pattern as the survival times, with 24 high score
                            // entries. The state is left at HIGH_SCORE_SCREEN only if no entry was
                            // beaten.
                            for (int i = 0; i < highScoreData.Count; i++)
                            {
                                if (playerScore > highScoreData.Score[i])
                                {
                                    initialsEntryDone = false;
                                    currentSelectInitial = 0;
                                    playerInitials[0] = "A";
                                    playerInitials[1] = "A";
                                    playerInitials[2] = "A";
                                    playerInitialsIndex[0] = 1;
                                    playerInitialsIndex[1] = 1;
                                    playerInitialsIndex[2] = 1;
                                    attractTimer = 18.0f;
                                    currentGameState = GameState.ENTER_INITIALS_SCREEN;
                                    enterInitialsSound = soundBank.GetCue("EnterInitials");
                                    enterInitialsSound.Play();
                                    break;
                                }

                                else
                                {
                                    attractTimer = 15.0f;
                                    SetGameState(GameState.HIGH_SCORE_SCREEN);
                                }                           
                            }

                            // If key count is at maximum and the Survival Level is locked
                            // unlock the survival level.
                            if (currentGameState == GameState.HIGH_SCORE_SCREEN &&
                                gameStats.totalKeys >= 50 &&
                                gameSettingsData.HighestLevelAchieved != 31)
                            {
                                // This is reached only when no high score was beaten. levelData is
                                // zero-based, so index 30 is level 31, the survival level. The
                                // config is saved before the state changes.
                                ResetCounters();
                                isGameCompleted = true;
                                attractTimer = 20.0f;
                                scrollPositionY = BackBufferHeight;
                                gameSettingsData.HighestLevelAchieved = 31;
                                levelData[30].IsLocked = false;
                                SaveGameConfig();

                                SetGameState(GameState.SURVIVAL_UNLOCK);
                            }
                        }

                        else
                        {
                            level.player.RumbleUpdate(gameTime);

                            level.chunkSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                            level.particleSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                        }
                    }

                    // This runs on every GAME_OVER frame and only ever raises the value. It is not
                    // saved here.
                    if (level.LevelNumber > gameSettingsData.HighestLevelAchieved)
                    {
                        gameSettingsData.HighestLevelAchieved = level.LevelNumber;
                    }

                    break;

                case GameState.HIGH_SCORE_SCREEN:
                    UpdateHighScoreScreen(gameTime);
                    HandleInput();
                    break;

                case GameState.BEST_TIMES_SCREEN:
                    UpdateBestTimesScreen(gameTime);
                    HandleInput();
                    break;

                case GameState.CREDITS_SCREEN:
                    UpdateCreditsScreen(gameTime);
                    HandleInput();
                    break;

                case GameState.ENEMIES_SCREEN:
                    UpdateEnemiesScreen(gameTime);
                    HandleInput();
                    break;

                case GameState.SELF_TEST_SCREEN:
                    UpdateSelfTestScreen(gameTime);
                    break;

                case GameState.ENTER_INITIALS_SCREEN:
                    UpdateEnterInitialsScreen(gameTime);
                    break;

                case GameState.ENTER_SURVIVAL_INITIALS_SCREEN:
                    UpdateEnterInitialsSurvivalScreen(gameTime);
                    break;

                case GameState.CONFIG_SCREEN:
                    UpdateConfigScreen(gameTime);
                    break;

                case GameState.INSTRUCTIONS_SCREEN:
                    UpdateInstructionsScreen(gameTime);
                    HandleInput();
                    break;

                case GameState.THANKS_SCREEN:
                    UpdateThanksScreen(gameTime);
                    break;

                case GameState.EXIT_GAME_PROMPT:
                    UpdateExitGamePrompt(gameTime);
                    break;

                
                case GameState.EXIT_LEVEL_PROMPT:
                    
                    if (level.player.shieldSound != null)
                        if (level.player.shieldSound.IsPlaying)
                            level.player.shieldSound.Pause();

                    UpdateExitLevelPrompt(gameTime);
                    break;

                case GameState.TRIAL_EXPIRED:
                    UpdateTrialExpiredScreen(gameTime);
                    break;

                case GameState.BOSS_DEFEATED:
                    
                    if (level.player.shieldSound != null)
                        if (level.player.shieldSound.IsPlaying)
                            level.player.shieldSound.Pause();

                    UpdateBossDefeatedScreen(gameTime);
                    break;

                case GameState.MEGA_TALLY:
                    UpdateMegaTallyScreen(gameTime);
                    break;

                case GameState.SURVIVAL_UNLOCK:
                    UpdateSurvivalUnlockScreen(gameTime);
                    break;

                case GameState.GAME_INSTRUCTION_DEMO:
                    UpdateGameInstructionDemo(gameTime);
                    break;

                case GameState.PLAYER_TAUNT:
                    UpdatePlayerTauntScreen(gameTime);
                    break;

            }

            ColorCycler.Update(gameTime);
            // XACT cues advance only when the audio engine is updated, so this runs every frame in
            // every state, pauses included.
            audioEngine.Update();

            base.Update(gameTime);
        }

        /// <summary>
        /// These are the same 30-second bands as the rank block in Update; 95.5 s gives CADET.
        /// </summary>
        private string GetSurvivalRank(float time)
        {
            string s;

            if (time < 30.0f)
            {
                s = "UNLISTED, TRY PRACTICING";
            }
            else if (time >= 30.0f && time < 60.0f)
            {
                s = "CHICKEN";
            }

            else if (time >= 60.0f && time < 90.0f)
            {
                s = "INTRUDER";
            }

            else if (time >= 90.0f && time < 120.0f)
            {
                s = "CADET";
            }

            else if (time >= 120.0f && time < 150.0f)
            {
                s = "COLONEL";
            }

            else if (time >= 150.0f && time < 180.0f)
            {
                s = "CAPTAIN";
            }


            else
            {
                s = "GENERAL";
            }

            return s;
        }

        public void SetGameState(GameState newState)
        {
            // Every state entered through this starts with delayTimer at zero and records the
            // state and attract timer it came from. Code that assigns currentGameState directly
            // keeps the old delayTimer and lastGameState.
            lastGameState = currentGameState;
            lastAttractTimer = attractTimer;
            delayTimer = 0.0f;
            currentGameState = newState;
        }

        private void ResetCurrentLevel()
        {
            level.LevelStartTimer = 200;
        }

        private void InitializeSineTable(float factor)
        {
            for (int i = 0; i < 512; i++)
            {
                // 0.0174532 converts degrees to radians and 0.703125 is 360/512, so the 512
                // entries cover one full cycle. Entry 128 is 90° and holds factor; entry 384 holds
                // -factor. Each result is truncated toward zero into a short.
                float angle = i * 0.0174532f * 0.703125f;
                sine_table[i] = (short)(Math.Sin(angle) * factor);
            }
        }

        private void ApplySineWave(Texture2D sourceImage, SpriteBatch batch, int startX,
                                   int startY, bool interlace, string orientation, Color color, int speed)
        {
            // Every call starts from the shared sinIndex and advances it, so drawing two waves in
            // one frame moves the phase twice.
            int index = sinIndex;

            if (orientation == "HORIZONTAL")
            {
                // The image is drawn one row per Draw call, and each row is shifted sideways by
                // its table value.
                int x = sine_table[index];
                int maxWidth = sourceImage.Width;
                int maxHeight = 1;

                for (int y = 0; y < sourceImage.Height; y++)
                {
                    batch.Draw(sourceImage, new Rectangle(
                        startX + x,
                        startY + y,
                        maxWidth, maxHeight),
                               new Rectangle(0, y, maxWidth, maxHeight),
                               color);

                    // Stepping by 2 and masking with 511 wraps inside the 512-entry table, so 256
                    // lines span one full wave.
                    index += 2;
                    index &= 511;

                    // With interlace on, the offset is negated on alternate lines, so neighbouring
                    // lines move in opposite directions.
                    if (interlace == true)
                    {
                        if (y % 2 != 0)
                            x = sine_table[index];
                        else
                            x = -sine_table[index];
                    }

                    else
                        x = sine_table[index];
                }
            }

            else if (orientation == "VERTICAL")
            {
                // The image is drawn one column per Draw call, and each column is shifted
                // vertically.
                int y = sine_table[index];
                int maxWidth = 1;
                int maxHeight = sourceImage.Height;

                for (int x = 0; x < sourceImage.Width; x++)
                {
                    batch.Draw(sourceImage, new Rectangle(
                        startX + x,
                        startY + y,
                        maxWidth, maxHeight),
                               new Rectangle(x, 0, maxWidth, maxHeight),
                               color);

                    index += 2;
                    index &= 511;

                    if (interlace == true)
                    {
                        if (x % 2 != 0)
                            y = sine_table[index];
                        else
                            y = -sine_table[index];
                    }

                    else
                        y = sine_table[index];
                }
            }

            // The index resets to 0 rather than taking the remainder, so a speed that does not
            // divide 512 skips phase: at speed 3, 510 becomes 513 and then 0. An orientation other
            // than the two strings draws nothing but still advances the phase.
            sinIndex += speed;

            if (sinIndex > 511)
                sinIndex = 0;
        }


        private void StartNewLevel()
        {
            // The old level is disposed and a collection forced before the new level is built, so
            // its memory is reclaimed first.
            if (level != null)
            {
                level.Dispose();
                GC.Collect();
            }

            if (levelNumber > gameSettingsData.HighestLevelAchieved)
            {
                gameSettingsData.HighestLevelAchieved = levelNumber;
                SaveGameConfig();
            }


            // levelNumber is one-based while levelData is zero-based. The level's data is picked
            // by the integer value of the difficulty.
            levelData[levelNumber - 1].IsLocked = false;
            selectedLevel = levelNumber;
            level = new Level(Services,
                              this,
                              levelNumber,
                              stageNumber,
                              levelData[levelNumber - 1].LevelData[(int)gameSettingsData.GameDifficulty]);
            // This is the same start delay ResetCurrentLevel uses.
            level.LevelStartTimer = 200;
            level.levelTransition = true;
        }

        // This is required because the menu
        // exit requires confirmation rather than
        // just exiting.
        public void VerifyExit()
        {
            if (currentGameState == GameState.TITLE_SCREEN ||
                currentGameState == GameState.HIGH_SCORE_SCREEN ||
                currentGameState == GameState.BEST_TIMES_SCREEN ||
                currentGameState == GameState.ENEMIES_SCREEN ||
                currentGameState == GameState.INSTRUCTIONS_SCREEN ||
                currentGameState == GameState.CREDITS_SCREEN)
            {
                // The state is set directly, so delayTimer and lastAttractTimer are kept.
                // lastGameState is the screen UpdateExitGamePrompt returns to on cancel.
                lastGameState = currentGameState;
                currentGameState = GameState.EXIT_GAME_PROMPT;
            }

            else if (currentGameState == GameState.GAME_RUNNING)
            {
                soundBank.PlayCue("Click");
                SetGameState(GameState.EXIT_LEVEL_PROMPT);
            }
        }
                

        private void HandleInput()
        {
            GamePadState gamePadState;

            gamePadState = GamePad.GetState(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One));

            // Buttons act only on the press edge, which relies on every handler that reads the pad
            // writing prevGamePadState at its end.
            if (gamePadState.Buttons.Start == ButtonState.Pressed &&
                prevGamePadState.Buttons.Start == ButtonState.Released &&
                currentGameState != GameState.GAME_RUNNING)
            {
                // Leaving for level select marks the attract-screen enemies for deletion and stops
                // the initials cue if it is still playing.
                foreach (Enemy enemy in enemyScoreList)
                {
                    enemy.markedForDeletion = true;
                }

                if (enterInitialsSound != null)
                    if (enterInitialsSound.IsPlaying)
                        enterInitialsSound.Stop(AudioStopOptions.AsAuthored);

                soundBank.PlayCue("Transport");
                isGameCompleted = false;
                SetGameState(GameState.LEVEL_SELECT);
            }

            if (gamePadState.Buttons.A == ButtonState.Pressed &&
                prevGamePadState.Buttons.A == ButtonState.Released)
            {
                soundBank.PlayCue("Click");
                highlightedItem = 0;
                SetGameState(GameState.CONFIG_SCREEN);
            }

            if (gamePadState.Buttons.Back == ButtonState.Pressed)
            {
                if (prevGamePadState.Buttons.Back == ButtonState.Released)
                {
                    VerifyExit();
                }
            }

            prevGamePadState = gamePadState;
        }

        /// <summary>
        /// Performs the activities associated with the exit game prompt these are
        /// mainly changing between different exit menu selections and performing
        /// the menu items (exit game per confirmation, or return to game)
        /// </summary>
        /// <param name="gameTime"></param>
        private void UpdateExitGamePrompt(GameTime gameTime)
        {
            GamePadState gamePadState;

            gamePadState = GamePad.GetState(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One));

            // Buttons are ignored until the box is fully open, so the prompt cannot be answered
            // while it is opening or closing.
            if (boxSizeFactor >= 32)
            {
                
                if (gamePadState.Buttons.A == ButtonState.Pressed &&
                    prevGamePadState.Buttons.A == ButtonState.Released)
                {
                    UnloadContent();
                    Exit();
                }

                if (gamePadState.Buttons.B == ButtonState.Pressed)
                {
                    if (prevGamePadState.Buttons.B == ButtonState.Released)
                    {
                        soundBank.PlayCue("Click");
                        shrinkBox = true;
                    }
                }
            }

            timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // The box changes by 0.6 per tick, not per frame. From 1 it needs 52 ticks to reach
            // 32, since 1 + 52 × 0.6 = 32.2. Shrinking leaves it at 1 or below, which is where the
            // next opening starts.
            if (timer >= frameLength / (TargetFrameRate / 5))
            {
                if (shrinkBox == true)
                {
                    if (boxSizeFactor > 1)
                        boxSizeFactor -= 0.6f;
                    else
                    {
                        shrinkBox = false;
                        // This returns to the screen recorded by VerifyExit.
                        SetGameState(lastGameState);
                    }
                }

                else
                {
                    if (boxSizeFactor < 32)
                        boxSizeFactor += 0.6f;
                }

                timer = 0.0f;
            }

            prevGamePadState = gamePadState;
        }

        private void BuyFullVersion()
        {
            SignedInGamer gamer = Gamer.SignedInGamers[LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One)];

            // The Guide throws if shown while already visible, hence the checks. Without a
            // signed-in gamer allowed to buy content, a one-pane, online-only sign-in is shown
            // instead.
            if (gamer != null && gamer.Privileges.AllowPurchaseContent == true)
            {
                if (Guide.IsVisible == false)
                    Guide.ShowMarketplace(gamer.PlayerIndex);
            }
            else
                if (Guide.IsVisible == false)
                    Guide.ShowSignIn(1, true);
        }

        private void UpdatePlayerTauntScreen(GameTime gameTime)
        {
            // timeElapsed counts seconds here but milliseconds on the boss, tally and unlock
            // screens. It is not reset here.
            timeElapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // After 5 s the text accelerates exponentially: e^5 ≈ 148 gives about 4.5 per frame,
            // and e^6 ≈ 403 gives about 12.
            if (timeElapsed >= 5.0f)
                textYPos += (0.03f * (float)Math.Exp(timeElapsed));

            if (timeElapsed >= 6.0f)
            {
                soundBank.PlayCue("FastWarp");
                StartNewLevel();
                SetGameState(GameState.GAME_RUNNING);
            }
        }

        private void UpdateTrialExpiredScreen(GameTime gameTime)
        {
            GamePadState gamePadState;

            gamePadState = GamePad.GetState(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One));

            if (gamePadState.Buttons.A == ButtonState.Pressed &&
                prevGamePadState.Buttons.A == ButtonState.Released)
            {
                BuyFullVersion();
            }

            else if (gamePadState.Buttons.B == ButtonState.Pressed)
            {
                if (prevGamePadState.Buttons.B == ButtonState.Released)
                {
                    UnloadContent();
                    Exit();
                }
            }

            prevGamePadState = gamePadState;

            // This is checked every frame, so once a purchase ends trial mode the level starts
            // without further input.
            if (Guide.IsTrialMode == false)
            {
                soundBank.PlayCue("FastWarp");
                StartNewLevel();
                SetGameState(GameState.GAME_RUNNING);
            }
        }


        /// <summary>
        /// This screen only counts milliseconds here.
        /// </summary>
        private void UpdateBossDefeatedScreen(GameTime gameTime)
        {
            timeElapsed += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
        }

        private void UpdateMegaTallyScreen(GameTime gameTime)
        {
            timeElapsed += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            // 20 seconds to give things a chance to
            // finish - especially the sound.
            if (timeElapsed > 20000.0f)
            {
                ResetCounters();
                isGameCompleted = true;
                attractTimer = 20.0f;
                scrollPositionY = BackBufferHeight;
                SetGameState(GameState.THANKS_SCREEN);
            }


            // Resets sound variables once the tally
            // is done and this bool variable is true
            if (megaTallyDone == true)
            {
                // Once megaTallyDone is set, this runs every frame, so each flag stays false.
                totalDeathsSoundPlayed = false;
                totalLivesEarnedSoundPlayed = false;
                totalNukesSoundPlayed = false;
                totalSlowdownsSoundPlayed = false;
                slowdownTimeSoundPlayed = false;
                totalShotsFiredSoundPlayed = false;
                totalShotsHitSoundPlayed = false;
                overallShotAccuracySoundPlayed = false;
            }
        }

        private void UpdateSurvivalUnlockScreen(GameTime gameTime)
        {
            timeElapsed += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            // 12000 ms is 12 s.
            if (timeElapsed > 12000.0f)
            {
                ResetCounters();
                isGameCompleted = true;
                attractTimer = 15.0f;
                scrollPositionY = BackBufferHeight;
                SetGameState(GameState.HIGH_SCORE_SCREEN);
            }
        }

        private void UpdateExitLevelPrompt(GameTime gameTime)
        {
            GamePadState gamePadState;

            gamePadState = GamePad.GetState(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One));

            if (boxSizeFactor >= 32)
            {
                if (gamePadState.Buttons.A == ButtonState.Pressed &&
                    prevGamePadState.Buttons.A == ButtonState.Released)
                {
                    // The warning speech stops at once so it does not carry on over level select.
                    // boxSizeFactor is reset so the next prompt opens from its smallest size.
                    if (level.warningSpeech != null)
                        if (level.warningSpeech.IsPlaying)
                            level.warningSpeech.Stop(AudioStopOptions.Immediate);

                    soundBank.PlayCue("Click");
                    boxSizeFactor = 1.0f;

                    if (level != null)
                        level.Dispose();

                    SetGameState(GameState.LEVEL_SELECT);
                }

                if (gamePadState.Buttons.B == ButtonState.Pressed)
                {
                    if (prevGamePadState.Buttons.B == ButtonState.Released)
                    {
                        soundBank.PlayCue("Click");
                        shrinkBox = true;
                    }
                }
            }

            timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (timer >= frameLength / (TargetFrameRate / 5))
            {
                if (shrinkBox == true)
                {
                    if (boxSizeFactor > 1)
                        boxSizeFactor -= 0.6f;
                    else
                    {
                        shrinkBox = false;
                        // Cancelling returns straight to the running level.
                        SetGameState(GameState.GAME_RUNNING);
                    }
                }

                else
                {
                    if (boxSizeFactor < 32)
                        boxSizeFactor += 0.6f;
                }

                timer = 0.0f;
            }

            prevGamePadState = gamePadState;
        }
        
        private void UpdateTitleScreen(GameTime gameTime)
        {
            attractTimer -= gameTime.ElapsedGameTime.TotalSeconds;

            // The attract cycle runs title (15 s), high scores (15 s), best times (15 s), then
            // enemies (31 s). The credits screen leads back to the title.
            if (attractTimer <= 0)
            {
                attractTimer = 15.0f;
                SetGameState(GameState.HIGH_SCORE_SCREEN);
            }

            int i;
            // Any of the four controllers pressing Start or A becomes logical player one. If
            // several press at once, the highest index wins. Later input reads only that
            // controller.
            for (i = 0; i < 4; i++)
            {
                if (GamePad.GetState((PlayerIndex)i).Buttons.Start != ButtonState.Pressed &&
                    GamePad.GetState((PlayerIndex)i).Buttons.A != ButtonState.Pressed)
                    continue;

                LogicalPlayer.SetPlayerIndex(LogicalPlayerIndex.One, (PlayerIndex)i);
            }
        }

        private void UpdatePauseMenu(GameTime gameTime)
        {
            GamePadState gamePadState;

            gamePadState = GamePad.GetState(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One));

            // Start resumes on its press edge; otherwise PAUSED is written every frame.
            if (gamePadState.Buttons.Start == ButtonState.Pressed &&
                prevGamePadState.Buttons.Start == ButtonState.Released)
            {
                SetGameState(GameState.GAME_RUNNING);
                level.LevelMessage = null;
            }
            else
                level.LevelMessage = "PAUSED";

            prevGamePadState = gamePadState;
        }


        private void UpdateStorageDeviceSelectScreen(GameTime gameTime)
        {
            // Loading waits until the Guide's device selector has closed, and gameDataLoaded
            // limits it to once.
            if (gameDataLoaded == false &&
                Guide.IsVisible == false)
            {
                LoadGameData();
                gameDataLoaded = true;
            }
        }

        private void UpdateHighScoreScreen(GameTime gameTime)
        {
            attractTimer -= gameTime.ElapsedGameTime.TotalSeconds;

            if (attractTimer <= 0)
            {
                attractTimer = 15.0f;
                SetGameState(GameState.BEST_TIMES_SCREEN);
            }
        }

        private void UpdateBestTimesScreen(GameTime gameTime)
        {
            attractTimer -= gameTime.ElapsedGameTime.TotalSeconds;

            if (attractTimer <= 0)
            {
                attractTimer = 31.0f;
                SetGameState(GameState.ENEMIES_SCREEN);
            }
        }

        private void UpdateSelfTestScreen(GameTime gameTime)
        {
            attractTimer -= gameTime.ElapsedGameTime.TotalSeconds;

            if (attractTimer <= 0)
            {
                if (VerifyGameData() == false)
                {
                    // Volume is stored in tenths, so 8 gives 0.8. Level data is loaded on either
                    // branch.
                    sfxCategory.SetVolume(gameSettingsData.GameSoundVolume / 10f);
                    LoadLevelData();
                    SetGameState(GameState.STORAGE_DEVICE_ERROR);
                }

                else
                {
                    sfxCategory.SetVolume(gameSettingsData.GameSoundVolume / 10f);
                    LoadLevelData();
                    attractTimer = 15.0f;
                    SetGameState(GameState.TITLE_SCREEN);
                }
            }
        }


        private bool VerifyGameData()
        {
            bool isVerified = true;

            // The high score table must hold exactly 24 entries and the survival table 6. Both are
            // checked and each bad one is rebuilt. Any failure also restores the default settings.
            if (highScoreData.Count != 24)
            {
                isVerified = false;
                InitializeHighScores();
            }

            if (survivalTimeData.Count != 6)
            {
                isVerified = false;
                InitializeSurvivalTimes();
            }

            if (isVerified == false)
            {
                gameSettingsData.GameDifficulty = Difficulty.NORMAL;
                gameSettingsData.GamePadRumble = SwitchState.ON;
                gameSettingsData.GameSoundVolume = 8;
                gameSettingsData.HighestLevelAchieved = 1;
            }

            return isVerified;
        }

        private void UpdateSaveDisabledScreen(GameTime gameTime)
        {
            delayTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (delayTimer >= 5.0f)
            {
                SetGameState(GameState.SELF_TEST_SCREEN);
            }
        }

        private void UpdateStorageDeviceErrorScreen(GameTime gameTime)
        {
            delayTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (delayTimer >= 5.0f)
            {
                // a save that could not be read skipped the self test, which loads the levels
                if (levelData.Count == 0)
                {
                    sfxCategory.SetVolume(gameSettingsData.GameSoundVolume / 10f);
                    LoadLevelData();
                }

                attractTimer = 15.0f;
                // The state is set directly, so lastGameState and delayTimer keep their values.
                currentGameState = GameState.TITLE_SCREEN;
            }
        }

        /// <summary>
        /// Nothing to do here. The top of Update leaves PAUSED_FOR_GUIDE once the Guide closes.
        /// </summary>
        private void UpdateGuidePaused(GameTime gameTime)
        {
            
        }

        private void UpdateCreditsScreen(GameTime gameTime)
        {
            attractTimer -= gameTime.ElapsedGameTime.TotalSeconds;

            if (attractTimer <= 0)
            {
                attractTimer = 15.0f;
                SetGameState(GameState.TITLE_SCREEN);
            }
        }
    }
}
