using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Every_Other_Shooter {
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class GameEngine : Game {
		
		private void UpdateConfigScreen(GameTime gameTime) {
			GamePadState gpState = GamePad.GetState(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One));
			
			if (gpState.Buttons.B == ButtonState.Pressed && prevGamePadState.Buttons.B == ButtonState.Released) {
				soundBank.PlayCue("Click");
				attractTimer = lastAttractTimer;
				
				if (lastAttractTimer <= 2) {
					attractTimer += 2;
				}
				
				SaveGameConfig();
				
				SetGameState(lastGameState);
			}
			
		  	if(gpState.Buttons.Back == ButtonState.Pressed && prevGamePadState.Buttons.Back == ButtonState.Released)
		  	{

		  		VerifyExit();
			}
			
			if(gpState.DPad.Down == ButtonState.Pressed && prevGamePadState.DPad.Down == ButtonState.Released ||
				gpState.IsButtonDown(Buttons.DPadDown) && !prevGamePadState.IsButtonDown(Buttons.DPadDown)) {
				soundBank.PlayCue("hit2");
				highlightedItem++;
				
				if (highlightedItem > 5) {
					highlightedItem = 0;
				}
			}
			
			if (gpState.DPad.Up == ButtonState.Pressed && prevGamePadState.DPad.Up == ButtonState.Released ||
				gpState.IsButtonDown(Buttons.DPadUp) && !prevGamePadState.IsButtonDown(Buttons.DPadUp)) {
				soundBank.PlayCue("hit2");
				highlightedItem--;
				
				if (highlightedItem < 0) {
					highlightedItem = 5;
				}
			}
			
			if (gpState.Buttons.A == ButtonState.Pressed) {
				if (prevGamePadState.Buttons.A == ButtonState.Released) {
					switch (highlightedItem) {
					case 0:
							// Toggle difficulty
							gameSettingsData.GameDifficulty++;
							
							if (gameSettingsData.GameDifficulty > Difficulty.HARD) {
								gameSettingsData.GameDifficulty = 0;
							}
							
							if (gameSettingsData.GameDifficulty == Difficulty.HARD) {
								soundBank.PlayCue("NoWay");
							}
							break;
					case 1:
							// Toggle GamePad rumble
							if (gameSettingsData.GamePadRumble == SwitchState.ON) {
								gameSettingsData.GamePadRumble = SwitchState.OFF;
								GamePad.SetVibration(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One),0,0);
							} else {
								gameSettingsData.GamePadRumble = SwitchState.ON;
								if (!vibrationDone) {
									GamePad.SetVibration(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One),1,1);
									elapsedTime = 0;
									vibrationDone = true;
								}
							}
							break;
					case 2:
							// Adjust sound possibly
							gameSettingsData.GameSoundVolume++;
							
							if (gameSettingsData.GameSoundVolume > 11) {
								gameSettingsData.GameSoundVolume = 0;
							}
							
							sfxCategory.SetVolume(gameSettingsData.GameSoundVolume/10f);
							break;
					case 3:
							gameController = new Sprite(gamePad, new Rectangle(0, 0, 160, 108), new Vector2(160/2, 108/2), new Vector2(1080f, 305f)); 
							Animation animation = new Animation(160, 108, 1, 0, 0);
							animation.FramesPerSecond = 1;
							gameController.Animations.Add(0, animation);
							gameController.CurrentAnimation = 0;
				
							gameControllerLeftStick = new Sprite(gamePadLeftStickSheet, new Rectangle(0, 0, 160, 108), new Vector2(160/2, 108/2), new Vector2(1080f, 305f)); 
							animation = new Animation(160 * 3, 108, 3, 0, 0);
							animation.FramesPerSecond = 3;
							gameControllerLeftStick.Animations.Add(0, animation);
							gameControllerLeftStick.CurrentAnimation = 0;
				
							gameControllerRightStick = new Sprite(gamePadRightStickSheet, new Rectangle(0, 0, 160, 108), new Vector2(160/2, 108/2), new Vector2(1080f, 305f)); 
							animation = new Animation(160 * 3, 108, 3, 0, 0);
							animation.FramesPerSecond = 3;
							gameControllerRightStick.Animations.Add(0, animation);
							gameControllerRightStick.CurrentAnimation = 0;
				
							gameControllerBumpers = new Sprite(gamePadBumpersSheet, new Rectangle(0, 0, 160, 108), new Vector2(160/2, 108/2), new Vector2(1080f, 305f)); 
							animation = new Animation(160 * 3, 108, 3, 0, 0);
							animation.FramesPerSecond = 3;
							gameControllerBumpers.Animations.Add(0, animation);
							gameControllerBumpers.CurrentAnimation = 0;
			
							gameControllerStart = new Sprite(gamePadStartSheet, new Rectangle(0, 0, 160, 108), new Vector2(160/2, 108/2), new Vector2(1080f, 305f)); 
							animation = new Animation(160 * 3, 108, 3, 0, 0);
							animation.FramesPerSecond = 3;
							gameControllerStart.Animations.Add(0, animation);
							gameControllerStart.CurrentAnimation = 0;
				
							gameControllerBack = new Sprite(gamePadBackSheet, new Rectangle(0, 0, 160, 108), new Vector2(160/2, 108/2), new Vector2(1080f, 305f)); 
							animation = new Animation(160 * 3, 108, 3, 0, 0);
							animation.FramesPerSecond = 3;
							gameControllerBack.Animations.Add(0, animation);
							gameControllerBack.CurrentAnimation = 0;

							crystal = new Pickup(crystalSheet, new Rectangle(0, 0, 42, 42), new Vector2(42/2, 42/2), new Vector2(410, 560), null, null, null, null, null, null, null, null, level);
							Animation crystalIdle = new Animation(crystalSheet.Width, crystalSheet.Height, 36, 0, 0);
							crystal.pickupType = Pickup.PickupType.CRYSTAL;
							crystal.currentState = Pickup.CurrentState.IDLE;
							crystal.Duration = 999;
							crystalIdle.FramesPerSecond = 30;
							crystal.Animations.Add(0, crystalIdle);
							crystal.CurrentAnimation = 0;

							key = new Pickup(bonusKey, new Rectangle(0, 0, 48, 20), new Vector2(48/2, 20/2), new Vector2(560, 560), null, null, null, null, null, null, null, null, level);
							Animation keyIdle = new Animation(bonusKey.Width, bonusKey.Height, 1, 0, 0);
							key.pickupType = Pickup.PickupType.KEY;
							key.Duration = 999;
							key.currentState = Pickup.CurrentState.IDLE;
							keyIdle.FramesPerSecond = 1;
							key.Animations.Add(0, keyIdle);
							key.CurrentAnimation = 0;
				
							slow = new Pickup(slowDown, new Rectangle(0, 0, 64, 64), new Vector2(64/2, 64/2), new Vector2(710, 560), null, null, null, null, null, null, null, null, level);
							slow.pickupType = Pickup.PickupType.SLOW_DOWN;
							slow.Duration = 999;
							slow.currentState = Pickup.CurrentState.IDLE;
							
							nuke = new Pickup(smartBomb, new Rectangle(0, 0, 64, 64), new Vector2(64/2, 64/2), new Vector2(860, 560), null, null, null, null, null, null, null, null, level);
							nuke.pickupType = Pickup.PickupType.SMART_BOMB;
							nuke.Duration = 999;
							nuke.currentState = Pickup.CurrentState.IDLE;
							
							attractTimer = 30;
							currentGameState = GameState.GAME_INSTRUCTION_DEMO;
							break;
					case 4:
							attractTimer = 20;
							scrollPositionY = BackBufferHeight;
							currentGameState = GameState.THANKS_SCREEN;
							break;
					case 5:
							if (Guide.IsTrialMode) {
								BuyFullVersion();
							}
							else {
								ResetHighScores();
								ResetSurvivalTimes();
								
								menuFlash = true;
								soundBank.PlayCue("PlayerExplosionOverlay");
								soundBank.PlayCue("PlayerExplode");
							}
							break;
					}
					
					soundBank.PlayCue("Thud");
				}
			}
			
			// Check to see if the rumble time is up.
			if (vibrationDone) {
				
				elapsedTime += gameTime.ElapsedGameTime.Milliseconds;
				
				if (elapsedTime > 500) {
					GamePad.SetVibration(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One), 0f, 0f);
					elapsedTime = 0;
					vibrationDone = false;
				}
			}
			
			prevGamePadState = gpState;
		}
		
		private void UpdateTallyScreen(GameTime gameTime) {
			
			timeElapsed += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
			counterDelay += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
			
			if (tallyDone) {
				attractTimer -= gameTime.ElapsedGameTime.TotalSeconds;				
			
				if (attractTimer <= 0) {
					
					// Remove the tally items.
					foreach (Sprite s in tallyItems) {
						s.markedForDeletion = true;
					}
					
					ResetCounters();

					if (level.survivalBonus) {
						playerScore += 3000;
					}
					
					// Add the player bonus.
					playerScore += numberOfLives * 1000;
				
					// Go on to the next level.
					levelNumber += 1;
					
					// Determine which stage.
					int oldLevelNumber = levelNumber - 1;
					
					if (oldLevelNumber < 0) {
						oldLevelNumber = 0;
					}
					
					stageNumber = oldLevelNumber / 5 + 1;
					
					// Check to see if it's the last level for the trial version.
					if (levelNumber == 6 && Guide.IsTrialMode) {
						SetGameState(GameState.TRIAL_EXPIRED);
					} else if (levelNumber == 16) {				
						SetGameState(GameState.PLAYER_TAUNT);
					} else if (levelNumber == 31) {
						SetGameState(GameState.MEGA_TALLY);
					} else {
						// Fade out and fade back in to a new level.
						soundBank.PlayCue("FastWarp");
						StartNewLevel();
						SetGameState(GameState.GAME_RUNNING);
					}
				}
			}
			
			// Update the level effects.
			level.particleSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
			level.chunkSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
			
			level.explosions.Update(gameTime);
			level.shrapnel.Update(gameTime);
			
			if (level.player != null) {
				level.player.RumbleUpdate(gameTime);
			}
			
			zoomSprites.Update(gameTime);
			
			level.enemyBullets.Update(gameTime);
			
			tallyItems.Update(gameTime);
		}
		
		private void ResetCounters() {
			crystalsDone = false;
			keysDone = false;
			timeDone = false;
			totalCrystalsDone = false;
			totalKeysDone = false;
			livesDone = false;
			tallyDone = false;
			noneDrawn = false;
			crystalTextSoundPlayed = false;
			keysTextSoundPlayed = false;
			timeTextSoundPlayed = false;
			totalCrystalsTextSoundPlayed = false;
			totalKeysTextSoundPlayed = false;
			livesTextSoundPlayed = false;
			survivalBonusSoundPlayed = false;
			loveItSoundPlayed = false;
			tauntSoundPlayed = false;
			bonusText = null;
			zoomValue = 1;
			alphaValue = 1;
			textYPos = 0;
			crystalsCounter = 0;
			keysCounter = 0;
			livesCounter = 0;
			timeCounter = 0;
			timeElapsed = 0;
			charCounter = 1;
			congratsSoundPlayed = false;
			completedSoundPlayed = false;
			crystalTextSoundPlayed = false;
			crystalsDone = false;
			keysTextSoundPlayed = false;
			keysDone = false;
			timeTextSoundPlayed = false;
			timeDone = false;
			totalCrystalsTextSoundPlayed = false;
			totalKillsDone = false;
			totalDeathsSoundPlayed = false;
			totalDeathsDone = false;
			totalLivesEarnedSoundPlayed = false;
			totalLivesDone = false;
			totalNukesSoundPlayed = false;
			totalNukesDone = false;
			totalSlowdownsSoundPlayed = false;
			totalSlowdownsDone = false;
			slowdownTimeSoundPlayed = false;
			totalSlowdownTimeDone = false;
			totalShotsFiredSoundPlayed = false;
			totalShotsFiredDone = false;
			totalShotsHitSoundPlayed = false;
			totalShotsHitDone = false;
			overallShotAccuracySoundPlayed = false;
			unlockCongratsSoundPlayed = false;
			unlockSoundPlayed = false;
			shotAccuracyDone = false;
			message1Done = false;
		}
		
		private void UpdateLevelSelectScreen (GameTime gameTime) {
			GamePadState gpState = GamePad.GetState(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One));
			
			if (gpState.Buttons.A == ButtonState.Pressed) {
				if (prevGamePadState.Buttons.A == ButtonState.Released) {
					if (!levelData[selectedLevel - 1].IsLocked) {
					
						numberOfLives = 5;
						levelNumber = selectedLevel;
						
						int oldLevelNumber = levelNumber - 1;
						
						if (oldLevelNumber < 0) {
							oldLevelNumber = 0;
						}
						
						stageNumber = oldLevelNumber / 5 + 1;
						
						playerScore = 0;
						ResetGameStats();
						lastHighScoreEntryNumber = 0;
						lastSurvivalTimeEntryNumber = 0;
						soundBank.PlayCue("FastWarp");
						StartNewLevel();
						SetGameState(GameState.GAME_RUNNING);
					} else {
						soundBank.PlayCue("ImpossibleEcho");
					}
				}
			}
			
			if (gpState.Buttons.B == ButtonState.Pressed) {
				if (prevGamePadState.Buttons.B == ButtonState.Released) {
					soundBank.PlayCue("Click");
					attractTimer = 15;
					SetGameState(GameState.TITLE_SCREEN);
					
				}
			}
			
			if(gpState.DPad.Left == ButtonState.Pressed && prevGamePadState.DPad.Left == ButtonState.Released ||
				gpState.IsButtonDown(Buttons.DPadLeft) && !prevGamePadState.IsButtonDown(Buttons.DPadLeft)) {
				soundBank.PlayCue("Click");
				selectedLevel--;
					
				if (selectedLevel < 1) {
					selectedLevel = 31;
				}
			}
			
			if (gpState.DPad.Right == ButtonState.Pressed && prevGamePadState.DPad.Right == ButtonState.Released ||
				gpState.IsButtonDown(Buttons.DPadRight) && !prevGamePadState.IsButtonDown(Buttons.DPadRight)) {
				soundBank.PlayCue("Click");
				selectedLevel++;
		
				if (selectedLevel > 31) {
					selectedLevel = 1;
				}
			}
			
			prevGamePadState = gpState;
		}
		
		private void ResetGameStats() {
			gameStats.extraLivesEarned = 0;
			gameStats.totalBombsUsed = 0;
			gameStats.totalCrystals = 0;
			gameStats.crystalsForLife = 0;
			gameStats.totalDeaths = 0;
			gameStats.totalKeys = 0;
			gameStats.totalKills = 0;
			gameStats.totalShotsFired = 0;
			gameStats.totalShotsHit = 0;
			gameStats.totalSlowdownsUsed = 0;
			gameStats.totalTime = 0;
			gameStats.totalSlowdownTime = 0;
		}
		
		private void UpdateInstructionsScreen(GameTime gameTime) {
			timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
			
			if (timer >= frameLength/2) {
				timer = 0;
				charCounter++;
			}
		}
		
		private void UpdateThanksScreen(GameTime gameTime) {
			attractTimer -= gameTime.ElapsedGameTime.TotalSeconds;				
			
			if (attractTimer <= 0) {
				if (isGameCompleted) {
					currentGameState = GameState.GAME_OVER;
				}
				else {
					currentGameState = GameState.CONFIG_SCREEN;
				}
			} 
		}
		
		private void UpdateGameInstructionDemo(GameTime gameTime) {
			timeElapsed += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
			
			attractTimer -= gameTime.ElapsedGameTime.TotalSeconds;				
			
			if (attractTimer <= 0) {	
				foreach (Sprite s in demoSprites) {
					s.markedForDeletion = true;
				}
				
				foreach (Pickup p in demoPickups) {
					p.markedForDeletion = true;
				}
				
				timeElapsed = 0;
				currentGameState = GameState.CONFIG_SCREEN;
			}
			demoSprites.Update(gameTime);
			demoPickups.Update(gameTime);			
		}
		
        /// <summary>
        /// Asynchronously save game state to a file called "eos_game.cfg".
        /// </summary>
        public static void SaveGameConfig()
        {	
			if (saveDisabled) {
				return;
			}
			
			#if WINDOWS_PHONE
			if (storageDevice != null && storageDevice.IsConnected) {
				SaveGameConfigCallback(null);
			}
			#else
			if (storageDevice != null && storageDevice.IsConnected) {
				SaveGameConfigCallback(null);
			}
			#endif
			else if (!Guide.IsVisible) {
				StorageDevice.BeginShowSelector(SaveGameConfigCallback, null);
			}
			
        }

        /// <summary>
        /// Callback when storage selector returns.  Saves game state
        /// to the selected storage device using StorageContainer and XmlSerializer.
        /// </summary>
        private static void SaveGameConfigCallback(IAsyncResult result)
        {
            if (result != null && result.IsCompleted)
            {
                storageDevice = StorageDevice.EndShowSelector(result);
            }

            if (storageDevice != null && storageDevice.IsConnected)
            {
                try
				{
					// Open a storage container.
		            using (StorageContainer container = OpenContainer(storageDevice, "Every Other Shooter"))
		            {
						using (Stream stream = container.OpenFile("eos_game.cfg", FileMode.Create))
		                {
		                    XmlSerializer serializer = new XmlSerializer(typeof(GameSettingsData));
		                    serializer.Serialize(stream, gameSettingsData);
		                }
		            }
				}
                catch
                {
                    // We'll just silently ignore any exception and continue the game without saving.
                }    
            }
        }
		
        /// <summary>
        /// Load saved game data from the selected storage device.
        /// </summary>
        public static void LoadGameData()
        {
			#if WINDOWS_PHONE
			if (storageDevice != null && storageDevice.IsConnected) {
				LoadGameDataCallback(null);
			}
			#else
			if (storageDevice != null && storageDevice.IsConnected) {
				LoadGameDataCallback(null);
			}
			#endif
			else if (!Guide.IsVisible) {
				StorageDevice.BeginShowSelector(LoadGameDataCallback, null);
			}
		}
	}
}
