/*
 * Draws a fixed label followed by a float value as white text at a set position; LoadContent must
 * run before Draw, and SetBPS replaces the shown value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TriggerFrenzyPaintball
{
    class BPSCounter
    {
        /// <summary>
        /// Static, so one LoadContent call on any instance sets the font for all of them.
        /// </summary>
        private static SpriteFont font;
        private float bps;
        private Vector2 pos;
        private string text = "";

        public BPSCounter(Vector2 pos, string text)
        {
            this.pos = pos;
            this.text = text;
        }

        public void LoadContent(ContentManager contentManager)
        {
            font = contentManager.Load<SpriteFont>("Arial");
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(font, (text + bps.ToString()), pos, Color.White);
        }

        public void SetBPS(float bps)
        {
            this.bps = bps;
        }
    }
}
