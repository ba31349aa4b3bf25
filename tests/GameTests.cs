using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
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
            new Thread(() => { foreach (Action work in gameThreadWork.GetConsumingEnumerable()) work(); }) { IsBackground = true }.Start();
        }

        static void OnGameThread(Action test)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                gameThreadWork.Add(() =>
                {
                    try { test(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        static T Field<T>(Game1 game, string name)
        {
            return (T)typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        [Fact]
        public void StartLoadsTheSceneWithBothCountersAtZero()
        {
            OnGameThread(() =>
            {
                Game1 game = new Game1();
                for (int i = 0; i < 3; i++)
                    game.RunOneFrame();

                Assert.Equal(0, Field<PointCounter>(game, "shotsFired").GetPoints());
                Assert.Equal(0, Field<PointCounter>(game, "shotsPerSec").GetPoints());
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
                int index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
                IntPtr pad = SDL_JoystickOpen(index);
                Assert.NotEqual(IntPtr.Zero, pad);
                for (int i = 0; i < 3; i++)
                    game.RunOneFrame();

                Assert.Equal(0, SDL_JoystickSetVirtualButton(pad, 4, 1));
                bool timedOut = false;
                using (new Timer(_ => { timedOut = true; game.Exit(); }, null, 10000, Timeout.Infinite))
                {
                    game.Run();
                }
                // Detaching releases the button, so games of later tests don't see Back held.
                SDL_JoystickDetachVirtual(index);
                Assert.False(timedOut);
            });
        }
    }
}
