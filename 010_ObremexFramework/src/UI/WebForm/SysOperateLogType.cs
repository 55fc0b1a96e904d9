/*
 * A serializable model of one operation-log type, with an id, a name and a creation date.
 */
using System;
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Util;

namespace Obremex.Framework.UI.WebForm
{
    [Serializable]
    public class SysOperateLogType :ModelObject
    {
        public SysOperateLogType()
        {

        }

        public int Id { get; set; }

        public string Name { get; set; }

        public DateTime CreateDate { get; set; }
    }

}
