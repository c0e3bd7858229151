/*
 * A projectile that moves by a fixed velocity each tick and takes itself out of Game1.ents when it
 * touches a solid tile. Its type picks the sprite that Render draws.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace LD28
{
    public class Bullet : Entity
    {
        public Vector2 position, velocity;
        public int type, damage = 1;
        public float dir;

        public Bullet()
        {

        }

        public override void Update()
        {
            // Removal comes before the move, so the bullet still steps once this tick, but it is
            // no longer updated or drawn after that.
            if (checkWall(position.X, position.Y))
                Game1.ents.Remove(this);

            position += velocity;
        }

        public override void Render(SpriteBatch s)
        {
            switch (type)
            {
                case 0:
                    s.Draw(Game1.sprites, position, new Rectangle(80, 0, 4, 4), Color.White);
                    break;

                case 1:
                    // Rotated by dir around the sprite's top-left corner.
                    s.Draw(Game1.sprites, position, new Rectangle(84, 0, 12, 4), Color.White, dir, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    break;
            }
        }

        public bool checkWall(float x, float y)
        {
            for (int i = 0; i < Game1.tiles.Count; i++)
            {
                if (Game1.tiles[i].solid)
                {
                    Tile t = Game1.tiles[i];

                    // Tests the bullet's 4x4 box against a 32x32 tile. Edges that only touch do
                    // not count as a hit.
                    if (x + 4 > t.x && x < t.x + 32 && y + 4 > t.y && y < t.y + 32)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
