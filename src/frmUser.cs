/*
 * Message dialog: Label1 carries the text and OK closes it.
 */
using System.Windows.Forms;

namespace CryptoRegLib
{
    public partial class frmUser : Form
    {
        public frmUser()
        {
            InitializeComponent();
        }
    }
}
