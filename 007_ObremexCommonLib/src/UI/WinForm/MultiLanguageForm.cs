/*
 * Edits multi-language strings stored through Sqlite.BAL.MultiLanguage. Load fills the language
 * combo from the stored categories, selects the "Current-Language" setting, and builds a grid with
 * one row per key: the key, its Simplified Chinese text, and its text in the selected category.
 * Any change of the combo text rebuilds the grid. A click stores a cell's value in its Tag, which
 * the value-changed handler reads as the previous key when the key column is renamed. The buttons
 * save every row to the typed category or delete the whole category; the Delete key and the
 * context menu remove one key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Obremex.CommonLib.Sqlite.BAL;
using Obremex.CommonLib.Sqlite.Model;

namespace Obremex.CommonLib.UI.WinForm
{
    public partial class MultiLanguageForm : Form
    {
        public MultiLanguageForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Saves one edited cell. It returns early for header indices, an empty category or an
        /// empty key. An edit in column 0 renames the key only when the cell's Tag holds the
        /// previous key. An edit in another column writes colValue to the selected category and
        /// then writes colValueCN to Simplified Chinese, creating a model when get_model returns
        /// null. Example: category "English", key "btnOk", colValue edited to "OK" stores "OK"
        /// under English, then stores the column 1 text under Simplified Chinese.
        /// </summary>
        private void dgvLanguage_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) { return; }
            if (e.ColumnIndex < 0) { return; }

            string category = cbxLanguage.Text;
            if (string.IsNullOrEmpty(category)) { return; }

            string key = "";
            string value = "";
            string valueCN = "";
            if (dgvLanguage.Rows[e.RowIndex].Cells["colKey"].Value != null)
            {
                key = dgvLanguage.Rows[e.RowIndex].Cells["colKey"].Value.ToString();
            }
            if (dgvLanguage.Rows[e.RowIndex].Cells["colValue"].Value != null)
            {
                value = dgvLanguage.Rows[e.RowIndex].Cells["colValue"].Value.ToString();
            }
            if (dgvLanguage.Rows[e.RowIndex].Cells["colValueCN"].Value != null)
            {
                valueCN = dgvLanguage.Rows[e.RowIndex].Cells["colValueCN"].Value.ToString();
            }
            if (string.IsNullOrEmpty(key)) { return; }

            if (e.ColumnIndex == 0)
            {
                // The Tag is set by dgvLanguage_CellMouseClick to the value the cell held when it
                // was clicked.
                object old_key = dgvLanguage.Rows[e.RowIndex].Cells["colKey"].Tag;
                if (old_key != null)
                {
                    //修改key时只要修改数据表中的值就行了
                    Sqlite.BAL.MultiLanguage.update_key(old_key.ToString(), key);
                }
            }
            else
            {
                //修改value值
                Sqlite.Model.MultiLanguage ml = Sqlite.BAL.MultiLanguage.get_model(category, key);
                if (ml == null)
                {
                    ml =new Sqlite.Model.MultiLanguage();
                    ml.Category = category;
                    ml.Key= key;
                    
                }
                ml.Value = value;
                //更新数据表中的值
                Sqlite.BAL.MultiLanguage.update_model(ml);

                //修改默认值
                // With Simplified Chinese selected both columns show its text, so an edit of the
                // target column is the new default value.
                if (category == "简体中文" && e.ColumnIndex == 2) { valueCN = value; }
                // The Simplified Chinese row is rewritten after every non-key edit, including an
                // edit of column 1 itself.
                ml = Sqlite.BAL.MultiLanguage.get_model("简体中文", key);
                if (ml == null)
                {
                    ml = new Sqlite.Model.MultiLanguage();
                    ml.Category = "简体中文";
                    ml.Key = key;

                }
                ml.Value = valueCN;
                //更新数据表中的值
                Sqlite.BAL.MultiLanguage.update_model(ml);


            }



        }

        private void cbxLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }
        

        /// <summary>
        /// The saved "Current-Language" setting, empty when absent, is put back as the combo text
        /// after the list is refilled. When that changes the text, TextChanged already calls
        /// update.
        /// </summary>
        private void update_language()
        {
           

            string me = Setting.get_setting_value("Current-Language","");
            cbxLanguage.Items.Clear();

            foreach (string code in Sqlite.BAL.MultiLanguage.get_categorys())
            {
                cbxLanguage.Items.Add(code);
            }

            cbxLanguage.Text = me;
        }


        /// <summary>
        /// Rebuilds the grid from scratch, with one row for each key from get_keys. Column 1 always
        /// reads Simplified Chinese and column 2 reads the category typed or selected in the combo.
        /// </summary>
        private void update()
        {
            

            string category = cbxLanguage.Text;
            
            //显示key和msg
            dgvLanguage.Rows.Clear();
            foreach (string key in Sqlite.BAL.MultiLanguage.get_keys())
            {
                DataGridViewRow dgvr = new DataGridViewRow();
                dgvr.CreateCells(dgvLanguage);

                dgvr.Cells[0].Value = key;
                dgvr.Cells[1].Value = Sqlite.BAL.MultiLanguage.get_value( "简体中文", key);
                dgvr.Cells[2].Value = Sqlite.BAL.MultiLanguage.get_value( category, key);
                dgvLanguage.Rows.Add(dgvr);

            }

            

        }

        /// <summary>
        /// The combo is filled first because update reads cbxLanguage.Text.
        /// </summary>
        private void MultiLanguageForm_Load(object sender, EventArgs e)
        {
            update_language();

            update();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void cbxLanguage_TextChanged(object sender, EventArgs e)
        {
            update();
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // The category is the combo text, so a name that is not in the list can be typed to
            // create a new language.
            string category = cbxLanguage.Text;
            if (MessageBox.Show($"确定要添加{category}语言下的所有内容吗？", "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                return;
            }
            //添加所有内容
            foreach (DataGridViewRow dgvr in dgvLanguage.Rows)
            {
                string key = "";
                string value = "";
                if (dgvr.Cells["colKey"].Value != null)
                {
                    key = dgvr.Cells["colKey"].Value.ToString();
                    if (dgvr.Cells["colValue"].Value!=null)
                    {
                        value = dgvr.Cells["colValue"].Value.ToString();
                    }
                    Sqlite.BAL.MultiLanguage.set_value(category, key, value);
                }
            }

            // Refreshing the list resets the combo text to the saved current language.
            update_language();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("确定要删除该语言下的所有内容吗？", "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                return;
            }
            // Removes every entry of the category in the combo text, and the list is refreshed
            // only when the delete reports success.
            if(Sqlite.BAL.MultiLanguage.delete(cbxLanguage.Text))
            {
                update_language();
            }
        }

        private void dgvLanguage_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            int r = e.RowIndex;
        }

        private void dgvLanguage_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void dgvLanguage_KeyUp(object sender, KeyEventArgs e)
        {
            if (dgvLanguage.SelectedCells.Count == 0) { return; }
            // Only the Delete key acts, and only when at least one cell is selected.
            if (e.KeyCode == Keys.Delete)
            {
                delete();
            }
        }

        /// <summary>
        /// Deletes the key of the first selected cell's row from every language and removes the row
        /// from the grid only when the database delete reports success.
        /// </summary>
        private void delete()
        {
            
            if (MessageBox.Show("确定要删除吗？", "", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
            {
                return;
            }

            if(Sqlite.BAL.MultiLanguage.delete_by_key(dgvLanguage.Rows[dgvLanguage.SelectedCells[0].RowIndex].Cells["colKey"].Value.ToString()))
            {
                dgvLanguage.Rows.Remove(dgvLanguage.Rows[dgvLanguage.SelectedCells[0].RowIndex]);
                
            }
            else
            {
                MessageBox.Show("删除时发生错误");
            }
        }

        private void tsmiDelete_Click(object sender, EventArgs e)
        {
            if (dgvLanguage.SelectedCells.Count == 0) { return; }
            delete();
        }

        private void dgvLanguage_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0) { return; }
            if (e.ColumnIndex < 0) { return; }

          
            // Keeps the clicked value so a later edit of the key column knows which key to rename.
            dgvLanguage[e.ColumnIndex, e.RowIndex].Tag = dgvLanguage[e.ColumnIndex, e.RowIndex].Value;
        }
    }
}
