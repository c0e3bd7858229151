#region Using Statements
using System;
#endregion

namespace LD28
{
    /// <summary>
    /// The main class.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Disposing the game on exit releases its graphics resources.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
