// Stand-in for NGUI: the AnimationOrTween namespace (play direction of a tween).
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
