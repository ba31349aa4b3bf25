// Stand-in for the phone's touch screen: MonoGame's desktop platform feeds no touches, so the left
// mouse button becomes one touch on TouchPanel, pressed where it goes down and released where it goes up.
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace TriggerFrenzyPaintball
{
    class MouseTouchPanel : GameComponent
    {
        private static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent",
            BindingFlags.Static | BindingFlags.NonPublic, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null);
        private ButtonState lastButton = ButtonState.Released;

        public MouseTouchPanel(Game game) : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            if (mouse.LeftButton != lastButton)
            {
                TouchLocationState state = mouse.LeftButton == ButtonState.Pressed ? TouchLocationState.Pressed : TouchLocationState.Released;
                addEvent.Invoke(null, new object[] { 0, state, new Vector2(mouse.X, mouse.Y) });
                lastButton = mouse.LeftButton;
            }
        }
    }
}
