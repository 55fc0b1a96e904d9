using System;
using System.IO;
using System.Text;

namespace Obremex.CommonLib.IO
{
    /// <summary>
    /// 文件操作类
    /// </summary>
    public class File
    {
        /// <summary>
        /// A missing file gives "". StreamReader honours a BOM and reads UTF-8 otherwise.
        /// </summary>
        public static string readEntireFileContent(string strFilename)
        {
            string text = "";
            if (System.IO.File.Exists(strFilename))
            {
                StreamReader sr = new StreamReader(strFilename);
                text = sr.ReadToEnd();
                sr.Close();
            }
            return text;
        }

        public static MemoryStream readEntireFileContent4Stream(string strFilename)
        {
            // A missing file gives an empty stream, never null.
            MemoryStream text = new MemoryStream();
            if (System.IO.File.Exists(strFilename))
            {
                FileStream fs = new FileStream(strFilename, FileMode.Open, FileAccess.Read);
                int fileLength = (int)(fs.Length);
                byte[] bytes = new byte[fileLength];
                fs.Read(bytes, 0, fileLength);
                fs.Close();
                text = new MemoryStream(bytes);
            }
            return text;
        }

        /// <summary>
        /// The encoding given is overridden when the file starts with a BOM.
        /// </summary>
        public static string readEntireFileContent(string strFilename, System.Text.Encoding encoding)
        {
            string text = "";
            if (System.IO.File.Exists(strFilename))
            {
                StreamReader sr = new StreamReader(strFilename, encoding);
                text = sr.ReadToEnd();
                sr.Close();
            }
            return text;
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="strFilename"></param>
        /// <returns></returns>
        public static bool Delete(string strFilename)
        {
            try
            {
                // A missing file returns false, the same result as a failed delete.
                if (!System.IO.File.Exists(strFilename))
                {
                    return false;
                }
                if (System.IO.File.Exists(strFilename))
                {
                    System.IO.File.Delete(strFilename);
                }
            }
            catch (Exception ex)
            {
                App.Log.OutputException(ex);
                App.Log.OutputInfo("文件删除失败：" + strFilename);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 写入字符串
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool WriteLine(string filename, string data, string encode="utf-8")
        {
            if (data == null)
            {
                return false;
            }
            try
            {
                // Opens the file for appending and writes data unchanged, with no line break
                // added. The file is created if it is absent. An unknown encoding name throws here
                // and gives false. An empty string still creates the file and returns true, unlike
                // the string overload of WriteFileContent.
                StreamWriter sw = new StreamWriter(filename, true, Encoding.GetEncoding(encode));
                sw.Write(data);
                sw.Close();
            }
            catch (Exception ex)
            {
                App.Log.OutputException(ex);
                App.Log.OutputInfo("文件名：" + filename);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 写入文件结果
        /// </summary>
        /// <param name="strFilename"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool WriteFileContent(string strFilename, byte[] data, bool isAppend = false)
        {
            if (data == null)
            {
                return false;
            }
            try
            {
                FileStream fsWrite = null;
                // FileMode.Create truncates an existing file. FileMode.Append creates the file
                // when it is missing.
                if (!isAppend)
                {
                    // 清空
                    fsWrite = new FileStream(strFilename, FileMode.Create);
                }
                else
                {
                    // 继续接下去写入
                    fsWrite = new FileStream(strFilename, FileMode.Append);
                }
                fsWrite.Write(data, 0, data.Length);
                fsWrite.Close();
            }
            catch (Exception ex)
            {
                App.Log.OutputException(ex);
                App.Log.OutputInfo("文件名：" + strFilename);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 写入String到Text文件
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool WriteFileContent(string filename, string data)
        {
            // Encoding.Default is the machine's ANSI code page, so the bytes written depend on
            // system locale settings.
            return WriteFileContent(filename, data, System.Text.Encoding.Default);
        }

        /// <summary>
        /// 按照指定编码写字符串
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="data"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static bool WriteFileContent(string filename, string data, Encoding encoding, bool isAppend = false)
        {
            // An empty string returns false and leaves the file untouched.
            if (string.IsNullOrEmpty(data))
            {
                return false;
            }
            byte[] bytes = encoding.GetBytes(data);
            return WriteFileContent(filename, bytes, isAppend);
        }


        /// <summary>
        /// 获取文件的MD5
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetFileMD5(string filename)
        {
            // The digest is taken over the file's bytes. A missing file passes no bytes.
            return App.Cryptography.MD5.Encrypt(readEntireFileContent4Stream(filename).ToArray());
        }



        /// <summary>
        /// 获取PE文件的编译时间
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static DateTime GetLinkerTimeStamp(string filepath)
        {
            // Assumes the PE header lies within the first 2048 bytes.
            byte[] b = new byte[2048];
            using (System.IO.Stream source = new System.IO.FileStream(filepath,System.IO.FileMode.Open,System.IO.FileAccess.Read))
            {
                source.Read(b, 0, 2048);
            }

            // Offset 60 (0x3C) holds the PE header position. Adding 8 skips the 4-byte signature,
            // the 2-byte machine field and the 2-byte section count to reach TimeDateStamp. For
            // example, a header at 0x80 means the stamp is read at 0x88.
            int i = System.BitConverter.ToInt32(b, System.BitConverter.ToInt32(b, 60) + 8);
            // The stamp counts seconds since the Unix epoch in UTC.
            DateTime d = new System.DateTime(1970, 1, 1, 0, 0, 0);
            d = d.AddSeconds(i);
            // Shifts to local time by adding only the Hours component of the current offset. The
            // result's Kind stays Unspecified.
            d = d.AddHours(TimeZone.CurrentTimeZone.GetUtcOffset(d).Hours);
            return d;
        }

        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static long GetFileSize(string filepath)
        {
            // FileInfo.Length throws FileNotFoundException for a missing file.
            FileInfo fi = new FileInfo(filepath);
            return fi.Length;
        }
    }
}
