// Stand-in for NGUI: UIDrawCall, here only its Clipping modes (nothing is drawn).
public class UIDrawCall
{
    public enum Clipping
    {
        None = 0,
        TextureMask = 1,
        SoftClip = 3,
        ConstrainButDontClip = 4,
    }
}
