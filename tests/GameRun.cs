using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Every_Other_Shooter;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EveryOtherShooter.Tests
{
    /// <summary>
    /// Starts the real GameEngine as Program does and plays a script through it, a step a frame,
    /// with an SDL virtual Xbox pad attached from inside the game loop. A process holds one game
    /// at most (a second one crashes in MonoGame's start-up), so each run is a process of its own:
    /// this assembly started with the script's name.
    /// </summary>
    public sealed class GameRun : GameComponent
    {
        /// <summary>
        /// The virtual pad is only seen by GamePad if this is the SDL library the game itself
        /// loads.
        /// </summary>
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport("libSDL2-2.0.so.0")] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        /// <summary>
        /// The values are SDL game controller button indices, 0 to 14, matching the 15 buttons of
        /// the virtual pad. Indices 5, 7 and 8 are never pressed.
        /// </summary>
        public enum Button { A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, LeftShoulder = 9, RightShoulder = 10,
                             DPadUp = 11, DPadDown = 12, DPadLeft = 13, DPadRight = 14 }

        /// <summary>
        /// This hides GameComponent.Game with the concrete GameEngine type.
        /// </summary>
        public new readonly GameEngine Game;
        public int Frame;
        readonly IEnumerator<bool> script;
        readonly bool withPad;
        IntPtr pad;
        Exception failure;

        // a fresh save folder, and the game's static state as a new process has it
        public static string NewSaveFolder()
        {
            // Each call uses a new Guid, so runs started side by side never share a folder.
            string folder = Path.Combine(Path.GetTempPath(), "eos-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string SaveFile(string dataHome, string name)
        {
            // Play points XDG_DATA_HOME at dataHome, and the game keeps its files in this
            // subfolder of it.
            return Path.Combine(dataHome, "Every Other Shooter", name);
        }

        GameRun(GameEngine game, Func<GameRun, IEnumerable<bool>> play, bool withPad) : base(game)
        {
            Game = game;
            this.withPad = withPad;
            script = play(this).GetEnumerator();
        }

        /// <summary>
        /// Runs the game in a new process until the script, a static method, ends (each item is one
        /// frame; false fails the run)
        /// </summary>
        public static void Start(string dataHome, Func<GameRun, IEnumerable<bool>> script, bool withPad = true, bool trial = true)
        {
            // This runs the test assembly again. Main reads back the type, the method, the folder
            // and the two flags in this order.
            ProcessStartInfo start = new ProcessStartInfo("dotnet");
            foreach (string arg in new[] { Assembly.GetExecutingAssembly().Location, script.Method.DeclaringType.FullName,
                                           script.Method.Name, dataHome, withPad.ToString(), trial.ToString() })
                start.ArgumentList.Add(arg);
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                // Output is read while the process runs so that a full pipe cannot stall the
                // child. It is only shown on failure.
                System.Threading.Tasks.Task<string> output = process.StandardOutput.ReadToEndAsync();
                // After ten minutes the process is killed.
                if (!process.WaitForExit(600000))
                {
                    process.Kill();
                    throw new Exception(script.Method.Name + " did not end");
                }
                if (process.ExitCode != 0)
                    throw new Exception(script.Method.Name + " failed:\n" + output.Result);
            }
        }

        public static int Main(string[] args)
        {
            // Type.GetType with a bare full name finds types of this assembly. GetMethod(name)
            // finds public methods only and throws on an overload, and CreateDelegate without a
            // target needs a static method. So every script must be public, static and the only
            // method with its name.
            MethodInfo method = Type.GetType(args[0]).GetMethod(args[1]);
            try
            {
                Play(args[2], (Func<GameRun, IEnumerable<bool>>)method.CreateDelegate(typeof(Func<GameRun, IEnumerable<bool>>)),
                     bool.Parse(args[3]), bool.Parse(args[4]));
                return 0;
            }
            catch (Exception e)
            {
                // This is written to the output that Start attaches to its own exception.
                Console.WriteLine(e);
                return 1;
            }
        }

        static void Play(string dataHome, Func<GameRun, IEnumerable<bool>> play, bool withPad = true, bool trial = true)
        {
            // This is set before the GameEngine is created, so its save files land under dataHome.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            Guide.SimulateTrialMode = trial;
            GameEngine.currentGameState = GameEngine.GameState.STORAGE_DEVICE_SELECT;
            GameEngine.lastGameState = GameEngine.GameState.STORAGE_DEVICE_SELECT;
            GameEngine.storageDevice = null;
            GameEngine.saveDisabled = false;
            GameEngine.slowDownFactor = 1;

            // the process ends with the run, so the game is not disposed: SDL's shut-down can hang
            GameEngine game = new GameEngine();
            GameRun run = new GameRun(game, play, withPad);
            game.Components.Add(run);
            game.Run();
            if (run.failure != null)
                throw new Exception("script failed at frame " + run.Frame, run.failure);
        }

        public override void Update(GameTime gameTime)
        {
            // Counts Updates, for the frame number in a failure message.
            Frame++;
            if (withPad && pad == IntPtr.Zero)
            {
                // The pad is attached on the first Update, inside the game loop, with 6 axes, 15
                // buttons and no hats.
                pad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
                // Axes 4 and 5 are the triggers in SDL's order. They are put at their lowest
                // value, released, instead of the 0 the sticks rest at.
                SetAxis(4, -32768);
                SetAxis(5, -32768);
            }
            try
            {
                // The script takes one step per Update. A script that ends stops the game with no
                // failure.
                if (!script.MoveNext())
                {
                    Game.Exit();
                    return;
                }
                if (!script.Current)
                    throw new Exception("the script gave up");
            }
            catch (Exception e)
            {
                // Asserts throw here. The failure is kept for Play to rethrow once Run has
                // returned, because the game has to be stopped first.
                failure = e;
                Game.Exit();
            }
        }

        public void Set(Button button, bool down)
        {
            SDL_JoystickSetVirtualButton(pad, (int)button, (byte)(down ? 1 : 0));
        }

        public void SetAxis(int axis, short value)
        {
            SDL_JoystickSetVirtualAxis(pad, axis, value);
        }

        /// <summary>
        /// Frames that wait until the condition holds; the run fails after maxFrames
        /// </summary>
        public IEnumerable<bool> Until(Func<bool> condition, int maxFrames = 1800)
        {
            // The condition is checked before every frame, so one that already holds takes no
            // frame at all. With maxFrames 60, the run fails on the 61st frame in which the
            // condition still does not hold.
            for (int i = 0; !condition(); i++)
                yield return i < maxFrames;
        }

        public IEnumerable<bool> Wait(int frames)
        {
            for (int i = 0; i < frames; i++)
                yield return true;
        }

        static readonly Dictionary<Button, Buttons> padButtons = new Dictionary<Button, Buttons> {
            { Button.A, Buttons.A }, { Button.B, Buttons.B }, { Button.X, Buttons.X }, { Button.Y, Buttons.Y },
            { Button.Back, Buttons.Back }, { Button.Start, Buttons.Start },
            { Button.LeftShoulder, Buttons.LeftShoulder }, { Button.RightShoulder, Buttons.RightShoulder },
            { Button.DPadUp, Buttons.DPadUp }, { Button.DPadDown, Buttons.DPadDown },
            { Button.DPadLeft, Buttons.DPadLeft }, { Button.DPadRight, Buttons.DPadRight } };

        /// <summary>
        /// Presses a button until the game has read it down, then lets it go until the game has read
        /// it up. When drawing is slow the game runs several updates between two reads of the pad,
        /// so a press held for a fixed number of frames can go unseen.
        /// </summary>
        public IEnumerable<bool> Press(Button button)
        {
            foreach (bool down in new[] { true, false })
            {
                Set(button, down);
                // Each phase takes at least one frame, then up to 120 more for the game to read
                // the new state.
                yield return true;
                for (int i = 0; GamePad.GetState(PlayerIndex.One).IsButtonDown(padButtons[button]) != down; i++)
                    yield return i < 120;
            }
        }

        public static bool In(GameEngine.GameState state)
        {
            // This reads the engine's static state, so it does not need a GameRun.
            return GameEngine.currentGameState == state;
        }
    }
}
