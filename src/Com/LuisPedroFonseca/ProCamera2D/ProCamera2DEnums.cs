/*
 * Option sets for the camera package: scaling, content fitting, easing, follow axes, movement
 * planes, transition effects, trigger shapes and update timing. Values are set explicitly, and
 * Unity stores serialized enum fields by their integer value, so renumbering would change what
 * saved scenes load.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum AutoScaleMode
    {
        None = 0,
        Floor = 1,
        Ceil = 2,
        Round = 3,
    }

    public enum ContentFitterMode
    {
        AspectRatio = 0,
        FixedWidth = 1,
        FixedHeight = 2,
    }

    public enum EaseType
    {
        EaseInOut = 0,
        EaseOut = 1,
        EaseIn = 2,
        Linear = 3,
    }

    public enum FollowMode
    {
        BothAxis = 0,
        HorizontalAxis = 1,
        VerticalAxis = 2,
    }

    public enum MovementAxis
    {
        XY = 0,
        XZ = 1,
        YZ = 2,
    }

    public enum TransitionFXDirection
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public enum TransitionFXSide
    {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3,
    }

    public enum TransitionsFXShaders
    {
        Fade = 0,
        Circle = 1,
        Shutters = 2,
        Wipe = 3,
        Blinds = 4,
        Texture = 5,
    }

    /// <summary>
    /// Only two states, with Disable as the zero value a new field starts with.
    /// </summary>
    public enum TriggerRailsMode
    {
        Disable = 0,
        Enable = 1,
    }

    public enum TriggerShape
    {
        CIRCLE = 0,
        RECTANGLE = 1,
    }

    public enum UpdateType
    {
        LateUpdate = 0,
        FixedUpdate = 1,
        ManualUpdate = 2,
    }
}
