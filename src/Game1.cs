/*
 * Runs the game loop: Initialize builds the sprite list and two counters, LoadContent loads their
 * assets, Update turns each new touch into a shot, and Draw paints the sprites in list order with
 * the counters on top. Each touch press starts the player's shot frame, bumps the total shot
 * counter and adds a splat mark. A one-second countdown copies the shots of the current window
 * into the per-second counter and then starts a new window.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#endregion

namespace TriggerFrenzyPaintball
{
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// List order is draw order, so the background goes first and later sprites paint over it.
        /// </summary>
        private List<BaseSprite> objects = new List<BaseSprite>();
        private PointCounter shotsFired;
        private PointCounter shotsPerSec;
        private Splat splat;

        private int screenHeight = 480;
        private int screenWidth = 800;
        private int currentShotsFired = 0;
        /// <summary>
        /// Milliseconds left in the current counting window for shots per second.
        /// </summary>
        private float timeLeft = 1000;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // 333333 ticks is about 33.3 ms, aiming for roughly 30 updates per second.
            TargetElapsedTime = TimeSpan.FromTicks(333333);
            InactiveSleepTime = TimeSpan.FromSeconds(1);
            graphics.IsFullScreen = true;

        }

        protected override void Initialize()
        {
            // Blank texture that Splat uses only for its 140 by 210 size, which bounds where splat
            // marks may land.
            Texture2D splatTex = new Texture2D(GraphicsDevice, 140, 210);
            string[] playerAssets = { "img/player", "img/player_poff" };
            string[] splatAssets = { "img/splat_green", "img/splat_red", "img/splat_purple", "img/splat_yellow" };

            objects.Add(new Background());
            // With an 800 by 480 screen this places the bunker at (368, 96); the splat area below
            // is offset to (378, 129).
            objects.Add(new Bunker("img/bunker", new Vector2(screenWidth / 5 * 2.3f, screenHeight / 5)));
            objects.Add(new Player(playerAssets, new Vector2(0, screenHeight - 168)));
            objects.Add(splat = new Splat(splatTex, splatAssets, new Vector2(screenWidth / 5 * 2.3f + 10, screenHeight / 5 + 33)));

            shotsFired = new PointCounter(new Vector2(screenWidth - 200, 15), "Shots fired: ");
            shotsPerSec = new PointCounter(new Vector2(screenWidth - 200, 40), "Current BPS: ");
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            foreach (BaseSprite sprite in objects)
            {
                sprite.LoadContent(Content);
            }
            // The counter font is static, so this one load also serves shotsPerSec.
            shotsFired.LoadContent(Content);
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            TouchCollection touches = TouchPanel.GetState();
            foreach (TouchLocation tl in touches)
            {
                if (tl.State == TouchLocationState.Pressed)
                {
                    // Only a Player sprite reacts, so each new touch counts one shot per player in
                    // the list.
                    foreach (BaseSprite sprite in objects)
                    {
                        if (sprite is Player)
                        {
                            ((Player)sprite).Shoot();
                            shotsFired.IncreasePoints();
                            currentShotsFired++;
                            splat.AddSplat();
                        }
                    }
                }
            }
            // Milliseconds is the whole-millisecond part, 33 per frame at the target rate, so the
            // window closes on the 31st frame, after about 1023 ms.
            timeLeft -= gameTime.ElapsedGameTime.Milliseconds;
            if (timeLeft < 0)
            {
                shotsPerSec.SetPoints(currentShotsFired);
                timeLeft = 1000;
                currentShotsFired = 0;
            }


            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();

            // Draw stuff.
            foreach (BaseSprite s in objects)
            {
                s.Draw(spriteBatch);
            }

            shotsFired.Draw(spriteBatch);
            shotsPerSec.Draw(spriteBatch);

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
