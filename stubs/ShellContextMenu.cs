// Stand-in for the Windows Explorer context menu of a file, which this machine has no shell for:
// it shows nothing and returns false, so the caller shows its own subtitle menu instead.
using System.Drawing;
using System.Windows.Forms;

namespace RandomFileWatch
{
    public static class ShellContextMenu
    {
        public static bool ShowContextMenu(string filePath, Control control, Point location)
        {
            return false;
        }
    }
}
