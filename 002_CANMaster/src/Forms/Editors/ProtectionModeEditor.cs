/*
 * Keeps one read-only flag in a single check box: isReadOnly reads its checked state and
 * setReadOnly writes it.
 */
using System.Windows.Forms;

namespace CANMaster.Forms.Editors
{
    public partial class ProtectionModeEditor : UserControl, IProtectionMode, IConfiguration
    {
        public ProtectionModeEditor()
        {
            InitializeComponent();
        }

        public bool isReadOnly() {
            return cbReadOnly.Checked;
        }

        public void setReadOnly(bool readOnly) {
            cbReadOnly.Checked = readOnly;
        }
    }
}
