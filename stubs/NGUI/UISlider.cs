// Stand-in for NGUI: UISlider, a progress bar the player drags; arrow keys step it while it is selected.
using UnityEngine;

public class UISlider : UIProgressBar
{
    void OnKey(KeyCode key)
    {
        float step = numberOfSteps > 1 ? 1f / (numberOfSteps - 1) : 0.125f;
        if (key == KeyCode.LeftArrow || key == KeyCode.DownArrow) value = mValue - step;
        else if (key == KeyCode.RightArrow || key == KeyCode.UpArrow) value = mValue + step;
    }
}
