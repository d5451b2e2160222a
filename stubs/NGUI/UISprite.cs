// Stand-in for NGUI's UISprite: an atlas sprite widget; only the widget members are used.

/// <summary>
/// A sprite widget.
/// </summary>
public class UISprite : UIWidget
{
}
