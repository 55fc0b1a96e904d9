/*
 * Binds ComboBoxes to lists of Model.Dictionary, showing Name and using Value as the selected
 * value, and lets the user pick files that are copied into a folder. The three Bind methods follow
 * the same order: remove the handler built from icf, set DataSource, ValueMember, DisplayMember
 * and an optional SelectedValue, then attach the handler. Because the handler is attached last,
 * these assignments do not run it through the new subscription. BindFolder4ComboBox builds its
 * list from the files in a folder, creating the folder first when it is missing.
 */
using Obremex.CommonLib.Model;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Util;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace Obremex.CommonLib.UI.WinForm
{
    public class UIHelper
    {
        public UIHelper()
        {
        }

        public delegate void IndexChangeFunction(object sender, EventArgs e);


        /// <summary>
        /// 绑定字典
        /// </summary>
        /// <param name="cbx">下拉框对象</param>
        /// <param name="list">对应的列表</param>
        /// <param name="v">对应的值</param>
        public static void BindDictionaryComboBox(ComboBox cbx, List<Model.Dictionary> list, IndexChangeFunction icf, String v)
        {
            cbx.SelectedIndexChanged -= new EventHandler(icf);
            cbx.DataSource = list;
            cbx.ValueMember = "Value";
            cbx.DisplayMember = "Name";
            // A null or empty v leaves the default selection that the data binding chose.
            if (!String.IsNullOrEmpty(v))
            {
                cbx.SelectedValue = v;
            }

            cbx.SelectedIndexChanged += new EventHandler(icf);
        }


        /// <summary>
        /// 绑定字典，用于文本改变事件
        /// </summary>
        /// <param name="cbx">下拉框对象</param>
        /// <param name="list">对应的列表</param>
        /// <param name="v">对应的值</param>
        public static void BindDictionaryComboBoxWithTextChange(ComboBox cbx, List<Model.Dictionary> list, IndexChangeFunction icf, String v)
        {
            // This works like BindDictionaryComboBox, but it wraps TextChanged instead of
            // SelectedIndexChanged.
            cbx.TextChanged -= new EventHandler(icf);
            cbx.DataSource = list;
            cbx.ValueMember = "Value";
            cbx.DisplayMember = "Name";
            if (!String.IsNullOrEmpty(v))
            {
                cbx.SelectedValue = v;
            }

            cbx.TextChanged += new EventHandler(icf);
        }

        /// <summary>
        /// 绑定文件夹内的文件到下拉列表中去（为了方便用户指定不同的文件）
        /// </summary>
        /// <param name="cbx">下拉框</param>
        /// <param name="folder">文件夹路径</param>
        /// <param name="extName">扩展名</param>
        /// <param name="icf">事件方法</param>
        /// <param name="v">当前的值</param>
        public static void BindFolder4ComboBox(ComboBox cbx, String folder, String extName, IndexChangeFunction icf, String v)
        {
            List<Model.Dictionary> list = new List<Model.Dictionary>();
            // The first entry has an empty Value, so passing an empty v leaves it as the
            // selection.
            list.Add(new Dictionary { Name = "无", Value = "" });

            //文件夹不存在时先新建
            if (!Directory.Exists(folder))
            {
                Obremex.CommonLib.IO.Path.createFolder(folder);
            }

            DirectoryInfo Dir = new DirectoryInfo(folder);
            // 只列出符合扩展名（如 *.png）的文件
            foreach (FileInfo file in Dir.GetFiles(String.IsNullOrEmpty(extName) ? "*" : extName))
            {
                String name = Obremex.CommonLib.IO.Path.getFullFileName(file.Name);
                // Name and Value are the same text, so v must match the name returned by
                // getFullFileName.
                list.Add(new Dictionary { Name = name, Value = name });


            }

            cbx.SelectedIndexChanged -= new EventHandler(icf);
            cbx.DataSource = list;
            cbx.ValueMember = "Value";
            cbx.DisplayMember = "Name";
            if (!String.IsNullOrEmpty(v))
            {
                cbx.SelectedValue = v;
            }

            cbx.SelectedIndexChanged += new EventHandler(icf);
        }

        /// <summary>
        /// 文件选择框并进行调整到指定的文件夹下
        /// </summary>
        /// <param name="initFolder">初试的文件,即选择框默认的文件夹</param>
        /// <param name="showName">显示的文字</param>
        /// <param name="extName">扩展名</param>
        /// <param name="isMulti">是否允许多文件</param>
        /// <param name="toFolder">要复制到的目标文件夹</param>
        /// <returns>选择的文件列表</returns>
        public static List<String> OpenFileDialog4Foloder(String initFolder,String showName, String extName, Boolean isMulti,String toFolder)
        {
            List<String> fileNames = new List<string>();

            OpenFileDialog ofd = new OpenFileDialog();
            // The filter pairs a label with a pattern. For example, "Images" and "*.png" give
            // "Images|*.png".
            ofd.Filter = String.Format("{0}|{1}", showName, extName);
            ofd.Multiselect = isMulti;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                fileNames.AddRange(ofd.FileNames);
                
                Obremex.CommonLib.IO.Path.createFolder(toFolder);
                foreach (String file in fileNames)
                {
                    String name = Obremex.CommonLib.IO.Path.getFileName(file);
                    String ext = Obremex.CommonLib.IO.Path.getExtName(file);
                    String oldFileName = file;
                    // The target is toFolder, a backslash, and then the file name with its
                    // extension. For example, "C:\a\b.png" copied to "D:\img" becomes
                    // "D:\img\b.png".
                    String newFileName = String.Format("{0}\\{1}", toFolder, name + ext);
                    // A file that already exists in the target folder is left as it is and not
                    // replaced.
                    if (!System.IO.File.Exists(newFileName))
                    {//文件不存在
                        System.IO.File.Copy(oldFileName, newFileName, true);
                    }
                  
                }
                
            }

            // Returns the selected source paths, not the copied ones, and returns an empty list
            // when the dialog is cancelled.
            return fileNames;
        }
    }
}
