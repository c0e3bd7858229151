/*
 * xUnit tests that drive a MonoGame Game1 mostly through its static fields. One GameFixture,
 * shared by the whole class, starts the game and records the state and world it opens with. The
 * test constructor then resets map 0, the player, health, weapon and the play state before each
 * test. Tests either advance whole frames with RunOneFrame or call Update on single entities. They
 * check loaded worlds by turning both the map file and Game1's lists into the same sorted
 * "x,y,char" string.
 */
using System;
using System.IO;
using System.Linq;
using LD28;
using Microsoft.Xna.Framework;
using Xunit;

namespace LD28.Tests
{
    /// <summary>
    /// One Game1 for all tests (MonoGame runs one Game a process); its first tick runs LoadContent.
    /// Without the fixed time step, each RunOneFrame is exactly one Update.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public Game1 Game = new Game1();
        public int StartState;
        public string StartWorld;

        public GameFixture()
        {
            Game.IsFixedTimeStep = false;
            Game.RunOneFrame();
            // These are read in the constructor, before any test constructor reloads map 0 and
            // sets GAME_STATE to 1, so they still hold what the first frame produced.
            StartState = Game1.GAME_STATE;
            StartWorld = GameTests.World();
        }

        public void Dispose() => Game.Dispose();
    }

    public class GameTests : IClassFixture<GameFixture>
    {
        readonly GameFixture fixture;

        /// <summary>
        /// xUnit builds a new instance for each test, so this resets the static state an earlier
        /// test may have changed while the shared game itself is kept.
        /// </summary>
        public GameTests(GameFixture f)
        {
            fixture = f;
            Game1.LoadMap(Map(0));
            // With no velocity set, this spot is the resting height that
            // PlayerFallsAndLandsOnTileTop reaches (448 - 32 = 416).
            Game1.player = new Player { position = new Vector2(384, 416) };
            Player.HEALTH = 100;
            Player.wt = 0;
            Player.weaponDamage = 0;
            Game1.GAME_STATE = 1;
        }

        static string Map(int n) => "Content/Maps/map_" + n + ".txt";

        /// <summary>Every non-blank cell of a map file as "x,y,char", sorted.</summary>
        static string Cells(string path)
        {
            string[] lines = File.ReadAllLines(path);
            return string.Join(" ", lines.SelectMany((l, r) => l.Select((ch, c) => (ch, c)).Where(p => p.ch != ' ')
                .Select(p => p.c * 32 + "," + r * 32 + "," + p.ch)).OrderBy(s => s, StringComparer.Ordinal));
        }

        /// <summary>Game1's tiles, spawners and boss in the form of Cells.</summary>
        public static string World()
        {
            // Tile type 0 maps to 'O' and 1 to 'o'. Any other type would index past the
            // two-character string and throw. A Lock is written as 'L' whatever its type.
            var tiles = Game1.tiles.Select(t => t.x + "," + t.y + "," + (t is Lock ? 'L' : "Oo"[t.type]));
            // Spawners are written at their x,y and the boss at its position, so both can match
            // letters in the map file.
            var ents = Game1.ents.OfType<Spawner>().Select(s => s.x + "," + s.y + ",A")
                .Concat(Game1.ents.OfType<Boss_Head>().Select(b => b.position.X + "," + b.position.Y + ",B"));
            return string.Join(" ", tiles.Concat(ents).OrderBy(s => s, StringComparer.Ordinal));
        }

        void Tick(int n)
        {
            for (int i = 0; i < n; i++)
                fixture.Game.RunOneFrame();
        }

        [Fact]
        public void StartLoadsContentAndOpensOnTheMenuWithMap0()
        {
            Assert.NotNull(Game1.sprites);
            Assert.NotNull(Game1.explosion);
            Assert.NotNull(Game1.gamefont);
            Assert.NotNull(Game1.game_music_instance);
            Assert.NotNull(fixture.Game.yogosaw);
            Assert.Equal(0, fixture.StartState);
            Assert.Equal(Cells(Map(0)), fixture.StartWorld);
        }

        [Fact]
        public void PlayTickKeepsMusicAtFullVolume()
        {
            Tick(1);
            Assert.Equal(1, Game1.GAME_STATE);
            Assert.Equal(1f, Game1.game_music_instance.Volume);
        }

        [Fact]
        public void LeavingBySideWrapsScoresAndLoadsARoom()
        {
            // The room loaded after an exit must equal one of maps 0 to 6.
            var rooms = Enumerable.Range(0, 7).Select(i => Cells(Map(i))).ToList();
            Game1.SCORE = 3;
            // Leaving by the left edge puts the player at 736 and adds one to the score. Leaving
            // by the right edge (785) puts the player at 64 and adds one more.
            Game1.player.position.X = -17;
            Tick(1);
            Assert.Equal(736, Game1.player.position.X);
            Assert.Equal(4, Game1.SCORE);
            Assert.Contains(World(), rooms);

            Game1.player.position.X = 785;
            Tick(1);
            Assert.Equal(64, Game1.player.position.X);
            Assert.Equal(5, Game1.SCORE);
            Assert.Contains(World(), rooms);
        }

        [Fact]
        public void LocksOpenOnceNoSpawnerIsLeft()
        {
            // Non-lock tiles are counted first so the final check proves only the locks were
            // removed.
            int others = Game1.tiles.Count(t => !(t is Lock));
            Tick(1);
            Assert.Contains(Game1.tiles, t => t is Lock);

            Game1.ents.RemoveAll(e => e is Spawner);
            Tick(3);
            Assert.DoesNotContain(Game1.tiles, t => t is Lock);
            Assert.Equal(others, Game1.tiles.Count);
        }

        [Fact]
        public void SpawnerSpawnsTakesBulletsAndExplodes()
        {
            Game1.ents.Clear();
            var sp = new Spawner { x = 64, y = 96 };
            Game1.ents.Add(sp);
            // For 100 updates nothing spawns. The 101st adds one Enemy at the spawner's own
            // position.
            for (int i = 0; i < 100; i++)
                sp.Update();
            Assert.DoesNotContain(Game1.ents, e => e is Enemy);
            sp.Update();
            var enemy = Assert.Single(Game1.ents.OfType<Enemy>());
            Assert.Equal(new Vector2(64, 96), enemy.position);
            Game1.ents.Remove(enemy);

            // (70,100) lies inside the spawner at (64,96). One hit takes 5 from 100 and removes
            // the bullet.
            var b = new Bullet { position = new Vector2(70, 100) };
            Game1.ents.Add(b);
            sp.Update();
            Assert.Equal(95, sp.health);
            Assert.DoesNotContain(b, Game1.ents);

            // At 5 health one more hit destroys the spawner. It leaves an Explosion at its
            // position that survives 35 updates and is removed on the 36th.
            sp.health = 5;
            Game1.ents.Add(new Bullet { position = new Vector2(70, 100) });
            sp.Update();
            Assert.DoesNotContain(sp, Game1.ents);
            var ex = Assert.Single(Game1.ents.OfType<Explosion>());
            Assert.Equal(new Vector2(64, 96), ex.position);
            for (int i = 0; i < 35; i++)
                ex.Update();
            Assert.Contains(ex, Game1.ents);
            ex.Update();
            Assert.DoesNotContain(ex, Game1.ents);
        }

        [Fact]
        public void BulletsHurtEnemiesAndStopInWalls()
        {
            Game1.ents.Clear();
            Game1.tiles.Clear();
            var enemy = new Enemy { position = new Vector2(200, 100) };
            Game1.player.position = enemy.position;
            // (214,114) overlaps the enemy at (200,100). With the default weapon the bullet is
            // removed on contact.
            var b = new Bullet { position = new Vector2(214, 114) };
            Game1.ents.Add(enemy);
            Game1.ents.Add(b);
            enemy.Update();
            Assert.DoesNotContain(b, Game1.ents);

            // Weapon 2's bullet stays and hits on every tick: 7 hits of 15 end 100 health.
            Player.wt = 2;
            Game1.ents.Add(b);
            for (int i = 0; i < 5; i++)
                enemy.Update();
            Assert.Contains(enemy, Game1.ents);
            Assert.Contains(b, Game1.ents);
            // Counting the hit above and the five before, this is the seventh, so the enemy is
            // removed and leaves a single Explosion.
            enemy.Update();
            Assert.DoesNotContain(enemy, Game1.ents);
            Assert.Single(Game1.ents.OfType<Explosion>());

            Game1.ents.Clear();
            Game1.tiles.Add(new Tile(100, 96, 0, true));
            // The tile's left edge is at x 100. The first 8-pixel step leaves the shot in play,
            // and the second removes it inside the wall.
            var shot = new Bullet { position = new Vector2(96, 110), velocity = new Vector2(8, 0) };
            Game1.ents.Add(shot);
            shot.Update();
            Assert.Contains(shot, Game1.ents);
            shot.Update();
            Assert.DoesNotContain(shot, Game1.ents);
        }

        [Fact]
        public void EnemyHurtsOnceThenDeathShowsGameOverAndReturnsToMenu()
        {
            Player p = Game1.player;
            Game1.ents.Add(new Enemy { position = p.position });
            // An enemy on the player costs 15 health and sets hurt, and while hurt is set a second
            // touch does no damage.
            p.Update();
            Assert.Equal(85, Player.HEALTH);
            Assert.True(p.hurt);
            p.Update();
            Assert.Equal(85, Player.HEALTH);

            p.hurt = false;
            // At 15 health the next touch is fatal. Death moves 40 to HISCORE because it beats 10,
            // zeroes SCORE and enters state 3. It replaces the player at (384,300) with 100 health
            // and reloads map 0.
            Player.HEALTH = 15;
            Game1.SCORE = 40;
            Game1.HISCORE = 10;
            Game1.game_over_timer = 0;
            p.Update();
            Assert.Equal(40, Game1.HISCORE);
            Assert.Equal(0, Game1.SCORE);
            Assert.Equal(3, Game1.GAME_STATE);
            Assert.NotSame(p, Game1.player);
            Assert.Equal(new Vector2(384, 300), Game1.player.position);
            Assert.Equal(100, Player.HEALTH);
            Assert.Equal(Cells(Map(0)), World());

            // With the timer at 0, 200 frames keep the game-over state and the 201st returns to
            // the menu, state 0.
            Tick(200);
            Assert.Equal(3, Game1.GAME_STATE);
            Tick(1);
            Assert.Equal(0, Game1.GAME_STATE);
        }

        [Fact]
        public void PlayerFallsAndLandsOnTileTop()
        {
            Player p = Game1.player;
            // From (384,300) the player falls onto the tile row at y 448 and stops with its top at
            // 416 and vertical velocity 0.
            p.position = new Vector2(384, 300);
            p.Update();
            p.Update();
            Assert.True(p.position.Y > 300);
            for (int i = 0; i < 60; i++)
                p.Update();
            Assert.Equal(448 - 32, p.position.Y);
            Assert.Equal(0, p.velocity.Y);
        }

        [Fact]
        public void BossFromMapCellCircles()
        {
            // Map 4 holds the boss cell, loaded as one Boss_Head at (384,32).
            Game1.LoadMap(Map(4));
            var boss = Assert.Single(Game1.ents.OfType<Boss_Head>());
            Assert.Equal(new Vector2(384, 32), boss.position);

            boss.Update();
            // The origin is the position offset by (32,32). After one update the angle is 0.01,
            // giving Y about 160 + sin(0.01) and X about 384 + cos(0.01) to 3 decimals.
            Assert.Equal(new Vector2(416, 64), boss.origin);
            Assert.Equal(160 + Math.Sin(0.01), boss.position.Y, 3);
            Assert.Equal(384 + Math.Cos(0.01), boss.position.X, 3);

            // A quarter turn of a circle of radius about 100 that heads right first, then down.
            for (int i = 0; i < 156; i++)
                boss.Update();
            // After 157 updates in all, X and Y both lie about 100 beyond their starting values.
            Assert.InRange(boss.position.X, 480, 490);
            Assert.InRange(boss.position.Y, 255, 265);
        }
    }
}
