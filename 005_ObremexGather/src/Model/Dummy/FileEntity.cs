/*
 * Serializable property bag for one file found for a user request, tied to that request by
 * UserRequestId.
 */
using Obremex.CommonLib.Architecture;
using System;

namespace Obremex.Gather.Model.Dummy
{
    [Serializable]
    public class FileEntity : ModelObject
    {
        public int UserRequestId { get; set; }//用户请求ID
        public string FileId { get; set; }//文件ID
        public string FileUrl { get; set; }//url
        public string FileUrlBak { get; set; }//url备用
        public string Filename { get; set; }
        public string FileExtName { get; set; }
        /// <summary>
        /// Both DateTime fields start as DateTime.MinValue and the strings start null, since the
        /// constructor assigns nothing.
        /// </summary>
        public DateTime FileTime { get; set; } //文件的时间（原始）
        public string FileDescription { get; set; } //原始备注说明
        public string Status { get; set; } //状态:Ready可下载,
        public DateTime PostTime { get; set; } //发布时间

        public FileEntity() { }
    }
}
