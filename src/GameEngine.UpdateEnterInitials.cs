/*
 * Per-frame update handlers for the initials-entry screens, one for a normal game and one for
 * survival mode. Each reads player one's gamepad and spawns background particle bursts while
 * attractTimer is above 10. The player cycles a character in each of three slots with up or down
 * and confirms it with A. Input uses edge detection against prevGamePadState, which is stored only
 * while entry is still in progress. After the third confirmation, initialsEntryDone is set and a
 * 3-second countdown starts; when it ends, the result is saved and the game state changes. Both
 * methods finish by advancing the chunk and particle systems.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;

namespace Every_Other_Shooter
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class GameEngine : Microsoft.Xna.Framework.Game
    {
        #region Update Methods
        /// <summary>
        /// Handles the initials screen after a normal game. When entry finishes, it saves the high
        /// score and goes either to the survival unlock sequence or to the high score screen.
        /// </summary>
        private void UpdateEnterInitialsScreen(GameTime gameTime)
        {

            ///////////////////////////////////
            // Capture gamepad user input
            ////////////////////////////////////
            timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Input is read for whichever physical pad LogicalPlayer maps to logical player one.
            GamePadState gamePadState = GamePad.GetState(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One));

            // attractTimer counts down in seconds every frame, both during entry and after it. The
            // checks below compare it against 10 and 0.
            attractTimer -= gameTime.ElapsedGameTime.TotalSeconds;

            // Bursts are paced by timer and frameLength, and they only happen while more than 10
            // seconds remain. Completing entry sets attractTimer to 3, which stops new bursts.
            if (attractTimer > 10 && timer >= frameLength)
            {
                // Resetting timer here paces bursts to at most one batch per frameLength interval.
                timer = 0;
                // Four emitters are added per batch: two CIRCLE and two RANDOM_EXPLOSION. Each is
                // placed at a random point inside the back buffer and bounded by the full screen
                // rectangle.
                particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.CIRCLE, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), particle,
                        smallGlow, new Vector2(rand(BackBufferWidth), rand(BackBufferHeight)), 5, 50, null));
                particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), particle,
                    smallGlow, new Vector2(rand(BackBufferWidth), rand(BackBufferHeight)), 5, 50, null));
                particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.CIRCLE, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), particle,
                        smallGlow, new Vector2(rand(BackBufferWidth), rand(BackBufferHeight)), 5, 50, null));
                particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), particle,
                    smallGlow, new Vector2(rand(BackBufferWidth), rand(BackBufferHeight)), 5, 50, null));
            }  


            // While entry is unfinished, input edits the slot at currentSelectInitial. Afterwards
            // only the countdown branch runs.
            if (!initialsEntryDone)
            {
               

                ///////////////////////////////////////
                //  Change Current Initial Letter Selection
                ///////////////////////////////////////
                if (((gamePadState.DPad.Up == ButtonState.Pressed && prevGamePadState.DPad.Up == ButtonState.Released) ||
                    (gamePadState.IsButtonDown(Buttons.LeftThumbstickUp) && !prevGamePadState.IsButtonDown(Buttons.LeftThumbstickUp))))
                {

                    // The first slot uses a shorter range than the later slots, so the last
                    // element of validInitials cannot be chosen there.
                    if (currentSelectInitial > 0)
                    {
                        // Up moves forward through validInitials. For example, with 27 entries,
                        // slots 1 and 2 wrap from 26 back to 0.
                        playerInitialsIndex[currentSelectInitial] += 1;
                        if (playerInitialsIndex[currentSelectInitial] > validInitials.Length - 1)
                            playerInitialsIndex[currentSelectInitial] = 0;
                    }
                    else
                    {
                        playerInitialsIndex[currentSelectInitial] += 1;
                        // In slot 0 the highest reachable index is Length - 2, so with 27 entries
                        // the index wraps from 25 back to 0.
                        if (playerInitialsIndex[currentSelectInitial] > validInitials.Length - 2)
                            playerInitialsIndex[currentSelectInitial] = 0;
                    }
                    // The displayed character is kept in step with the index whenever the index
                    // changes.
                    playerInitials[currentSelectInitial] = validInitials[playerInitialsIndex[currentSelectInitial]];
                }

                    // Down mirrors Up. Going below 0 wraps to the top of the slot's range, which
                    // is Length - 1 for later slots and Length - 2 for slot 0.
                    if ((gamePadState.DPad.Down == ButtonState.Pressed && prevGamePadState.DPad.Down == ButtonState.Released) ||
                        (gamePadState.IsButtonDown(Buttons.LeftThumbstickDown) && !prevGamePadState.IsButtonDown(Buttons.LeftThumbstickDown)))
                    {
                        if (currentSelectInitial > 0)
                        {
                            playerInitialsIndex[currentSelectInitial] -= 1;
                            if (playerInitialsIndex[currentSelectInitial] < 0)
                                playerInitialsIndex[currentSelectInitial] = validInitials.Length - 1;
                        }
                        else
                        {
                            playerInitialsIndex[currentSelectInitial] -= 1;
                            if (playerInitialsIndex[currentSelectInitial] < 0)
                                playerInitialsIndex[currentSelectInitial] = validInitials.Length - 2;
                        }
                        playerInitials[currentSelectInitial] = validInitials[playerInitialsIndex[currentSelectInitial]];
                    }

                ///////////////////////////////////////
                //  Acknowledge Current Select
                ///////////////////////////////////////
                if (gamePadState.IsButtonDown(Buttons.A) && !prevGamePadState.IsButtonDown(Buttons.A))
                {
                    // Confirming "@" clears the current slot and moves the selection back one slot
                    // instead of forward.
                    if (validInitials[playerInitialsIndex[currentSelectInitial]] == "@")
                    {
                        playerInitials[currentSelectInitial] = " ";
                        playerInitialsIndex[currentSelectInitial] = 0;
                        // The previous slot keeps its earlier character and index, so it can be
                        // edited again.
                        currentSelectInitial -= 1;
                    }
                    else
                    {


                        // Any other character is accepted, and the selection moves to the next
                        // slot.
                        currentSelectInitial += 1;



                        // Slots are numbered 0 to 2, so passing 2 means all three initials are
                        // confirmed.
                        if (currentSelectInitial > 2)
                        {
                            // The 3-second countdown delays saving and leaving the screen after
                            // the last confirmation.
                            attractTimer = 3;


                            initialsEntryDone = true;
                        }

                    }

                }

                // Because this assignment sits inside the entry branch, prevGamePadState stops
                // updating once entry is done.
                prevGamePadState = gamePadState;

            }

            else
            {


                // The save and transition happen once, when the countdown set at completion runs
                // out.
                if (attractTimer <= 0)
                {
                    // The high score is saved before the unlock check, so it is stored on both
                    // paths.
                    SaveHighScore();
                    // Survival unlocks when at least 50 keys were collected. It happens only once,
                    // because HighestLevelAchieved is set to 31 below.
                    if (gameStats.totalKeys >= 50 &&
                        gameSettingsData.HighestLevelAchieved != 31)
                    {
                        // ResetCounters runs before the completion screen starts, which then gets
                        // a 20-second attract timer.
                        ResetCounters();
                        isGameCompleted = true;
                        attractTimer = 20;
                        // scrollPositionY begins at the bottom edge of the back buffer.
                        scrollPositionY = BackBufferHeight;
                        gameSettingsData.HighestLevelAchieved = 31;
                        // levelData index 30 is unlocked together with setting
                        // HighestLevelAchieved to 31. SaveGameConfig then persists both changes
                        // before the state switch.
                        levelData[30].IsLocked = false;
                        SaveGameConfig();
                        SetGameState(GameState.SURVIVAL_UNLOCK);
                    }
                    else
                    {
                        // Without the unlock, the high score screen gets a 15-second attract
                        // timer.
                        attractTimer = 15;
                        SetGameState(GameState.HIGH_SCORE_SCREEN);

                    }
                }
            }

            // Chunk and particle systems advance every frame whether or not entry is finished, so
            // effects keep animating during the countdown.
            chunkSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            particleSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
        }

        /// <summary>
        /// Same entry logic as the normal screen. On completion it saves a survival time and goes
        /// to the best times screen, without any unlock check.
        /// </summary>
        private void UpdateEnterInitialsSurvivalScreen(GameTime gameTime)
        {

            ///////////////////////////////////
            // Capture gamepad user input
            ////////////////////////////////////
            timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            GamePadState gamePadState = GamePad.GetState(LogicalPlayer.GetPlayerIndex(LogicalPlayerIndex.One));

            attractTimer -= gameTime.ElapsedGameTime.TotalSeconds;

            // Bursts follow the same rule as the normal screen: four emitters per frameLength
            // interval while more than 10 seconds remain.
            if (attractTimer > 10 && timer >= frameLength)
            {
                timer = 0;
                particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.CIRCLE, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), particle,
                        smallGlow, new Vector2(rand(BackBufferWidth), rand(BackBufferHeight)), 5, 50, null));
                particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), particle,
                    smallGlow, new Vector2(rand(BackBufferWidth), rand(BackBufferHeight)), 5, 50, null));
                particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.CIRCLE, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), particle,
                        smallGlow, new Vector2(rand(BackBufferWidth), rand(BackBufferHeight)), 5, 50, null));
                particleSystems.Add(new ParticleEmitter(ParticleEmitter.ParticleEffect.RANDOM_EXPLOSION, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), particle,
                    smallGlow, new Vector2(rand(BackBufferWidth), rand(BackBufferHeight)), 5, 50, null));
            }

            if (!initialsEntryDone)
            {
                ///////////////////////////////////////
                //  Change Current Initial Letter Selection
                ///////////////////////////////////////
                if (((gamePadState.DPad.Up == ButtonState.Pressed && prevGamePadState.DPad.Up == ButtonState.Released) ||
                    (gamePadState.IsButtonDown(Buttons.LeftThumbstickUp) && !prevGamePadState.IsButtonDown(Buttons.LeftThumbstickUp))))
                {

                    // Slot 0 again excludes the last element of validInitials, with the same wrap
                    // rules as the normal screen.
                    if (currentSelectInitial > 0)
                    {
                        playerInitialsIndex[currentSelectInitial] += 1;
                        if (playerInitialsIndex[currentSelectInitial] > validInitials.Length - 1)
                            playerInitialsIndex[currentSelectInitial] = 0;
                    }
                    else
                    {
                        playerInitialsIndex[currentSelectInitial] += 1;
                        if (playerInitialsIndex[currentSelectInitial] > validInitials.Length - 2)
                            playerInitialsIndex[currentSelectInitial] = 0;
                    }
                    playerInitials[currentSelectInitial] = validInitials[playerInitialsIndex[currentSelectInitial]];
                }

                    if ((gamePadState.DPad.Down == ButtonState.Pressed && prevGamePadState.DPad.Down == ButtonState.Released) ||
                        (gamePadState.IsButtonDown(Buttons.LeftThumbstickDown) && !prevGamePadState.IsButtonDown(Buttons.LeftThumbstickDown)))
                    {
                        if (currentSelectInitial > 0)
                        {
                            playerInitialsIndex[currentSelectInitial] -= 1;
                            if (playerInitialsIndex[currentSelectInitial] < 0)
                                playerInitialsIndex[currentSelectInitial] = validInitials.Length - 1;
                        }
                        else
                        {
                            playerInitialsIndex[currentSelectInitial] -= 1;
                            if (playerInitialsIndex[currentSelectInitial] < 0)
                                playerInitialsIndex[currentSelectInitial] = validInitials.Length - 2;
                        }
                        playerInitials[currentSelectInitial] = validInitials[playerInitialsIndex[currentSelectInitial]];
                    }

                ///////////////////////////////////////
                //  Acknowledge Current Select
                ///////////////////////////////////////
                if (gamePadState.IsButtonDown(Buttons.A) && !prevGamePadState.IsButtonDown(Buttons.A))
                {
                    // Confirming "@" clears the slot and steps back one slot, as on the normal
                    // screen.
                    if (validInitials[playerInitialsIndex[currentSelectInitial]] == "@")
                    {
                        playerInitials[currentSelectInitial] = " ";
                        playerInitialsIndex[currentSelectInitial] = 0;
                        currentSelectInitial -= 1;
                    }
                    else
                    {
                        currentSelectInitial += 1;

                        // After the third confirmation, the 3-second countdown begins before the
                        // save.
                        if (currentSelectInitial > 2)
                        {
                            attractTimer = 3;
                            initialsEntryDone = true;
                        }

                    }

                }

                // prevGamePadState is updated only while entry is in progress.
                prevGamePadState = gamePadState;

            }

            else
            {
                if (attractTimer <= 0)
                {
                    // The survival time is saved once, when the countdown reaches zero. The best
                    // times screen then gets 15 seconds of attract time.
                    SaveSurvivalTime();
                    attractTimer = 15;
                    SetGameState(GameState.BEST_TIMES_SCREEN);
                }
            }

            // Both effect systems are advanced by the frame's elapsed seconds after all input and
            // state handling.
            chunkSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            particleSystems.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
        }
        #endregion
    }
}
