/*
 * Holds paint marks on a target area: AddSplat stores a random color index, rotation and point
 * inside the area as a SplatMark, and Draw renders every stored mark at 15 percent scale. The area
 * is the position plus the constructor texture's size; that texture itself is not drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace TriggerFrenzyPaintball
{
    class Splat : BaseSprite
    {
        private string[] assets;
        private Texture2D[] textures;
        private List<SplatMark> splats = new List<SplatMark>();
        private Random rand = new Random(DateTime.Now.Millisecond);

        public Splat(Texture2D tex, string[] assets, Vector2 pos) : base(tex, pos)
        {
            this.assets = assets;
        }

        /// <summary>
        /// Replaces the base load, since the area texture came from the constructor; marks index
        /// into this array in asset order.
        /// </summary>
        public override void LoadContent(ContentManager contentManager)
        {
            textures = new Texture2D[assets.Length];

            int i = 0;
            foreach (string asset in assets)
            {
                textures[i] = LoadTexture(contentManager, asset);
                i++;
            }
        }

        public void AddSplat()
        {
            int texId = rand.Next(textures.Length);
            // NextDouble gives a value in [0, 1) radians, so marks turn by at most about 57
            // degrees.
            double rotation = rand.NextDouble();

            Vector2 pos = new Vector2(rand.Next(Texture.Width) + Pos.X, rand.Next(Texture.Height) + Pos.Y);
            splats.Add(new SplatMark(texId, pos, rotation));
        }

        public override void Draw(SpriteBatch sb)
        {
            foreach (SplatMark splat in splats)
            {
                sb.Draw(textures[splat.texture], splat.pos, null, Color.White, (float)splat.rotation, Vector2.Zero, 0.15f, SpriteEffects.None, 0f);
            }
        }

    }

    class SplatMark
    {
        public Vector2 pos;
        public int texture;
        public double rotation;

        public SplatMark(int texture, Vector2 pos, double rotation)
        {
            this.pos = pos;
            this.texture = texture;
            this.rotation = rotation;
        }
    }
}
