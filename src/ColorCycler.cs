/*
 * Drives shared colour animations for the whole game. Update is meant to run once per frame: it
 * steps several palette tables at different rates and copies the current entry of each into public
 * static fields that drawing code reads as tints. All state is static and counted in calls, so the
 * pace follows the number of Update calls rather than elapsed time. Until the first Update, the
 * public colours hold default(Color), which is fully transparent black.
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
    public static class ColorCycler
    {
        /// <summary>
        /// Current colours, rewritten on every Update. Each is a snapshot of one table below at its
        /// own counter.
        /// </summary>
        public static Color RGB;
        public static Color BluePulse;
        public static Color RedPulse;
        public static Color ShieldFlash;
        public static Color WilliamsUltra;
        public static Color PythonPulse;
        public static Color RedYellow;

        private static float timer;
        /// <summary>
        /// Counts calls rather than time. It runs 1 to 60 and then wraps to 0, so one cycle spans
        /// 61 calls.
        /// </summary>
        private static float frameCounter = 0;

        /// <summary>
        /// Starts at 0 to 7 so the eight WilliamsStandard slots begin one table entry apart. They
        /// advance together, keeping that spacing, so a band of neighbouring colours slides along
        /// the table.
        /// </summary>
        private static int[] colorCycleCounter = { 0, 1, 2, 3, 4, 5, 6, 7 };
        private static int colorCycleCounter1 = 0;
        private static int colorCycleCounter2 = 0;
        private static int colorCycleCounter3 = 0;
        private static int colorCycleCounter4 = 0;
        private static int colorCycleCounter5 = 0;
        private static int colorCycleCounter6 = 0;
        private static int colorCycleCounter7 = 0;
        private static int colorCycleCounter8 = 0;

        /// <summary>
        /// Eight simultaneous entries of the 18-colour WilliamsStandardColors table, rewritten on
        /// each Update.
        /// </summary>
        public static Color[] WilliamsStandard = new Color[8];
        
        private static Color[] RGBCycleColors = { 
            new Color(255,0,0), 
            new Color(0,255,0),
            new Color(0,0,255) };
        
        /// <summary>
        /// Goes from blue to white and back, so wrapping to the start causes no jump.
        /// </summary>
        private static Color[] BlueWhitePulse = {
            new Color(0,0,255), 
            new Color(83,83,255),
            new Color(139,139,255), 
            new Color(255,255,255),
            new Color(139,139,255), 
            new Color(83,83,255)
        };

        private static Color[] RedWhitePulse = {
            new Color(255,0,0), 
            new Color(255,83,95),
            new Color(255,139,163), 
            new Color(255,255,255),
            new Color(255,139,163), 
            new Color(255,83,95)
        };

        private static Color[] ShieldFlashColors = {
            new Color(0,0,222), 
            new Color(0,104,222),
            new Color(0,184,151), 
            new Color(0,222,0),
            new Color(184,184,0), 
            new Color(222,104,0),
            new Color(222,0,0)
        };

        /// <summary>
        /// 18 colours. At one step every third call, a full pass takes about 54 calls.
        /// </summary>
        private static Color[] WilliamsStandardColors = {
            new Color(0,82,255),
            new Color(0,115,165),
            new Color(0,255,0),
            new Color(115,222,0),
            new Color(255,222,0),
            new Color(255,173,0),
            new Color(255,140,0),
            new Color(255,115,0),
            new Color(255,82,0),
            new Color(255,0,90),
            new Color(255,0,165),
            new Color(254,0,255),
            new Color(222,0,255),
            new Color(173,0,255),
            new Color(140,33,255),
            new Color(115,33,255),
            new Color(82,33,255),
            new Color(0,0,255)
        };

        /// <summary>
        /// Each standard colour followed by white, 36 entries in all, so the result flashes white
        /// on every other step.
        /// </summary>
        private static Color[] WilliamsUltraFlashColors = {
            new Color(0 , 82 , 255),
            new Color(255, 255, 255),
            new Color(0,115,165),
            new Color(255, 255, 255),
            new Color(0,255,0),
            new Color(255, 255, 255),
            new Color(115,222,0),
            new Color(255, 255, 255),
            new Color(255,222,0),
            new Color(255, 255, 255),
            new Color(255,173,0),
            new Color(255, 255, 255),
            new Color(255,140,0),
            new Color(255, 255, 255),
            new Color(255,115,0),
            new Color(255, 255, 255),
            new Color(255,82,0),
            new Color(255, 255, 255),
            new Color(255,0,90),
            new Color(255, 255, 255),
            new Color(255,0,165),
            new Color(255, 255, 255),
            new Color(254,0,255),
            new Color(255, 255, 255),
            new Color(222,0,255),
            new Color(255, 255, 255),
            new Color(173,0,255),
            new Color(255, 255, 255),
            new Color(140,33,255),
            new Color(255, 255, 255),
            new Color(115,33,255),
            new Color(255, 255, 255),
            new Color(82,33,255),
            new Color(255, 255, 255),
            new Color(0,0,255),
            new Color(255, 255, 255)
        };

        /// <summary>
        /// Two colours stepped every sixth call, so each holds for about six calls.
        /// </summary>
        private static Color[] PythonPulseColors = {
            new Color(205, 75, 5),
            new Color(165,145,0),
        };

        /// <summary>
        /// Three reds then three yellows. At one step every fourth call, each colour shows for
        /// about twelve calls.
        /// </summary>
        private static Color[] RedYellowColors = { 
            new Color(255,0,0), 
            new Color(255,0,0),
            new Color(255,0,0),
            new Color(255,255,0), 
            new Color(255,255,0),
            new Color(255,255,0) 
        };

        /// <summary>
        /// Advances the colour cycles.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public static void Update(GameTime gameTime)
        {
            timer = timer + (float)gameTime.ElapsedGameTime.TotalSeconds;

            frameCounter++;

            // Since 61 is not a multiple of 3, 4 or 6, steps bunch at the wrap. frameCounter 60
            // and the following 0 both pass every modulo test, so every counter advances on two
            // calls in a row there.
            if (frameCounter > 60)
            {
                frameCounter = 0;
            }

            // Every third call advances the fastest tables: the shield flash and all eight
            // standard offsets.
            if (frameCounter % 3 == 0)
            {
                colorCycleCounter1++;
                colorCycleCounter6++;
                colorCycleCounter[0]++;
                colorCycleCounter[1]++;
                colorCycleCounter[2]++;
                colorCycleCounter[3]++;
                colorCycleCounter[4]++;
                colorCycleCounter[5]++;
                colorCycleCounter[6]++;
                colorCycleCounter[7]++;
            }

            // Each counter wraps to 0 once it passes the last index of its table, which keeps
            // every lookup below in range.
            if (colorCycleCounter1 > WilliamsStandardColors.Length - 1)
            {
                colorCycleCounter1 = 0;
            }

            if (colorCycleCounter6 > ShieldFlashColors.Length - 1)
            {
                colorCycleCounter6 = 0;
            }

            // All eight offsets use the same table length, so they wrap one at a time and keep
            // their one-entry spacing.
            if (colorCycleCounter[0] > WilliamsStandardColors.Length - 1)
            {
                colorCycleCounter[0] = 0;
            }

            if (colorCycleCounter[1] > WilliamsStandardColors.Length - 1)
            {
                colorCycleCounter[1] = 0;
            }

            if (colorCycleCounter[2] > WilliamsStandardColors.Length - 1)
            {
                colorCycleCounter[2] = 0;
            }

            if (colorCycleCounter[3] > WilliamsStandardColors.Length - 1)
            {
                colorCycleCounter[3] = 0;
            }

            if (colorCycleCounter[4] > WilliamsStandardColors.Length - 1)
            {
                colorCycleCounter[4] = 0;
            }

            if (colorCycleCounter[5] > WilliamsStandardColors.Length - 1)
            {
                colorCycleCounter[5] = 0;
            }

            if (colorCycleCounter[6] > WilliamsStandardColors.Length - 1)
            {
                colorCycleCounter[6] = 0;
            }

            if (colorCycleCounter[7] > WilliamsStandardColors.Length - 1)
            {
                colorCycleCounter[7] = 0;
            }

            // Every fourth call steps RGB, the ultra flash, both white pulses and the red-yellow
            // table.
            if (frameCounter % 4 == 0)
            {
                colorCycleCounter2++;
                colorCycleCounter3++;
                colorCycleCounter4++;
                colorCycleCounter5++;
                colorCycleCounter8++;
            }

            // The slowest rate, used only by the two-colour pulse.
            if (frameCounter % 6 == 0)
            {
                colorCycleCounter7++;
            }

            if (colorCycleCounter2 > RGBCycleColors.Length - 1)
            {
                colorCycleCounter2 = 0;
            }

            if (colorCycleCounter3 > WilliamsUltraFlashColors.Length - 1)
            {
                colorCycleCounter3 = 0;
            }

            if (colorCycleCounter4 > BlueWhitePulse.Length - 1)
            {
                colorCycleCounter4 = 0;
            }

            if (colorCycleCounter5 > RedWhitePulse.Length - 1)
            {
                colorCycleCounter5 = 0;
            }

            if (colorCycleCounter7 > PythonPulseColors.Length - 1)
            {
                colorCycleCounter7 = 0;
            }

            if (colorCycleCounter8 > RedYellowColors.Length - 1)
            {
                colorCycleCounter8 = 0;
            }

            // Slot k reads the entry k places after slot 0, modulo 18. For example, when slot 0 is
            // at 15, slot 3 has wrapped to 0.
            WilliamsStandard[0] = WilliamsStandardColors[colorCycleCounter[0]];
            WilliamsStandard[1] = WilliamsStandardColors[colorCycleCounter[1]];
            WilliamsStandard[2] = WilliamsStandardColors[colorCycleCounter[2]];
            WilliamsStandard[3] = WilliamsStandardColors[colorCycleCounter[3]];
            WilliamsStandard[4] = WilliamsStandardColors[colorCycleCounter[4]];
            WilliamsStandard[5] = WilliamsStandardColors[colorCycleCounter[5]];
            WilliamsStandard[6] = WilliamsStandardColors[colorCycleCounter[6]];
            WilliamsStandard[7] = WilliamsStandardColors[colorCycleCounter[7]];

            // Lookups come last, so every index has already been wrapped in this same call.
            RGB = RGBCycleColors[colorCycleCounter2];
            WilliamsUltra = WilliamsUltraFlashColors[colorCycleCounter3];
            BluePulse = BlueWhitePulse[colorCycleCounter4];
            RedPulse = RedWhitePulse[colorCycleCounter5];
            ShieldFlash = ShieldFlashColors[colorCycleCounter6];
            PythonPulse = PythonPulseColors[colorCycleCounter7];
            RedYellow = RedYellowColors[colorCycleCounter8];
        }
    }
}
