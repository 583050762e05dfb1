// Stand-in for the NGUI widgets: only the members that src/ and the console player in host/ use.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public int width;
    public int height;
    public Color color = Color.white;
}

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
    /// <summary>The button being tapped.</summary>
    public static UIButton current;

    /// <summary>What a tap on this button calls; wired by the start.</summary>
    public System.Action onClick;
}
