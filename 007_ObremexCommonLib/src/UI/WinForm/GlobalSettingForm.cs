/*
 * A dialog that edits global flags. Load copies the dump and debug-log options from Global.config,
 * and the debug mode from Global.IsDebugMode, into checkboxes. Save writes them back and closes.
 * Close discards edits.
 */
using Obremex.CommonLib.App;
using System;
using System.Windows.Forms;

namespace Obremex.CommonLib.UI.WinForm
{
    /// <summary>
    /// 全局变量设置
    /// </summary>
    public partial class GlobalSettingForm : Form
    {
        public GlobalSettingForm()
        {
            InitializeComponent();
        }

        private void GlobalSettingForm_Load(object sender, EventArgs e)
        {
            this.cbxOutputDump.Checked = Global.config.getBoolValue("IsOutputDump", false);
            this.cbxIsLogDebug.Checked = Global.config.getBoolValue("IsLogDebug", false);
            // Debug mode comes from Global.IsDebugMode, not from the config keys.
            this.cbxDebugMode.Checked = Global.IsDebugMode;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Global.config.setBoolValue("IsOutputDump", this.cbxOutputDump.Checked, true);
            Global.config.setBoolValue("IsLogDebug", this.cbxIsLogDebug.Checked, true);
            // Debug mode is assigned directly on Global rather than through config.setBoolValue.
            Global.IsDebugMode = this.cbxDebugMode.Checked;
            this.Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closes without writing anything, so checkbox changes are lost.
            this.Close();
        }
    }
}
