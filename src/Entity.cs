/*
 * Base for everything in Game1.ents. Game1 calls Update once per gameplay tick and calls Render
 * inside an open SpriteBatch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LD28
{
    public abstract class Entity
    {
        public abstract void Update();

        public abstract void Render(SpriteBatch s);
    }
}
