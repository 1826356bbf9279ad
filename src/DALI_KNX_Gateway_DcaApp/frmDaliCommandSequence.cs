/*
 * A Windows Forms form with no controls or handlers of its own.
 */
using System.Windows.Forms;

namespace DALI_KNX_Gateway_DcaApp
{
    public class frmDaliCommandSequence : Form
    {
    }
}
