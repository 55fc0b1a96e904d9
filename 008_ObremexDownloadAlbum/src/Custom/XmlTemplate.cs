using System;
using Obremex.CommonLib.App;

namespace Obremex.Download.Album.Custom
{
    /// <summary>
    /// 保存为 XML 文件的模板（程序目录 Rules\*.xml）。
    /// </summary>
    public class XmlTemplate : ExpertTemplate
    {
        /// <summary>
        /// 模板文件的路径（LoadFromXml 所读的文件），设置窗口保存到这里
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Reads the file and builds the template it describes; null (after logging) when the file
        /// can't be read or is no template.
        /// </summary>
        public static XmlTemplate LoadFromXml(string path)
        {
            try
            {
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                document.Load(path);
                XmlTemplate template = CustomTemplate.LoadFromXml(document);
                if (template != null) template.FilePath = path;
                return template;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                return null;
            }
        }
    }
}
