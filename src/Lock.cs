/*
 * A Tile subtype used as a marker: Game1 removes every Lock once no Spawner remains in ents.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LD28
{
    public class Lock : Tile
    {
        public Lock(int xx, int yy, int t, bool s)
            : base(xx, yy, t, s)
        {
            x = xx;
            y = yy;
            type = t;
            solid = s;
        }
    }
}
