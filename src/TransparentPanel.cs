namespace RandomFileWatch;

/// <summary>
/// A panel laid over the web view and the video view: it takes the mouse (click, double-click,
/// wheel, move) while what lies under it stays visible, since on Windows it paints no background
/// of its own. X11 has no such see-through child windows, so there it paints its background
/// rather than leave stale pixels, and hides what lies under it.
/// </summary>
public class TransparentPanel : Panel
{
    private const int WS_EX_TRANSPARENT = 0x20;

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams cp = base.CreateParams;
            cp.ExStyle |= WS_EX_TRANSPARENT;
            return cp;
        }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        if (Environment.OSVersion.Platform != PlatformID.Win32NT)
        {
            base.OnPaintBackground(e);
        }
    }
}
