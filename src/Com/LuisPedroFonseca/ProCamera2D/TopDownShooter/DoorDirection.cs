/*
 * The four sides a door can face, from left to down.
 */
namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter
{
    public enum DoorDirection
    {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3,
    }
}
