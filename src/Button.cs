/*
 * A screen rectangle that reports whether the left mouse button is held inside it; its owner polls
 * it once per tick.
 */
using Microsoft.Xna.Framework.Input;

namespace LD28
{
    public class Button
    {
        public int x, y;
        int width, height;
        public bool pressed;

        public Button(int xx, int yy, int w, int h)
        {
            x = xx;
            y = yy;
            width = w;
            height = h;
        }

        public void Update()
        {
            // Cleared first so that pressed is true only on ticks when the button is down. The
            // edges of the rectangle do not count as inside.
            pressed = false;

            if(Mouse.GetState().X > x && Mouse.GetState().X < x +width && Mouse.GetState().Y > y && Mouse.GetState().Y < y + height)
            {
                if(Mouse.GetState().LeftButton == ButtonState.Pressed)
                {
                    pressed = true;
                }
            }
        }
    }
}
