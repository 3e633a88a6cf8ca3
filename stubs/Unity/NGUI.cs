// Stand-in for NGUI's widgets: only the members the game's scripts call. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public Pivot pivot = Pivot.Center;
}

public class UISprite : UIWidget
{
    public string spriteName;

    // The atlas art is not rebuilt, so there is no size to take from it.
    public void MakePixelPerfect()
    {
    }
}
