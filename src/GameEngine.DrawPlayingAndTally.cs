#region File Description
//-----------------------------------------------------------------------------
// GameEngine.DrawPlayingAndTally.cs
//-----------------------------------------------------------------------------
#endregion

#region Using Statements
using System;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Every_Other_Shooter
{
	public partial class GameEngine : Microsoft.Xna.Framework.Game
	{
         /// <summary>
         /// StorageDeviceSelect screen display:
         /// </summary>
         private void DrawStorageDeviceSelectScreen(SpriteBatch batch)
         {
             // The batch is opened and closed with nothing drawn between, so this screen only
             // clears the back buffer to black.
             batch.Begin();

             // graphics
             graphics.GraphicsDevice.Clear(Color.Black);
             batch.End();
         }

         /// <summary>
         /// Thanks screen display:
         /// </summary>
         private void DrawThanksScreen(SpriteBatch batch)
         {
             // The credits are drawn every frame at offsets from scrollPositionY, and the value is
             // lowered at the end of the method, so the whole list moves up the screen over
             // successive frames.
             batch.Begin();

             // The backdrop is stretched over the full back buffer, so it covers the screen
             // whatever the texture's own size.
             batch.Draw(circuitBackdrop, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), Color.White);
             message = "THANKS LIST";
             // Each line is centred by taking center.X and subtracting half of the Length() of the
             // MeasureString vector; the same pattern repeats for every line below.
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 0), ColorCycler.RGB);
             
             // Section headings use WilliamsUltra and names use WilliamsStandard[0]; rows within a
             // section are 50 pixels apart, with a 100-pixel gap before the next heading.
             message = "INSPIRATION:";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 100), ColorCycler.WilliamsUltra);
             message = "EUGENE JARVIS, LARRY DEMAR, ED BOON";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 150), ColorCycler.WilliamsStandard[0]);
             message = "SAM DICKER, MARK TURMELL, JEFF MINTER";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 200), ColorCycler.WilliamsStandard[0]);
             message = "SOREN GRONBECH, PYTHON ANGHELO";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 250), ColorCycler.WilliamsStandard[0]);
             message = "ANDREW BRAYBROOK, ARCHER MACLEAN";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 300), ColorCycler.WilliamsStandard[0]);
             message = "CHARLIE'S GAMES, THORSTEN KUPHALDT";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 350), ColorCycler.WilliamsStandard[0]);
             message = "MOBEEN FIKREE, SEAN COOPER";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 400), ColorCycler.WilliamsStandard[0]);
             message = "JIMMY HUEY, ROBERT FEARON";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 450), ColorCycler.WilliamsStandard[0]);
             message = "MOMMY'S BEST GAMES, POMPOM GAMES";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 500), ColorCycler.WilliamsStandard[0]);
             message = "PUMPKIN GAMES, PUPPY GAMES";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 550), ColorCycler.WilliamsStandard[0]);

             // The second heading sits at offset 650, 100 below the last row of the first section
             // at 550, keeping the wider gap between sections.
             message = "HELPING HANDS:";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 650), ColorCycler.WilliamsUltra);
             message = "ALEX MORGAN FOR SHARING THE DREAM";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 700), ColorCycler.WilliamsStandard[0]);
             message = "JORDAN BLAKE FOR DESIGN IDEAS";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 750), ColorCycler.WilliamsStandard[0]);
             message = "CASEY REED FOR AMAZING ARTWORK";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 800), ColorCycler.WilliamsStandard[0]);
             message = "EVERYONE AT XNA CREATORS CLUB";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 850), ColorCycler.WilliamsStandard[0]);

             // The third heading follows the same spacing, 100 below the previous section's last
             // row at 850.
             message = "ADDITIONAL THANKS:";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 950), ColorCycler.WilliamsUltra);
             message = "ALL THE SUPPORTERS OF NIGHT OWL";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 1000), ColorCycler.WilliamsStandard[0]);
             message = "NEGRITO, FLUFFY, BILAL, NEO, ONYX";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 1050), ColorCycler.WilliamsStandard[0]);
             message = "STINKY, MAMA CAT, BAKR, CHIPPY, MAX";
             batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, scrollPositionY + 1100), ColorCycler.WilliamsStandard[0]);

            // The switch point makes the hand-over seamless: at scrollPositionY of exactly -1100
            // the scrolling logo in the else branch is at -1100 + 1200 = 100, the same y the fixed
            // logo uses, so once the value passes -1100 the logo stops at 100 instead of jumping.
            if (scrollPositionY < -1100)
            {
                // Once pinned, the logo x is centred on center.X from the texture width with no
                // hudLocation offset, while the caption below does add hudLocation.
                batch.Draw(ccLogo, new Vector2((int)center.X - ccLogo.Width / 2, 100), ColorCycler.WilliamsUltra);
                message = "NIGHT OWL GAMES";
                // The caption uses an absolute y of 490 rather than a scrollPositionY offset, so
                // it appears only after the list has scrolled past and stays put.
                batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, 490), ColorCycler.WilliamsStandard[0]);
            }
            else
            {
                // Before the threshold the logo rides 100 pixels below the last credit row at
                // offset 1100, scrolling with the text.
                batch.Draw(ccLogo, new Vector2((int)center.X - ccLogo.Width / 2, scrollPositionY+1200), ColorCycler.WilliamsUltra);                
            }

            // Two pixels per draw sets the scroll speed; for example, starting from 0 it takes 551
            // draws for the value to drop below -1100 and pin the logo.
            scrollPositionY-=2;
             // Only this method changes scrollPositionY here, and it keeps lowering it each frame
             // even after the logo is pinned, so the text rows keep moving off the top.
             batch.End();
         }

         /// <summary>
         /// Display start text on StartScreen:
         /// </summary>
         private void DrawStartText(SpriteBatch batch)
         {
             //start text
             message = "PRESS START TO BEGIN";
             // There is no Begin or End in this method, so the caller must already have the batch
             // open; all text here is offset from titleSafeArea.Y.
             batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 610), ColorCycler.BluePulse);

             //options prompt
             message = "START";
             // START is drawn at a fixed x on the same row as the centred prompt above, in a
             // different colour, so it shows over the centred line.
             batch.DrawString(williamsFont, message, hudLocation + new Vector2(584, titleSafeArea.Y + 610), ColorCycler.WilliamsUltra);
             message = "PRESS    FOR OPTIONS";
             // The run of spaces in this string leaves a gap in the centred text where the button
             // texture is placed on the next line.
             batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 640), ColorCycler.BluePulse);
             // The button sits at a fixed x one pixel lower than the text row, positioned to fill
             // the gap left by the spaces in the options prompt.
             batch.Draw(buttonA, hudLocation + new Vector2(588, titleSafeArea.Y + 641), Color.White);   
         }

        /// <summary>
        /// Draw playing game  
        /// </summary>
         private void DrawPlayingGame(SpriteBatch batch)
         {
             // During play the engine draws nothing of its own; everything comes from level.Draw
             // inside one Begin/End pair.
             batch.Begin();
             level.Draw(batch);
             batch.End();
         }

         /// <summary>
         /// Tally screen display: 
         /// </summary>
         private void DrawTallyScreen(SpriteBatch batch)
         {
             // The tally runs as a chain of stages: crystals, keys, completion time, total
             // crystals, total keys, lives and survival bonus. Each stage's done flag gates the
             // next, and each stage resets timeElapsed to 0 when it finishes so the next stage's
             // 500 and 1000 thresholds count from that moment.
             batch.Begin();

             //leave screen until player scroll up has finished
             if (level.scrollScreenUp)
             {
                 // While the level is still scrolling up, only the level is drawn, and none of the
                 // tally stages below run or advance.
                 level.Draw(batch);
             }
             //krag tally must wait until boss has scrolled off screen already
             else if (scrollBossScreenUp)
             {
                 // The batch is closed before the call and reopened after, so
                 // DrawBossDefeatedScreen receives it closed and the End at the bottom of this
                 // method still has an open batch to close.
                 batch.End();
                 DrawBossDefeatedScreen(batch);
                 batch.Begin();
             }
             else
             {
                 //color changing border   
                 batch.Draw(arenaBorder, new Vector2(center.X - arenaBorder.Width / 2, center.Y - arenaBorder.Height / 2), ColorCycler.WilliamsStandard[1]);
                 // The six border textures are all centred on center and tinted with successive
                 // WilliamsStandard entries, 1 to 6, so each ring gets its own colour from the
                 // cycler.
                 batch.Draw(arenaBorder2, new Vector2(center.X - arenaBorder2.Width / 2, center.Y - arenaBorder2.Height / 2), ColorCycler.WilliamsStandard[2]);
                 batch.Draw(arenaBorder3, new Vector2(center.X - arenaBorder3.Width / 2, center.Y - arenaBorder3.Height / 2), ColorCycler.WilliamsStandard[3]);
                 batch.Draw(arenaBorder4, new Vector2(center.X - arenaBorder4.Width / 2, center.Y - arenaBorder4.Height / 2), ColorCycler.WilliamsStandard[4]);
                 batch.Draw(arenaBorder5, new Vector2(center.X - arenaBorder5.Width / 2, center.Y - arenaBorder5.Height / 2), ColorCycler.WilliamsStandard[5]);
                 batch.Draw(arenaBorder6, new Vector2(center.X - arenaBorder6.Width / 2, center.Y - arenaBorder6.Height / 2), ColorCycler.WilliamsStandard[6]);

                 //level complete message
                 message = "LEVEL " + levelNumber.ToString() + " COMPLETED";
                 // The heading is drawn every frame of the tally, with no timing gate, unlike
                 // every line below it.
                 batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 140), ColorCycler.WilliamsUltra);

                 //crystal collected counter:
                 if (timeElapsed > 1000 || crystalsDone)
                 {
                     // The label appears after 1000, and the crystalsDone check keeps it on screen
                     // after timeElapsed is reset to 0 when the count finishes.
                     message = "CRYSTALS COLLECTED";
                     batch.DrawString(williamsFont, message, hudLocation + new Vector2(380, titleSafeArea.Y + 230), ColorCycler.RGB);

                     // The text cue flags make each label's sound play once, even though the label
                     // is redrawn every frame.
                     if (!crystalTextSoundPlayed)
                     {
                         soundBank.PlayCue("TallyText");
                         crystalTextSoundPlayed = true;
                     }

                     // The displayed number is the running crystalsCounter, not crystalsCollected,
                     // so the figure visibly ticks up toward the total.
                     message = crystalsCounter.ToString() + " / " + level.maxCrystals.ToString();
                     // The origin is set to the string's measured width, so the text is
                     // right-aligned on x 900 and stays aligned as the digits change.
                     batch.DrawString(williamsFont, message, hudLocation + new Vector2(900, titleSafeArea.Y + 230), ColorCycler.WilliamsStandard[0], 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1, SpriteEffects.None, 0);
                 }              

                 //handle counting sound:
                 if (level.crystalsCollected > 0)
                 {                    
                     // Counting starts at 2000, a second after the label appears, and then adds
                     // one crystal each time counterDelay passes 50, resetting it; with 3
                     // collected, three ticks bring the counter to 3.
                     if (!crystalsDone && timeElapsed > 2000)
                     {
                         if (counterDelay > 50)
                         {
                             soundBank.PlayCue("CrystalPickup");
                             crystalsCounter++;
                             counterDelay = 0;
                         }
                         // The equality test is made every frame, so the stage ends on the same
                         // frame the last tick lands, and timeElapsed and counterDelay are cleared
                         // for the keys stage.
                         if (crystalsCounter == level.crystalsCollected)
                         {
                             timeElapsed = 0;
                             counterDelay = 0;
                             crystalsDone = true;
                         }
                     }
                 }
                 else
                 {
                     // With nothing collected the "None" cue plays once, after the same 2000 delay
                     // used for counting.
                     if (timeElapsed > 2000 && !noneDrawn && !crystalsDone)
                     {
                         soundBank.PlayCue("None");
                         noneDrawn = true;
                     }
                     // noneDrawn is shared with the keys stage, so it is cleared here right after
                     // it is used to end this stage; otherwise the keys stage would skip its own
                     // "None" cue.
                     if (!crystalsDone && noneDrawn)
                     {
                         crystalsDone = true;
                         noneDrawn = false;
                         timeElapsed = 0;
                     }
                 }

                 //keys collected counter:
                 if (crystalsDone)
                 {
                     // The keys row starts 500 after crystalsDone, 35 pixels below the crystals
                     // row, and keysDone keeps it drawn once timeElapsed is reset again.
                     if (timeElapsed > 500 || keysDone)
                     {
                         message = "KEYS COLLECTED";
                         batch.DrawString(williamsFont, message, hudLocation + new Vector2(380, titleSafeArea.Y + 265), ColorCycler.RGB);

                         if (!keysTextSoundPlayed)
                         {
                             soundBank.PlayCue("TallyText");
                             keysTextSoundPlayed = true;
                         }

                         message = keysCounter.ToString() + " / " + level.maxKeys.ToString();
                         batch.DrawString(williamsFont, message, hudLocation + new Vector2(900, titleSafeArea.Y + 265), ColorCycler.WilliamsStandard[0], 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1, SpriteEffects.None, 0);
                     }

                     // Same counting scheme as crystals, but with a 1000 start delay and the
                     // "CashIn" cue per tick.
                     if (level.keysCollected > 0)
                     {                         
                         if (!keysDone)
                         {
                             //handle counting sound:
                             if (timeElapsed > 1000 && counterDelay > 50)
                             {
                                 soundBank.PlayCue("CashIn");
                                 keysCounter++;
                                 counterDelay = 0;
                             }
                             // Unlike the crystal stage, counterDelay is not cleared here, so the
                             // time stage starts with whatever delay has built up.
                             if (keysCounter == level.keysCollected)
                             {
                                 timeElapsed = 0;
                                 keysDone = true;
                             }
                         }
                     }
                     else
                     {
                         // The zero-keys case mirrors the zero-crystals case: one "None" cue after
                         // 1000, then the stage ends on the same frame and noneDrawn is cleared.
                         if (timeElapsed > 1000 && !noneDrawn && !keysDone)
                         {
                             soundBank.PlayCue("None");
                             noneDrawn = true;
                         }
                         if (!keysDone && noneDrawn)
                         {
                             keysDone = true;
                             noneDrawn = false;
                             timeElapsed = 0;
                         }
                     }
                 }
                 //completion time counter:
                 if (keysDone)
                 {
                     // Both time strings are rebuilt every frame while this row is shown, because
                     // timeCounter changes as it counts up.
                     if (timeElapsed > 500 || timeDone)
                     {                        
                         message = "COMPLETION TIME";
                         batch.DrawString(williamsFont, message, hudLocation + new Vector2(380, titleSafeArea.Y + 300), ColorCycler.RGB);
                         if (!timeTextSoundPlayed)
                         {
                             soundBank.PlayCue("TallyText");
                             timeTextSoundPlayed = true;
                         }

                         //time limit 

                         if (levelData[level.LevelNumber - 1].TimeLimit >= TargetFrameRate)
                         {
                             // The limit is split by integer division and remainder by
                             // TargetFrameRate and each part is zero-padded to two digits; for
                             // example, with TargetFrameRate at 60 a TimeLimit of 125 gives 2 and
                             // 5, shown as "02:05".
                             int limitMinutes = levelData[level.LevelNumber - 1].TimeLimit / TargetFrameRate;
                             string minutes = limitMinutes.ToString();
                             int limitSeconds = levelData[level.LevelNumber - 1].TimeLimit % TargetFrameRate;
                             string seconds = limitSeconds.ToString();

                             timeLimitString = minutes.PadLeft(2, '0') + ":" + seconds.PadLeft(2, '0');
                         }
                         else
                         {
                             // Values below TargetFrameRate skip the division and are shown as the
                             // remainder alone; 45 becomes "00:45".
                             timeLimitString = "00:" + levelData[level.LevelNumber - 1].TimeLimit.ToString().PadLeft(2, '0');
                         }

                         //complete time
                         //timeElapsed always used to control onscreen tick timings
                         if (timeCounter >= TargetFrameRate)
                         {
                             // timeCounter is formatted the same way as the limit; with
                             // TargetFrameRate at 60, a count of 61 gives "01:01".
                             int counterMinutes = timeCounter / TargetFrameRate;
                             string minutes = counterMinutes.ToString();
                             int counterSeconds = timeCounter % TargetFrameRate;
                             string seconds = counterSeconds.ToString();

                             timeCounterString = minutes.PadLeft(2, '0') + ":" + seconds.PadLeft(2, '0');
                         }
                         else
                         {
                             timeCounterString = "00:" + timeCounter.ToString().PadLeft(2, '0');
                         }

                         // The row reads counted time over limit, right-aligned at x 900 like the
                         // other counters.
                         message = timeCounterString + " / " + timeLimitString;

                         batch.DrawString(williamsFont, message, hudLocation + new Vector2(900, titleSafeArea.Y + 300), ColorCycler.WilliamsStandard[0], 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1, SpriteEffects.None, 0);
                     }

                     // Counting begins once timeElapsed passes 1000 and runs on every frame until
                     // timeDone is set.
                     if (!timeDone && timeElapsed > 1000)
                     {
                         //mm:ss counting up
                         if (timeCountSound == null || !timeCountSound.IsPlaying)
                         {
                             // A cue is fetched again whenever the previous one is missing or has
                             // finished, so the count-up sound loops for as long as counting
                             // lasts.
                             timeCountSound = soundBank.GetCue("CountUp");
                             timeCountSound.Play();
                         }
                         
                         // One unit is added each time counterDelay passes 40, a shorter step than
                         // the 50 used for crystals and keys.
                         if (counterDelay > 40)
                         {
                             timeCounter++;
                             counterDelay = 0;
                         }
                         // The >= test means a levelTimer of 0 ends the stage on the first
                         // counting frame, right after the sound starts.
                         if (timeCounter >= level.levelTimer)
                         {
                             // The looping cue is stopped at once so it does not keep playing past
                             // the count.
                             if (timeCountSound.IsPlaying)
                                 timeCountSound.Stop(AudioStopOptions.Immediate);
                             timeElapsed = 0;
                             counterDelay = 0;
                             timeDone = true;

                             //time bonus calc
                             if (timeCounter < levelData[level.LevelNumber - 1].TimeLimit)
                             {
                                 soundBank.PlayCue("TimeBonus");
                                 // The bonus is 100 per unit of time left under the limit; for
                                 // example, a limit of 90 and levelTimer of 70 add 20 × 100 = 2000
                                 // to playerScore.
                                 int timeBonus = ((int)Math.Floor((double)(levelData[level.LevelNumber - 1].TimeLimit - level.levelTimer))) * 100;
                                 playerScore += timeBonus;
                                 // Setting bonusText to a non-null value is what turns on the
                                 // zooming bonus text drawn near the end of this method.
                                 bonusText = timeBonus.ToString();
                             }
                         }
                     }
                 }

                 //total crystals shown
                 if (timeDone)
                 {
                     // The total rows use RedYellow labels, and the numbers appear 500 after the
                     // label instead of being counted up.
                     if (timeElapsed > 500 || totalCrystalsDone)
                     {
                         message = "TOTAL CRYSTALS";
                         batch.DrawString(williamsFont, message, hudLocation + new Vector2(380, titleSafeArea.Y + 335), ColorCycler.RedYellow);
                         if (!totalCrystalsTextSoundPlayed)
                         {
                             soundBank.PlayCue("TallyText");
                             totalCrystalsTextSoundPlayed = true;
                         }
                     }
                     //crystals total counter
                     if (timeElapsed > 1000 || totalCrystalsDone)
                     {
                         // The whole total is shown at once; on the first frame it appears, one
                         // cue plays, "Bumping" if the total is above zero and "None" otherwise.
                         message = gameStats.totalCrystals.ToString();
                         batch.DrawString(williamsFont, message, hudLocation + new Vector2(900, titleSafeArea.Y + 335), ColorCycler.ShieldFlash, 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1, SpriteEffects.None, 0);
                         if (!totalCrystalsDone)
                         {
                             if (gameStats.totalCrystals > 0)
                             {
                                 soundBank.PlayCue("Bumping");
                             }
                             else
                                 soundBank.PlayCue("None");
                             timeElapsed = 0;
                             totalCrystalsDone = true; //turned off at end
                         }
                     }
                 }

                 //total keys shown
                 if (totalCrystalsDone)
                 {
                     // Total keys repeats the total-crystals pattern 35 pixels lower: label after
                     // 500, number and cue after 1000.
                     if (timeElapsed > 500 || totalKeysDone)
                     {
                         message = "TOTAL KEYS";
                         batch.DrawString(williamsFont, message, hudLocation + new Vector2(380, titleSafeArea.Y + 370), ColorCycler.RedYellow);
                         if (!totalKeysTextSoundPlayed)
                         {
                             soundBank.PlayCue("TallyText");
                             totalKeysTextSoundPlayed = true;
                         }
                     }
                     //keys total counter
                     if (timeElapsed > 1000 || totalKeysDone)
                     {
                         message = gameStats.totalKeys.ToString();
                         batch.DrawString(williamsFont, message, hudLocation + new Vector2(900, titleSafeArea.Y + 370), ColorCycler.ShieldFlash, 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1, SpriteEffects.None, 0);
                         if (!totalKeysDone)
                         {
                             if (gameStats.totalKeys > 0)
                             {
                                 soundBank.PlayCue("Bumping");
                             }
                             else
                                 soundBank.PlayCue("None");
                             timeElapsed = 0;
                             totalKeysDone = true; //turned off at end
                         }
                     }
                 }

                 if (totalKeysDone)
                 {
                     if (timeElapsed > 500 || livesDone)
                     {
                         message = "LIVES REMAINING";
                         // Unlike the other rows, this label is centred rather than placed at x
                         // 380.
                         batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 440), ColorCycler.RGB);
                         if (!livesTextSoundPlayed)
                         {
                             soundBank.PlayCue("TallyText");
                             livesTextSoundPlayed = true;
                         }
                     }
                     //draw 1 new life in line in centre for each life possessed  
                     if (!livesDone)
                     {
                         // This computes the x of the first life so the row is centred with
                         // 46-pixel spacing; with center.X 640 and 3 lives, 640 - 69 + 23 = 594,
                         // giving sprites at 594, 640 and 686.
                         int left = (int)center.X - numberOfLives * 46 / 2 + 23;                 

                         // A new life sprite is added each time counterDelay passes 400, so lives
                         // appear one by one, much more slowly than the other counters.
                         if (timeElapsed > 1000 && counterDelay > 400)
                         {                             
                             // The sprite takes a 42-pixel frame from the player sheet with its
                             // origin at the frame centre, placed at y 500 and at the x for the
                             // current livesCounter slot.
                             Sprite lives = new Sprite(playerSpriteSheet, new Rectangle(0, 0, 42, 42), new Vector2(42 / 2, 42 / 2), new Vector2(left + 46 * livesCounter, 500), null, null, null, null, 0.0f, Color.White, SpriteEffects.None, null);

                             // The idle animation is built fresh for each life and added under key
                             // 0, which CurrentAnimation then selects.
                             Animation idleAnimation = new Animation(252, 42, 6, 0, 0);
                             idleAnimation.FramesPerSecond = 15;
                             lives.Animations.Add(0, idleAnimation);
                             lives.CurrentAnimation = 0;//idle

                             // Added sprites stay in tallyItems and are drawn every frame at the
                             // end of this method, so the row builds up on screen.
                             tallyItems.Add(lives);                            

                             soundBank.PlayCue("PlayerTally");
                             livesCounter++;
                             counterDelay = 0;
                         }
                         // With zero lives this holds on the same frame the stage starts, because
                         // timeElapsed was just reset and no sprite can be added first;
                         // livesCounter is cleared for later use.
                         if (livesCounter == numberOfLives)
                         {
                             livesCounter = 0;
                             timeElapsed = 0;
                             livesDone = true;
                         }
                     }
                 }

                 //survival bonus
                 if (livesDone)
                 {
                     if (level.survivalBonus)
                     {
                         if (timeElapsed > 500)
                         {
                             // The sine-wave banner is drawn every frame once 500 has passed,
                             // while the sound and the +3000 sprite are created only once through
                             // the flag.
                             ApplySineWave(survivalBonus, batch, (int)center.X - survivalBonus.Width / 2, 560, false, "VERTICAL", ColorCycler.ShieldFlash, 6);
                             if (!survivalBonusSoundPlayed)
                             {
                                 soundBank.PlayCue("SurvivalBonus");
                                 survivalBonusSoundPlayed = true;

                                 // The zoom sprite is added to zoomSprites once; from then on it
                                 // is drawn by zoomSprites.Draw each frame.
                                 ZoomSprite bonus3000 = new ZoomSprite(bonus3000Sheet, new Rectangle(0, 0, 94, 26), new Vector2((int)center.X, 560), null, null, null, null, 1.0f, Color.White, SpriteEffects.None);

                                 Animation idleAnimation = new Animation(bonus3000Sheet.Width, bonus3000Sheet.Height, 18, 0, 0);
                                 idleAnimation.FramesPerSecond = 30;
                                 bonus3000.Animations.Add(0, idleAnimation);
                                 bonus3000.CurrentAnimation = 0;//+3000

                                 zoomSprites.Add(bonus3000);
                             }
                             // tallyDone is set on every frame from here on, not just once.
                             tallyDone = true; //turned off at end
                         }
                     }
                     else
                     {
                         // Without a survival bonus the tally ends at once after the lives row,
                         // with no extra delay.
                         tallyDone = true;
                     }
                 }

                //ZoomFont code - starts
                 if (bonusText != null)
                 {
                     // The running batch is ended and restarted in Immediate mode, so the sampler
                     // state set right after Begin applies to this string when it is drawn.
                     spriteBatch.End();
                     spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, Matrix.Identity);
                     //pointclamp prevents the jerky 0.1 zoom increment issue
                     spriteBatch.GraphicsDevice.SamplerStates[0] = SamplerState.PointClamp;
                     // The string is faded by multiplying the colour by alphaValue and scaled by
                     // zoomValue about an origin worked out from the character count.
                     spriteBatch.DrawString(williamsLargeFont, bonusText, new Vector2((int)center.X, 300), ColorCycler.ShieldFlash * alphaValue, 0f, new Vector2(31 * bonusText.Length / 2, 23), zoomValue, SpriteEffects.None, 0);

                     spriteBatch.End();
                     // A plain Begin restores the default batch settings for the sprite lists
                     // drawn below.
                     spriteBatch.Begin();

                     // The text grows by 0.2 scale and loses 0.01 alpha per draw; starting from
                     // alpha 1.0, it fades out after 100 draws, by which time the scale has risen
                     // by 20.
                     zoomValue += 0.2f;
                     alphaValue -= 0.01f;
                     // The clamp keeps alpha at 0 rather than letting it go negative, since the
                     // text keeps being drawn for as long as bonusText is non-null.
                     if (alphaValue < 0)
                     {
                         alphaValue = 0;
                     }
                 }
                 //ZoomFont code - ends

                 tallyItems.Draw(batch);
                 // Zoom sprites are drawn after the tally items, so the bonus sprite appears above
                 // the row of lives.
                 zoomSprites.Draw(batch);
             }
             // A single End closes whichever batch is open, for all three branches.
             batch.End();
         }
     }
}
