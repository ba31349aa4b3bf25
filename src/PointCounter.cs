/*
 * Draws a label followed by an integer count as white text, with methods to increment, read, reset
 * or overwrite the count; the font is static, so one LoadContent call serves every instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TriggerFrenzyPaintball
{
    class PointCounter
    {
        private static SpriteFont font;
        private int points;
        private Vector2 pos;
        private string text = "";

        public PointCounter(Vector2 pos, string text)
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
            // For example, label "Shots fired: " with 12 points draws "Shots fired: 12".
            spriteBatch.DrawString(font, (text + points.ToString()), pos, Color.White);
        }

        public void IncreasePoints()
        {
            points++;
        }
        public int GetPoints()
        {
            return points;
        }
        public void ResetPoints()
        {
            points = 0;
        }
        public void SetPoints(int p)
        {
            points = p;
        }
    }
}
