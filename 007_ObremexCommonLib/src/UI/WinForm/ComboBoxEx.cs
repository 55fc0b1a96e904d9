/*
 * Keeps the items of a ComboBox in a private DataTable with Key, Name and Data columns, showing
 * Name and using Key as the selected value. InsertData appends items whose Key is not yet in the
 * table and rebinds the table as DataSource. Clear empties the rows and rebinds. Keys are matched
 * by the string text of the stored cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics.Eventing.Reader;

namespace Obremex.CommonLib.UI.WinForm
{
    public class ComboBoxEx:ComboBox
    {
        //Key列作为索引值，确保可以使用索引值准确找到Item
        private DataTable _dt = new DataTable();

        public ComboBoxEx()
        {
            DataColumn col = new DataColumn();
            col.DataType = System.Type.GetType("System.String");
            col.ColumnName = "Key";
            _dt.Columns.Add(col);

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.String");
            col.ColumnName = "Name";
            _dt.Columns.Add(col);

            col = new DataColumn();
            col.DataType = System.Type.GetType("System.Object");
            col.ColumnName = "Data"; 
            _dt.Columns.Add(col);

            DisplayMember = "Name";
            ValueMember = "Key";
        }
        
        public void Clear()
        {
            // Only rows are removed, so the three columns and the Name/Key display and value
            // members stay in place.
            _dt.Rows.Clear();
            DataSource = _dt;

            
        }

        /// <summary>
        /// Skips an item whose Key matches a row already in the table, including a row added
        /// earlier in this same list, so the first item wins. Example: inserting keys "a", "b", "a"
        /// into an empty table gives two rows, because the second "a" is checked after the first
        /// "a" was added.
        /// </summary>
        public void InsertData(List<ComboBoxItem> listItem)
        {
            foreach (ComboBoxItem item in listItem)
            {
                
                //假如此Item的Key值已经存在保存的Items中，就取消此Item
                Boolean flag = false;
                foreach (DataRow dr in _dt.Rows)
                {
                    if (dr["Key"].ToString() == item.Key)
                        {
                        flag = true;
                        break;
                    }

                 }

                //假如不存在
                if (!flag)
                {
                    DataRow dr = _dt.NewRow();
                    dr["Key"] = item.Key;
                    dr["Name"] = item.Name;
                    dr["Data"] = item.Data;
                    

                    _dt.Rows.Add(dr);

                };
            }
            DataSource = _dt;
         }
        

              

       

        

       

        

       
    }


    public class ComboBoxItem
    {
        public string Name="";
        public string Key = "";
        public Object Data;
    }
}
