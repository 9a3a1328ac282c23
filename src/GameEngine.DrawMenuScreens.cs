/*
 * Draws the game's menu and status screens: the high score table, the survival best-times table,
 * the two initials-entry screens, the credits, and three text-only status screens. Each draw
 * method opens its own SpriteBatch, draws in back-to-front order, and ends the batch, so a caller
 * must invoke it with no batch already open. The methods read shared state such as highScoreData,
 * survivalTimeData, playerInitials, currentSelectInitial and initialsEntryDone, and reuse the
 * message field as scratch space for each string. Positions are built from center, titleSafeArea
 * and hudLocation, and colors come from ColorCycler.
 */
using System;
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Every_Other_Shooter
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public partial class GameEngine : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// Lays out 24 entries as two blocks of three columns with four rows each: entries 1–12
		/// under the first heading and entries 13–24 under the second. Each row shows a name at the
		/// column's x and an eight-digit score about 110 pixels to its right, with rows 28 pixels
		/// apart.
		/// </summary>
		private void DrawHighScoreScreen(SpriteBatch batch)
		{
			batch.Begin();
			// The backdrop is stretched to the whole back buffer and drawn first, so every later
			// draw in the batch sits on top of it.
			batch.Draw(circuitBackdrop, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), Color.White);
			// The title texture is centered horizontally by subtracting half its width from the
			// screen center.
			ApplySineWave(highScores, batch, (int)(center.X) - highScores.Width / 2, 85, false, "VERTICAL",
				ColorCycler.RGB, 6);
			message = "IMMORTALS";
			// The centering offset is half the length of the measured size vector, which counts
			// the line height as well as the text width.
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 195),
				ColorCycler.WilliamsUltra);

			// First column, entries 1–4: row i sits at y = 255 + i*28 and takes the standard color
			// i.
			for (int i = 0; i <= 3; i++)
			{
				// lastHighScoreEntryNumber is one-based and 0 means no entry to highlight, so
				// entry 5 gives i = 4, which lights up the top row of the second column. A zero
				// playerScore also turns the highlight off.
				if (playerScore != 0 && lastHighScoreEntryNumber != 0 && lastHighScoreEntryNumber - 1 == i)
				{
					// PadLeft(2, '0') turns 1 into "01". The score below is padded to eight
					// digits, so 4500 is shown as 00004500.
					batch.DrawString(williamsFont, (i + 1).ToString().PadLeft(2, '0') + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(242, 255 + (i * 28)), ColorCycler.WilliamsUltra);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(352, 255 + (i * 28)), ColorCycler.WilliamsUltra);
				}
				else
				{
					batch.DrawString(williamsFont, (i + 1).ToString().PadLeft(2, '0') + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(242, 255 + (i * 28)), ColorCycler.WilliamsStandard[i]);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(352, 255 + (i * 28)), ColorCycler.WilliamsStandard[i]);
				}
			}
			// Second column, entries 5–8: subtracting 4 from i restarts the row offset and the
			// color index at 0.
			for (int i = 4; i <= 7; i++)
			{
				if (playerScore != 0 && lastHighScoreEntryNumber != 0 && lastHighScoreEntryNumber - 1 == i)
				{
					batch.DrawString(williamsFont, (i + 1).ToString().PadLeft(2, '0') + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(522, 255 + ((i - 4) * 28)), ColorCycler.WilliamsUltra);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(632, 255 + ((i - 4) * 28)), ColorCycler.WilliamsUltra);
				}
				else
				{
					batch.DrawString(williamsFont, (i + 1).ToString().PadLeft(2, '0') + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(522, 255 + ((i - 4) * 28)), ColorCycler.WilliamsStandard[i - 4]);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(632, 255 + ((i - 4) * 28)), ColorCycler.WilliamsStandard[i - 4]);
				}
			}
			// Third column, entries 9–12, at x 803 with scores at 912.
			for (int i = 8; i <= 11; i++)
			{
				if (playerScore != 0 && lastHighScoreEntryNumber != 0 && lastHighScoreEntryNumber - 1 == i)
				{
					batch.DrawString(williamsFont, (i + 1).ToString().PadLeft(2, '0') + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(803, 255 + ((i - 8) * 28)), ColorCycler.WilliamsUltra);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(912, 255 + ((i - 8) * 28)), ColorCycler.WilliamsUltra);
				}
				else
				{
					batch.DrawString(williamsFont, (i + 1).ToString().PadLeft(2, '0') + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(803, 255 + ((i - 8) * 28)), ColorCycler.WilliamsStandard[i - 8]);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(912, 255 + ((i - 8) * 28)), ColorCycler.WilliamsStandard[i - 8]);
				}
			}

			// show the mortal's scores...
			message = "MORTALS";
			// The second heading sits 200 pixels below the first, and its rows start at y 455
			// instead of 255.
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 395),
				ColorCycler.WilliamsUltra);

			// Entries 13–16 use the standard color indices i - 8, which are 4 through 7, not the 0
			// through 3 used by the upper block.
			for (int i = 12; i <= 15; i++)
			{
				if (playerScore != 0 && lastHighScoreEntryNumber != 0 && lastHighScoreEntryNumber - 1 == i)
				{
					batch.DrawString(williamsFont, (i + 1).ToString().PadLeft(2, '0') + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(242, 455 + ((i - 12) * 28)), ColorCycler.WilliamsUltra);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(352, 455 + ((i - 12) * 28)), ColorCycler.WilliamsUltra);
				}
				else
				{
					batch.DrawString(williamsFont, (i + 1).ToString().PadLeft(2, '0') + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(242, 455 + ((i - 12) * 28)), ColorCycler.WilliamsStandard[i - 8]);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(352, 455 + ((i - 12) * 28)), ColorCycler.WilliamsStandard[i - 8]);
				}
			}
			// Entries 17–20 also map to color indices 4–7 through i - 12.
			for (int i = 16; i <= 19; i++)
			{
				if (playerScore != 0 && lastHighScoreEntryNumber != 0 && lastHighScoreEntryNumber - 1 == i)
				{
					// No PadLeft here, because every number from 17 up already has two digits.
					batch.DrawString(williamsFont, (i + 1).ToString() + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(522, 455 + ((i - 16) * 28)), ColorCycler.WilliamsUltra);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(632, 455 + ((i - 16) * 28)), ColorCycler.WilliamsUltra);
				}
				else
				{
					batch.DrawString(williamsFont, (i + 1).ToString() + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(522, 455 + ((i - 16) * 28)), ColorCycler.WilliamsStandard[i - 12]);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(632, 455 + ((i - 16) * 28)), ColorCycler.WilliamsStandard[i - 12]);
				}
			}
			// Entries 21–24 sit in the third column at x 802 and use color indices 4–7 through i -
			// 16.
			for (int i = 20; i <= 23; i++)
			{
				if (playerScore != 0 && lastHighScoreEntryNumber != 0 && lastHighScoreEntryNumber - 1 == i)
				{
					batch.DrawString(williamsFont, (i + 1).ToString() + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(802, 455 + ((i - 20) * 28)), ColorCycler.WilliamsUltra);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(912, 455 + ((i - 20) * 28)), ColorCycler.WilliamsUltra);
				}
				else
				{
					batch.DrawString(williamsFont, (i + 1).ToString() + ". " + highScoreData.PlayerName[i],
						hudLocation + new Vector2(802, 455 + ((i - 20) * 28)), ColorCycler.WilliamsStandard[i - 16]);
					batch.DrawString(williamsFont, highScoreData.Score[i].ToString().PadLeft(8, '0'),
						hudLocation + new Vector2(912, 455 + ((i - 20) * 28)), ColorCycler.WilliamsStandard[i - 16]);
				}
			}
			// The start prompt is drawn inside the open batch, before End is called.
			DrawStartText(batch);
			batch.End();
		}

		/// <summary>
		/// Shows the six best survival times as rows 48 pixels apart, each with a name, an hh:mm:ss
		/// time and a rank string, in the large font.
		/// </summary>
		private void DrawBestTimesScreen(SpriteBatch batch)
		{
			batch.Begin();
			batch.Draw(circuitBackdrop, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), Color.White);
			ApplySineWave(topSurvivors, batch, (int)(center.X) - topSurvivors.Width / 2, 85, false, "VERTICAL",
				ColorCycler.RGB, 6);
			message = "SURVIVAL MODE";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 195),
				ColorCycler.WilliamsUltra);

			for (int i = 0; i <= 5; i++)
			{
				// Stored times are in seconds. For example, 3725 seconds becomes 1 hour, 2 minutes
				// and 5 seconds.
				TimeSpan x = TimeSpan.FromSeconds(survivalTimeData.Time[i]);
				// Only the Hours component is formatted, so whole days in the TimeSpan do not
				// appear. The D2 format gives "01:02:05" for the example above.
				string displayTime = string.Format("{0:D2}:{1:D2}:{2:D2}", x.Hours, x.Minutes, x.Seconds);
				// Works like the high score highlight, but it is switched off when
				// gameStats.totalTime is zero instead of when the score is zero.
				if (gameStats.totalTime != 0f && lastSurvivalTimeEntryNumber != 0 && lastSurvivalTimeEntryNumber - 1 == i)
				{
					batch.DrawString(williamsLargeFont, (i + 1).ToString() + ". " + survivalTimeData.PlayerName[i],
						hudLocation + new Vector2(292, 275 + (i * 48)), ColorCycler.WilliamsUltra);
					batch.DrawString(williamsLargeFont, displayTime,
						hudLocation + new Vector2(492, 275 + (i * 48)), ColorCycler.WilliamsUltra);
					batch.DrawString(williamsLargeFont, survivalTimeData.Rank[i],
						hudLocation + new Vector2(750, 275 + (i * 48)), ColorCycler.WilliamsUltra);
				}
				else
				{
					batch.DrawString(williamsLargeFont, (i + 1).ToString() + ". " + survivalTimeData.PlayerName[i],
						hudLocation + new Vector2(292, 275 + (i * 48)), ColorCycler.WilliamsStandard[i]);
					// The time column runs through the standard colors in reverse with 5 - i, so
					// row 0 uses color 5 while its name and rank use color 0.
					batch.DrawString(williamsLargeFont, displayTime,
						hudLocation + new Vector2(492, 275 + (i * 48)), ColorCycler.WilliamsStandard[5 - i]);
					batch.DrawString(williamsLargeFont, survivalTimeData.Rank[i],
						hudLocation + new Vector2(750, 275 + (i * 48)), ColorCycler.WilliamsStandard[i]);
				}
			}
			DrawStartText(batch);
			batch.End();
		}

		/// <summary>
		/// Draws the screen for entering three initials after a new high score: headline, the three
		/// letters, a cursor under the selected letter, and control hints.
		/// </summary>
		private void DrawEnterInitialsScreen(SpriteBatch batch)
		{
			batch.Begin();
			batch.Draw(circuitBackdrop, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), Color.White);

			// Particles and chunks are drawn after the backdrop and before the text, so they
			// appear behind the lettering.
			particleSystems.Draw(batch);
			chunkSystems.Draw(batch);
			message = "CONGRATULATIONS!";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 190),
				ColorCycler.WilliamsUltra);
			// Only a score above the current top entry gets the first message. A score that ties
			// the top entry gets the second.
			if (playerScore > highScoreData.Score[0])
			{
				message = "YOU ARE THE CAT'S PAJAMAS!";
			}
			else
			{
				message = "YOU HAVE ATTAINED A NEW HIGH SCORE!";
			}
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 240),
				ColorCycler.WilliamsStandard[0]);

			// Each letter is measured on its own, so that narrow and wide characters can both be
			// centered over the cursor.
			Vector2 letter1 = sinistarFont.MeasureString(playerInitials[0].ToString());
			Vector2 letter2 = sinistarFont.MeasureString(playerInitials[1].ToString());
			Vector2 letter3= sinistarFont.MeasureString(playerInitials[2].ToString());

			// The letter slots are 80 pixels apart at 520, 600 and 680. Each letter is centered on
			// the cursor's midpoint: for a cursor 40 wide, the x is 520 + 20 minus half the
			// letter's width. cursor.Width / 2 is integer division.
			Vector2 newLocation1 = new Vector2(titleSafeArea.X + 520f + cursor.Width / 2 - letter1.X / 2, titleSafeArea.Y + 360);
			Vector2 newLocation2 = new Vector2(titleSafeArea.X + 600f + cursor.Width / 2 - letter2.X / 2, titleSafeArea.Y + 360);
			Vector2 newLocation3 = new Vector2(titleSafeArea.X + 680f + cursor.Width / 2 - letter3.X / 2, titleSafeArea.Y + 360);

			// The letters use the RGB cycle while entry is in progress and switch to WilliamsUltra
			// once initialsEntryDone is set.
			if (!initialsEntryDone)
			{
				batch.DrawString(sinistarFont, playerInitials[0].ToString(), hudLocation + newLocation1, ColorCycler.RGB);
				batch.DrawString(sinistarFont, playerInitials[1].ToString(), hudLocation + newLocation2, ColorCycler.RGB);
				batch.DrawString(sinistarFont, playerInitials[2].ToString(), hudLocation + newLocation3, ColorCycler.RGB);
			}
			else
			{
				batch.DrawString(sinistarFont, playerInitials[0].ToString(), hudLocation + newLocation1,
					ColorCycler.WilliamsUltra);
				batch.DrawString(sinistarFont, playerInitials[1].ToString(), hudLocation + newLocation2,
					ColorCycler.WilliamsUltra);
				batch.DrawString(sinistarFont, playerInitials[2].ToString(), hudLocation + newLocation3,
					ColorCycler.WilliamsUltra);
			}

			// The cursor sits 70 pixels below the letters. Its position comes from titleSafeArea
			// alone, without hudLocation. A currentSelectInitial outside 0–2 draws no cursor.
			switch (currentSelectInitial)
			{
				case 0:
					batch.Draw(cursor, new Vector2(titleSafeArea.X + 520f, titleSafeArea.Y + 430), ColorCycler.WilliamsUltra);
					break;
				case 1:
					batch.Draw(cursor, new Vector2(titleSafeArea.X + 600f, titleSafeArea.Y + 430), ColorCycler.WilliamsUltra);
					break;
				case 2:
					batch.Draw(cursor, new Vector2(titleSafeArea.X + 680f, titleSafeArea.Y + 430), ColorCycler.WilliamsUltra);
					break;
			}

			// explain navigation
			message = "USE MOVE UP OR MOVE DOWN TO CHANGE INITIAL";
			// This sentence is centered, and the next two labels are drawn over it at fixed
			// offsets on the same line in a different color. They only cover the matching words
			// while the font and the sentence stay the same.
			batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 520),
				ColorCycler.BluePulse);

			message = "MOVE UP";
			batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - 238, titleSafeArea.Y + 520), ColorCycler.WilliamsUltra);
			message = "MOVE DOWN";
			batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - 83, titleSafeArea.Y + 520),
				ColorCycler.WilliamsUltra);

			message = "FIRE UP TO ENTER INITIAL";
			batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 550),
				ColorCycler.BluePulse);
			message = "FIRE UP";
			// A fixed offset on the line at y 550 places this label over the same words in the
			// centered sentence above.
			batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - 161, titleSafeArea.Y + 550), ColorCycler.WilliamsUltra);

			batch.End();
		}

		/// <summary>
		/// Same layout and controls as DrawEnterInitialsScreen, but the headline compares survival
		/// time instead of score.
		/// </summary>
		private void DrawEnterInitialsSurvivalScreen(SpriteBatch batch)
		{
			batch.Begin();
			batch.Draw(circuitBackdrop, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), Color.White);

			particleSystems.Draw(batch);
			chunkSystems.Draw(batch);
			message = "CONGRATULATIONS!";
			batch.DrawString(williamsLargeFont, message,
				hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 190),
				ColorCycler.WilliamsUltra);
			// Only a time strictly longer than the current best entry gets the first message.
			if (gameStats.totalTime > survivalTimeData.Time[0])
			{
				message = "YOU ARE THE ULTIMATE SURVIVOR!";
			}
			else
			{
				message = "YOU HAVE ATTAINED A NEW BEST TIME!";
			}
			batch.DrawString(williamsLargeFont, message,
				hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 240),
				ColorCycler.WilliamsStandard[0]);

			Vector2 letter1 = sinistarFont.MeasureString(playerInitials[0].ToString());
			Vector2 letter2 = sinistarFont.MeasureString(playerInitials[1].ToString());
			Vector2 letter3 = sinistarFont.MeasureString(playerInitials[2].ToString());

			Vector2 newLocation1 = new Vector2(titleSafeArea.X + 520f + cursor.Width / 2 - letter1.X / 2, titleSafeArea.Y + 360);
			Vector2 newLocation2 = new Vector2(titleSafeArea.X + 600f + cursor.Width / 2 - letter2.X / 2, titleSafeArea.Y + 360);
			Vector2 newLocation3 = new Vector2(titleSafeArea.X + 680f + cursor.Width / 2 - letter3.X / 2, titleSafeArea.Y + 360);

			if (!initialsEntryDone)
			{
				batch.DrawString(sinistarFont, playerInitials[0].ToString(), hudLocation + newLocation1, ColorCycler.RGB);
				batch.DrawString(sinistarFont, playerInitials[1].ToString(), hudLocation + newLocation2, ColorCycler.RGB);
				batch.DrawString(sinistarFont, playerInitials[2].ToString(), hudLocation + newLocation3, ColorCycler.RGB);
			}
			else
			{
				batch.DrawString(sinistarFont, playerInitials[0].ToString(), hudLocation + newLocation1,
					ColorCycler.WilliamsUltra);
				batch.DrawString(sinistarFont, playerInitials[1].ToString(), hudLocation + newLocation2,
					ColorCycler.WilliamsUltra);
				batch.DrawString(sinistarFont, playerInitials[2].ToString(), hudLocation + newLocation3,
					ColorCycler.WilliamsUltra);
			}

			// The cursor position follows the same three slots as the letters above.
			switch (currentSelectInitial)
			{
				case 0:
					batch.Draw(cursor, new Vector2(titleSafeArea.X + 520f, titleSafeArea.Y + 430), ColorCycler.WilliamsUltra);
					break;
				case 1:
					batch.Draw(cursor, new Vector2(titleSafeArea.X + 600f, titleSafeArea.Y + 430), ColorCycler.WilliamsUltra);
					break;
				case 2:
					batch.Draw(cursor, new Vector2(titleSafeArea.X + 680f, titleSafeArea.Y + 430), ColorCycler.WilliamsUltra);
					break;
			}

			// explain navigation
			message = "USE MOVE UP OR MOVE DOWN TO CHANGE INITIAL";
			batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 520),
				ColorCycler.BluePulse);

			message = "MOVE UP";
			batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - 238, titleSafeArea.Y + 520), ColorCycler.WilliamsUltra);
			message = "MOVE DOWN";
			batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - 83, titleSafeArea.Y + 520),
				ColorCycler.WilliamsUltra);

			message = "FIRE UP TO ENTER INITIAL";
			batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - williamsFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 550),
				ColorCycler.BluePulse);
			message = "FIRE UP";
			batch.DrawString(williamsFont, message, hudLocation + new Vector2(center.X - 161, titleSafeArea.Y + 550), ColorCycler.WilliamsUltra);

			batch.End();
		}
		/// <summary>
		/// Returns a value from 0 to range - 1. Random.Next never returns a negative number, so the
		/// remainder is never negative. A range of 0 throws DivideByZeroException.
		/// </summary>
		private int rand(int range)
		{
			return Math.Abs(random.Next()) % range;
		}
		/// <summary>
		/// Draws three heading and name pairs in the large font. Within a pair the lines are 50
		/// pixels apart, and each pair starts 80 pixels below the previous one.
		/// </summary>
		private void DrawCreditsScreen(SpriteBatch batch)
		{
			batch.Begin();
			batch.Draw(circuitBackdrop, new Rectangle(0, 0, BackBufferWidth, BackBufferHeight), Color.White);

			ApplySineWave(creditsTitle, batch, (int)(center.X) - creditsTitle.Width / 2, 85, false, "VERTICAL",
				ColorCycler.RGB, 6);

			message = "GAME PROGRAMMING AND DESIGN";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 205),
				ColorCycler.WilliamsStandard[0]);
			message = "JOHN SAMPLE AND JIM SAMPLE";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 255),
				ColorCycler.WilliamsUltra);
			message = "GRAPHICS AND SOUNDS";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 335),
				ColorCycler.WilliamsStandard[0]);
			message = "JOHN SAMPLE";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 385),
				ColorCycler.WilliamsUltra);
			message = "BOX COVER ARTWORK";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 465),
				ColorCycler.WilliamsStandard[0]);
			message = "ALEX EXAMPLE";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 515),
				ColorCycler.WilliamsUltra);
			DrawStartText(batch);
			batch.End();
		}

		/// <summary>
		/// Draws two centered lines with no backdrop, so whatever was cleared to the screen before
		/// this call shows behind the text.
		/// </summary>
		private void DrawSelfTestScreen(SpriteBatch batch)
		{
			batch.Begin();

			message = "INITIAL TESTS INDICATE:";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 280),
				ColorCycler.WilliamsStandard[0]);
			message = "SEIZURE WORTHY";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 350),
				ColorCycler.WilliamsUltra);

			batch.End();

		}

		/// <summary>
		/// Draws a two-line notice in RedPulse with no backdrop. The message says saving is
		/// disabled, but this method only draws and changes no state.
		/// </summary>
		private void DrawSaveDisabledScreen(SpriteBatch batch)
		{
			batch.Begin();

			message = "STORAGE DEVICE SELECTION CANCELLED";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 280),
				ColorCycler.RedPulse);
			message = "SAVING WILL BE DISABLED";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 350),
				ColorCycler.RedPulse);

			batch.End();

		}

		/// <summary>
		/// Like DrawSaveDisabledScreen, this only draws a two-line error notice. It does not
		/// restore any settings itself.
		/// </summary>
		private void DrawStorageDeviceErrorScreen(SpriteBatch batch)
		{
			batch.Begin();

			message = "STORAGE DEVICE LOAD ERROR";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 280),
				ColorCycler.RedPulse);
			message = "FACTORY SETTINGS RESTORED";
			batch.DrawString(williamsLargeFont, message, hudLocation + new Vector2(center.X - williamsLargeFont.MeasureString(message).Length() / 2, titleSafeArea.Y + 350),
				ColorCycler.RedPulse);

			batch.End();

		}

	}
}
