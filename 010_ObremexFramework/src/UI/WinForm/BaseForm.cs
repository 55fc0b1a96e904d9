/*
 * Base form giving derived forms helpers keyed by the form's Name: running script functions,
 * finding child controls by name at any depth, and fetching localized strings. Both script helpers
 * call a manager singleton, then read that singleton's _errorCode to warn the user about the
 * LowVersion case, and log any exception instead of rethrowing it.
 */
using Obremex.CommonLib.App;
using Obremex.Framework.Cloud;
using System;
using System.Windows.Forms;

namespace Obremex.Framework.UI.WinForm
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.ComponentModel.ToolboxItemFilter("System.Windows.Forms.Control.TopLevel")]
    [System.ComponentModel.ToolboxItem(false)]
    [System.ComponentModel.DesignTimeVisible(false)]
    [System.ComponentModel.Designer("System.Windows.Forms.Design.FormDocumentDesigner, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.ComponentModel.Design.IRootDesigner))]
    [System.ComponentModel.DesignerCategory("Form")]
    [System.ComponentModel.DefaultEvent("Load")]
    [System.ComponentModel.InitializationEvent("Load")]
    public class BaseForm : System.Windows.Forms.Form
    {
        public BaseForm()
        {

        }

        //运行python代码。
        public void call_python(string key, string fn_name, object p1 = null, object p2 = null)
        {
            try
            {
                // The script key is qualified with the form's Name, e.g. Name "MainForm" and key
                // "init" give "MainForm.init".
                PythonManager.Instance.Run<object>(this.Name + "." + key, fn_name, p1, p2);

                // The error code is shared singleton state read after the run, so it reflects
                // whatever the last run left there.
                if (PythonManager.Instance._errorCode == PythonManager.ErrorCode.LowVersion)
                {
                    MessageBox.Show(MultiLanguage.GetString("commonlib.text.LowAppVersion",
                        "此功能需升级到最新版本才能正常运行"), "");
                }
            }
            catch (Exception ee)
            {
                // Only the message is logged and the exception is swallowed, so callers get no
                // failure signal.
                Global.logs.AddDebug(ee.Message, true);
            }
        }

        //运行C#代码。
        public void call_cs(string key, string fn_name, params object[] ps)
        {
            try
            {
                // The params array is passed on whole, so any number of arguments reaches the C#
                // function.
                CSharpManager.Instance.Run(this.Name + "." + key, fn_name, ps);

                if (CSharpManager.Instance._errorCode == CSharpManager.ErrorCode.LowVersion)
                {
                    MessageBox.Show(MultiLanguage.GetString("commonlib.text.LowAppVersion",
                        "此功能需升级到最新版本才能正常运行"), "");
                }
            }
            catch (Exception ee)
            {
                Global.logs.AddDebug(ee.Message, true);
            }
        }

        //查询控件。
        public Control c(string name, Control p = null)
        {
            Control form = p;
            if (form == null)
            {
                form = this;
            }
            // Direct children are matched first, by the collection's case-insensitive name lookup,
            // before descending depth-first into each child in order.
            if (form.Controls[name] != null)
            {
                return form.Controls[name];
            }
            else
            {
                foreach (Control item in form.Controls)
                {
                    var tmp = c(name, item);
                    if (tmp != null)
                    {
                        return tmp;
                    }
                }
            }
            // Reached when no control at any depth matches, including a container with no
            // children.
            return null;
        }

        //简化多语言取值。
        public string s(string key, string defaultString = "")
        {
            // Uses the same Name-qualified key scheme as the script helpers.
            return MultiLanguage.GetString(this.Name + "." + key, defaultString);
        }
    }
}
