namespace RandomFileWatch;

/// <summary>
/// MessageBox.Show in the program's own dialog: the caption is the title and the text the message.
/// </summary>
public static class BetterMessageBox
{
    public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
        using var dialog = new BetterMessageBoxDialog(caption, string.Empty, string.Empty, new List<string> { text }, icon, buttons);
        return dialog.ShowDialog();
    }
}
