/*
 * Checks the library's storage and threading helpers one fact at a time: Config saved to and
 * reloaded from an XML file, Log appending to update.log, the single and multi thread managers,
 * the limited queue and keyed caches, the Tree, and the XML, path and MD5 helpers. File tests take
 * a fresh temporary folder from TestPaths.NewFolder, so nothing is there before the test writes
 * it. Thread tests poll with SpinWait.SpinUntil for up to five seconds. They gather callback
 * results under a lock or with Interlocked, because the callbacks run on worker threads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Model;
using Xunit;
using Xml = Obremex.CommonLib.IO.Xml;

namespace CommonLib.Tests
{
    /// <summary>
    /// Config, log, thread managers, caches, tree and XML attributes.
    /// </summary>
    public class StoreTests
    {
        [Fact]
        public void ConfigWritesConfigXmlAndReadsItBack()
        {
            // The folder is new, so loadConfig below returns false and leaves this Config not
            // loaded, which decides what its auto-save does.
            string file = Path.Combine(TestPaths.NewFolder(), "config.xml");
            var config = new Config();
            config.setFilename(file);
            Assert.False(config.loadConfig());
            // A backslash, non-ASCII text and the XML-special <, & and " must come back intact
            // through the second Config, so they have to be escaped on write.
            config.setValue("ResourceSaveFolder", "D:\\相册 <&\"");
            // not loaded: an auto-save writes nothing, a forced save does
            Assert.False(config.setBoolValue("IsLogDebug", true, true));
            Assert.False(File.Exists(file));
            config.setIntValue("Picture.AddWaterMark.Zoom", 50);
            // save(true) writes though nothing was loaded, and it stores every value set so far,
            // including the one whose auto-save wrote nothing.
            Assert.True(config.save(true));

            var read = new Config();
            read.setFilename(file);
            Assert.True(read.loadConfig());
            Assert.Equal("D:\\相册 <&\"", read.getValue("ResourceSaveFolder"));
            Assert.True(read.getBoolValue("IsLogDebug", false));
            Assert.Equal(50, read.getIntValue("Picture.AddWaterMark.Zoom", 100));
            // Keys absent from the file give the caller's default for the typed getters and an
            // empty string from getValue.
            Assert.Equal(100, read.getIntValue("Missing", 100));
            Assert.Equal("def", read.getStringValue("Missing", "def"));
            Assert.Equal("", read.getValue("Missing"));

            // loaded: auto-save writes
            Assert.True(read.setBoolValue("IsLogDebug", false, true));
            // A third Config reads the file again, so this proves the loaded instance's auto-save
            // reached the disk and not only its memory.
            var again = new Config();
            again.setFilename(file);
            again.loadConfig();
            Assert.False(again.getBoolValue("IsLogDebug", true));
        }

        [Fact]
        public void LogAppendsToUpdateLogBesideTheProgram()
        {
            // The GUID makes the text unique in an update.log that may already hold earlier lines,
            // and the non-ASCII prefix must read back unchanged.
            string mark = "日志 " + Guid.NewGuid();
            Log.OutputInfo(mark + " info");
            Log.OutputError(mark + " error");
            Log.OutputException(new InvalidOperationException(mark + " exception"));
            string text = File.ReadAllText(TestPaths.UpdateLog);
            // The three texts are expected side by side in call order, so each call appends its
            // message with nothing between them, and the exception is logged by its message.
            Assert.Contains(mark + " info" + mark + " error" + mark + " exception", text);
        }

        [Fact]
        public void ThreadManagersRunTheWorkUntilItSaysStop()
        {
            var events = new List<ThreadEvent>();
            int runs = 0;
            var single = new SingleThreadManager { SleepTimeout = 1 };
            // The work callback returns whether to go on: ++runs < 5 is true for runs 1 to 4 and
            // false on run 5, so the work runs exactly five times. The event callback locks the
            // list because the worker thread calls it.
            single.CreateThread((e, p) => { lock (events) events.Add(e); }, caller => ++runs < 5, this);
            single.Start();
            Assert.True(SpinWait.SpinUntil(() => { lock (events) return events.Contains(ThreadEvent.Over); }, 5000));
            Assert.Equal(5, runs);
            Assert.Equal(ThreadEvent.Create, events.First());
            Assert.Equal(5, events.Count(e => e == ThreadEvent.Execute));
            Assert.True(single.AddMessage("m"));
            Assert.Equal(new[] { "m" }, single.GetMessage(3));

            // Three workers share 30 units. Interlocked.Decrement returns the new value, and each
            // worker stops the first time it sees 0 or less, so work ends between 0 and -2
            // depending on how the last decrements interleave.
            int work = 30, overs = 0;
            var multi = new MultiThreadManager { SleepTimeout = 1 };
            multi.AddThread(caller => Interlocked.Decrement(ref work) > 0, this, 3, (e, p) => Interlocked.Increment(ref overs));
            Assert.Equal(3, multi.GetThreadCount());
            multi.Start();
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref overs) == 3, 5000));
            Assert.True(work <= 0);
            Assert.False(multi.IsRunning());
            Assert.Equal(new[] { "-------多线程已启动-------\r\n" }, multi.GetMessage(5));
        }

        [Fact]
        public void StopEndsTheWorkers()
        {
            bool end = false;
            var multi = new MultiThreadManager { SleepTimeout = 1 };
            // The work returns true until end is set, so the workers would run forever and only
            // Stop can end them.
            multi.AddThread(caller => !end, this, 2);
            multi.Start();
            multi.Stop();
            bool stopped = SpinWait.SpinUntil(() => !multi.IsRunning(), 5000);
            // end is set only after the wait, so stopped records whether Stop alone ended the
            // workers. Setting it still lets any leftover workers finish.
            end = true;
            Assert.True(stopped);
        }

        [Fact]
        public void DataQuqueHoldsItsLimit()
        {
            var queue = new DataQuque<int> { Limit = 4 };
            Assert.True(queue.EnqueueData(1) && queue.EnqueueData(2) && queue.EnqueueData(3) && queue.EnqueueData(4));
            Assert.False(queue.EnqueueData(5));
        }

        [Fact]
        public void CachesKeepKeysOnceAndHandOutByGroup()
        {
            // With Limit 2, a and b go in. The second b is ignored, so its value stays B, and c
            // pushes out the oldest key, a.
            var cache = new SmartCache<string> { Limit = 2 };
            cache.Enqueue("a", "A");
            cache.Enqueue("b", "B");
            cache.Enqueue("b", "B2");
            cache.Enqueue("c", "C");
            Assert.False(cache.IsInCache("a"));
            Assert.Equal("B", cache.GetValue("b"));
            // The parameterless GetValueByGroup hands each item out once: B and C the first time,
            // nothing the second.
            Assert.Equal(new[] { "B", "C" }, cache.GetValueByGroup());
            Assert.Empty(cache.GetValueByGroup());
            // The group-named overload finds the items handed out above: a count of 1 gives B and
            // -1 gives the rest, C.
            Assert.Equal(new[] { "B", "C" }, cache.GetValueByGroup(1, "showed", "done").Concat(cache.GetValueByGroup(-1, "showed")));
            Assert.Equal(new[] { "B" }, cache.Dequeue(1));
            Assert.Equal(1, cache.Count);

            var list = new SmartList<int>();
            list.Add("x", 1);
            list.Add("y", 2, "old");
            list.Add("x", 3);
            Assert.Equal(2, list.Count);
            Assert.Equal(1, list.GetValue("x"));
            Assert.Equal(2, list.GetValue(1));
            Assert.Equal(new[] { 1 }, list.GetValueByGroup("new"));
            list.Delete("x");
            Assert.False(list.IsIn("x"));
            Assert.Equal(2, list.GetValue(0));

            var queue = new DataQuque<string> { Limit = 3 };
            Assert.True(queue.EnqueueData("1"));
            Assert.Equal(new[] { "1" }, queue.DequeueData(5));
        }

        [Fact]
        public void TheSameKeyAddedFromManyThreadsIsTakenOnce()
        {
            for (int round = 0; round < 200; round++)
            {
                var list = new SmartList<int>();
                var cache = new SmartCache<int>();
                var tree = new Tree();
                // The barrier releases all four threads together so their adds of the same key
                // overlap, and each container must still end with one entry.
                var start = new Barrier(4);
                var errors = new List<Exception>();
                var threads = Enumerable.Range(0, 4).Select(i => new Thread(() =>
                {
                    start.SignalAndWait();
                    try
                    {
                        list.Add("k", i);
                        cache.Enqueue("k", i);
                        tree.AddChild("k", "n", i);
                    }
                    catch (Exception ex) { lock (errors) errors.Add(ex); }
                })).ToList();
                threads.ForEach(t => t.Start());
                threads.ForEach(t => t.Join());
                Assert.Empty(errors);
                Assert.Equal(new[] { 1, 1, 1 }, new[] { list.Count, cache.Count, tree.ChildCount });
            }
        }

        [Fact]
        public void TreeAddsFindsWalksAndDeletes()
        {
            var root = new Tree();
            Tree album = root.AddChild("album", "相册", 1);
            // Adding an existing id returns the node already there and leaves its name unchanged,
            // as the GetValue check below confirms.
            Assert.Same(album, root.AddChild("album", "again", 2));
            album.AddChild("p1", "照片1", null);
            root.AddChild("video", "视频", null);
            var seen = new List<string>();
            root.Traverse = (action, t) => seen.Add(action + ":" + t.Id);
            root.DoTraverse("show", root);
            // The walk is depth first in insertion order: album, then its child p1, then video.
            // The root itself is not reported.
            Assert.Equal(new[] { "show:album", "show:p1", "show:video" }, seen);
            Assert.Equal("相册", root.GetValue("album").Name);
            root.DeleteChild("album");
            Assert.Null(root.GetValue("album"));
            Assert.Equal(1, root.ChildCount);
        }

        [Fact]
        public void XmlAttributesRoundTrip()
        {
            var doc = new XmlDocument();
            XmlNode node = doc.AppendChild(doc.CreateElement("Template"));
            Xml.SetAttributeValue(doc, node, "Name", "相册");
            Xml.WriteIntAttributeValue(doc, node, "Count", 12);
            Xml.WriteBoolAttributeValue(doc, node, "Enable", true);
            Xml.WriteDateTimeAttributeValue(doc, node, "Time", new DateTime(2018, 10, 1, 8, 30, 0));
            Xml.WriteRectangleNode(doc, node, "Rect", new Rectangle(1, 2, 30, 40));

            var read = new XmlDocument();
            read.LoadXml(doc.OuterXml);
            XmlNode n = read.DocumentElement;
            Assert.Equal("相册", Xml.GetAttributeValue(n, "Name"));
            Assert.Equal(12, Xml.ReadIntAttributeValue(n, "Count"));
            Assert.True(Xml.ReadBoolAttributeValue(n, "Enable"));
            Assert.Equal(new DateTime(2018, 10, 1, 8, 30, 0), Xml.ReadDateTimeAttributeValue(n, "Time"));
            Assert.Equal(new Rectangle(1, 2, 30, 40), Xml.ReadRectangleNode(n, "Rect"));
            Assert.Equal(7, Xml.ReadIntAttributeValue(n, "Missing", 7));
        }

        [Fact]
        public void PathPartsOfAFileWithoutExtension()
        {
            // The dot in the folder a.b is not taken for an extension, nor is anything in a URL
            // whose last segment has no dot.
            Assert.Equal("", Obremex.CommonLib.IO.Path.getExtName(@"C:\a.b\file"));
            Assert.Equal("", Obremex.CommonLib.IO.Path.getExtName("http://img.album.test/photo"));
            Assert.Equal("file", Obremex.CommonLib.IO.Path.getFullFileName(@"C:\dir\file"));
            Assert.Equal(@"C:\dir\file.jpg", Obremex.CommonLib.IO.Path.changeExtName(@"C:\dir\file", ".jpg"));
            Assert.Equal(@"C:\a.b\file.jpg", Obremex.CommonLib.IO.Path.changeExtName(@"C:\a.b\file", ".jpg"));
        }

        [Fact]
        public void BareFileNameAndBinaryFileContent()
        {
            Assert.Equal("photo.jpg", Obremex.CommonLib.IO.Path.changeExtName("photo.png", ".jpg"));
            string file = Path.Combine(TestPaths.NewFolder(), "photo.png");
            File.WriteAllBytes(file, WebServerFixture.FileBytes);
            // GetFileMD5 gives the digest as 32 lowercase hex digits with no separators.
            Assert.Equal("d7784ea2c03167e330e201e4d8de5a30", Obremex.CommonLib.IO.File.GetFileMD5(file));   // md5sum
        }
    }
}
