/*
 * Base for drawable sprites with a texture and a position. The texture is either given directly or
 * loaded by asset name in LoadContent, then drawn unscaled, unrotated and untinted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TriggerFrenzyPaintball
{
    abstract class BaseSprite
    {
        protected Texture2D Texture { get; set; }
        public Vector2 Pos { get; set; }
        private string assetStr;

        /// <summary>
        /// Leaves Texture null until LoadContent loads assetStr.
        /// </summary>
        public BaseSprite(string assetStr, Vector2 pos)
        {
            Pos = pos;
            this.assetStr = assetStr;
        }

        public BaseSprite(Texture2D texture, Vector2 pos)
        {
            Pos = pos;
            Texture = texture;
        }

        public virtual void LoadContent(ContentManager contentManager)
        {
            // Skips loading when a texture was passed to the constructor, so such sprites need no
            // asset name.
            if (Texture == null)
            {
                Texture = LoadTexture(contentManager, assetStr);
            }
        }

        protected Texture2D LoadTexture(ContentManager contentManager, string assetStr)
        {
            return contentManager.Load<Texture2D>(assetStr);
        }
            
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, Pos, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
        }
    }
}
