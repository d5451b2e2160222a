// Stand-in for NGUI's UIButton: a clickable button; clicks reach game scripts as the OnClick message the host sends.

/// <summary>
/// A button.
/// </summary>
public class UIButton : UIButtonColor
{
}
