/*
 * Holds a single member, MAX, at zero.
 */
namespace SydaTia.Game
{
    public enum ConstType
    {
        MAX = 0,
    }
}
