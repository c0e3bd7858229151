/*
 * An enemy that chases Game1.player one pixel per tick, takes damage from overlapping bullets and
 * replaces itself with an Explosion when its health runs out. Type 0 falls under gravity and can
 * jump, while other types creep up or down toward the player. All collision goes through checkWall
 * against Game1.tiles.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace LD28
{
    public class Enemy : Entity
    {
        public Vector2 position, velocity;
        public int type = 0;
        private int health = 100;

        private SpriteEffects fx = SpriteEffects.None;

        public Enemy()
        {

        }

        public override void Update()
        {
            // It moves sideways only when the space one pixel over is free. fx mirrors the sprite
            // so it faces the player.
            if (Game1.player.position.X > position.X && !checkWall(position.X + 1, position.Y, false))
            {
                position.X += 1;
                fx = SpriteEffects.None;
            }
            else if (Game1.player.position.X < position.X && !checkWall(position.X - 1, position.Y, false))
            {
                position.X -= 1;
                fx = SpriteEffects.FlipHorizontally;
            }

            // A solid tile 4 px above pushes the enemy down and starts it falling.
            if (checkWall(position.X, position.Y - 4, false))
            {
                position.Y += 1;
                velocity.Y = 1;
            }

            // The true flag snaps the enemy onto the top of the tile below. Type 0 gains 0.25 per
            // tick while its speed is under 8, so it tops out at exactly 8.
            if (!checkWall(position.X, position.Y + 1, true))
            {
                if (velocity.Y < 8 && type == 0)
                    velocity.Y += 0.25f;
            }
            else
            {
                velocity.Y = 0;
            }

            for (int i = 0; i < Game1.ents.Count; i++)
            {
                if (Game1.ents[i] is Bullet)
                {
                    Bullet b = (Bullet)Game1.ents[i];

                    // The hit test uses the bullet's 4x4 box and the enemy's 32x32 box, both
                    // truncated to whole pixels.
                    if (new Rectangle((int)b.position.X, (int)b.position.Y, 4, 4).Intersects(new Rectangle((int)position.X, (int)position.Y, 32, 32)))
                    {
                        // With weaponDamage 3, a type 0 enemy loses 18 per hit, so its 100 health
                        // lasts six hits (down to -8). Types with no case here lose nothing.
                        switch (type)
                        {
                            case 0:
                                health -= 15 + Player.weaponDamage;
                                break;
                            case 2:
                                health -= 25 + Player.weaponDamage;
                                break;
                        }

                        if (Player.wt != 2)
                        {
                            // Removing from the list during the index loop moves the next entry
                            // into slot i; stepping i back checks that entry this tick too.
                            Game1.ents.Remove(Game1.ents[i]);
                            i--;
                        }
                    }
                }
            }

            if (health <= 0)
            {
                Explosion e1 = new Explosion();
                e1.position = this.position;
                Game1.ents.Add(e1);

                Game1.ents.Remove(this);
            }

            if (Game1.player.position.Y < this.position.Y)
            {
                // Only a grounded type 0 jumps, when the probe 2 px down finds floor. The -10 then
                // decays by 0.25 per tick.
                if (type == 0 && checkWall(position.X, position.Y + 2, false))
                {
                    velocity.Y = -10;
                }
                else if (!checkWall(position.X, position.Y - 1, false))
                {
                    position.Y -= 1;
                }
            }

            if (type != 0 && Game1.player.position.Y > this.position.Y && !checkWall(position.X, position.Y + 1, false))
            {
                position.Y += 1;
            }

            position += velocity;
        }

        public override void Render(SpriteBatch s)
        {
            if (type == 0)
            {
                s.Draw(Game1.sprites, position, new Rectangle(96, 32, 32, 32), Color.White, 0f, Vector2.Zero, 1f, fx, 0f);
            }
            else
            {
                s.Draw(Game1.sprites, position, new Rectangle(0, 64, 32, 32), Color.White, 0f, Vector2.Zero, 1f, fx, 0f);
            }
        }

        /// <summary>
        /// Tests a 32x32 box at (x, y) against the solid tiles and returns on the first overlap.
        /// With f set, it also moves this enemy to stand on that tile, so the call changes state as
        /// well as answering.
        /// </summary>
        public bool checkWall(float x, float y, bool f)
        {
            for (int i = 0; i < Game1.tiles.Count; i++)
            {
                if (Game1.tiles[i].solid)
                {
                    Tile t = Game1.tiles[i];

                    if (x + 32 > t.x && x < t.x + 32 && y + 32 > t.y && y < t.y + 32)
                    {
                        if (f)
                        {
                            position.Y = t.y - 32;
                        }
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
