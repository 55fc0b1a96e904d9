/*
 * Static helpers that split Windows-style paths by hand, using the backslash as the splitting
 * separator, plus a validity check and folder creation that log failures through App.Log. When the
 * separator or dot they look for is missing or at index 0, the splitting methods return the whole
 * input. getFullFileName and changeExtName rely on that by comparing results against the input.
 * Extensions keep their leading dot, so ".txt" rather than "txt".
 */
using System;

namespace Obremex.CommonLib.IO
{
    public class Path
    {
        /// <summary>
        /// 判断文件路径是否是一个物理路径
        /// </summary>
        /// <param name="path"></param>
        public static bool IsPhysicalPath(string path)
        {
            bool isPhysical = true;
            // Null or empty input counts as physical. Otherwise the drive pattern must sit at
            // index 1, so "C:\\x" gives true.
            if (!string.IsNullOrEmpty(path))
            {
                isPhysical = path.Substring(1, 2) == ":\\";
            }
            return isPhysical;
        }

        /// <summary>
        /// 判断文件路径是否有效
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsValid(string path)
        {
            bool isValid = false;
            // The path is valid exactly when GetFileName does not throw. The exception is logged
            // and swallowed, so callers see only false.
            try
            {
                System.IO.Path.GetFileName(path);
                isValid = true;
            }
            catch (Exception ex)
            {
                App.Log.OutputError(path);
                App.Log.OutputException(ex);
            }
            return isValid;

        }

        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="filepath"></param>
        public static void createFolder(string filepath)
        {
            if (!System.IO.Directory.Exists(filepath))
            {
                System.IO.Directory.CreateDirectory(filepath);
                // The folder is checked again after creation, and a failure is only logged, not
                // thrown.
                if (!System.IO.Directory.Exists(filepath))
                {
                    App.Log.OutputInfo("目录创建失败：" + filepath);
                }
            }
        }

        public static string getFolder(string filepath)
        {
            int lastIndex = filepath.LastIndexOf('\\');
            // Example: "C:\\a\\b.txt" gives "C:\\a". A path with no backslash comes back
            // unchanged.
            if (lastIndex <= 0) return filepath;
            return filepath.Substring(0, lastIndex);

        }

        public static string getFolderName(string folder_path)
        {
            // Only one trailing backslash is removed, so "C:\\a\\b\\" gives "b".
            if (folder_path.EndsWith("\\"))
            {
                folder_path = folder_path.Substring(0, folder_path.Length - 1);
            }
            int lastIndex = folder_path.LastIndexOf('\\');
            if (lastIndex <= 0) return folder_path;
            return folder_path.Substring(lastIndex + 1);
        }

        public static string getDriver(string filepath)
        {
            int firstIndex = filepath.IndexOf('\\');
            // Example: "C:\\a" gives "C:".
            if (firstIndex <= 0) return filepath;
            return filepath.Substring(0, firstIndex);
        }

        public static string getExtName(string filepath)
        {
            int dotLast = filepath.LastIndexOf('.');
            if (dotLast <= 0) return filepath;
            string ext = filepath.Substring(dotLast, filepath.Length - dotLast);
            // A dot that belongs to a folder leaves a separator in the tail. For "C:\\a.b\\file"
            // the tail is ".b\\file", so the result is "".
            if (ext.Contains("/") || ext.Contains("\\"))
            {
                return "";
            }
            return ext;
        }

        public static string getFileName(string filepath)
        {
            int dotLast = filepath.LastIndexOf('.');
            if (dotLast <= 0) return filepath;
            int lastIndex = filepath.LastIndexOf('\\');
            if(lastIndex < 0)
            {
                lastIndex = -1;
            }
            // A dot in a folder name is no extension: "C:\\a.b\\file" gives "file".
            if (dotLast < lastIndex) return filepath.Substring(lastIndex + 1);
            // Example: "C:\\a\\.txt" has the dot right after the backslash, so the name is empty.
            if ((dotLast - lastIndex - 1)<=0)
            {
                //以.很始，以\结束
                return "";
            }
            // Example: "C:\\a\\b.txt" has its dot at 6 and backslash at 4, giving Substring(5, 1)
            // = "b".
            return filepath.Substring(lastIndex + 1, dotLast - lastIndex - 1);
        }

        public static string getFullFileName(string filepath)
        {
            string fileName = getFileName(filepath);
            string extName = getExtName(filepath);
            // Without a usable extension, the text after the last backslash is the whole name.
            if (extName == filepath || extName == "") return filepath.Substring(filepath.LastIndexOf('\\') + 1);
            return fileName + extName;
        }

        /// <summary>
        /// 去掉文件名中不允许的字符（\ / : * ? " &lt; &gt; | 和控制字符），并截到 maxLen 个字符
        /// </summary>
        public static string replaceKeyword(string name, int maxLen)
        {
            if (string.IsNullOrEmpty(name)) return "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in name)
            {
                if (!char.IsControl(c) && "\\/:*?\"<>|".IndexOf(c) < 0) sb.Append(c);
            }
            name = sb.ToString().Trim();
            // Trimming happens before truncation. For " a:b?c " with maxLen 2, this gives "abc",
            // then "ab".
            return name.Length > maxLen ? name.Substring(0, maxLen) : name;
        }

        public static string changeExtName(string filepath, string newExtName)
        {
            string folder = getFolder(filepath);
            string fileName = getFileName(filepath);
            // With no dot, getFileName returns the input itself, so the last segment is taken
            // instead. For example, "C:\\a\\b" with ".txt" gives "C:\\a\\b.txt".
            if (fileName == filepath) fileName = getFullFileName(filepath);
            // A bare file name has no folder, so only its extension changes.
            if (filepath.IndexOf('\\') < 0) return fileName + newExtName;
            return string.Format("{0}\\{1}{2}", folder, fileName, newExtName);
        }
    }
}
