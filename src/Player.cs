/*
 * Runs one frame of the player each time Update is called: it aims at the mouse, moves with the A
 * and D keys, applies gravity and W jumps, fires bullets into Game1.ents, takes contact damage
 * from enemies and resets the game on death. checkWall tests a 32x32 box against solid tiles, and
 * when asked it also snaps the player onto the tile it hits. Velocity is added to position only
 * after all these checks. The static fields are shared with other classes, so Spawner can read wt
 * and weaponDamage without holding a Player.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace LD28
{
    public class Player
    {
        /// <summary>
        /// Static and shared across the game; each enemy contact takes 15, so seven hits bring 100
        /// down to -5 and trigger the reset.
        /// </summary>
        public static int HEALTH = 100;
        public Vector2 position, velocity, index;
        public int weaponType;
        public static int weaponDamage;
        /// <summary>
        /// A static copy of weaponType, refreshed at the start of each Update, so Spawner can tell
        /// weapon 2 shots apart.
        /// </summary>
        public static int wt;
        public static int weaponSpeed;
        public SpriteEffects fx = SpriteEffects.None;
        public float direction;
        /// <summary>
        /// rtimer is 0 when a shot is ready; a shot sets it to 1 and it counts up to reloadTime
        /// before returning to 0.
        /// </summary>
        public int rtimer, reloadTime = 10;
        public bool hurt = false;
        
        private bool walking = false;
        private int hurtTimer = 0;
        public int animationTimer;

        public Player()
        {

        }

        public void Update()
        {
            wt = weaponType;
            // The angle runs from the point 24 pixels below the player's position to the mouse
            // cursor, and it aims both the sprite flip and the bullets.
            direction = (float)Math.Atan2(Mouse.GetState().Y - (position.Y + 24), Mouse.GetState().X - position.X);
            if (Mouse.GetState().X <= position.X + 16)
            {
                fx = SpriteEffects.FlipHorizontally;
            }
            else
            {
                fx = SpriteEffects.None;
            }
            // A solid tile 4 pixels above means a ceiling hit, so the player is pushed down and
            // given a downward speed, which ends the jump.
            if (checkWall(position.X, position.Y - 4, false))
            {
                position.Y += 1;
                velocity.Y = 1;
            }
            walking = false;
            if (Keyboard.GetState(PlayerIndex.One).IsKeyDown(Keys.D) && !checkWall(position.X + 4, position.Y, false))
            {
                walking = true;
                position.X += 4;
            }
            if (Keyboard.GetState(PlayerIndex.One).IsKeyDown(Keys.A) && !checkWall(position.X - 4, position.Y, false))
            {
                walking = true;
                position.X -= 4;
            }
            // Passing true snaps the player onto the ground tile's top; in the air, gravity adds
            // 0.5 per frame until the fall speed reaches 8.
            if (!checkWall(position.X, position.Y + 1, true))
            {
                if (velocity.Y < 8)
                    velocity.Y += 0.5f;
            }
            else
            {
                velocity.Y = 0;
            }
            // A jump needs W down now, W not up in Game1.keyprev, and solid ground one pixel
            // below; false keeps the test from moving the player.
            if (Keyboard.GetState(PlayerIndex.One).IsKeyDown(Keys.W) && !Game1.keyprev.IsKeyUp(Keys.W))
            {
                if (checkWall(position.X, position.Y + 1, false))
                {
                    velocity.Y = -10;
                }
            }
            if (weaponType == 2)
            {
                reloadTime = 50;
            }
            else if (weaponType == 0)
            {
                reloadTime = 5;
            }
            else
            {
                reloadTime = 15;
            }
            // Example with reloadTime 5: the firing frame ends with rtimer at 2, the next frames
            // give 3, 4, 5 and then 0, so the next shot comes five frames later.
            if (Mouse.GetState().LeftButton == ButtonState.Pressed && rtimer == 0)
            {
                Bullet b = new Bullet();
                b.position = position + new Vector2(16, 24);
                b.velocity = new Vector2((float)Math.Cos(direction) * (6 + weaponSpeed), (float)Math.Sin(direction) * (6 + weaponSpeed));
                if (weaponType == 2)
                    b.type = 1;
                // Weapon 1 adds a second type 0 bullet, aimed 20 degrees off the main shot.
                if (weaponType == 1)
                {
                    Bullet s = new Bullet();
                    s.position = position + new Vector2(16, 24);
                    s.velocity = new Vector2((float)Math.Cos(direction - MathHelper.ToRadians(20)) * (6 + weaponSpeed), (float)Math.Sin(direction - MathHelper.ToRadians(20)) * (6 + weaponSpeed));
                    s.type = 0;
                    Game1.ents.Add(s);
                }
                b.dir = direction;
                Game1.ents.Add(b);
                rtimer = 1;
            }
            if (rtimer > 0 && rtimer < reloadTime)
                rtimer++;
            else
                rtimer = 0;
            // After a hit, hurt stays set for about 75 frames, and during that time contacts do no
            // damage.
            if (hurt && hurtTimer < 75)
                hurtTimer++;
            else
            {
                hurtTimer = 0;
                hurt = false;
            }
            for (int i = 0; i < Game1.ents.Count; i++)
            {
                if (Game1.ents[i] is Enemy)
                {
                    Enemy e = (Enemy)Game1.ents[i];
                    // Axis-aligned overlap of two 32x32 boxes.
                    if (position.X + 32 > e.position.X && position.X < e.position.X + 32 && position.Y + 32 > e.position.Y && position.Y < e.position.Y + 32 && !hurt)
                    {
                        HEALTH -= 15;
                        hurt = true;
                    }
                }
            }
            // On death the high score is kept before the score is cleared and Game1.Reset is
            // called.
            if (HEALTH <= 0)
            {
                if (Game1.SCORE > Game1.HISCORE)
                    Game1.HISCORE = Game1.SCORE;
                Game1.SCORE = 0;
                Game1.Reset();
            }
            position += velocity; 
            // Every seventh frame, the walking frame swaps between the source offsets 0 and 32.
            if (animationTimer < 6)
            {
                animationTimer++;
            }
            else 
            {
                animationTimer = 0;
                if (walking)
                {
                    if (index.X == 0)
                        index.X = 32;
                    else if (index.X == 32)
                        index.X = 0;
                }
            }
        }

        /// <summary>
        /// Returns true at the first solid tile that overlaps a 32x32 box at (x, y). When f is
        /// true, the player's Y is also set to the top of that tile, whatever y was passed in.
        /// </summary>
        public bool checkWall(float x, float y, bool f)
        {
            for (int i = 0; i < Game1.tiles.Count; i++)
            {
                if (Game1.tiles[i].solid)
                {
                    Tile t = Game1.tiles[i];
                    // Type 2 tiles are 64 tall instead of 32 and need their own bounds.
                    if (t.type == 2)
                    {
                        if (x + 32 > t.x && x < t.x + 32 && y + 32 > t.y && y < t.y + 64)
                        {
                            if (f)
                            {
                                position.Y = t.y - 32;
                            }
                            return true;
                        }
                    }
                    else
                    {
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
            }
            return false;
        }
    }
}
