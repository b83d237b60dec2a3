/*
 * Four directions with default values Right 0, Left 1, Up 2, Down 3.
 */
namespace DefaultNamespace
{
    public enum Orientation
    {
        Right,
        Left,
        Up,
        Down
    }
}
