/*
 * Base form whose OnLoad only forwards to Form's own load handling.
 */
using Obremex.CommonLib.App;
using System;
using System.Windows.Forms;

namespace Obremex.CommonLib.UI.WinForm
{
    /// <summary>
    /// 窗体基类
    /// </summary>
    public class BaseForm:Form
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
    }

}
