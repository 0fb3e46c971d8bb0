// Stand-in for NGUI: UISpriteData, where one sprite sits in its atlas texture (pixels, y from the top).
[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x;
    public int y;
    public int width;
    public int height;
    public int paddingLeft;
    public int paddingRight;
    public int paddingTop;
    public int paddingBottom;
}
