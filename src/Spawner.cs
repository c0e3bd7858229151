/*
 * Holds a fixed 32x32 point that makes enemies on a timer and takes damage from bullets that reach
 * it. Each hit bullet is taken out of Game1.ents. At zero health the spawner replaces itself with
 * an Explosion.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LD28
{
    public class Spawner : Entity
    {
        private Random r = new Random();
        /// <summary>
        /// Starting at 100 puts the first spawn on the 101st update; after that the timer counts 0
        /// to 200, one spawn every 201 updates.
        /// </summary>
        public int spawnTimer = 100;
        public int health = 100;
        public int x, y;

        public Spawner()
        {

        }

        public override void Update()
        {
            if (spawnTimer < 200)
                spawnTimer++;
            else
            {
                spawnTimer = 0;
                // Next(4) returns 0 to 3, so a type 2 enemy comes one time in four and a type 0
                // enemy otherwise.
                int n = r.Next(4);
                Console.WriteLine(n);
                if (n == 1){
                    Enemy e = new Enemy();
                    e.position = new Vector2(x, y);
                    e.type = 2;
                    Game1.ents.Add(e);
                }
                else
                {
                    Enemy e = new Enemy();
                    e.position = new Vector2(x, y);
                    e.type = 0;
                    Game1.ents.Add(e);
                }
            }
            for (int i = 0; i < Game1.ents.Count; i++)
            {
                if (Game1.ents[i] is Bullet)
                {
                    Bullet b = (Bullet)Game1.ents[i];
                    // Each bullet counts as a 4x4 box at its position and is tested against the
                    // spawner's 32x32 area.
                    if (new Rectangle((int)b.position.X, (int)b.position.Y, 4, 4).Intersects(new Rectangle(x, y, 32, 32)))
                    {
                        health -= 5 + Player.weaponDamage;
                        // Weapon 2 shots deal 25 on top of the base 5 plus weaponDamage, which is 1
                        // for that weapon, so 4 hits destroy a 100-health spawner.
                        if (Player.wt != 2)
                            Game1.ents.Remove(Game1.ents[i]);
                        else
                        {
                            health -= 25;
                            Game1.ents.Remove(Game1.ents[i]);
                        }
                        // The bullet is removed either way; the entry moved into slot i is checked next.
                        i--;
                    }
                }
            }
            // Removing itself from Game1.ents while the Explosion takes its spot ends its updates
            // and drawing.
            if (health <= 0)
            {
                Explosion e = new Explosion();
                e.position = new Vector2(x, y);
                Game1.ents.Add(e);
                Game1.ents.Remove(this);
            }
        }

        public override void Render(SpriteBatch s)
        {
            // Draws the 32x32 region at (64, 16) in the shared sprite sheet.
            s.Draw(Game1.sprites, new Vector2(x, y), new Rectangle(64, 16, 32, 32), Color.White);
        }
    }
}
