/*
 * A Site subclass whose three overrides pass input checking, task detachment and item detachment
 * to the inherited helpers RequestRule, DetachTask and DetachItems, and return their results
 * unchanged.
 */
using System;
using Obremex.CommonLib;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Net;
using System.Web;
using System.Windows.Forms;
using Obremex.CommonLib.Util;
using Uri = Obremex.CommonLib.Net.Uri;
using Obremex.Download.Core;

using IronPython.Hosting;
using IronPython.Runtime;
using System.Windows;
using Newtonsoft.Json.Linq;
using Obremex.Download.Engine;


namespace Obremex.Download.Album
{
    public class AISite : Site
    {
        public AISite()
            : base()
        {

        }

        public override string check_input(string url)
        {
            return RequestRule(url);
        }

        public override bool detach_tasks()
        {
            return DetachTask();
        }

        /// <summary>
        /// The set is forwarded as given, with no null check at this level.
        /// </summary>
        public override void detach_items(Set set)
        {
            DetachItems(set);
        }
    }
}
