/*
 * Loads and saves the game's settings, high-score table and survival-time table as XML files in a
 * storage container, places a finished run on either table, and draws the screen that matches
 * currentGameState. When the static storageDevice is connected, the save entry points call their
 * callback directly with null; otherwise they open the device selector, and the callback runs once
 * the player picks a device. All storage work goes through OpenContainer, which blocks until the
 * container opens. The static saveDisabled flag, set by a cancelled load, stops every later save.
 */
#region Using Statements
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
#endregion

namespace Every_Other_Shooter {
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class GameEngine : Microsoft.Xna.Framework.Game
    {
        #region High Score and Game Settings File Handling

        //method called by the asynchronous save thread after the user has chosen a storage device (ie, memory unit)
        static void LoadGameDataCallback(IAsyncResult result)
        {
            //if the user already chose a memory unit then null will be passed as the result parameter.
            //this means nothing needs to be done by this thread, since it has already done its job
            if (result != null)
            {
                // A completed selector result is required before EndShowSelector is called. If the
                // result is not completed, this step is skipped and the code below works with
                // whatever storageDevice already holds.
                if (result.IsCompleted)
                {
                    // EndShowSelector gives back null when the player backs out of the selector,
                    // so the null test below is how a cancelled choice is detected.
                    storageDevice = StorageDevice.EndShowSelector(result);
                    //if the last thread had to wait for a storage device to be chosen by the player via 
                    //the automatically-invisible storage automatically pop-up, then there will just now be a chosen device.  That 
                    //means it's time to save their data
                    if (storageDevice == null)
                    {
                        //user canceled operation
                        saveDisabled = true;
                        // These default settings (NORMAL difficulty, rumble ON, volume 8, highest
                        // level 1) are written out in three places in this method: here, for a
                        // missing settings file and in the catch block. Changing a default means
                        // changing all three.
                        gameSettingsData.GameDifficulty = Difficulty.NORMAL;
                        gameSettingsData.GamePadRumble = SwitchState.ON;
                        gameSettingsData.GameSoundVolume = 8;
                        gameSettingsData.HighestLevelAchieved = 1;
                        // The tables are reset in memory only. Because saveDisabled is now true,
                        // SaveHighScores and SaveSurvivalTimes will return at once, and nothing
                        // reaches a device for the rest of the session.
                        InitializeHighScores();
                        InitializeSurvivalTimes();
                        // Draw maps this state to DrawSaveDisabledScreen. Since storageDevice is
                        // null here, the load block below is skipped and these in-memory defaults
                        // stand.
                        currentGameState = GameState.SAVE_DISABLED_MESSAGE;
                    }
                    else
                        currentGameState = GameState.SELF_TEST_SCREEN;
                }
            }
            // This runs both after a fresh selection and on a null result with a device already
            // stored. In the null case currentGameState is left unchanged unless an exception
            // occurs.
            if (storageDevice != null && storageDevice.IsConnected)
            {
                // Settings, high scores and survival times are handled in that order inside one
                // try. A failure on any of them lands in the catch, which also overwrites data
                // already read by the earlier steps.
                try
                {
                    // The serializer is rebuilt for each file because each file holds a different
                    // type.
                    XmlSerializer serializer;
                    // Disposing the container at the end of this using block closes it once all
                    // three files have been handled.
                    using (StorageContainer container = OpenContainer(storageDevice, "Every Other Shooter"))
                    {
                        // Each file follows the same pattern: read it if it exists, or else fill
                        // in the defaults and write them, so the next load finds a file.
                        if (container.FileExists("eos_game.cfg"))
                            using (Stream stream = container.OpenFile("eos_game.cfg", FileMode.Open))
                            {
                                // Read the data from the file
                                serializer = new XmlSerializer(typeof(GameSettingsData));
                                // Deserialize returns a new object, which replaces
                                // gameSettingsData entirely instead of copying fields into the old
                                // one.
                                gameSettingsData = (GameSettingsData)serializer.Deserialize(stream);
                            }
                        else
                        {
                            // The defaults are set on the current gameSettingsData object before
                            // it is serialized, so the new file holds exactly these values.
                            gameSettingsData.GameDifficulty = Difficulty.NORMAL;
                            gameSettingsData.GamePadRumble = SwitchState.ON;
                            gameSettingsData.GameSoundVolume = 8;
                            gameSettingsData.HighestLevelAchieved = 1;
                            // CreateFile makes the file that was just found to be missing.
                            using (Stream stream = container.CreateFile("eos_game.cfg"))
                            {
                                // Convert the object to XML data and put it in the stream
                                serializer = new XmlSerializer(typeof(GameSettingsData));
                                serializer.Serialize(stream, gameSettingsData);
                            }
                        }
                        // High scores use the same read-or-create pattern as the settings above.
                        if (container.FileExists("eos_highscores.lst"))
                            using (Stream stream = container.OpenFile("eos_highscores.lst", FileMode.Open))
                            {
                                // Read the data from the file
                                serializer = new XmlSerializer(typeof(HighScoreData));
                                // The loaded table replaces highScoreData as a whole, so its entry
                                // count is whatever the file held.
                                highScoreData = (HighScoreData)serializer.Deserialize(stream);
                            }
                        else
                        {
                            // InitializeHighScores runs before serializing, so whatever it puts in
                            // highScoreData is what the new file holds.
                            InitializeHighScores();                            
                            using (Stream stream = container.CreateFile("eos_highscores.lst"))
                            {
                                // Convert the object to XML data and put it in the stream
                                serializer = new XmlSerializer(typeof(HighScoreData));
                                serializer.Serialize(stream, highScoreData);
                            }
                        }
                        // Survival times use the same read-or-create pattern, with
                        // SurvivalTimeData as the serialized type.
                        if (container.FileExists("eos_survivaltimes.lst"))
                            using (Stream stream = container.OpenFile("eos_survivaltimes.lst", FileMode.Open))
                            {
                                // Read the data from the file
                                serializer = new XmlSerializer(typeof(SurvivalTimeData));
                                survivalTimeData = (SurvivalTimeData)serializer.Deserialize(stream);
                            }
                        else
                        {
                            // As with high scores, InitializeSurvivalTimes sets up
                            // survivalTimeData before it is written out.
                            InitializeSurvivalTimes();                            
                            using (Stream stream = container.CreateFile("eos_survivaltimes.lst"))
                            {
                                // Convert the object to XML data and put it in the stream
                                serializer = new XmlSerializer(typeof(SurvivalTimeData));
                                serializer.Serialize(stream, survivalTimeData);
                            }
                        }
                    }
                }
                catch //even tho game saving was allowed, there were errors in actually reading and writing the files, so maybe they removed the card during save
                {
                    // Any exception while opening, reading or writing falls back to the same
                    // defaults. Unlike the cancel path, this path leaves saveDisabled false, so
                    // later saves still try the device.
                    gameSettingsData.GameDifficulty = Difficulty.NORMAL;
                    gameSettingsData.GamePadRumble = SwitchState.ON;
                    gameSettingsData.GameSoundVolume = 8;
                    gameSettingsData.HighestLevelAchieved = 1;
                    InitializeHighScores();
                    InitializeSurvivalTimes();
                    // This replaces any SELF_TEST_SCREEN state set above, so a device that was
                    // chosen but failed shows DrawStorageDeviceErrorScreen instead.
                    currentGameState = GameState.STORAGE_DEVICE_ERROR;
                 }
            }         
        }

		/// <summary>
		/// Public entry for persisting highScoreData. It either writes at once on the calling
		/// thread or hands off to the selector's callback.
		/// </summary>
		public static void SaveHighScores()
        {
            //saving was disabled for some reason, such as a storage device was not chosen, or the user canceled the choosing procedure
            if (saveDisabled)
                return;

            // A null result tells the callback to skip EndShowSelector and write straight to the
            // stored device.
            if (storageDevice != null && storageDevice.IsConnected)
                SaveHighScoresCallback(null);
            else
            {
                // With no usable device, the selector is shown asynchronously, and
                // SaveHighScoresCallback does the write once a device is picked. If the Guide is
                // already visible, either by the check or by the caught exception, no selector
                // opens and this save is dropped.
                try
                {
                    //check to see if the Guide is active. If so, bad things happen
                    if (!Guide.IsVisible)
                        StorageDevice.BeginShowSelector(SaveHighScoresCallback, null);
                }
                catch (GuideAlreadyVisibleException) { }
            }
        }

        //method called by the asynchronous save thread after the user has chosen a storage device (ie, memory unit)
		static void SaveHighScoresCallback(IAsyncResult result)
        {
            //if the user already chose a memory unit then null will be passed as the result parameter.
            //this means nothing needs to be done by this thread, since it has already done its job
            if (result != null)
            {
                // Here, unlike the load callback, a cancelled selection only leaves storageDevice
                // null: saveDisabled is not set, so the next SaveHighScores call offers the
                // selector again.
                if (result.IsCompleted)
                {
                    // The chosen device is kept in the static field, so later saves go straight
                    // through without showing the selector.
                    storageDevice = StorageDevice.EndShowSelector(result);
                    //if the last thread had to wait for a storage device to be chosen by the player via 
                    //the automatically-invisible storage automatically pop-up, then there will just now be a chosen device.  That 
                    //means it's time to save their data
                }
            }
            // A null or disconnected device skips the write entirely, leaving highScoreData
            // changed only in memory.
            if (storageDevice != null && storageDevice.IsConnected)
            {
                // Errors while writing are swallowed by the empty catch, so the game carries on
                // with the in-memory table even when nothing was stored.
                try
                {
                    //create a "container", which is sort of like a folder (or cabinet) where you store all of your files
                    using (StorageContainer container = OpenContainer(storageDevice, "Every Other Shooter"))
                    {
                        // FileMode.Create overwrites any existing file, so a shorter new XML
                        // document leaves no leftover bytes from the old one.
                        using (Stream stream = container.OpenFile("eos_highscores.lst", FileMode.Create))
                        {
                            // Convert the object to XML data and put it in the stream
                            XmlSerializer serializer = new XmlSerializer(typeof(HighScoreData));
                            serializer.Serialize(stream, highScoreData);
                        }
                    }
                }
                catch {}
            }
        }

		/// <summary>
		/// Public entry for persisting survivalTimeData. It follows the same direct-or-selector
		/// flow as SaveHighScores.
		/// </summary>
		public static void SaveSurvivalTimes()
        {
            //saving was disabled for some reason, such as a storage device was not chosen, or the user canceled the choosing procedure
            if (saveDisabled)
                return;

            // A null result sends the callback straight to the write step, using the already
            // connected device.
            if (storageDevice != null && storageDevice.IsConnected)
                SaveSurvivalTimesCallback(null);
            else
            {
                try
                {
                    // The selector is only requested when the Guide is not showing. Otherwise, and
                    // on GuideAlreadyVisibleException, this save is dropped.
                    if (!Guide.IsVisible)
                        StorageDevice.BeginShowSelector(SaveSurvivalTimesCallback, null);
                }
                catch (GuideAlreadyVisibleException) { }
            }
        }

        //method called by the asynchronous save thread after the user has chosen a storage device (ie, memory unit)
		static void SaveSurvivalTimesCallback(IAsyncResult result)
        {
            //if the user already chose a memory unit then null will be passed as the result parameter.
            //this means nothing needs to be done by this thread, since it has already done its job
            if (result != null)
            {
                if (result.IsCompleted)
                {
                    // A cancelled selection leaves storageDevice null and saveDisabled unchanged,
                    // so a later call prompts again.
                    storageDevice = StorageDevice.EndShowSelector(result);
                    //if the last thread had to wait for a storage device to be chosen by the player via 
                    //the automatically-invisible storage automatically pop-up, then there will just now be a chosen device.  That 
                    //means it's time to save their data
                }
            }
            // Without a connected device nothing is written, and survivalTimeData stays updated
            // only in memory.
            if (storageDevice != null && storageDevice.IsConnected)
            {
                try
                {
                    //create a "container", which is sort of like a folder (or cabinet) where you store all of your files
                    using (StorageContainer container = OpenContainer(storageDevice, "Every Other Shooter"))
                    {
                        // FileMode.Create replaces the whole previous survival-time file with the
                        // current table.
                        using (Stream stream = container.OpenFile("eos_survivaltimes.lst", FileMode.Create))
                        {
                            // Convert the object to XML data and put it in the stream
                            XmlSerializer serializer = new XmlSerializer(typeof(SurvivalTimeData));
                            serializer.Serialize(stream, survivalTimeData);
                        }
                    }
                }
                catch {}
            }
        }

        /// <summary>
        /// Opens the named container synchronously: it starts the asynchronous open, blocks the
        /// calling thread until it finishes, then ends the call to get the container. The caller
        /// owns the returned container and must dispose it, as every caller here does with using.
        /// </summary>
        static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
        {
            IAsyncResult result = storageDevice.BeginOpenContainer(saveGameName, null, null);
            // The calling thread waits here, whether that is a selector callback or the game
            // thread calling a save entry point directly.
            result.AsyncWaitHandle.WaitOne();

            StorageContainer container = storageDevice.EndOpenContainer(result);
            // The wait handle is closed only after EndOpenContainer has consumed the result.
            result.AsyncWaitHandle.Close();

            return container;
        }
        #endregion

        #region Save player high score sorting
        /// <summary>
        /// Places playerScore on the high-score table if it beats an entry, shifts lower entries
        /// down, and then asks SaveHighScores to persist the table.
        /// </summary>
        void SaveHighScore()
        {
            // -1 means no slot has been found yet. An empty table (Count 0) keeps it at -1, so
            // nothing is inserted.
            int saveAt = -1;

            for (int i = 0; i < highScoreData.Count; i++)
            {
                // The comparison is strictly greater, so a tie does not displace an entry. With
                // scores 500, 400, 300 and playerScore 400, slots 0 and 1 fail and saveAt becomes
                // 2.
                if (playerScore > highScoreData.Score[i])
                {
                    saveAt = i;
                    break;
                }
            }
            //if "saveAt" is greater than -1, then the player's score
            //must eclipse at least one score on the leaderboard
            if (saveAt > -1)
            {
                //move scores down the leaderboard starting from the bottom
                //up to the first leaderboard position to be eclipsed
                for (int i = highScoreData.Count - 1; i > saveAt; i--)
                {
                    // The shift runs from the bottom up, so each entry is copied before being
                    // overwritten. With Count 3 and saveAt 1, only index 2 takes index 1, and the
                    // old bottom entry is dropped.
                    highScoreData.PlayerName[i] = highScoreData.PlayerName[i - 1];
                    highScoreData.Score[i] = highScoreData.Score[i - 1];
                }
                //put the player's name and score in the empty spot on the leaderboard
                highScoreData.PlayerName[saveAt] = playerInitials[0] + playerInitials[1] + playerInitials[2];
                // The name for the slot is built from the three playerInitials entries just above,
                // and the score goes into the same slot, keeping both arrays aligned.
                highScoreData.Score[saveAt] = playerScore;
                // The stored entry number counts from 1, so slot 0 is reported as entry 1.
                lastHighScoreEntryNumber = saveAt + 1;
                // If saving is disabled or no device is available, the updated table stays in
                // memory only.
                SaveHighScores();
            }
        }
        #endregion

        #region Save player survival time sorting
        /// <summary>
        /// Same insertion as SaveHighScore, but keyed on gameStats.totalTime, and it also carries a
        /// Rank column.
        /// </summary>
        void SaveSurvivalTime()
        {
            int saveAt = -1;

            for (int i = 0; i < survivalTimeData.Count; i++)
            {
                // A strictly longer time is required, so an equal time keeps the existing entry
                // above it.
                if (gameStats.totalTime > survivalTimeData.Time[i])
                {
                    saveAt = i;
                    break;
                }
            }
            //if "saveAt" is greater than -1, then the player's score
            //must eclipse at least one score on the leaderboard
            if (saveAt > -1)
            {
                //move scores down the leaderboard starting from the bottom
                //up to the first leaderboard position to be eclipsed
                for (int i = survivalTimeData.Count - 1; i > saveAt; i--)
                {
                    // All three arrays shift together so each row's name, time and rank stay
                    // together, and the bottom row falls off the table.
                    survivalTimeData.PlayerName[i] = survivalTimeData.PlayerName[i - 1];
                    survivalTimeData.Time[i] = survivalTimeData.Time[i - 1];
                    survivalTimeData.Rank[i] = survivalTimeData.Rank[i - 1];
                }
                //put the player's name and score in the empty spot on the leaderboard
                survivalTimeData.PlayerName[saveAt] = playerInitials[0] + playerInitials[1] + playerInitials[2];
                survivalTimeData.Time[saveAt] = gameStats.totalTime;
                // The rank comes from GetSurvivalRank for the new time; shifted rows keep the
                // ranks they already had.
                survivalTimeData.Rank[saveAt] = GetSurvivalRank(gameStats.totalTime);
                // Counts from 1, so saveAt 0 becomes entry 1.
                lastSurvivalTimeEntryNumber = saveAt + 1;
                // Persists through the same saveDisabled and device checks as SaveSurvivalTimes.
                SaveSurvivalTimes();
            }
        }
        #endregion

        #region Draw Methods
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
			// Clearing every frame means a state with no case below, or a screen that draws
			// nothing, shows plain black.
			graphics.GraphicsDevice.Clear(Color.Black);
                
            // Each case hands the shared spriteBatch to one screen method. GAME_RUNNING,
            // GAME_PAUSED, LEVEL_RESET and GAME_OVER all use DrawPlayingGame.
            switch (currentGameState)
            {
                case GameState.TITLE_SCREEN:
                    DrawTitleScreen(spriteBatch);
                    break;
                case GameState.GAME_RUNNING:
                    DrawPlayingGame(spriteBatch);
                    break;
                case GameState.GAME_PAUSED:
                    DrawPlayingGame(spriteBatch);
                    break;
                case GameState.STORAGE_DEVICE_SELECT:
                    DrawStorageDeviceSelectScreen(spriteBatch);
                    break;
                case GameState.LEVEL_RESET:
                    DrawPlayingGame(spriteBatch);
                    break;
                case GameState.LEVEL_TALLY:
                    DrawTallyScreen(spriteBatch);
                    break;
                case GameState.LEVEL_SELECT:
                    DrawLevelSelectScreen(spriteBatch);
                    break;
                case GameState.HIGH_SCORE_SCREEN:
                    DrawHighScoreScreen(spriteBatch);
                    break;
                case GameState.BEST_TIMES_SCREEN:
                    DrawBestTimesScreen(spriteBatch);
                    break;
                case GameState.CREDITS_SCREEN:
                    DrawCreditsScreen(spriteBatch);
                    break;
                case GameState.ENTER_INITIALS_SCREEN:
                    DrawEnterInitialsScreen(spriteBatch);
                    break;
                case GameState.ENTER_SURVIVAL_INITIALS_SCREEN:
                    DrawEnterInitialsSurvivalScreen(spriteBatch);
                    break;
                case GameState.CONFIG_SCREEN:
                    DrawConfigScreen(spriteBatch);
                    break;
                case GameState.INSTRUCTIONS_SCREEN:
                    DrawInstructionsScreen(spriteBatch);
                    break;
                case GameState.THANKS_SCREEN:
                    DrawThanksScreen(spriteBatch);
                    break;
                case GameState.ENEMIES_SCREEN:
                    DrawEnemiesScreen(spriteBatch);
                    break;
                case GameState.SELF_TEST_SCREEN:
                    DrawSelfTestScreen(spriteBatch);
                    break;
                case GameState.SAVE_DISABLED_MESSAGE:
                    DrawSaveDisabledScreen(spriteBatch);
                    break;
                case GameState.STORAGE_DEVICE_ERROR:
                    DrawStorageDeviceErrorScreen(spriteBatch);
                    break;
                case GameState.GAME_OVER:
                    DrawPlayingGame(spriteBatch);
                    break;
                case GameState.EXIT_GAME_PROMPT:
                    DrawExitGamePrompt(spriteBatch);
                    break;
                case GameState.EXIT_LEVEL_PROMPT:
                    DrawExitLevelPrompt(spriteBatch);
                    break;
                case GameState.TRIAL_EXPIRED:
                    DrawTrialExpiredScreen(spriteBatch);
                    break;
                case GameState.BOSS_DEFEATED:
                    DrawBossDefeatedScreen(spriteBatch);
                    break;
                case GameState.MEGA_TALLY:
                    DrawMegaTallyScreen(spriteBatch);
                    break;
                case GameState.SURVIVAL_UNLOCK:
                    DrawSurvivalUnlockScreen(spriteBatch);
                    break;
                case GameState.GAME_INSTRUCTION_DEMO:
                    DrawGameInstructionDemo(spriteBatch);
                    break;
                case GameState.PLAYER_TAUNT:
                    DrawPlayerTauntScreen(spriteBatch);
                    break;
            }
            // base.Draw is called after the screen so the framework can draw any registered
            // drawable components on top.
            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws the screen the prompt was opened from as a backdrop, then a black box with the
        /// exit question on top.
        /// </summary>
        void DrawExitGamePrompt(SpriteBatch batch)
        {
            //draw the last screen, but don't do any updating
            switch (GameEngine.lastGameState)
            {
                // Only these menu screens are redrawn. For LEVEL_SELECT, CONFIG_SCREEN or any
                // other lastGameState, nothing is drawn here and the box sits on the cleared black
                // background.
                case GameState.TITLE_SCREEN:
                    DrawTitleScreen(batch);
                    break;
                case GameState.HIGH_SCORE_SCREEN:
                    DrawHighScoreScreen(batch);
                    break;
                case GameState.BEST_TIMES_SCREEN:
                    DrawBestTimesScreen(batch);
                    break;
                case GameState.ENEMIES_SCREEN:
                    DrawEnemiesScreen(batch);
                    break;
                case GameState.INSTRUCTIONS_SCREEN:
                    DrawInstructionsScreen(batch);
                    break;
                case GameState.CREDITS_SCREEN:
                    DrawCreditsScreen(batch);
                    break;
                case GameState.LEVEL_SELECT:
                    break;
                case GameState.CONFIG_SCREEN:
                    break;
            }

            // This Begin needs the screen method above to have ended its own Begin/End pair,
            // because SpriteBatch does not allow nested Begin calls.
            batch.Begin();
            // The 12x8 source area is scaled by boxSizeFactor and centred on screen; at a factor
            // of 32 it covers 384x256 pixels.
            batch.Draw(blackBox, new Vector2(center.X - (blackBox.Width * boxSizeFactor) / 2,
                                                center.Y - (blackBox.Height * boxSizeFactor) / 2), 
                                                new Rectangle(0, 0, 12, 8), Color.White, 0f, Vector2.Zero, boxSizeFactor, 
                                                SpriteEffects.None, 0f);

            // Until boxSizeFactor reaches 32, only the box is drawn, so the text never shows on a
            // box that is still too small.
            if (boxSizeFactor >= 32)
            {
                // The title is centred horizontally using its measured width, at a fixed y of 267.
                message = "EXIT GAME?";
                batch.DrawString(williamsLargeFont, message, 
                    new Vector2(center.X - williamsLargeFont.MeasureString(message).X / 2, 267),
                    ColorCycler.WilliamsStandard[3]);
            
                // The button icons sit 130 pixels left of centre and their labels 60 pixels left
                // of centre, each label 3 pixels higher than its icon.
                batch.Draw(bigButtonA, new Vector2(center.X - 130, 342), Color.White);
                batch.DrawString(williamsLargeFont, "OK", new Vector2(center.X - 60, 339),
                    ColorCycler.WilliamsUltra);

                batch.Draw(bigButtonB, new Vector2(center.X - 130, 407), Color.White);
                batch.DrawString(williamsLargeFont, "CANCEL", new Vector2(center.X - 60, 404),
                    ColorCycler.WilliamsUltra);

            }
            batch.End();
        }

        /// <summary>
        /// Same box and prompt as DrawExitGamePrompt, but the backdrop is always the paused game
        /// view from DrawPlayingGame.
        /// </summary>
        void DrawExitLevelPrompt(SpriteBatch batch)
        {
            // DrawPlayingGame must have ended its batch before the Begin below.
            DrawPlayingGame(batch);

            batch.Begin();
            // The box is scaled and centred with the same boxSizeFactor math as the exit-game
            // prompt.
            batch.Draw(blackBox, new Vector2(center.X - (blackBox.Width * boxSizeFactor) / 2,
                                                center.Y - (blackBox.Height * boxSizeFactor) / 2),
                                                new Rectangle(0, 0, 12, 8), Color.White, 0f, Vector2.Zero, boxSizeFactor,
                                                SpriteEffects.None, 0f);

            // The text waits until the box reaches a factor of 32.
            if (boxSizeFactor >= 32)
            {
                message = "EXIT LEVEL?";
                batch.DrawString(williamsLargeFont, message,
                    new Vector2(center.X - williamsLargeFont.MeasureString(message).X / 2, 267),
                    ColorCycler.WilliamsStandard[3]);

                batch.Draw(bigButtonA, new Vector2(center.X - 130, 342), Color.White);
                batch.DrawString(williamsLargeFont, "OK", new Vector2(center.X - 60, 339),
                    ColorCycler.WilliamsUltra);

                batch.Draw(bigButtonB, new Vector2(center.X - 130, 407), Color.White);
                batch.DrawString(williamsLargeFont, "CANCEL", new Vector2(center.X - 60, 404),
                    ColorCycler.WilliamsUltra);

            }
            batch.End();
        }

        /// <summary>
        /// Builds the how-to-play screen from time gates on timeElapsed. Every gate is checked on
        /// its own each frame, so lines pile up: at 8000 the first three instructions are all
        /// visible.
        /// </summary>
        void DrawGameInstructionDemo(SpriteBatch batch)
        {
            // A single Begin/End pair wraps the whole screen, including the sprite and pickup
            // collections drawn at the end.
            batch.Begin();

            //static background of blueprint grid
            batch.Draw(circuitBackground[0], new Vector2(center.X - circuitBackground[0].Width / 2,
                        center.Y - circuitBackground[0].Height / 2), Color.White);
            // The arena border gets the first WilliamsStandard colour; the grid background is
            // drawn untinted.
            batch.Draw(arenaBorder, new Vector2(center.X - arenaBorder.Width / 2,
                        center.Y - arenaBorder.Height / 2), ColorCycler.WilliamsStandard[0]);
            message = "HOW TO PLAY";
            
            batch.DrawString(sinistarFont, message, new Vector2(center.X - sinistarFont.MeasureString(message).X / 2, 100),
                            ColorCycler.WilliamsUltra);

            // Each instruction is drawn twice: first in black offset by 2 pixels, then in colour,
            // which gives it a drop shadow.
            if (timeElapsed > 1000)
            {
                message = "Move using the left analog stick...";
                batch.DrawString(williamsFont, message, new Vector2(102, 205),
                    Color.Black);
                batch.DrawString(williamsFont, message, new Vector2(100, 203),
                    ColorCycler.BluePulse);
                // The Contains check stops this per-frame method from adding the same controller
                // sprite again on every frame.
                if (!demoSprites.Contains(gameControllerLeftStick))
                    demoSprites.Add(gameControllerLeftStick);
            }
            if (timeElapsed > 4000)
            {
                message = "Shoot your lasers with the right analog stick...";
                batch.DrawString(williamsFont, message, new Vector2(102, 245),
                    Color.Black);
                batch.DrawString(williamsFont, message, new Vector2(100, 243),
                    ColorCycler.RGB);
                if (!demoSprites.Contains(gameControllerRightStick))
                    demoSprites.Add(gameControllerRightStick);
            }
            if (timeElapsed > 7000)
            {
                message = "Hold the left or right bumpers to activate your shield...";
                batch.DrawString(williamsFont, message, new Vector2(102, 285),
                    Color.Black);
                batch.DrawString(williamsFont, message, new Vector2(100, 283),
                    ColorCycler.ShieldFlash);
                if (!demoSprites.Contains(gameControllerBumpers))
                    demoSprites.Add(gameControllerBumpers);
            }
            if (timeElapsed > 10000)
            {
                message = "Press the start button to pause the game...";
                batch.DrawString(williamsFont, message, new Vector2(102, 325),
                    Color.Black);
                batch.DrawString(williamsFont, message, new Vector2(100, 323),
                    ColorCycler.WilliamsUltra);
                if (!demoSprites.Contains(gameControllerStart))
                    demoSprites.Add(gameControllerStart);
            }
            if (timeElapsed > 13000)
            {
                message = "Press the back button to exit the game or current level...";
                batch.DrawString(williamsFont, message, new Vector2(102, 365),
                    Color.Black);
                batch.DrawString(williamsFont, message, new Vector2(100, 363),
                    ColorCycler.WilliamsStandard[0]);
                if (!demoSprites.Contains(gameControllerBack))
                    demoSprites.Add(gameControllerBack);
            }
            if (timeElapsed > 16000)
            {
                message = "PICKUPS";
                // The heading is centred within titleSafeArea, shifted by hudLocation; its black
                // shadow copy is again drawn 2 pixels right and down.
                batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(titleSafeArea.X +
                    titleSafeArea.Width / 2f - williamsLargeFont.MeasureString(message).Length() / 2 + 2, 432),
                    Color.Black);
                batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(titleSafeArea.X +
                    titleSafeArea.Width / 2f - williamsLargeFont.MeasureString(message).Length() / 2, 430),
                    ColorCycler.WilliamsUltra);
                if (!demoSprites.Contains(gameController))
                    demoSprites.Add(gameController);
                // The pickup rules line uses the same centring and shadow, one font size smaller.
                message = "25 CRYSTALS = EXTRA LIFE, 50 KEYS = UNLOCK SURVIVAL MODE";
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(titleSafeArea.X +
                    titleSafeArea.Width / 2f - williamsFont.MeasureString(message).Length() / 2 + 2, 492),
                    Color.Black);
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(titleSafeArea.X +
                    titleSafeArea.Width / 2f - williamsFont.MeasureString(message).Length() / 2, 490),
                    ColorCycler.RedYellow);

            }
            // Each pickup appears at a whole second and gets its label half a second later, for
            // example the crystal at 17000 and its label at 17500.
            if (timeElapsed > 17000)
            {
                if (timeElapsed > 17500)
                {
                    message = "CRYSTAL";
                    batch.DrawString(williamsFont, message, new Vector2(360, 602),
                        Color.Black);
                    batch.DrawString(williamsFont, message, new Vector2(358, 600),
                        ColorCycler.RGB);
                }
                // The sound cue sits inside the Contains check, so it plays only on the frame the
                // pickup is first added, not every frame.
                if (!demoPickups.Contains(crystal))
                {
                    demoPickups.Add(crystal);
                    soundBank.PlayCue("CrystalPickup");
                }
            }
            // The key follows the same one-shot add and cue, a second after the crystal.
            if (timeElapsed > 18000)
            {
                if (timeElapsed > 18500)
                {
                    message = "KEY";
                    batch.DrawString(williamsFont, message, new Vector2(539, 602),
                        Color.Black);
                    batch.DrawString(williamsFont, message, new Vector2(537, 600),
                        ColorCycler.RGB);
                }
                if (!demoPickups.Contains(key))
                {
                    demoPickups.Add(key);
                    soundBank.PlayCue("CashIn");
                }
            }
            // Slowdown appears at 19000 with its own cue, and its label appears 500 later.
            if (timeElapsed > 19000)
            {
                if (timeElapsed > 19500)
                {
                    message = "SLOWDOWN";
                    batch.DrawString(williamsFont, message, new Vector2(650, 602),
                        Color.Black);
                    batch.DrawString(williamsFont, message, new Vector2(648, 600),
                        ColorCycler.RGB);
                }
                if (!demoPickups.Contains(slow))
                {
                    demoPickups.Add(slow);
                    soundBank.PlayCue("SlowDown");
                }
            }
            // The nuke is the last pickup, at 20000. After this nothing new is added, and the
            // collections keep being drawn each frame.
            if (timeElapsed > 20000)
            {
                if (timeElapsed > 20500)
                {
                    message = "NUKE";
                    batch.DrawString(williamsFont, message, new Vector2(832, 602),
                        Color.Black);
                    batch.DrawString(williamsFont, message, new Vector2(830, 600),
                        ColorCycler.RGB);
                }
                if (!demoPickups.Contains(nuke))
                {
                    demoPickups.Add(nuke);
                    soundBank.PlayCue("SmartBombMaterialize");
                }
            }
            // The controller sprites are drawn before the pickups, so pickups appear on top
            // wherever they overlap.
            demoSprites.Draw(batch);
            demoPickups.Draw(batch);
            batch.End();
        }

        /// <summary>
        /// Reveals the survival unlock in timed stages: the congratulations line at 250, the unlock
        /// line at 500, a locked preview from 1000 until 4000, then the survival preview.
        /// </summary>
        void DrawSurvivalUnlockScreen(SpriteBatch batch)
        {
            batch.Begin();

            // Each sound is guarded by its own flag, which this method only sets to true, so each
            // cue plays once until the flag is reset.
            if (timeElapsed > 250)
            {
                message = "CONGRATULATIONS!";
                batch.DrawString(williamsLargeFont, message, new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2,
                                150), ColorCycler.WilliamsUltra);

                if (!unlockCongratsSoundPlayed)
                {
                    soundBank.PlayCue("Bumping");

                    unlockCongratsSoundPlayed = true;
                }                
            }
            // This line uses the same Bumping cue as the line above, but with a separate flag, so
            // the cue is heard twice, once per line.
            if (timeElapsed > 500)
            {
                message = "YOU HAVE UNLOCKED SURVIVAL MODE";
                batch.DrawString(williamsLargeFont, message, new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2,
                                525), ColorCycler.WilliamsStandard[3]);

                if (!unlockSoundPlayed)
                {
                    soundBank.PlayCue("Bumping");

                    unlockSoundPlayed = true;
                }                
            }
            if (timeElapsed > 1000)
            {
                // The comparison is strictly less than, so at exactly 4000 the else branch takes
                // over and the unlocked preview shows.
                if (timeElapsed < 4000)
                {
                    // The locked and survival previews are both positioned from stage1Preview's
                    // width and height, so they land on the same spot; the border and padlock are
                    // centred on their own sizes.
                    batch.Draw(lockedStagePreview, new Vector2((int)center.X - stage1Preview.Width / 2,
                            (int)center.Y - stage1Preview.Height / 2), Color.White);
                    batch.Draw(previewBorder, new Vector2((int)center.X - previewBorder.Width / 2,
                            (int)center.Y - previewBorder.Height / 2),
                            Color.White);
                    batch.Draw(padlock, new Vector2((int)center.X - padlock.Width / 2,
                            (int)center.Y - padlock.Height / 2),
                            Color.White);
                    // The two placeholder lines sit at y 337 and 362, the same rows later used for
                    // the mode's name and subtitle.
                    message = "??????????????";
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 339),
                        Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 337),
                        ColorCycler.ShieldFlash);
                    message = "??????????????";
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 364),
                        Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 362),
                        ColorCycler.ShieldFlash); 
                }
                else
                {
                    // The preview is tinted with the sixth WilliamsStandard colour and the border
                    // with the first.
                    batch.Draw(survivalPreview, new Vector2((int)center.X - stage1Preview.Width / 2,
                            (int)center.Y - stage1Preview.Height / 2),
                            ColorCycler.WilliamsStandard[5]);
                    batch.Draw(previewBorder, new Vector2((int)center.X - previewBorder.Width / 2,
                            (int)center.Y - previewBorder.Height / 2),
                            ColorCycler.WilliamsStandard[0]);
                    message = "SURVIVAL MODE";
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 339),
                        Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 337),
                        ColorCycler.WilliamsUltra);
                    message = "ENDLESS APPROACH";
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2 + 2, 364),
                        Color.Black);
                    batch.DrawString(williamsFont, message,
                        new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, 362),
                        ColorCycler.WilliamsStandard[0]);
                    
                    // The LoveIt cue fires on the first frame of the unlocked view and, because of
                    // its flag, not again.
                    if (!loveItSoundPlayed)
                    {
                        soundBank.PlayCue("LoveIt");

                        loveItSoundPlayed = true;
                    }
                }
                
            }
            // The single End closes the Begin at the top, whichever stages were drawn this frame.
            batch.End();
        }
        #endregion
    }
}
