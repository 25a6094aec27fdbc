using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Set up with the other modules at the start; the game keeps no colour data of its own, so
    /// there is nothing for Init to load.
    /// </summary>
    public class ColorModule : TSingleton<ColorModule>
    {
        public void Init()
        {
        }
    }
}
