/*
 * Player sprite that swaps to a shooting texture briefly after Shoot; the asset array holds the
 * normal asset first, then the shooting one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TriggerFrenzyPaintball
{
    class Player : BaseSprite
    {
        private string shotAsset;
        private Texture2D shootTexture;
        private int shoot;

        public Player(string[] assets, Vector2 pos) : base(assets[0], pos)
        {
            shotAsset = assets[1];
        }

        public void Shoot()
        {
            // Counted down once per Draw, so the shooting texture appears for two drawn frames.
            shoot = 2;
        }

        public override void LoadContent(ContentManager cm)
        {
            shootTexture = cm.Load<Texture2D>(shotAsset);
            base.LoadContent(cm);
        }

        public override void Draw(SpriteBatch sb)
        {
            if (shoot > 0)
            {
                Texture2D savedTexture = Texture;
                Texture = shootTexture;
                base.Draw(sb);
                // Restores the normal texture after the swap.
                Texture = savedTexture;
                shoot--;
                return;
            }
            base.Draw(sb);
        }
    }
}
