/*
 * Sprite drawn from whatever asset and position the caller gives, with no behavior of its own.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TriggerFrenzyPaintball
{
    class Bunker : BaseSprite
    {
        public Bunker(string asset, Vector2 pos) : base(asset, pos)
        {
        }
    }
}
