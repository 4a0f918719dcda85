// Stand-in for the DarkModeForms package's ColorForm, which no registry here serves: the base
// form of the program's windows, a plain Form. No member of it is called.
using System.Windows.Forms;

namespace DarkModeForms
{
    public class ColorForm : Form
    {
    }
}
