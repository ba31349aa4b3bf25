/*
 * Full-screen backdrop sprite whose texture loads from a fixed asset and is drawn with its
 * top-left corner at the origin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TriggerFrenzyPaintball
{
    class Background : BaseSprite
    {
        public Background() : base("img/background", new Vector2(0, 0))
        { }

    }
}
