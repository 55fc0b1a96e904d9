using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Obremex.CommonLib.App;
using Obremex.CommonLib.IO;
using Obremex.CommonLib.Net;

namespace Obremex.LiveUpdate
{
    /// <summary>
    /// The update job that MainForm polls. LaunchTask reads the update list from the address in
    /// config.xml (UpdateServer), downloads each file whose ServerVersion is larger than its
    /// LocalVersion into its LocalFolder and deletes the files marked Delete, in a background thread.
    /// The local versions are kept in version.xml beside the exe (config.xml's format, Key =
    /// LocalFolder + Name).
    /// </summary>
    public class RequestHelper
    {
        private static RequestHelper _Instance;

        /// <summary>
        /// One shared job for the whole program, so LaunchTask and stop always act on the same
        /// thread and request.
        /// </summary>
        public static RequestHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new RequestHelper();
                }

                return _Instance;
            }
        }

        public string CurrentProcessMessage { get; set; }
        public UpdateStatus Status { get; set; }
        public string CurrentFileName { get; set; }
        public long CurrentFileLength { get; set; }
        public long CurrentFileDownloadedLength { get; set; }

        private Thread _thread;
        private volatile bool _isStop;
        private HttpWebRequest _request;
        private Config _versions;

        public void LaunchTask()
        {
            // Aborts and joins any earlier run first, so two threads never write version.xml or
            // these properties at the same time.
            stop();

            // stop() left the flag set; it is cleared only after the old thread has ended, so the
            // old thread still saw the stop.
            _isStop = false;
            CurrentProcessMessage = "开始检测更新...";
            CurrentFileName = "";
            // The form reads the length before the downloaded length, so the downloaded length is
            // lowered first and raised last: the bar's Value never passes its Maximum.
            CurrentFileDownloadedLength = 0;
            CurrentFileLength = 0;
            Status = UpdateStatus.Updating;

            _thread = new Thread(run);
            // A background thread lets the process exit while a download is still running.
            _thread.IsBackground = true;
            _thread.Start();
        }

        /// <summary>
        /// Sets the flag, aborts the request in flight so a blocked GetResponse or Read throws at
        /// once, then waits for the thread. It is called again by LaunchTask, so it must cope with
        /// no thread having been started.
        /// </summary>
        public void stop()
        {
            _isStop = true;

            // Copied to a local because download's finally may set _request to null between the
            // check and the Abort.
            HttpWebRequest request = _request;
            if (request != null)
            {
                request.Abort();
            }

            // Joining from the worker thread itself would never return.
            if (_thread != null && _thread != Thread.CurrentThread)
            {
                _thread.Join();
            }
            _thread = null;
        }

        private void run()
        {
            try
            {
                CurrentProcessMessage = "正在获取更新列表...";
                List<FileObject> files = get_update_list();
                if (files == null)
                {
                    fail("无法获取更新列表");
                    return;
                }

                foreach (FileObject file in files)
                {
                    // Checked between files; a stop during a download is caught inside download.
                    if (_isStop)
                    {
                        // A stop leaves Status as Updating and keeps the last message.
                        return;
                    }

                    switch (file.Action)
                    {
                        case ActionStatus.Update:
                            CurrentProcessMessage = "正在下载：" + file.Name;
                            if (!download(file))
                            {
                                fail("下载失败：" + file.Name);
                                return;
                            }
                            // Written only after the file is on disk, so a file that failed keeps
                            // its old version in version.xml.
                            save_version(file, file.ServerVersion);
                            break;
                        case ActionStatus.Delete:
                            CurrentProcessMessage = "正在删除：" + file.Name;
                            CurrentFileName = file.Name;
                            File.Delete(file.Filepath);
                            // The key is kept with an empty version rather than removed.
                            save_version(file, "");
                            break;
                    }
                }

                CurrentProcessMessage = "更新完成";
                Status = UpdateStatus.Successed;
            }
            catch (Exception ex)
            {
                Log.OutputException(ex);
                fail(ex.Message);
            }
        }

        private void fail(string msg)
        {
            Log.OutputInfo(msg);
            CurrentProcessMessage = "更新失败：" + msg;
            Status = UpdateStatus.Failed;
        }

        /// <summary>
        /// The list is XML: &lt;UpdateList&gt;&lt;File Name LocalFolder ServerUrl ServerVersion Action/&gt;...;
        /// ServerUrl may be relative to the list's address, Action is Update (the default) or Delete.
        /// Null when the list can't be had.
        /// </summary>
        private List<FileObject> get_update_list()
        {
            string url = Global.Instance.config.getValue("UpdateServer");
            // Appended with "?" or "&" depending on whether the address already has a query. For
            // example, "list.xml?a=1" with code "X Y" becomes "list.xml?a=1&ProductCode=X%20Y".
            if (!String.IsNullOrEmpty(Global.Instance.CallerProductCode))
            {
                url += (url.Contains("?") ? "&" : "?") + "ProductCode=" + System.Uri.EscapeDataString(Global.Instance.CallerProductCode);
            }

            // Null is the only failure checked here. A malformed list throws in Load and ends up
            // in run's catch.
            byte[] data = WebRequestHelper.getByteDataFromUrl(url, "", null);
            if (data == null)
            {
                return null;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(new System.IO.MemoryStream(data));

            // Reread on every run. Without version.xml the store stays empty, every LocalVersion
            // is "" and IsLoaded stays false.
            _versions = new Config();
            _versions.setFilename(Application.StartupPath + "\\version.xml");
            if (System.IO.File.Exists(Application.StartupPath + "\\version.xml"))
            {
                _versions.loadConfig();
            }

            List<FileObject> files = new List<FileObject>();
            foreach (XmlNode node in doc.SelectNodes("/UpdateList/File"))
            {
                FileObject file = new FileObject();
                file.Name = Xml.ReadStringAttributeValue(node, "Name");
                file.LocalFolder = Xml.ReadStringAttributeValue(node, "LocalFolder");
                // A relative ServerUrl is resolved against the list's address (its folder, query
                // dropped). An absolute one is used as it is.
                file.ServerUrl = new System.Uri(new System.Uri(url), Xml.ReadStringAttributeValue(node, "ServerUrl")).AbsoluteUri;
                file.ServerVersion = Xml.ReadStringAttributeValue(node, "ServerVersion");
                // LocalFolder and Name are joined with no separator, the same key save_version
                // writes.
                file.LocalVersion = _versions.getValue(file.LocalFolder + file.Name);
                file.check_action(Xml.ReadStringAttributeValue(node, "Action", "Update"));
                files.Add(file);
            }
            return files;
        }

        private void save_version(FileObject file, string version)
        {
            _versions.setValue(file.LocalFolder + file.Name, version);
            // Forced, because when version.xml did not exist loadConfig was skipped and a plain
            // save would be refused. The file is rewritten after every file, so progress survives
            // a later failure.
            _versions.save(true);
        }

        private bool download(FileObject file)
        {
            string filepath = file.Filepath;

            CurrentFileName = file.Name;
            CurrentFileDownloadedLength = 0;
            CurrentFileLength = 0;

            HttpWebResponse response = null;
            try
            {
                // Kept in the field so stop can abort it from the UI thread.
                _request = (HttpWebRequest)WebRequest.Create(file.ServerUrl);
                // A null proxy bypasses the system proxy settings.
                _request.Proxy = null;
                // Ten seconds for the response and for each read, so a stalled server ends the
                // download with an exception.
                _request.Timeout = 10000;
                _request.ReadWriteTimeout = 10000;
                response = (HttpWebResponse)_request.GetResponse();

                // Without a Content-Length the bar stays empty until the file is done.
                long length = response.ContentLength;
                // ContentLength is -1 when the header is missing, and it is clamped to 0.
                CurrentFileLength = length > 0 ? length : 0;

                System.IO.Stream stream = response.GetResponseStream();
                // The whole file is buffered in memory. The target file is untouched until
                // everything has arrived, so a stop or network error leaves the old file in place.
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                byte[] buffer = new byte[10240];
                int count;
                while (!_isStop && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, count);
                    if (length > 0)
                    {
                        // Clamped so a server sending more than Content-Length never pushes the
                        // bar's Value past its Maximum.
                        CurrentFileDownloadedLength = Math.Min(ms.Length, length);
                    }
                }
                if (_isStop)
                {
                    return false;
                }

                return File.WriteFileContent(filepath, ms.ToArray());
            }
            catch (Exception ex)
            {
                Log.OutputInfo(file.ServerUrl);
                Log.OutputException(ex);
                return false;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
                // Cleared so a later stop does not abort a request that has already finished.
                _request = null;
            }
        }
    }
}
