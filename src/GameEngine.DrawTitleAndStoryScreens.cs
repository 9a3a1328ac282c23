/*
 * Draws the game's non-gameplay screens: the title card, a taunt screen, the trial-expired upsell,
 * the end-of-game statistics tally and the boss-defeated screen that scrolls into the level tally.
 * Each method opens and closes its own SpriteBatch pass and reuses the shared message field for
 * every string it draws. The timed screens read timeElapsed, which is advanced outside these
 * methods, and show lines once it passes fixed thresholds. One-shot boolean fields make each sound
 * cue fire only on the first frame its line appears. Only the boss screen changes game state: it
 * switches to LEVEL_TALLY and resets its own flags when its sequence ends.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using System;
using System.Xml.Serialization;

namespace Every_Other_Shooter
{
    public partial class GameEngine : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Draws the title card in one batch pass: a full-screen backdrop, four text lines centred
        /// on the title-safe area, the sine-wave title art and the start prompt. There are no
        /// timers or flags here, so the layout is the same every frame and only the ColorCycler
        /// colours it reads can differ.
        /// </summary>
        private void DrawTitleScreen(SpriteBatch batch)
        {
            batch.Begin();
            // The backdrop is stretched to BackBufferWidth by BackBufferHeight whatever the
            // texture's own size, so it always covers the whole screen.
            batch.Draw(circuitBackdrop, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), Color.White);

            message = "PIXEL FOX GAMES PRESENTS";
            // Each line is drawn twice. The first copy is black and shifted 2 pixels right and 2
            // down as a drop shadow, and the coloured copy drawn next lands on top of it. The x
            // position is titleSafeArea.X plus half its width, minus half the length of the vector
            // MeasureString returns. That length counts the text height as well as its width.
            batch.DrawString(williamsFont, message, hudLocation + new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f - williamsFont.MeasureString(message).Length() / 2f + 2, 87), Color.Black);
            batch.DrawString(williamsFont, message, hudLocation + new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f - williamsFont.MeasureString(message).Length() / 2f, 85), ColorCycler.RedPulse);

            // The outline texture is drawn first and the centre texture over it. Both are centred
            // on center.X at y 150, with identical wave arguments apart from the texture and the
            // tint.
            ApplySineWave(titleOutline, batch, (int)center.X - titleOutline.Width / 2, 150, false, "VERTICAL", Color.White, 3);
            ApplySineWave(titleCenter, batch, (int)center.X - titleCenter.Width / 2, 150, false, "VERTICAL", ColorCycler.WilliamsUltra, 3);

            message = "BY SAM RIVERS";
            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f - williamsLargeFont.MeasureString(message).Length() / 2f + 2, 402), Color.Black);
            // WilliamsStandard is indexed at fixed positions across this file, from 0 up to 7 in
            // the tally rows, so it needs at least eight entries.
            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f - williamsLargeFont.MeasureString(message).Length() / 2f, 400), ColorCycler.WilliamsStandard[0]);

            message = "PIXEL FOX GAMES";
            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f - williamsLargeFont.MeasureString(message).Length() / 2f + 2, 452), Color.Black);
            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f - williamsLargeFont.MeasureString(message).Length() / 2f, 450), ColorCycler.RGB);

            // Guide.IsTrialMode is read on every frame, so this label follows the current trial
            // state without any caching.
            if (Guide.IsTrialMode)
                message = "TRIAL MODE";
            else
                message = "FREE PLAY";

            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f - williamsLargeFont.MeasureString(message).Length() / 2f + 2, 532), Color.Black);
            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f - williamsLargeFont.MeasureString(message).Length() / 2f, 530), ColorCycler.ShieldFlash);

            // DrawStartText is called while this batch is still open, before End. Calling Begin
            // again on the same SpriteBatch at this point would throw.
            DrawStartText(batch);
            batch.End();
        }

        /// <summary>
        /// Draws three centred lines with no backdrop. The PlayerTaunt cue plays only on a call
        /// where tauntSoundPlayed is false. Nothing in this method clears the flag, so the cue
        /// plays again only if the flag is reset somewhere else.
        /// </summary>
        private void DrawPlayerTauntScreen(SpriteBatch batch)
        {
            batch.Begin();
            if (!tauntSoundPlayed)
            {
                soundBank.PlayCue("PlayerTaunt");
                tauntSoundPlayed = true;
            }
            // Each line's y is its base (300, 350 or 400) minus textYPos, so the block shifts as
            // one piece and keeps its 50-pixel spacing. For example, textYPos 120 puts the lines
            // at 180, 230 and 280.
            message = "All Robotron, Smash TV";
            batch.DrawString(williamsLargeFont,
                message,
                hudLocation + new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f - williamsLargeFont.MeasureString(message).Length() / 2f, 300 - textYPos),
                ColorCycler.WilliamsStandard[0]);

            message = "and Total Carnage players should";
            batch.DrawString(williamsLargeFont,
                message,
                hudLocation + new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f - williamsLargeFont.MeasureString(message).Length() / 2f, 350 - textYPos),
                ColorCycler.WilliamsStandard[0]);

            message = "quit now and flee from this machine";
            batch.DrawString(williamsLargeFont,
                message,
                hudLocation + new Vector2(titleSafeArea.X + titleSafeArea.Width / 2f - williamsLargeFont.MeasureString(message).Length() / 2f, 400 - textYPos),
                ColorCycler.WilliamsStandard[0]);
            batch.End();
        }

        /// <summary>
        /// Draws the upsell shown when the trial ends, over the same backdrop as the title screen.
        /// The BuyDollar cue plays once, guarded by buyInSoundPlayed in the same way as the taunt
        /// cue. The heading and subheading are centred on center.X rather than on the title-safe
        /// area.
        /// </summary>
        private void DrawTrialExpiredScreen(SpriteBatch batch)
        {
            batch.Begin();
            batch.Draw(circuitBackdrop, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), Color.White);
            if (!buyInSoundPlayed)
            {
                soundBank.PlayCue("BuyDollar");
                buyInSoundPlayed = true;
            }
            message = "TRIAL MODE EXPIRED";
            batch.DrawString(sinistarFont, message, hudLocation + new Vector2(center.X - sinistarFont.MeasureString(message).Length() / 2f, 80), ColorCycler.RGB);
            message = "UNLOCK THE FULL GAME TO CONTINUE!";
            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2f, 180), ColorCycler.BluePulse);
            // The five feature lines form a staircase. Each one steps 50 pixels left and 50 down
            // from the last (x 250 to 50, y 300 to 500), and the palette index falls from 5 to 1.
            // These positions are fixed, not centred.
            message = "* 6 BRUTAL BOSSEN!";
            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(250, 300), ColorCycler.WilliamsStandard[5]);
            message = "* TWIN STICK SHOOTYNESS!";
            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(200, 350), ColorCycler.WilliamsStandard[4]);
            message = "* 30 MIND-BENDING LEVELS!";
            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(150, 400), ColorCycler.WilliamsStandard[3]);
            message = "* POINT ACCUMULATION! BRAG ABOUT IT!";
            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(100, 450), ColorCycler.WilliamsStandard[2]);
            message = "* PSYCHEDELIC VISUALS THAT BURN YOUR EYES!";
            batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(50, 500), ColorCycler.WilliamsStandard[1]);

            // The run of spaces in this prompt leaves room for the button icon. The icon is drawn
            // at a fixed x of 586, one pixel below the text line, while the text itself is
            // centred. The two only line up as long as the text width and center.X stay as they
            // are.
            message = "PRESS    TO PURCHASE";
            batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2f, titleSafeArea.Y + 610), ColorCycler.BluePulse);
            batch.Draw(buttonA, hudLocation + new Vector2(586, titleSafeArea.Y + 611), Color.White);
            message = "PRESS    TO EXIT GAME";
            batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2f, titleSafeArea.Y + 640), ColorCycler.BluePulse);
            batch.Draw(buttonB, hudLocation + new Vector2(586, titleSafeArea.Y + 641), Color.White);
            // This sprite is drawn at an absolute position without hudLocation, unlike the text
            // above it.
            batch.Draw(seizureCat, new Vector2(980, 180), ColorCycler.WilliamsUltra);
            batch.End();
        }

        /// <summary>
        /// Draws the end-of-game statistics as a timed reveal over six tinted arena borders. As
        /// timeElapsed passes each threshold, a label appears, and its value follows 500 units
        /// later. Because every check is a plain greater-than, a line stays drawn on every later
        /// frame once shown. The first frame of each label plays TallyText. The first frame of each
        /// value plays Bumping if the stat is above zero, or the None cue if it is zero. Each line
        /// has its own flag, so no cue repeats.
        /// </summary>
        private void DrawMegaTallyScreen(SpriteBatch batch)
        {
            batch.Begin();
            // The borders are drawn from arenaBorder to arenaBorder6, each centred on center using
            // its own size, so later ones cover earlier ones where they overlap. Palette entries 1
            // to 6 give each border its own tint.
            batch.Draw(arenaBorder, new Vector2(center.X - arenaBorder.Width / 2, center.Y - arenaBorder.Height / 2), ColorCycler.WilliamsStandard[1]);
            batch.Draw(arenaBorder2, new Vector2(center.X - arenaBorder2.Width / 2, center.Y - arenaBorder2.Height / 2), ColorCycler.WilliamsStandard[2]);
            batch.Draw(arenaBorder3, new Vector2(center.X - arenaBorder3.Width / 2, center.Y - arenaBorder3.Height / 2), ColorCycler.WilliamsStandard[3]);
            batch.Draw(arenaBorder4, new Vector2(center.X - arenaBorder4.Width / 2, center.Y - arenaBorder4.Height / 2), ColorCycler.WilliamsStandard[4]);
            batch.Draw(arenaBorder5, new Vector2(center.X - arenaBorder5.Width / 2, center.Y - arenaBorder5.Height / 2), ColorCycler.WilliamsStandard[5]);
            batch.Draw(arenaBorder6, new Vector2(center.X - arenaBorder6.Width / 2, center.Y - arenaBorder6.Height / 2), ColorCycler.WilliamsStandard[6]);

            // Thresholds are strict: at exactly 100 nothing is drawn yet. The two headline lines
            // appear at 100 and 600, then the stat rows start at 2000 and follow every 500 units
            // up to 13500.
            if (timeElapsed > 100)
            {
                message = "CONGRATULATIONS!!";
                batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2f, titleSafeArea.Y + 110), ColorCycler.WilliamsUltra);
                if (!congratsSoundPlayed)
                {
                    soundBank.PlayCue("Bumping");
                    congratsSoundPlayed = true;
                }
            }
            if (timeElapsed > 600)
            {
                message = "YOU HAVE COMPLETED THE GAME!";
                batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2f, titleSafeArea.Y + 170), ColorCycler.WilliamsStandard[3]);
                if (!completedSoundPlayed)
                {
                    soundBank.PlayCue("Bumping");
                    completedSoundPlayed = true;
                }
            }
            if (timeElapsed > 2000)
            {
                message = "TOTAL CRYSTALS COLLECTED";
                // Labels start at x 380 (80 + 300) and values are drawn at x 900. Rows are 30
                // pixels apart, from titleSafeArea.Y + 240 down to + 570.
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 240), ColorCycler.RGB);
                if (!crystalTextSoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    crystalTextSoundPlayed = true;
                }
            }
            if (timeElapsed > 2500)
            {
                message = gameStats.totalCrystals.ToString();
                // The origin is set to the string's measured width, so x 900 marks the right edge
                // of the number. Values of any digit count therefore line up on the right: 7 and
                // 12345 both end at 900.
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(900, titleSafeArea.Y + 240), ColorCycler.WilliamsStandard[0], 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!crystalsDone)
                {
                    // A zero stat plays the None cue instead of Bumping. The done flag is set
                    // either way, so this branch runs only once.
                    if (gameStats.totalCrystals > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    crystalsDone= true;
                }
            }
            if (timeElapsed > 3000)
            {
                message = "TOTAL KEYS COLLECTED";
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 270), ColorCycler.RGB);
                if (!keysTextSoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    keysTextSoundPlayed = true;
                }
            }
            if (timeElapsed > 3500)
            {
                message = gameStats.totalKeys.ToString();
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(900, titleSafeArea.Y + 270), ColorCycler.WilliamsStandard[0], 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!keysDone)
                {
                    if (gameStats.totalKeys > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    keysDone = true;
                }
            }
            if (timeElapsed > 4000)
            {
                message = "TOTAL TIME PLAYED";
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 300), ColorCycler.RGB);
                if (!timeTextSoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    timeTextSoundPlayed = true;
                }
            }
            if (timeElapsed > 4500)
            {
                // totalTime is read as seconds, so 3725 shows as 01:02:05. Only the Hours, Minutes
                // and Seconds components are printed and whole days are dropped. For example,
                // 90000 seconds is one day and one hour and shows as 01:00:00.
                TimeSpan time = TimeSpan.FromSeconds(gameStats.totalTime);
                message = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
                batch.DrawString(williamsFont, message, hudLocation + new Vector2(900, titleSafeArea.Y + 300), ColorCycler.WilliamsStandard[0], 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!timeDone)
                {
                    if (gameStats.totalTime > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    timeDone = true;
                }
            }
            if (timeElapsed > 5000)
            {
                message = "TOTAL KILLS";
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 330),
                    ColorCycler.RedYellow);
                // This cue is guarded by totalCrystalsTextSoundPlayed. It is a separate field from
                // crystalTextSoundPlayed used for the crystals row, so each of the two rows plays
                // TallyText once.
                if (!totalCrystalsTextSoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    totalCrystalsTextSoundPlayed = true;
                }
            }
            if (timeElapsed > 5500)
            {
                message = gameStats.totalKills.ToString();
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(900, titleSafeArea.Y + 330),
                    ColorCycler.ShieldFlash, 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!totalKillsDone)
                {
                    if (gameStats.totalKills > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    totalKillsDone = true;
                }
            }
            if (timeElapsed > 6000)
            {
                message = "TOTAL DEATHS";
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 360),
                    ColorCycler.RedYellow);
                if (!totalDeathsSoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    totalDeathsSoundPlayed = true;
                }
            }
            if (timeElapsed > 6500)
            {
                message = gameStats.totalDeaths.ToString();
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(900, titleSafeArea.Y + 360),
                    ColorCycler.ShieldFlash, 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!totalDeathsDone)
                {
                    if (gameStats.totalDeaths > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    totalDeathsDone = true;
                }
            }
            if (timeElapsed > 7000)
            {
                message = "TOTAL LIVES EARNED";
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 390),
                    ColorCycler.RedYellow);
                if (!totalLivesEarnedSoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    totalLivesEarnedSoundPlayed = true;
                }
            }
            if (timeElapsed > 7500)
            {
                message = gameStats.extraLivesEarned.ToString();
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(900, titleSafeArea.Y + 390),
                    ColorCycler.ShieldFlash, 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!totalLivesDone)
                {
                    if (gameStats.extraLivesEarned > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    totalLivesDone = true;
                }
            }
            if (timeElapsed > 8000)
            {
                message = "TOTAL NUKES USED";
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 420),
                    ColorCycler.WilliamsStandard[7]);
                if (!totalNukesSoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    totalNukesSoundPlayed = true;
                }
            }
            if (timeElapsed > 8500)
            {
                // The value for the nukes row is read from totalBombsUsed.
                message = gameStats.totalBombsUsed.ToString();
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(900, titleSafeArea.Y + 420),
                    ColorCycler.WilliamsUltra, 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!totalNukesDone)
                {
                    if (gameStats.totalBombsUsed > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    totalNukesDone = true;
                }
            }
            if (timeElapsed > 9000)
            {
                message = "TOTAL SLOWDOWNS USED";
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 450),
                    ColorCycler.WilliamsStandard[7]);
                if (!totalSlowdownsSoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    totalSlowdownsSoundPlayed = true;
                }
            }
            if (timeElapsed > 9500)
            {
                message = gameStats.totalSlowdownsUsed.ToString();
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(900, titleSafeArea.Y + 450),
                    ColorCycler.WilliamsUltra, 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!totalSlowdownsDone)
                {
                    if (gameStats.totalSlowdownsUsed > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    totalSlowdownsDone = true;
                }
            }
            if (timeElapsed > 10000)
            {
                message = "TOTAL SLOWDOWN TIME";
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 480),
                    ColorCycler.WilliamsStandard[7]);
                if (!slowdownTimeSoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    slowdownTimeSoundPlayed = true;
                }
            }
            if (timeElapsed > 10500)
            {
                // Uses the same hours:minutes:seconds format as the play-time row, reading
                // totalSlowdownTime as seconds. Days are dropped in the same way.
                TimeSpan time = TimeSpan.FromSeconds(gameStats.totalSlowdownTime);
                message = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(900, titleSafeArea.Y + 480),
                    ColorCycler.WilliamsUltra, 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!totalSlowdownTimeDone)
                {
                    if (gameStats.totalSlowdownTime > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    totalSlowdownTimeDone = true;
                }
            }
            if (timeElapsed > 11000)
            {
                message = "TOTAL SHOTS FIRED";
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 510),
                    ColorCycler.ShieldFlash);
                if (!totalShotsFiredSoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    totalShotsFiredSoundPlayed = true;
                }
            }
            if (timeElapsed > 11500)
            {
                message = gameStats.totalShotsFired.ToString();
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(900, titleSafeArea.Y + 510),
                    ColorCycler.BluePulse, 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!totalShotsFiredDone)
                {
                    if (gameStats.totalShotsFired > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    totalShotsFiredDone = true;
                }
            }
            if (timeElapsed > 12000)
            {
                message = "TOTAL SHOTS HIT";
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 540),
                    ColorCycler.ShieldFlash);
                if (!totalShotsHitSoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    totalShotsHitSoundPlayed = true;
                }
            }
            if (timeElapsed > 12500)
            {
                message = gameStats.totalShotsHit.ToString();
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(900, titleSafeArea.Y + 540),
                    ColorCycler.BluePulse, 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!totalShotsHitDone)
                {
                    if (gameStats.totalShotsHit > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    totalShotsHitDone = true;
                }
            }
            if (timeElapsed > 13000)
            {
                message = "OVERALL SHOT ACCURACY";
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(80 + 300, titleSafeArea.Y + 570),
                    ColorCycler.ShieldFlash);
                if (!overallShotAccuracySoundPlayed)
                {
                    soundBank.PlayCue("TallyText");
                    overallShotAccuracySoundPlayed = true;
                }
            }
            if (timeElapsed > 13500)
            {
                // This guard avoids dividing by zero when no shots were fired; the accuracy is
                // then shown as 0%.
                if (gameStats.totalShotsFired > 0)
                {
                    // Convert.ToInt32 rounds to the nearest whole number, and exact halves go to
                    // the even neighbour. So 37 hits from 50 shots give 74, and 1 hit from 8 shots
                    // (12.5) gives 12. shotPercent is recomputed on every frame this row is shown.
                    shotPercent = Convert.ToInt32(((float)gameStats.totalShotsHit / (float)gameStats.totalShotsFired) * 100.0f);
                }
                else
                {
                    shotPercent = 0;
                }
                message = shotPercent.ToString() + "%";
                batch.DrawString(williamsFont,
                    message,
                    hudLocation + new Vector2(900, titleSafeArea.Y + 570),
                    ColorCycler.BluePulse, 0, new Vector2(williamsFont.MeasureString(message).X, 0), 1.0f, SpriteEffects.None, 0);
                if (!shotAccuracyDone)
                {
                    // The cue is chosen from the rounded percentage, not from the hit count. For
                    // example, 1 hit from 300 shots rounds to 0 and plays None.
                    if (shotPercent > 0)
                    {
                        soundBank.PlayCue("Bumping");
                    }
                    else
                    {
                        soundBank.PlayCue("None");
                    }
                    shotAccuracyDone = true;
                }
            }

            // The default Begin uses deferred sorting, which draws in call order. These two
            // collections come after all the text, so they appear on top of it.
            tallyItems.Draw(batch);
            zoomSprites.Draw(batch);
            batch.End();
        }

        /// <summary>
        /// Plays the boss-defeated sequence in two phases, chosen by scrollBossScreenUp. While the
        /// flag is false, four lines appear at timeElapsed 200, 700, 1200 and 1700, each with a
        /// one-shot Bumping cue. While it is true, the finished text and the first tally screen are
        /// drawn one screen-height apart and scrolled up together until the tally fills the view.
        /// </summary>
        private void DrawBossDefeatedScreen(SpriteBatch batch)
        {
            batch.Begin();
            if (!scrollBossScreenUp)
            {
                if (timeElapsed > 200)
                {
                    message = "CONGRATULATIONS!";
                    batch.DrawString(sinistarFont, message, hudLocation + new Vector2(center.X - sinistarFont.MeasureString(message).Length() / 2f, 200), ColorCycler.WilliamsUltra);
                    if (!line1SoundDone)
                    {
                        soundBank.PlayCue("Bumping");
                        line1SoundDone = true;
                    }
                }
                if (timeElapsed > 700)
                {
                    // levelData is indexed with levelNumber - 1, so levelNumber counts from 1
                    // here. It must be between 1 and the length of levelData.
                    message = "YOU HAVE DEFEATED " + levelData[levelNumber - 1].BossName;
                    batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2f, 300), ColorCycler.WilliamsStandard[3]);
                    if (!line2SoundDone)
                    {
                        soundBank.PlayCue("Bumping");
                        line2SoundDone = true;
                    }
                }
                if (timeElapsed > 1200)
                {
                    // One specific boss name swaps the last two lines for different text. The
                    // comparison is an exact, case-sensitive string match, and it is repeated in
                    // each branch that draws these lines.
                    if (levelData[levelNumber - 1].BossName != "TOBY")
                    {
                        message = "BUT HE WAS JUST ONE OF MANY...";
                    }
                    else
                    {
                        message = "AND HAVE DEFEATED THE M.S.S.";
                    }
                    batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2f, 360), ColorCycler.RedYellow);
                    if (!line3SoundDone)
                    {
                        soundBank.PlayCue("Bumping");
                        line3SoundDone = true;
                    }
                }
                if (timeElapsed > 1700)
                {
                    if (levelData[levelNumber - 1].BossName != "TOBY")
                    {
                        message = "AND MORE PAIN AWAITS... GOOD LUCK!";
                    }
                    else
                    {
                        message = "BUT IS THIS THE LAST WE WILL SEE OF HIM?";
                    }
                    batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2f, 420), ColorCycler.BluePulse);
                    if (!line4SoundDone)
                    {
                        soundBank.PlayCue("Bumping");
                        line4SoundDone = true;
                    }
                }
                // The sequence ends 2000 units after the last line appears. Resetting timeElapsed
                // to 0 restarts the count for the next screen. Clearing the four line flags lets
                // the next boss screen replay its cues. Setting scrollBossScreenUp sends later
                // calls to the scrolling branch instead of this one.
                if (timeElapsed > 3700)
                {
                    currentGameState = GameState.LEVEL_TALLY;
                    attractTimer = 2;
                    timeElapsed = 0;
                    line1SoundDone = false;
                    line2SoundDone = false;
                    line3SoundDone = false;
                    line4SoundDone = false;
                    scrollBossScreenUp = true;
                    soundBank.PlayCue("WaveFinished");
                }
            }
            else
            {
                // A negative y translation moves everything drawn in this pass up the screen by
                // scrollBossScreenCounter pixels.
                Matrix scrollPosition;
                scrollPosition = Matrix.CreateTranslation(new Vector3(0f, (float)-scrollBossScreenCounter, 0f));
                // This branch ends and restarts the spriteBatch field with the translation matrix,
                // while the rest of the method draws through batch. It therefore relies on batch
                // being that same SpriteBatch object. Immediate mode sends each draw call as soon
                // as it is made.
                spriteBatch.End();
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, scrollPosition);

                // The counter grows by 8 after the matrix is built, so each frame is drawn with
                // the old value. With a 720-pixel back buffer, the call that starts at 720 draws
                // the view shifted a full screen up. The counter then reaches 728, passes the
                // height and is reset, so the scroll ends on the aligned tally view. Starting from
                // 0, that takes 91 calls.
                scrollBossScreenCounter += 8;
                if (scrollBossScreenCounter > BackBufferHeight)
                {
                    scrollBossScreenCounter = 0;
                    scrollBossScreenUp = false;
                }

                // The four boss lines are redrawn in full at the same y positions as in the timed
                // phase, with no timers or cues, so the scroll starts from the frame last shown.
                message = "CONGRATULATIONS!";
                batch.DrawString(sinistarFont, message, hudLocation + new Vector2(center.X - sinistarFont.MeasureString(message).Length() / 2f, 200), ColorCycler.WilliamsUltra);
                message = "YOU HAVE DEFEATED " + levelData[levelNumber - 1].BossName;
                batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2f, 300), ColorCycler.WilliamsStandard[3]);
                if (levelData[levelNumber - 1].BossName != "TOBY")
                {
                    message = "BUT HE WAS JUST ONE OF MANY...";
                }
                else
                {
                    message = "AND HAVE DEFEATED THE M.S.S.";
                }
                batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2f, 360), ColorCycler.RedYellow);
                if (levelData[levelNumber - 1].BossName != "TOBY")
                {
                    message = "AND MORE PAIN AWAITS... GOOD LUCK!";
                }
                else
                {
                    message = "BUT IS THIS THE LAST WE WILL SEE OF HIM?";
                }
                batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2f, 420), ColorCycler.BluePulse);

                // The tally content is placed one full BackBufferHeight below its normal position.
                // Once the translation reaches BackBufferHeight, these borders sit centred exactly
                // where DrawMegaTallyScreen draws its own.
                spriteBatch.Draw(arenaBorder, new Vector2(center.X - arenaBorder.Width / 2, BackBufferHeight + center.Y - arenaBorder.Height / 2), ColorCycler.WilliamsStandard[1]);
                spriteBatch.Draw(arenaBorder2, new Vector2(center.X - arenaBorder2.Width / 2, BackBufferHeight + center.Y - arenaBorder2.Height / 2), ColorCycler.WilliamsStandard[2]);
                spriteBatch.Draw(arenaBorder3, new Vector2(center.X - arenaBorder3.Width / 2, BackBufferHeight + center.Y - arenaBorder3.Height / 2), ColorCycler.WilliamsStandard[3]);
                spriteBatch.Draw(arenaBorder4, new Vector2(center.X - arenaBorder4.Width / 2, BackBufferHeight + center.Y - arenaBorder4.Height / 2), ColorCycler.WilliamsStandard[4]);
                spriteBatch.Draw(arenaBorder5, new Vector2(center.X - arenaBorder5.Width / 2, BackBufferHeight + center.Y - arenaBorder5.Height / 2), ColorCycler.WilliamsStandard[5]);
                spriteBatch.Draw(arenaBorder6, new Vector2(center.X - arenaBorder6.Width / 2, BackBufferHeight + center.Y - arenaBorder6.Height / 2), ColorCycler.WilliamsStandard[6]);

                // The heading prints levelNumber as it is (1-based), while levelData above is
                // indexed with levelNumber - 1.
                message = "LEVEL " + levelNumber.ToString() + " COMPLETED";
                spriteBatch.DrawString(williamsLargeFont,
                    message,
                    hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2f, BackBufferHeight + titleSafeArea.Y + 140),
                    ColorCycler.WilliamsUltra);
            }
            // Ends whichever pass is open: the plain one begun at the top of the method, or the
            // translated one restarted in the scrolling branch.
            batch.End();
        }
    }
}
