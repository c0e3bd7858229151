/*
 * A four-frame, 32-pixel animation that steps across the explosion texture and removes itself from
 * Game1.ents after its last frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace LD28
{
    public class Explosion : Entity
    {
        public Vector2 position;
        private int index = 0;

        private int animTimer = 0;

        public Explosion()
        {
            
        }

        public override void Update()
        {
            // Counting 0 to 8 and then resetting gives 9 ticks per frame: index reaches 32 at tick
            // 9 and 96 at tick 27, and the explosion is removed at tick 36.
            if (animTimer < 8)
            {
                animTimer++;
            }
            else
            {
                animTimer = 0;

                if (index < 96)
                {
                    index += 32;
                }
                else
                {
                    Game1.ents.Remove(this);
                }
            }
        }

        public override void Render(SpriteBatch s)
        {
            s.Draw(Game1.explosion, position, new Rectangle(index, 0, 32, 32), Color.White);
        }
    }
}
