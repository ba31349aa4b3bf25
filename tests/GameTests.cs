/*
 * Drives Game1 frame by frame and checks its state through private fields read by reflection. Each
 * test queues its body through OnGameThread, which blocks until the body ends and rethrows its
 * exception on the caller. Touches go straight into TouchPanel's non-public event queue. The Back
 * test presses a button on a virtual SDL joystick while the game runs its own loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TriggerFrenzyPaintball
{
    public class GameTests
    {
        // MonoGame binds its graphics to the thread that made the first Game, so every test runs on that one.
        // Games are left undisposed: a disposed Game's GL context is only deleted by a later Game's Run,
        // after SDL has been shut down, which crashes.
        static readonly BlockingCollection<Action> gameThreadWork = new BlockingCollection<Action>();

        static GameTests()
        {
            // One consumer thread runs queued work in order for the life of the process;
            // IsBackground lets the process exit while the thread waits on the empty queue.
            new Thread(() => { foreach (Action work in gameThreadWork.GetConsumingEnumerable()) work(); }) { IsBackground = true }.Start();
        }

        static void OnGameThread(Action test)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // Catching inside the work keeps the game thread alive for later tests, and
                // Capture keeps the original stack trace for the rethrow.
                gameThreadWork.Add(() =>
                {
                    try { test(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                // Waiting here also keeps done from being disposed before the game thread has set
                // it.
                done.Wait();
            }
            error?.Throw();
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelled field fails with a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static void Touch(TouchLocationState state)
        {
            // Queues touch id 0 at (400, 300), through the same AddEvent call that MouseTouchPanel
            // uses.
            typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.Static | BindingFlags.NonPublic, null,
                new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null)
                .Invoke(null, new object[] { 0, state, new Vector2(400, 300) });
        }

        /// <summary>
        /// Treats a rise in timeLeft as the start of a new second: if it read 0.1 before a frame
        /// and more after it, the method returns. It fails after 100 frames without a rise.
        /// </summary>
        static void RunUntilSecondEnds(Game1 game)
        {
            for (int frame = 0; frame < 100; frame++)
            {
                float before = Field<float>(game, "timeLeft");
                game.RunOneFrame();
                if (Field<float>(game, "timeLeft") > before)
                    return;
            }
            Assert.Fail("no second ended within 100 frames");
        }

        [Fact]
        public void StartLoadsTheSceneWithBothCountersAtZero()
        {
            OnGameThread(() =>
            {
                Game1 game = new Game1();
                // The first RunOneFrame also initializes the game, so a few frames let the scene
                // load before the counters are read.
                for (int i = 0; i < 3; i++)
                    game.RunOneFrame();

                Assert.Equal(0, Field<PointCounter>(game, "shotsFired").GetPoints());
                Assert.Equal(0, Field<PointCounter>(game, "shotsPerSec").GetPoints());
            });
        }

        [Fact]
        public void EachNewTouchFiresOnce()
        {
            OnGameThread(() =>
            {
                Game1 game = new Game1();
                game.RunOneFrame();
                // Single also checks that the scene holds exactly one Player.
                Player player = Field<List<BaseSprite>>(game, "objects").OfType<Player>().Single();

                Touch(TouchLocationState.Pressed);
                game.RunOneFrame();
                Assert.Equal(1, Field<int>(player, "shoot"));
                // Holding the touch for three more frames must not fire again.
                for (int i = 0; i < 3; i++)
                    game.RunOneFrame();
                Touch(TouchLocationState.Released);
                game.RunOneFrame();

                Assert.Equal(0, Field<int>(player, "shoot"));
                Assert.Equal(1, Field<PointCounter>(game, "shotsFired").GetPoints());
                Splat splat = Field<Splat>(game, "splat");
                SplatMark mark = Assert.Single(Field<List<SplatMark>>(splat, "splats"));
                // The mark must fall within 139 pixels right and 209 pixels down of the splat's
                // position, bounds included.
                Assert.InRange(mark.pos.X, splat.Pos.X, splat.Pos.X + 139);
                Assert.InRange(mark.pos.Y, splat.Pos.Y, splat.Pos.Y + 209);
            });
        }

        [Fact]
        public void ShotsPerSecondShowsTheTapsOfTheSecondJustEnded()
        {
            OnGameThread(() =>
            {
                Game1 game = new Game1();
                // Starting at a second boundary puts all three taps inside one second.
                RunUntilSecondEnds(game);
                PointCounter shotsPerSec = Field<PointCounter>(game, "shotsPerSec");

                for (int i = 0; i < 3; i++)
                {
                    Touch(TouchLocationState.Pressed);
                    game.RunOneFrame();
                    Touch(TouchLocationState.Released);
                    game.RunOneFrame();
                }
                // The counter still shows the earlier second until the current one ends.
                Assert.Equal(0, shotsPerSec.GetPoints());

                RunUntilSecondEnds(game);
                Assert.Equal(3, shotsPerSec.GetPoints());
                RunUntilSecondEnds(game);
                // A second with no taps brings the display back to zero.
                Assert.Equal(0, shotsPerSec.GetPoints());
            });
        }

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport("libSDL2-2.0.so.0")]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickDetachVirtual(int deviceIndex);

        [Fact]
        public void BackButtonEndsTheGame()
        {
            OnGameThread(() =>
            {
                Game1 game = new Game1();
                // Adds a joystick with 6 axes, 15 buttons and no hats. Opening it returns a null
                // handle on failure.
                int index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
                IntPtr pad = SDL_JoystickOpen(index);
                Assert.NotEqual(IntPtr.Zero, pad);
                for (int i = 0; i < 3; i++)
                    game.RunOneFrame();

                // SDL returns 0 when the button press is accepted.
                Assert.Equal(0, SDL_JoystickSetVirtualButton(pad, 4, 1));
                bool timedOut = false;
                // Run returns only after the game exits. After 10 seconds the timer records a
                // timeout and calls Exit, so a game that ignores the button fails the test instead
                // of hanging.
                using (new Timer(_ => { timedOut = true; game.Exit(); }, null, 10000, Timeout.Infinite))
                {
                    game.Run();
                }
                // Detaching releases the button, so games of later tests don't see Back held.
                SDL_JoystickDetachVirtual(index);
                // The assertion comes after the detach, so a failing test still releases the
                // button.
                Assert.False(timedOut);
            });
        }
    }
}
