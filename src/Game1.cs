/*
 * Runs the game as a state machine over GAME_STATE: the menu leads to weapon select, a weapon
 * click starts play, and game over returns to the menu after a countdown. Shared state is kept in
 * statics that the other classes read directly: textures, the tile list, the entity list, the
 * player and the scores. LoadMap turns a text map into tiles and entities. Walking off either
 * screen edge loads a random map and adds a point. Update and Draw branch on the same state value,
 * and new key presses are found by comparing against keyprev.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.IO;
namespace LD28
{
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Static, so Bullet, Enemy and Explosion can draw from these through Game1 without holding
        /// a reference to the game.
        /// </summary>
        public static Texture2D sprites, explosion;
        public static SpriteFont gamefont;
        Texture2D background, portraits;
        public Texture2D yogosaw;

        /// <summary>
        /// HISCORE starts at 10; Player.Update raises it to SCORE when health runs out.
        /// </summary>
        public static int SCORE = 0, HISCORE = 10;

        /// <summary>
        /// LoadMap rebuilds both lists from scratch. Entities add and remove entries in ents during
        /// their own Update.
        /// </summary>
        public static List<Tile> tiles = new List<Tile>();
        public static List<Entity> ents = new List<Entity>();

        public static SoundEffect game_music;
        public static SoundEffectInstance game_music_instance;

        /* GAME STATES
         * 0 - menu
         * 1 - game
         * 2 - weapon select
         * 3 - game over
         * */

        int mapcount = 7;

        public static Player player = new Player();
        public static int game_over_timer = 0;

        public static int GAME_STATE = 0;

        /// <summary>
        /// Input from the previous tick. A key counts as newly pressed only when it is down now and
        /// was up here.
        /// </summary>
        public static KeyboardState keyprev;
        public static MouseState mouseprev;

        System.Random r = new System.Random();

        bool muted = false;

        /// <summary>
        /// Three 256x256 portrait buttons side by side at y 192. Draw uses their x and y to place
        /// the portraits.
        /// </summary>
        Button wep1 = new Button(16, 192, 256, 256);
        Button wep2 = new Button(272, 192, 256, 256);
        Button wep3 = new Button(528, 192, 256, 256);

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            sprites = Content.Load<Texture2D>("sprites");
            background = Content.Load<Texture2D>("ld28_background");
            gamefont = Content.Load<SpriteFont>("gamefont");
            portraits = Content.Load<Texture2D>("ld28_portraits");
            game_music = Content.Load<SoundEffect>("cant_hide");
            explosion = Content.Load<Texture2D>("explosion");
            yogosaw = Content.Load<Texture2D>("YOGOSAW");

            // The same start point that Reset uses.
            player.position = new Vector2(384, 300);

            // map_0 is the first map at startup and again after Reset.
            LoadMap("Content/Maps/map_0.txt");

            // The system cursor is hidden, and Draw paints a 16x16 cursor sprite centred on the
            // mouse instead.
            this.IsMouseVisible = false;
            this.Window.Title = "YogoSaw - A Ludum Dare 28 game";

            game_music_instance = game_music.CreateInstance();
            // Looped so the track repeats. It is played when a weapon is chosen and stopped on
            // Escape or when game over ends.
            game_music_instance.IsLooped = true;
        }

        protected override void UnloadContent()
        {

        }

        protected override void Update(GameTime gameTime)
        {
            if (GAME_STATE == 0)
            {
                // Enter opens weapon select, not gameplay.
                if (Keyboard.GetState().IsKeyDown(Keys.Enter) && keyprev.IsKeyUp(Keys.Enter))
                {
                    GAME_STATE = 2;
                }

                if (Keyboard.GetState().IsKeyDown(Keys.Escape) && keyprev.IsKeyUp(Keys.Escape))
                {
                    Exit();
                }
            }
            else if (GAME_STATE == 1)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.M) && keyprev.IsKeyUp(Keys.M))
                {
                    muted = !muted;
                }

                if (muted)
                {
                    // The volume is written on every tick. SoundEffectInstance volume is 0 to 1.
                    game_music_instance.Volume = 0;
                }
                else
                {
                    game_music_instance.Volume = 1;
                }

                // The player updates before the entities, so enemies chase this tick's player
                // position.
                player.Update();

                // The loop re-reads ents.Count on each pass because entities add or remove entries
                // while they update.
                for (int i = 0; i < ents.Count; i++)
                {
                    ents[i].Update();
                }

                if (Keyboard.GetState().IsKeyDown(Keys.Escape) && keyprev.IsKeyUp(Keys.Escape))
                {
                    // Reset sets GAME_STATE to 3, so the assignment after it is what sends Escape
                    // straight to the menu, skipping the game over screen.
                    SCORE = 0;
                    game_music_instance.Stop();
                    Reset();
                    GAME_STATE = 0;
                }

                // Screen-edge wrap: going past x -16 puts the player at 736, and going past 784
                // puts them at 64, each scoring a point. r.Next(7) yields 0 to 6, so any of map_0
                // to map_6 can be picked, including the map just left. LoadMap clears ents, which
                // drops any bullets and enemies.
                if (player.position.X < -16)
                {
                    player.position.X = 736;
                    SCORE++;
                    LoadMap("Content/Maps/map_" + r.Next(mapcount) + ".txt");
                }
                else if (player.position.X > 784)
                {
                    player.position.X = 64;
                    SCORE++;
                    LoadMap("Content/Maps/map_" + r.Next(mapcount) + ".txt");
                }

                // Once no Spawner is left in ents, Lock tiles are taken out of tiles, so they no
                // longer block movement and are no longer drawn.
                int spawnerCount = 0;

                for (int i = 0; i < ents.Count; i++)
                {
                    if (ents[i] is Spawner)
                    {
                        spawnerCount++;
                    }
                }

                if (spawnerCount == 0)
                {
                    for (int i = 0; i < tiles.Count; i++)
                    {
                        if (tiles[i] is Lock)
                        {
                            tiles.Remove(tiles[i]);
                        }
                    }
                }
            }
            else if (GAME_STATE == 2)
            {
                wep1.Update();
                wep2.Update();
                wep3.Update();

                // A new local Random shadows the field r here.
                System.Random r = new System.Random();

                // Each choice sets damage and speed, then starts play. The upper bound of Next is
                // exclusive, so the first weapon gets damage 2 to 4 and speed 6 to 11, and the
                // second gets damage 6 to 9 and speed 2 to 5.
                if (wep1.pressed)
                {
                    player.weaponType = 0;
                    Player.weaponDamage = r.Next(2, 5);
                    Player.weaponSpeed = r.Next(6, 12);

                    game_music_instance.Play();

                    GAME_STATE = 1;
                }

                if (wep2.pressed)
                {
                    player.weaponType = 1;
                    Player.weaponDamage = r.Next(6, 10);
                    Player.weaponSpeed = r.Next(2, 6);

                    game_music_instance.Play();

                    GAME_STATE = 1;
                }

                if (wep3.pressed)
                {
                    // The third weapon gets fixed values instead of rolled ones, including a
                    // negative speed.
                    player.weaponType = 2;
                    Player.weaponDamage = 1;
                    Player.weaponSpeed = -5;

                    game_music_instance.Play();

                    GAME_STATE = 1;
                }
            }
            else if (GAME_STATE == 3)
            {
                // Holds the game over screen for about 200 ticks, then stops the music and returns
                // to the menu, with the timer cleared for the next time.
                if (game_over_timer < 200)
                {
                    game_over_timer++;
                }
                else
                {
                    game_over_timer = 0;
                    game_music_instance.Stop();
                    GAME_STATE = 0;
                }
            }

            // Saved last so that every check above compares against the previous tick's input.
            keyprev = Keyboard.GetState();
            mouseprev = Mouse.GetState();

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            if (GAME_STATE == 0)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                spriteBatch.Draw(background, Vector2.Zero, Color.White);

                spriteBatch.Draw(this.yogosaw, new Vector2(146, 160), Color.White);

                spriteBatch.DrawString(gamefont, ">Press enter<", new Vector2(280, 320), Color.White);

                spriteBatch.Draw(sprites, new Vector2(Mouse.GetState().X - 8, Mouse.GetState().Y - 8), new Rectangle(96, 0, 16, 16), Color.White);

                spriteBatch.End();
            }
            else if (GAME_STATE == 1)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                spriteBatch.Draw(background, Vector2.Zero, Color.White);

                if (player.hurt)
                {
                    spriteBatch.Draw(sprites, player.position, new Rectangle((int)player.index.X, (int)player.index.Y, 32, 32), Color.Red, 0f, Vector2.Zero, 1f, player.fx, 0f);
                }
                else
                {
                    spriteBatch.Draw(sprites, player.position, new Rectangle((int)player.index.X, (int)player.index.Y, 32, 32), Color.White, 0f, Vector2.Zero, 1f, player.fx, 0f);
                }

                // Draws the weapon sprite at offset (16,24) from the player, rotated by
                // player.direction around pixel (4,3). weaponType picks which 16x5 strip is used.
                switch (player.weaponType)
                {
                    case 0:
                        spriteBatch.Draw(sprites, player.position + new Vector2(16, 24), new Rectangle(64, 0, 16, 5), Color.White, player.direction, new Vector2(4, 3), 1f, SpriteEffects.None, 0f);
                        break;

                    case 1:
                        spriteBatch.Draw(sprites, player.position + new Vector2(16, 24), new Rectangle(64, 5, 16, 5), Color.White, player.direction, new Vector2(4, 3), 1f, SpriteEffects.None, 0f);
                        break;

                    case 2:
                        spriteBatch.Draw(sprites, player.position + new Vector2(16, 24), new Rectangle(64, 10, 16, 5), Color.White, player.direction, new Vector2(4, 3), 1f, SpriteEffects.None, 0f);
                        break;
                }

                // Entities are drawn before tiles, so tiles cover anything that overlaps them.
                for (int i = 0; i < ents.Count; i++)
                {
                    ents[i].Render(spriteBatch);
                }

                for (int i = 0; i < tiles.Count; i++)
                {
                    // Picks the sprite for each tile type LoadMap assigns: 'O' gives 0, 'o' gives
                    // 1, and the 32x64 Lock sprite is 2.
                    switch (tiles[i].type)
                    {
                        case 0:
                            spriteBatch.Draw(sprites, new Vector2(tiles[i].x, tiles[i].y), new Rectangle(0, 32, 32, 32), Color.White);
                            break;

                        case 1:
                            spriteBatch.Draw(sprites, new Vector2(tiles[i].x, tiles[i].y), new Rectangle(32, 32, 32, 32), Color.White);
                            break;

                        case 2:
                            spriteBatch.Draw(sprites, new Vector2(tiles[i].x, tiles[i].y), new Rectangle(128, 0, 32, 64), Color.White);
                            break;
                    }
                }

                // HUD text in three rows, 32 px apart.
                spriteBatch.DrawString(gamefont, "Health: " + Player.HEALTH, Vector2.Zero, Color.White);
                spriteBatch.DrawString(gamefont, "Score: " + SCORE, new Vector2(0, 32), Color.White);
                spriteBatch.DrawString(gamefont, "High Score: " + HISCORE, new Vector2(0, 64), Color.White);

                spriteBatch.Draw(sprites, new Vector2(Mouse.GetState().X - 8, Mouse.GetState().Y - 8), new Rectangle(96, 0, 16, 16), Color.White);

                spriteBatch.End();
            }
            else if (GAME_STATE == 2)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                spriteBatch.Draw(background, Vector2.Zero, Color.White);

                spriteBatch.DrawString(gamefont, "Select a weapon; YOU ONLY GET ONE!", new Vector2(150, 128), Color.White);

                spriteBatch.Draw(portraits, new Vector2(wep1.x, wep1.y), new Rectangle(0, 0, 256, 256), Color.White);
                spriteBatch.Draw(portraits, new Vector2(wep2.x, wep2.y), new Rectangle(256, 0, 256, 256), Color.White);
                spriteBatch.Draw(portraits, new Vector2(wep3.x, wep3.y), new Rectangle(512, 0, 256, 256), Color.White);

                spriteBatch.Draw(sprites, new Vector2(Mouse.GetState().X - 8, Mouse.GetState().Y - 8), new Rectangle(96, 0, 16, 16), Color.White);

                spriteBatch.End();
            }
            else if (GAME_STATE == 3)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                spriteBatch.DrawString(gamefont, "GAME OVER!!!", new Vector2(320, 240), Color.White);

                spriteBatch.End();
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// Replaces the current level by clearing tiles and ents, then reading the file line by
        /// line, one 32-pixel cell per character. Rows and columns count every character, so spaces
        /// and unknown characters leave empty cells; for example, an 'O' in row 2, column 5 becomes
        /// a tile at (160, 64). 'A' adds a Spawner and 'B' adds a Boss_Head at the cell's top-left
        /// corner. The player is left where it is.
        /// </summary>
        public static void LoadMap(string path)
        {
            tiles.Clear();
            ents.Clear();

            StreamReader sr = new StreamReader(path);

            int rows = 0;

            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                int cols = 0;

                foreach (char s in line)
                {
                    switch (s)
                    {
                        case 'O':
                            tiles.Add(new Tile(cols * 32, rows * 32, 0, true));
                            break;

                        case 'o':
                            tiles.Add(new Tile(cols * 32, rows * 32, 1, true));
                            break;

                        case 'L':
                            tiles.Add(new Lock(cols * 32, rows * 32, 2, true));
                            break;

                        case 'A':
                            Spawner sp = new Spawner();
                            sp.x = cols * 32;
                            sp.y = rows * 32;
                            ents.Add(sp);
                            break;

                        case 'B':
                            Boss_Head b = new Boss_Head();
                            b.position = new Vector2(cols * 32, rows * 32);
                            ents.Add(b);
                            break;
                    }

                    cols++;
                }

                rows++;
            }

            sr.Close();
        }

        /// <summary>
        /// Sets up play from the start: it sets state 3, replaces the player at the start point,
        /// restores the static health and reloads map_0. SCORE is not cleared here.
        /// </summary>
        public static void Reset()
        {
            GAME_STATE = 3;

            player = new Player();
            player.position = new Vector2(384, 300);
            Player.HEALTH = 100;

            LoadMap("Content/Maps/map_0.txt");
        }
    }
}
