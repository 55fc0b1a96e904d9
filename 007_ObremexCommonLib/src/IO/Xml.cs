/*
 * Static helpers that store int, bool, string, date and rectangle values as XML attributes on
 * nodes of an XmlDocument, and read them back. Readers fall back to a default when an attribute or
 * child element is absent or does not parse. Writers create the attribute from the owning
 * document, while SetAttributeValue first reuses an existing one. Write and Read pairs share
 * encodings: bools as 1 or 0, and rectangles as a child element with Left, Top, Width and Height
 * attributes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Xml;

namespace Obremex.CommonLib.IO
{
    public class Xml
    {
        public static XmlAttribute SetAttributeValue(XmlDocument document, XmlNode parentNode, string name, string value)
        {
            XmlAttribute attribute = parentNode.Attributes[name];
            // A missing attribute is created and attached before the value is set, so an existing
            // attribute is overwritten in place rather than duplicated.
            if (attribute == null)
            {
                attribute = document.CreateAttribute(name);
                parentNode.Attributes.Append(attribute);
            }
            attribute.Value = value.ToString();
            return attribute;
        }

        public static XmlAttribute SetAttributeName(XmlDocument document, XmlNode parentNode, string name, string value)
        {
            return SetAttributeValue(document, parentNode, name, value);
        }

        public static string GetAttributeValue(XmlDocument document, XmlNode parentNode, string name)
        {
            return GetAttributeValue(parentNode, name);
        }

        public static string GetAttributeValue(XmlNode parentNode,string name) {
            XmlAttribute attribute = parentNode.Attributes[name];
            if (attribute == null)
            {
                // A missing attribute gives an empty string, which looks the same to the caller as
                // an attribute whose value is empty.
                return "";
            }
            return attribute.Value;
        }

        /// <summary>
        /// Read Attributes
        /// </summary>
        public static int ReadIntAttributeValue(XmlNode node, string name, int default_value=0)
        {
            XmlAttribute attr = node.Attributes[name];
            if (attr != null)
            {
                int r = 0;
                // A value that is not a whole int, such as "12px", falls through to default_value,
                // just as a missing attribute does.
                if (int.TryParse(attr.Value, out r))
                {
                    return r;
                }
            }
            return default_value;
        }

        public static bool ReadBoolAttributeValue(XmlNode node, string name,bool default_value=false)
        {
            // The default is passed as 1 or 0, so only a parsed 1 reads as true. For example, "2"
            // gives false, while "true" fails the int parse and returns the default.
            return ReadIntAttributeValue(node,name,default_value?1:0)==1;
        }

        public static string ReadStringAttributeValue(XmlNode node, string name,string default_value="")
        {
            XmlAttribute attr = node.Attributes[name];
            if (attr != null)
            {
                return attr.Value;
            }
            return default_value;
        }

        public static DateTime ReadDateTimeAttributeValue(XmlNode node, string name)
        {
            XmlAttribute attr = node.Attributes[name];
            if (attr != null)
            {
                DateTime r = DateTime.MinValue;
                // Parsing uses the current culture, and a missing or unparsable value yields
                // DateTime.MinValue.
                if (DateTime.TryParse(attr.Value, out r))
                {
                    return r;
                }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Read Node Values
        /// </summary>
        public static Rectangle ReadRectangleNode(XmlNode parentNode, string name)
        {
            Rectangle r = new Rectangle();
            // The name is evaluated as an XPath relative to parentNode. If no child matches, the
            // result is the all-zero rectangle.
            XmlNode node = parentNode.SelectSingleNode(name);
            if (node == null)
            {
                return r;
            }
            // Each absent attribute reads as 0, so a partly written element still gives a
            // rectangle.
            r.X = ReadIntAttributeValue(node, "Left");
            r.Y = ReadIntAttributeValue(node, "Top");
            r.Width = ReadIntAttributeValue(node, "Width");
            r.Height = ReadIntAttributeValue(node, "Height");
            return r;
        }

        /// <summary>
        /// Write Attributes
        /// </summary>
        public static void WriteIntAttributeValue(XmlDocument document, XmlNode node, string name, int v)
        {
            XmlAttribute attr = document.CreateAttribute(name);
            attr.Value = v.ToString();
            node.Attributes.Append(attr);
        }

        public static void WriteStringAttributeValue(XmlDocument document, XmlNode node, string name, string v)
        {
            XmlAttribute attr = document.CreateAttribute(name);
            attr.Value = v.ToString();
            node.Attributes.Append(attr);
        }

        public static void WriteDateTimeAttributeValue(XmlDocument document, XmlNode node, string name, DateTime v)
        {
            XmlAttribute attr = document.CreateAttribute(name);
            // Seconds precision on a 24-hour clock, so reading the value back drops milliseconds
            // and any time-zone kind.
            attr.Value = v.ToString("yyyy-MM-dd HH:mm:ss");
            node.Attributes.Append(attr);
        }

        public static void WriteBoolAttributeValue(XmlDocument document, XmlNode node, string name, bool v)
        {
            // Stored as 1 or 0, the only values ReadBoolAttributeValue maps back exactly.
            WriteIntAttributeValue(document,node,name,v?1:0);
        }

        /// <summary>
        /// Write Node Values
        /// </summary>
        public static void WriteRectangleNode(XmlDocument document, XmlNode parentNode, string name, Rectangle rect)
        {
            XmlNode node = document.CreateElement(name);
            // Left and Top equal the rectangle's X and Y, under the attribute names that
            // ReadRectangleNode reads.
            WriteIntAttributeValue(document, node, "Left", rect.Left);
            WriteIntAttributeValue(document, node, "Top", rect.Top);
            WriteIntAttributeValue(document, node, "Width", rect.Width);
            WriteIntAttributeValue(document, node, "Height", rect.Height);
            parentNode.AppendChild(node);
        }

    }
}
