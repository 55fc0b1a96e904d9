/*
 * Keeps string settings in memory as key/value pairs and stores them in an XML file as Item
 * elements with Key and Value attributes. loadConfig refills the table from the file and marks it
 * loaded. save writes the whole table back, but only once it has loaded or when forced. The typed
 * getters and setters sit on getValue and setValue, storing booleans as "1"/"0" and integers as
 * decimal text. Any load or save failure is logged and returned as false.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Obremex.CommonLib.App
{
    public class Config
    {
        Hashtable ht = new Hashtable();
        /// <summary>
        /// Defaults to config.xml in the startup folder; setFilename replaces it, and setting
        /// appType resets it to this default.
        /// </summary>
        private string _filename = Application.StartupPath + "\\config.xml";
        private AppType _appType;
        public AppType appType
        {
            get { return _appType ; }
            set { _appType = value; _filename = Application.StartupPath + "\\config.xml"; }
        }

        private bool _isLoaded = false;

        public Config()
        {
        }
        public void setFilename(string filename)
        {
            _filename = filename;
        }
        public bool IsLoaded()
        {
            return _isLoaded;
        }
        public bool loadConfig()
        {
            try
            {
                ht.Clear();
                XmlTextReader xmlReader = new XmlTextReader(_filename);
                // With no resolver, DTDs or entities that the file references are not fetched.
                xmlReader.XmlResolver = null;
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Item")
                    {
                        string strKey = xmlReader.GetAttribute("Key");
                        string strValue = xmlReader.GetAttribute("Value");
                        // A repeated Key or a missing Key attribute makes Add throw, so loading
                        // stops, is logged and returns false, and _isLoaded stays as it was while
                        // the table keeps only the earlier items.
                        ht.Add(strKey, strValue);
                    }
                }
                _isLoaded = true;
                xmlReader.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                return false;
            }
		}
        public bool save(bool isForce = false)
        {
            // Without a successful load or isForce nothing is written, so the file is not replaced
            // by a table holding only values set in memory.
            if (!isForce && IsLoaded() == false)
                return false;
            try
            {
                XmlTextWriter xmlWriter = new XmlTextWriter(_filename, Encoding.UTF8);
                xmlWriter.Formatting = Formatting.Indented;
                xmlWriter.WriteStartElement("Configuration");
                // Hashtable enumeration order is unspecified, so items can be written in a
                // different order than they were read.
                foreach (DictionaryEntry de in ht)
                {
                   
                    string strKey = de.Key.ToString();
                    string strValue = de.Value.ToString();
					
                    xmlWriter.WriteStartElement("Item");
                    xmlWriter.WriteAttributeString("Key", strKey);
                    xmlWriter.WriteAttributeString("Value", strValue);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.Close();
                return true;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                return false;
            }
		}
        public string getValue(string strKey)
        {
            if (ht.ContainsKey(strKey))
                return ht[strKey].ToString();
            else
                return "";
        }
		
        public bool setValue(string strKey, string strValue, bool isAutoSave = false)
        {
            if (ht.ContainsKey(strKey))
                ht[strKey] = strValue;
            else
                ht.Add(strKey, strValue);
            // Autosave calls save(false), so it writes nothing and returns false until loadConfig
            // has succeeded.
            if (isAutoSave)
                return save(false);
            return true;
        }
		public string getStringValue(string strKey, string defaultValue)
		{
			string v = getValue(strKey);
			// A stored empty string counts as absent, just like a missing key.
			if (!string.IsNullOrEmpty(v))
				return v;
			else
				return defaultValue;
		}
        public bool getBoolValue(string strKey, bool defaultValue)
        {
            string v = getValue(strKey);
            if (string.IsNullOrEmpty(v))
                return defaultValue;
            // Only "1" or "true" in any letter case gives true; any other non-empty text, such as
            // "yes", gives false rather than the default.
            return v == "1" || v.ToLower() == "true";
        }
        public bool setBoolValue(string strKey, bool value, bool isAutoSave = false)
        {
            return setValue(strKey, value ? "1" : "0", isAutoSave);
        }
        public int getIntValue(string strKey, int defaultValue)
        {
            int v;
            // A missing key or text such as "12a" fails TryParse and returns defaultValue.
            return int.TryParse(getValue(strKey), out v) ? v : defaultValue;
        }
        public bool setIntValue(string strKey, int value, bool isAutoSave = false)
        {
            return setValue(strKey, value.ToString(), isAutoSave);
        }
    }    
}
