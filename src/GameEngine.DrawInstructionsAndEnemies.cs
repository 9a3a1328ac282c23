/*
 * Draws two screens of the game: a two-part story revealed a character at a time, and a grid of
 * enemy names with point values over an animated enemies image. DrawInstructionsScreen shows the
 * first charCounter characters of the shared field message with a drop shadow, then repaints
 * chosen characters in cycling colors at hand-placed pixel positions. The field message1Done picks
 * which of the two texts is shown, and when the second text is fully revealed the method sets
 * currentGameState to GameState.CREDITS_SCREEN. Each method opens and closes its own SpriteBatch
 * pass, so the caller must not already have one begun, and each draws DrawStartText just before
 * End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Every_Other_Shooter
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class GameEngine : Microsoft.Xna.Framework.Game
    {
        #region Methods
        /// <summary>
        /// Draws the instructions screen
        /// </summary>
        /// <param name="batch">The SpriteBatch to draw</param>
        private void DrawInstructionsScreen(SpriteBatch batch)
        {
            #region Draw Instructions Screen

            // Begin with no arguments uses deferred sorting, so sprites appear in call order: the
            // backdrop first, then the shadow, the base text and the colored overlays on top.
            // Moving a draw call changes what covers what.
            batch.Begin();

            //Draw Background
            batch.Draw(circuitBackdrop,
                new Rectangle(0, 0, BackBufferWidth,
                BackBufferHeight),
                Color.White);

            // Phase one runs while message1Done is false. The method never advances charCounter;
            // it only reads it and resets it to 1, so the reveal moves forward only as charCounter
            // grows between calls.
            if (!message1Done)
            {
                // Reassigned on every call in this phase, but a chain of string literals joined
                // with + is a constant expression, so no new string is built per frame. Each \r\n
                // counts as two characters, and the fixed indices below depend on that, so editing
                // any character before a highlighted word shifts every later index. The spaces
                // after "MASTERS." are never visible; each one only adds a reveal step, holding
                // the finished text on screen before the phase ends.
                message = "IN THE YEAR 2085, A GANG OF INTELLIGENT\r\n" +
                          "MACHINES KNOWN AS THE MUTANT SUICIDE\r\n" +
                          "SQUAD ERADICATED THE LAST KNOWN HUMAN\r\n" +
                          "FAMILY.\r\n" +
                          "                     THAT WAS FOUR YEARS AGO...\r\n" +
                          "                       \r\n" +
                          "IT IS NOW THE YEAR 2089 AND A FORGOTTEN" +
                          "\r\nARTIFICIALLY INTELLIGENT SLAVE ROBOT    \r\n" +
                          "SUDDENLY MALFUNCTIONS IN A FREAK\r\n" +
                          "ACCIDENT AND TURNS AGAINST ITS ROBOT\r\n" +
                          "MASTERS.                                    " +
                          "                       ";
                // While charCounter is below the length, part of the text is still hidden; once it
                // reaches message.Length the else branch marks phase one done and restarts the
                // counter at 1. This test also keeps every Substring below in range, since each
                // overlay index is at most charCounter and so below message.Length.
                if (charCounter < message.Length)
                {
                    // Drop shadow: the same prefix in black, 2 pixels right of and below the main
                    // text at (100, 85). Substring(0, charCounter) yields indices 0 through
                    // charCounter - 1, so with charCounter 5 it draws "IN TH".
                    batch.DrawString(williamsLargeFont,
                              message.Substring(0, charCounter),
                              new Vector2(102, 87),
                              Color.Black);

                    // Base text, drawn after the shadow so it sits on top, in the fourth entry of
                    // ColorCycler.WilliamsStandard. The overlays below assume its lines fall at y
                    // 85, 131, 177 and so on, 46 pixels apart.
                    batch.DrawString(williamsLargeFont,
                              message.Substring(0, charCounter),
                              new Vector2(100, 85),
                              ColorCycler.WilliamsStandard[3]);

                    // Each overlay repaints one character of the base text at the same spot in a
                    // cycling color; indices 12 to 15 are "2085" on the first line. The test is
                    // >=, so with charCounter 12 the base string covers indices 0 to 11 while this
                    // block already draws index 12. The x positions are fixed pixel values set for
                    // this font and this text, not computed from either.
                    if (charCounter >= 12)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(12, 1),
                              new Vector2(414, 85),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 13)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(13, 1),
                              new Vector2(445, 85),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 14)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(14, 1),
                              new Vector2(476, 85),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 15)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(15, 1),
                              new Vector2(507, 85),
                              ColorCycler.WilliamsUltra);
                    }

                    // Indices 63 to 68 and 70 to 76 spell "MUTANT" and "SUICIDE" on the second
                    // line (y 131), which starts at index 41 because the first line's 39
                    // characters are followed by \r\n. Index 69 is the space between the words and
                    // gets no overlay.
                    if (charCounter >= 63)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(63, 1),
                              new Vector2(710, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 64)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(64, 1),
                              new Vector2(741, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 65)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(65, 1),
                              new Vector2(772, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 66)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(66, 1),
                              new Vector2(803, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 67)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(67, 1),
                              new Vector2(834, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 68)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(68, 1),
                              new Vector2(865, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    // Skipping the space at index 69 is why x jumps 48 pixels from 865 to 913 here
                    // instead of the usual 31-pixel step.
                    if (charCounter >= 70)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(70, 1),
                              new Vector2(913, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 71)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(71, 1),
                              new Vector2(944, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 72)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(72, 1),
                              new Vector2(975, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 73)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(73, 1),
                              new Vector2(990, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 74)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(74, 1),
                              new Vector2(1021, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 75)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(75, 1),
                              new Vector2(1036, 131),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 76)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(76, 1),
                              new Vector2(1067, 131),
                              ColorCycler.WilliamsUltra);
                    }

                    // "SQUAD" begins the third line at index 79, so its overlays start at the left
                    // margin, x 100, at y 177.
                    if (charCounter >= 79)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(79, 1),
                              new Vector2(100, 177),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 80)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(80, 1),
                              new Vector2(131, 177),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 81)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(81, 1),
                              new Vector2(162, 177),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 82)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(82, 1),
                              new Vector2(193, 177),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 83)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(83, 1),
                              new Vector2(224, 177),
                              ColorCycler.WilliamsUltra);
                    }

                    // Indices 148 to 173 are "THAT WAS FOUR YEARS AGO..." on the fifth line (y
                    // 269), after 21 leading spaces at indices 127 to 147. This run uses
                    // ColorCycler.RGB instead of WilliamsUltra.
                    if (charCounter >= 148)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(148, 1),
                              new Vector2(457, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 149)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(149, 1),
                              new Vector2(488, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 150)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(150, 1),
                              new Vector2(519, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 151)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(151, 1),
                              new Vector2(550, 269),
                              ColorCycler.RGB);
                    }

                    // Index 152 is the space after "THAT" and is skipped, as are the spaces at
                    // 156, 161 and 167; each skip shows up as a 48-pixel x jump.
                    if (charCounter >= 153)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(153, 1),
                              new Vector2(598, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 154)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(154, 1),
                              new Vector2(629, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 155)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(155, 1),
                              new Vector2(660, 269),
                              ColorCycler.RGB);
                    }

                    if (charCounter >= 157)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(157, 1),
                              new Vector2(708, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 158)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(158, 1),
                              new Vector2(739, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 159)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(159, 1),
                              new Vector2(770, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 160)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(160, 1),
                              new Vector2(801, 269),
                              ColorCycler.RGB);
                    }

                    if (charCounter >= 162)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(162, 1),
                              new Vector2(849, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 163)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(163, 1),
                              new Vector2(880, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 164)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(164, 1),
                              new Vector2(911, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 165)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(165, 1),
                              new Vector2(942, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 166)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(166, 1),
                              new Vector2(973, 269),
                              ColorCycler.RGB);
                    }

                    if (charCounter >= 168)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(168, 1),
                              new Vector2(1021, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 169)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(169, 1),
                              new Vector2(1052, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 170)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(170, 1),
                              new Vector2(1083, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 171)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(171, 1),
                              new Vector2(1114, 269),
                              ColorCycler.RGB);
                    }
                    // The dots at indices 172 and 173 sit only 11 pixels apart, the same narrow
                    // step used for the dots of "M.S.S." in the second text.
                    if (charCounter >= 172)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(172, 1),
                              new Vector2(1125, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 173)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(173, 1),
                              new Vector2(1136, 269),
                              ColorCycler.RGB);
                    }

                    // Indices 220 to 223 are "2089" on the seventh line (y 361); the sixth line
                    // holds only spaces, so nothing is highlighted there.
                    if (charCounter >= 220)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(220, 1),
                              new Vector2(587, 361),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 221)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(221, 1),
                              new Vector2(618, 361),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 222)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(222, 1),
                              new Vector2(649, 361),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 223)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(223, 1),
                              new Vector2(680, 361),
                              ColorCycler.WilliamsUltra);
                    }

                    // Indices 267 to 271 and 273 to 277 are "SLAVE" and "ROBOT" on the eighth line
                    // (y 407). Lines after this one get no overlays.
                    if (charCounter >= 267)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(267, 1),
                              new Vector2(767, 407),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 268)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(268, 1),
                              new Vector2(798, 407),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 269)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(269, 1),
                              new Vector2(829, 407),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 270)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(270, 1),
                              new Vector2(860, 407),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 271)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(271, 1),
                              new Vector2(891, 407),
                              ColorCycler.WilliamsUltra);
                    }

                    // Index 272 is the space between the two words, so x moves 48 pixels from 891
                    // to 939.
                    if (charCounter >= 273)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(273, 1),
                              new Vector2(939, 407),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 274)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(274, 1),
                              new Vector2(970, 407),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 275)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(275, 1),
                              new Vector2(1001, 407),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 276)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(276, 1),
                              new Vector2(1032, 407),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 277)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(277, 1),
                              new Vector2(1063, 407),
                              ColorCycler.WilliamsUltra);
                    }
                }
                else { message1Done = true; charCounter = 1; }
            }
            // A separate if rather than else, so on the call where phase one finishes, this block
            // also runs at once with charCounter 1 and draws the first character of the second
            // text in that same frame.
            if (message1Done)
            {
                // Laid out like the first text: \r\n breaks, fixed indices for the highlighted
                // words, and trailing spaces that only lengthen how long the finished text stays
                // up. The two blank \r\n lines each shift every later index by two.
                message = "YOUR OBJECTIVE IS TO ELIMINATE THE M.S.S.\r\n" +
                          "AND ASSASSINATE THE WARMACHINE CODE\r\n" +
                          "NAMED TOBY IN THE FINAL SHOWDOWN.\r\n" +
                          "\r\n" +
                          "YOU ARE ALONE.\r\n" +
                          "\r\n" +
                          "                   GOOD LUCK. YOU WILL NEED IT!                                  " +
                          "                                                            ";
                // When the second text is fully revealed, the else branch clears message1Done,
                // resets charCounter to 1 and sets currentGameState to GameState.CREDITS_SCREEN,
                // so the next run of this method starts again at phase one.
                if (charCounter < message.Length)
                {

                    // Same shadow and base pair as phase one, at the same positions, so both texts
                    // share one layout and the same 46-pixel line pitch.
                    batch.DrawString(williamsLargeFont,
                              message.Substring(0, charCounter),
                              new Vector2(102, 87),
                              Color.Black);

                    batch.DrawString(williamsLargeFont,
                              message.Substring(0, charCounter),
                              new Vector2(100, 85),
                              ColorCycler.WilliamsStandard[3]);

                    // Indices 35 to 40 are "M.S.S." at the end of the first line; the x values
                    // start at 1037 and alternate steps of 31 and 11 pixels for letters and dots.
                    if (charCounter >= 35)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(35, 1),
                              new Vector2(1037, 85),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 36)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(36, 1),
                              new Vector2(1068, 85),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 37)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(37, 1),
                              new Vector2(1079, 85),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 38)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(38, 1),
                              new Vector2(1110, 85),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 39)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(39, 1),
                              new Vector2(1121, 85),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 40)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(40, 1),
                              new Vector2(1152, 85),
                              ColorCycler.WilliamsUltra);
                    }

                    // Indices 86 to 89 are "TOBY" on the third line (y 177), which starts at index
                    // 80; the second line runs from 43 to 77, with its \r\n at 78 and 79.
                    if (charCounter >= 86)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(86, 1),
                              new Vector2(272, 177),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 87)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(87, 1),
                              new Vector2(303, 177),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 88)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(88, 1),
                              new Vector2(334, 177),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 89)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(89, 1),
                              new Vector2(365, 177),
                              ColorCycler.WilliamsUltra);
                    }

                    // Indices 117 to 130 are "YOU ARE ALONE." in ColorCycler.RGB on the fifth line
                    // (y 269). The fourth line is empty, just the \r\n at 115 and 116.
                    if (charCounter >= 117)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(117, 1),
                              new Vector2(100, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 118)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(118, 1),
                              new Vector2(131, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 119)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(119, 1),
                              new Vector2(162, 269),
                              ColorCycler.RGB);
                    }

                    // Index 120, the space after "YOU", is skipped, so x jumps 48 pixels from 162
                    // to 210; the space at 124 is skipped the same way.
                    if (charCounter >= 121)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(121, 1),
                              new Vector2(210, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 122)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(122, 1),
                              new Vector2(241, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 123)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(123, 1),
                              new Vector2(272, 269),
                              ColorCycler.RGB);
                    }

                    if (charCounter >= 125)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(125, 1),
                              new Vector2(320, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 126)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(126, 1),
                              new Vector2(351, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 127)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(127, 1),
                              new Vector2(382, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 128)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(128, 1),
                              new Vector2(413, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 129)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(129, 1),
                              new Vector2(444, 269),
                              ColorCycler.RGB);
                    }
                    if (charCounter >= 130)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(130, 1),
                              new Vector2(475, 269),
                              ColorCycler.RGB);
                    }

                    // Indices 154 to 163 are "GOOD LUCK." on the seventh line (y 361), after 19
                    // leading spaces. The rest of that line and all the padding spaces get no
                    // overlay.
                    if (charCounter >= 154)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(154, 1),
                              new Vector2(423, 361),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 155)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(155, 1),
                              new Vector2(454, 361),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 156)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(156, 1),
                              new Vector2(485, 361),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 157)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(157, 1),
                              new Vector2(516, 361),
                              ColorCycler.WilliamsUltra);
                    }

                    if (charCounter >= 159)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(159, 1),
                              new Vector2(564, 361),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 160)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(160, 1),
                              new Vector2(595, 361),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 161)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(161, 1),
                              new Vector2(626, 361),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 162)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(162, 1),
                              new Vector2(657, 361),
                              ColorCycler.WilliamsUltra);
                    }
                    if (charCounter >= 163)
                    {
                        batch.DrawString(williamsLargeFont,
                              message.Substring(163, 1),
                              new Vector2(688, 361),
                              ColorCycler.WilliamsUltra);
                    }
                }
                else { message1Done = false; charCounter = 1; currentGameState = GameState.CREDITS_SCREEN; }
            }

            // Drawn in the same pass after the story text, so it lands on top of it where the two
            // overlap.
            DrawStartText(batch);

            // Ends the pass begun above. Every path through the method reaches this line, so Begin
            // and End stay paired even on the frames that change phase or game state.
            batch.End();

            #endregion
        }

        /// <summary>
        /// Draws the enemies screen
        /// </summary>
        /// <param name="batch">The SpriteBatch to draw</param>
        private void DrawEnemiesScreen(SpriteBatch batch)
        {
            #region Draw Enemies Screen

            // Same pass structure as the instructions screen: deferred Begin, full-screen
            // backdrop, content, DrawStartText, then End.
            batch.Begin();

            //Draw Background
            batch.Draw(circuitBackdrop,
                new Rectangle(0, 0, BackBufferWidth,
                BackBufferHeight),
                Color.White);

            // Centers the enemies texture horizontally: its left edge is center.X, cast to int,
            // minus half the texture width by integer division. For example, with center.X 640 and
            // a 600-pixel-wide texture it starts at 340. The top is at y 85, and the other
            // arguments go to ApplySineWave unchanged.
            ApplySineWave(enemies, batch, (int)center.X - enemies.Width / 2, 85, false, "VERTICAL", ColorCycler.RGB, 6);

            //Draw names and points in front of the enemies
            batch.DrawString(williamsFont, "MINE", new Vector2(102, 237), ColorCycler.WilliamsStandard[0]);
            // Names and point values form a grid of five columns and three rows below the texture,
            // each name in WilliamsStandard[0] with its value 30 pixels lower in WilliamsUltra.
            // Point values share one x per column: 105, 360, 620, 880 and 1128.
            batch.DrawString(williamsFont, "100", new Vector2(105, 267), ColorCycler.WilliamsUltra);

            // Name x positions are set by hand per label: "SPARKY" starts at 338 while "150"
            // starts at 360, 22 pixels further right, so the shorter string sits under the longer
            // name.
            batch.DrawString(williamsFont, "SPARKY", new Vector2(338, 237), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "150", new Vector2(360, 267), ColorCycler.WilliamsUltra);

            batch.DrawString(williamsFont, "COCKROACH", new Vector2(571, 237), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "175", new Vector2(620, 267), ColorCycler.WilliamsUltra);

            batch.DrawString(williamsFont, "PHOBOS", new Vector2(858, 237), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "200", new Vector2(880, 267), ColorCycler.WilliamsUltra);

            batch.DrawString(williamsFont, "IMPALER", new Vector2(1100, 237), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "225", new Vector2(1128, 267), ColorCycler.WilliamsUltra);


            // Second row, 145 pixels below the first, with names at y 382 and values at y 412.
            // Wider names such as "NEGATRON" start further left than the others in their column.
            batch.DrawString(williamsFont, "DEMON", new Vector2(89, 382), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "250", new Vector2(105, 412), ColorCycler.WilliamsUltra);

            batch.DrawString(williamsFont, "FRENZY", new Vector2(338, 382), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "275", new Vector2(360, 412), ColorCycler.WilliamsUltra);

            batch.DrawString(williamsFont, "DINGBOT", new Vector2(594, 382), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "375", new Vector2(620, 412), ColorCycler.WilliamsUltra);

            batch.DrawString(williamsFont, "NEGATRON", new Vector2(841, 382), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "425", new Vector2(880, 412), ColorCycler.WilliamsUltra);

            batch.DrawString(williamsFont, "MARTYR", new Vector2(1105, 382), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "450", new Vector2(1128, 412), ColorCycler.WilliamsUltra);


            // Third row, another 145 pixels down. The values rise from 100 to 950, left to right
            // and row by row; they are string literals, not read from any variable, so any change
            // to them must be made here by hand.
            batch.DrawString(williamsFont, "CYCLONE", new Vector2(75, 527), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "500", new Vector2(105, 557), ColorCycler.WilliamsUltra);

            batch.DrawString(williamsFont, "PROBOT", new Vector2(338, 527), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "550", new Vector2(360, 557), ColorCycler.WilliamsUltra);

            batch.DrawString(williamsFont, "HYPERCUBE", new Vector2(575, 527), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "750", new Vector2(620, 557), ColorCycler.WilliamsUltra);

            batch.DrawString(williamsFont, "CHAOSMONGER", new Vector2(816, 527), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "850", new Vector2(880, 557), ColorCycler.WilliamsUltra);

            batch.DrawString(williamsFont, "HAVOC", new Vector2(1112, 527), ColorCycler.WilliamsStandard[0]);
            batch.DrawString(williamsFont, "950", new Vector2(1128, 557), ColorCycler.WilliamsUltra);

            // Drawn after the grid so it covers the labels wherever the two overlap.
            DrawStartText(batch);

            // Drawn last into the same open pass, so enemyScoreList appears above everything else
            // on this screen.
            enemyScoreList.Draw(batch);

            // Closes the pass; with deferred sorting, the queued sprites are rendered here in the
            // order they were drawn.
            batch.End();

            #endregion
        }
        #endregion
    }
}
