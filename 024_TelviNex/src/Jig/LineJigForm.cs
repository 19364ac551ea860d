/*
 * A form whose controls and layout all come from InitializeComponent.
 */
using System.Windows.Forms;

namespace TelviNex.Jig
{
    public partial class LineJigForm : Form
    {
        public LineJigForm()
        {
            InitializeComponent();
        }
    }
}
