/*
 * Builds a boss from a circling 64-pixel head and sixteen 32-pixel segments laid out from a fixed
 * anchor toward that head. Update fixes the anchor on its first call, then places the segments and
 * moves the head. Render draws the anchor, then the segments, then the head.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace LD28
{
    public class Boss_Head : Entity
    {
        public Vector2 position;
        public Vector2 origin;
        public float rotation;

        Boss_Segment[] segments = new Boss_Segment[16];

        public Boss_Head()
        {
            for (int i = 0; i < segments.Length; i++)
            {
                this.segments[i] = new Boss_Segment();
            }
        }

        public override void Update()
        {
            // A zero origin marks the first tick. A head spawned at (320,64) gets origin (352,96),
            // which is its centre, and then drops to (320,192).
            if (origin == Vector2.Zero)
            {
                origin = position + new Vector2(32f, 32f);
                position.Y += 128f;
            }

            for (int i = 0; i < segments.Length; i++)
            {
                float angle = (float)Math.Atan2((position.Y + 32) - (origin.Y), (position.X + 32) - (origin.X));

                // Segment i lies i*16 px along the line from the anchor to the head centre. In the
                // example above the angle is pi/2, so segment i sits at Y 96+16i, and segments 7
                // to 15 are clamped to Y 192.
                segments[i].position = this.origin + new Vector2((float)Math.Cos(angle) * i * 16f, (float)Math.Sin(angle) * i * 16f);

                if (segments[i].position.Y > this.position.Y)
                {
                    segments[i].position.Y = this.position.Y;
                }
            }

            // Unit steps whose heading turns 0.01 rad per tick trace a circle with a radius of
            // about 100 px.
            rotation += 0.01f;
            position += new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));
        }

        public override void Render(SpriteBatch s)
        {
            s.Draw(Game1.sprites, origin, new Rectangle(64, 64, 32, 32), Color.White);

            for (int i = 0; i < segments.Length; i++)
            {
                s.Draw(Game1.sprites, segments[i].position, new Rectangle(64, 64, 32, 32), Color.White);
            }

            s.Draw(Game1.sprites, position, new Rectangle(96, 64, 64, 64), Color.White);
        }
    }

    class Boss_Segment
    {
        public Vector2 position;
    }
}
