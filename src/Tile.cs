/*
 * A 32-pixel map cell at pixel position (x, y). Its type picks the sprite in Game1.Draw, and solid
 * makes Bullet and Enemy collide with it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LD28
{
    public class Tile
    {
        public int x, y;
        public int type;
        public bool solid;

        public Tile(int xx, int yy, int t, bool s)
        {
            x = xx;
            y = yy;
            type = t;
            solid = s;
        }
    }
}
