/*
 * Builds WinForms setting pages: helpers create a tab page, label, text box, check box or combo
 * box, add it to the given parent and return it. Input helpers fill their starting value from
 * Global.config under the key "<CurrentTemplate.Number>.<key>" and store the bare key in Tag.
 * CurrentTemplate must be set before any input helper runs. load_ui is the virtual entry point,
 * and the base version only logs.
 */
using System.Drawing;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Net;


namespace Obremex.Download.Core
{
    public class Setting
    {

        protected PIWebRequest webRequest = new PIWebRequest();
        /// <summary>
        /// Stays null until assigned; every create_textbox, create_checkbox and create_combobox
        /// call reads its Number.
        /// </summary>
        public Template CurrentTemplate = null;

        public Setting() { }

        protected TabPage create_tabpage(TabControl tc, string caption)
        {
            TabPage tabDetail = new TabPage(caption);
            tabDetail.BackColor = Color.White;
            tabDetail.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            tc.TabPages.Add(tabDetail);
            return tabDetail;
        }

        protected System.Windows.Forms.Label create_label(Control parent, string v, int left, int top, int width, int height)
        {
            System.Windows.Forms.Label lDetail = new System.Windows.Forms.Label();
            lDetail.Top = top;
            lDetail.Left = left;
            lDetail.Width = width;
            lDetail.Height = height;
            lDetail.Text = v;
            parent.Controls.Add(lDetail);
            return lDetail;
        }

        protected System.Windows.Forms.TextBox create_textbox(Control parent, string key, int left, int top, int width, int height, string dv = "")
        {
            TextBox tbDetail = new TextBox();
            tbDetail.Top = top;
            tbDetail.Left = left;
            tbDetail.Width = width;
            tbDetail.Height = height;
            // The stored key is prefixed with the template number: for Number 5 and key "url" it
            // reads "5.url", passing dv along as the default.
            string v = Global.config.getStringValue(CurrentTemplate.Number + "." + key, dv);
            tbDetail.Text = v;
            // Tag keeps the unprefixed key, so callers can map the control back to its setting.
            tbDetail.Tag = key;
            parent.Controls.Add(tbDetail);
            return tbDetail;
        }

        protected System.Windows.Forms.CheckBox create_checkbox(Control parent, string key, string text, int left, int top, int width, int height, string dv = "")
        {
            CheckBox tbDetail = new CheckBox();
            tbDetail.Top = top;
            tbDetail.Left = left;
            tbDetail.Width = width;
            tbDetail.Height = height;
            string v = Global.config.getStringValue(CurrentTemplate.Number + "." + key, dv);
            // Only the exact string "1" checks the box; "true", "0" or "" leave it unchecked.
            tbDetail.Checked = (v == "1");
            tbDetail.Text = text;
            tbDetail.Tag = key;
            parent.Controls.Add(tbDetail);
            return tbDetail;
        }



        protected System.Windows.Forms.ComboBox create_combobox(Control parent, string key, int left, int top, int width, int height, string dv = "")
        {
            ComboBox tbDetail = new ComboBox();
            tbDetail.Top = top;
            tbDetail.Left = left;
            tbDetail.Width = width;
            tbDetail.Height = height;
            // DropDown style lets the user type any text, so a stored value need not be in the
            // item list.
            tbDetail.DropDownStyle = ComboBoxStyle.DropDown;
            string v = Global.config.getStringValue(CurrentTemplate.Number + "." + key, dv);
            tbDetail.Text = v;
            tbDetail.Tag = key;
            parent.Controls.Add(tbDetail);
            return tbDetail;
        }


        /// <summary>
        /// Subclasses override this to build their pages on tc; the base only writes a debug log
        /// entry.
        /// </summary>
        public virtual void load_ui(TabControl tc)
        {
            Global.logs.AddDebug("load_ui", true);
        }


    }
}
