/*
 * Localizes WinForms UI text from per-language string maps produced by Python scripts run through
 * PythonManager. load fetches a language's map, caching it in _htMaps after the first fetch. It
 * then makes that map the active one and picks a shared font from the map's "font" and "fontsize"
 * entries. GetString looks keys up in the active map under _lockMap. The applay_* methods walk
 * forms, menus, combo boxes and grid columns, building dotted keys from the owning form or strip
 * name plus the control name, and replace text only when a non-empty translation exists. load must
 * run first, because GetString returns defaults while IsEnableMultiLanguage is false.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Obremex.CommonLib.Model;
using System.Drawing;

namespace Obremex.Framework.Cloud
{
    public static class MultiLanguage
    {
        /// <summary>
        /// Guards swaps of _htMap and writes to _htMaps and to the cached maps.
        /// </summary>
        static private object _lockMap = new object();
        /// <summary>
        /// Language code to Hashtable of key to translated string, filled once per language by
        /// load.
        /// </summary>
        static private Hashtable _htMaps = new Hashtable();
        /// <summary>
        /// Map of the currently selected language, read by GetString.
        /// </summary>
        static private Hashtable _htMap = new Hashtable();
        /// <summary>
        /// Font cache keyed by font name only, so a later load with the same name but a different
        /// size reuses the first Font.
        /// </summary>
        static private Hashtable _htFont = new Hashtable();
        /// <summary>
        /// Font set on every control visited by applay_all_controls; null leaves control fonts
        /// unchanged.
        /// </summary>
        static private Font _font = null;

        static private string _ProductCode = "";
        static public string ProductCode
        {
            get
            {
                // Lazily copies the global product code; setting this to empty makes the next read
                // fall back to the global value again.
                if (string.IsNullOrEmpty(_ProductCode))
                {
                    _ProductCode = Obremex.CommonLib.App.Global.ProductCode;
                }

                return _ProductCode;
            }
            set
            {
                _ProductCode = value;
            }
        }

        /// <summary>
        /// Module key template with {0} the product code and {1} a language or "interface", e.g.
        /// product "abc" and language "en" give "abc.multilanguage.en".
        /// </summary>
        static public string _moduleKeyFormat = "{0}.multilanguage.{1}";
        /// <summary>
        /// Python function called in a language module to obtain its map.
        /// </summary>
        static public string _functionName = "defines";
        static public bool IsEnableMultiLanguage = false;

        /// <summary>
        /// Switches the active language and then resolves the UI font. A failed script run gives an
        /// empty map from Run rather than null, and that empty map is cached like any other.
        /// </summary>
        static public bool load(string cur_language)
        {
            // Set before the lookups below so that GetString reads the map; it stays true even
            // when load returns false.
            IsEnableMultiLanguage = true;

            if (_htMaps.ContainsKey(cur_language))
            {
                lock(_lockMap)
                {
                    _htMap = _htMaps[cur_language] as Hashtable;
                }
            }
            else
            {
                string moduleKey = string.Format(_moduleKeyFormat, ProductCode, cur_language);
                Hashtable map = PythonManager.Instance.Run<Hashtable>(moduleKey, _functionName);
                if(map == null)
                    return false;
                
                lock(_lockMap)
                {
                    // Cached so later loads of this language skip the script call; update edits
                    // these cached maps in place.
                    _htMaps.Add(cur_language, map);
                    _htMap = _htMaps[cur_language] as Hashtable;
                }
            }

            // Font settings come from the map itself; absent keys fall back to the given defaults.
            string fontName = GetString("font", "宋体");
            string fontSize = GetString("fontsize", "9");
            if (!string.IsNullOrEmpty(fontName))
            {
                if (_htFont.ContainsKey(fontName))
                {
                    _font = _htFont[fontName] as Font;
                }
                else
                {
                    float size = 0;
                    // A size such as "10.5" parses to 10.5f; text that cannot be parsed falls back
                    // to 9.
                    if (!float.TryParse(fontSize, out size))
                    {
                        size = (float)9;
                    }

                    Font font = new Font(fontName, size);
                    _htFont.Add(fontName, font);
                    _font = font;
                }
            }

            return true;
        }

        /// <summary>
        /// Edits one entry of an already loaded language map and ignores languages never loaded.
        /// The active _htMap is the same Hashtable object as its _htMaps entry, so edits to the
        /// active language show up in GetString at once.
        /// </summary>
        static public void update(string language, string key, string value)
        {
            if (string.IsNullOrEmpty(language))
                return;

            if (string.IsNullOrEmpty(key))
                return;

            lock (_lockMap)
            {
                // The Hashtable indexer returns null for a missing language, so an unloaded
                // language does not throw here.
                var map = _htMaps[language] as Hashtable;
                if (map != null)
                {
                    if (map.ContainsKey(key))
                    {
                        map[key] = value;
                    }
                    else
                    {
                        map.Add(key, value);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the product's "interface" module, e.g. "abc.multilanguage.interface", for
        /// support_language_list; a failed run yields an empty list.
        /// </summary>
        static public List<string> getSupportLanguageList()
        {
            string moduleKey = string.Format(_moduleKeyFormat, MultiLanguage.ProductCode, "interface");
            return PythonManager.Instance.Run<List<string>>(moduleKey, "support_language_list");
        }

        /// <summary>
        /// Returns defaultString when multilanguage is off, no map is active or the key is missing;
        /// stored values are returned through ToString.
        /// </summary>
        static public string GetString(string key, string defaultString = "")
        {
            if (!IsEnableMultiLanguage)
                return defaultString;

            if (_htMap == null)
                return defaultString;

            string str = "";

            lock (_lockMap)
            {
                if (_htMap.ContainsKey(key))
                {
                    str = _htMap[key].ToString();
                }
                else
                {
                    str = defaultString;
                }
            }

            return str;
        }

        /// <summary>
        /// Top-level items that are not ToolStripMenuItem, such as separators, arrive as null and
        /// are skipped by applay_all_menuitems.
        /// </summary>
        static public void applay_menu(MenuStrip ms)
        {
            foreach (var tsmi in ms.Items)
            {
                applay_all_menuitems(ms.Name, tsmi as ToolStripMenuItem);
            }
        }

        static public void applay_menu(ContextMenuStrip ms)
        {
            foreach (var tsmi in ms.Items)
            {
                applay_all_menuitems(ms.Name, tsmi as ToolStripMenuItem);
            }
        }

        /// <summary>
        /// Depth-first: the item's own text is set first, then each drop-down item, all keyed under
        /// the same strip name.
        /// </summary>
        static private void applay_all_menuitems(string groupName, ToolStripMenuItem tsmi)
        {
            if (tsmi == null)
                return;

            update_menu_text(groupName, tsmi);

            foreach (var item in tsmi.DropDownItems)
            {
                applay_all_menuitems(groupName, item as ToolStripMenuItem);
            }
        }

        /// <summary>
        /// The key is "strip.item", e.g. strip "mainMenu" and item "fileOpen" give
        /// "mainMenu.fileOpen"; an item named like the strip uses the bare strip name.
        /// </summary>
        static private void update_menu_text(string groupName, ToolStripMenuItem tsmi)
        {
            string key = "";
            if (string.IsNullOrEmpty(groupName))
            {
                key = groupName;
            }
            else if (groupName == tsmi.Name)
            {
                key = groupName;
            }
            else
            {
                key = string.Format("{0}{1}", (string.IsNullOrEmpty(groupName) ? "" : groupName + "."), tsmi.Name);
            }
            string str = GetString(key, "");
            if (!string.IsNullOrEmpty(str))
            {
                tsmi.Text = str;
            }
        }


        /// <summary>
        /// Only items of type Dictionary are renamed; the key is group.comboName.itemValue, e.g.
        /// "frmMain.cbxMode.1", and the translation goes to the item's Name.
        /// </summary>
        static public void applay_comboBox(string groupName, ComboBox cbx)
        {
            foreach (var item in cbx.Items)
            {
                var dc = item as Dictionary;
                if(dc != null)
                {
                    update_comboItem_text(groupName + "." + cbx.Name, dc);
                }
            }
        }

        static private void update_comboItem_text(string groupName, Dictionary d)
        {
            string str = GetString(string.Format("{0}{1}", (string.IsNullOrEmpty(groupName) ? "" : groupName + "."), d.Value), "");
            if (!string.IsNullOrEmpty(str))
            {
                d.Name = str;
            }
        }

        /// <summary>
        /// Header key is group.gridName.columnName; columns without a translation keep their
        /// header.
        /// </summary>
        static public void applay_dataGridView(string groupName, DataGridView dgv)
        {
            foreach (var dgvcolumn in dgv.Columns)
            {
                var item = dgvcolumn as DataGridViewColumn;
                if (item != null)
                {
                    update_dgvcolumn_text(groupName + "." + dgv.Name, item);
                }
            }
        }

        static private void update_dgvcolumn_text(string groupName, DataGridViewColumn dgvc)
        {
            string str = GetString(string.Format("{0}{1}", (string.IsNullOrEmpty(groupName) ? "" : groupName + "."), dgvc.Name), "");
            if (!string.IsNullOrEmpty(str))
            {
                dgvc.HeaderText = str;
            }
        }

        /// <summary>
        /// Extension entry point; every translation key in the form's tree is prefixed with the
        /// form's Name.
        /// </summary>
        static public void applay_form(this Form form)
        {
            applay_all_controls(form.Name, form);
        }

        /// <summary>
        /// Sets the font, translates this control and dispatches on each child. Menu strips use
        /// their own name as key prefix, combo boxes and grids translate their items or columns,
        /// and every other child is recursed into with the same formName. Children of those three
        /// kinds get neither the font nor a Text lookup of their own.
        /// </summary>
        static public void applay_all_controls(string formName, Control control)
        {
            if (_font != null)
                control.Font = _font;

            update_control_text(formName, control);

            foreach (Control subControl in control.Controls)
            {
                // Compared by type name, so only a runtime type named exactly MenuStrip, or
                // ComboBox below, takes these branches; other subclasses fall through.
                if (subControl.GetType().Name == (new MenuStrip()).GetType().Name)
                {
                    applay_menu(subControl as MenuStrip);
                }
                else if (subControl.GetType().Name == (new ComboBox()).GetType().Name)
                {
                    applay_comboBox(formName, subControl as ComboBox);
                }
                else if (subControl is DataGridView)
                {
                    applay_dataGridView(formName, subControl as DataGridView);
                }
                else
                {
                    applay_all_controls(formName, subControl);
                }
            }
        }

        /// <summary>
        /// Uses the same key rule as update_menu_text: the form itself uses its bare name, e.g.
        /// "frmMain", and a child uses "frmMain.btnOk".
        /// </summary>
        static private void update_control_text(string formName, Control control)
        {
            string key = "";
            if (string.IsNullOrEmpty(formName))
            {
                key = formName;
            }
            else if (formName == control.Name)
            {
                key = formName;
            }
            else
            {
                key = string.Format("{0}{1}", (string.IsNullOrEmpty(formName) ? "" : formName + "."), control.Name);
            }
            string str = GetString(key, "");
            if (!string.IsNullOrEmpty(str))
            {
                control.Text = str;
            }
        }
    }
}
