using System;
using System.Collections.Generic;
using System.IO;
using Obremex.CommonLib.Sqlite;
using Obremex.Download;
using BLL = Obremex.Download.BLL;
using Model = Obremex.Download.Model;
using Xunit;

namespace Download.Tests
{
    /// <summary>
    /// The downloader's local SQLite store (004), on a database file made for each test.
    /// </summary>
    [Collection("sqlite")]
    public class StoreTests : IDisposable
    {
        /// <summary>
        /// A new database file per test. SqlLiteHelper.Instance is shared and its FilePath is
        /// changed below, which is why the class sits in the "sqlite" collection.
        /// </summary>
        private readonly string _db = Path.Combine(Path.GetTempPath(), "download-store-" + Guid.NewGuid().ToString("N") + ".db");

        public void Dispose()
        {
            if (File.Exists(_db)) File.Delete(_db);
        }

        private static bool tableExists(string name)
        {
            // sqlite_master is SQLite's own catalogue of tables.
            return SqlLiteHelper.Instance.hasRecord("select name from sqlite_master where type='table' and name=@p0", name);
        }

        [Fact]
        public void CreateNewDatabaseThenUpgradeAnOldOne()
        {
            DBController controller = new DBController();
            Assert.True(controller.create_new_schema(_db));
            foreach (string t in new[] { "setting", "request_history", "save_history", "favorite", "multi_language" })
            {
                Assert.True(tableExists(t), t);
            }
            Assert.Equal(201810, controller.getDbVersion());

            // an old database: the tool's tables and the setting table, version 201701, no language table
            string old = _db + ".old.db";
            try
            {
                // The shared helper is pointed at a second file to build the old database; finally
                // points it back at _db so later calls and Dispose use the right file.
                SqlLiteHelper.Instance.FilePath = old;
                SqlLiteHelper.Instance.executeNonQuery("create table setting (Id INTEGER PRIMARY KEY, GroupCode varchar(64), Key varchar(256), Value text, Remark text)");
                SqlLiteHelper.Instance.executeNonQuery("PRAGMA user_version = 201701");
                Assert.False(tableExists("multi_language"));
                // Upgrading from 201701 must add multi_language and raise the version to 201810.
                Assert.True(controller.update_schema());
                Assert.True(tableExists("multi_language"));
                Assert.Equal(201810, controller.getDbVersion());
                // a second upgrade leaves the newer database as it is
                Assert.True(controller.update_schema());
            }
            finally
            {
                SqlLiteHelper.Instance.FilePath = _db;
                File.Delete(old);
            }
        }

        [Fact]
        public void RequestHistoryIsKeptOncePerSiteAndUrlNewestFirst()
        {
            new DBController().create_new_schema(_db);
            // The apostrophe in the URL checks that a quote in a value is stored and read back
            // intact.
            Assert.True(BLL.RequestHistory.add_request_history(new Model.RequestHistory { SiteNumber = "Alibaba.Taobao", SiteName = "淘宝", Url = "https://shop1.example/it's" }));
            // the first entry is a day older
            SqlLiteHelper.Instance.executeNonQuery("update request_history set Time=@p0", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"));
            Assert.True(BLL.RequestHistory.add_request_history(new Model.RequestHistory { SiteNumber = "Alibaba.Taobao", SiteName = "淘宝", Url = "https://shop2.example/" }));
            // Re-adding the same site and URL keeps the one backdated row instead of adding a new
            // one, so shop1 stays older than shop2 and is listed second.
            Assert.True(BLL.RequestHistory.add_request_history(new Model.RequestHistory { SiteNumber = "Alibaba.Taobao", SiteName = "淘宝", Url = "https://shop1.example/it's" }));
            Assert.True(BLL.RequestHistory.add_request_history(new Model.RequestHistory { SiteNumber = "Picasa", SiteName = "Picasa", Url = "https://p.example/" }));

            List<Model.RequestHistory> list = BLL.RequestHistory.get_request_history("Alibaba.Taobao", 10);
            Assert.Equal(new[] { "https://shop2.example/", "https://shop1.example/it's" }, list.ConvertAll(h => h.Url).ToArray());
            Assert.Equal("淘宝", list[1].SiteName);
            Assert.True(list[0].Time > list[1].Time);
            // The count argument limits the rows: 1 returns only the newest.
            Assert.Single(BLL.RequestHistory.get_request_history("Alibaba.Taobao", 1));

            // clear_all removes the entries of every site, not only one.
            Assert.True(BLL.RequestHistory.clear_all());
            Assert.Empty(BLL.RequestHistory.get_request_history("Picasa", 10));
        }

        [Fact]
        public void SaveHistoryAndFavoritesKeepEachEntryOnce()
        {
            new DBController().create_new_schema(_db);
            Assert.True(BLL.SaveHistory.add_save_history(new Model.SaveHistory { Folder = @"D:\图片\a" }));
            // The same folder added twice is stored once, so three adds leave two folders.
            Assert.True(BLL.SaveHistory.add_save_history(new Model.SaveHistory { Folder = @"D:\图片\a" }));
            Assert.True(BLL.SaveHistory.add_save_history(new Model.SaveHistory { Folder = @"D:\o'b" }));
            List<Model.SaveHistory> folders = BLL.SaveHistory.get_save_history(10);
            Assert.Equal(2, folders.Count);
            Assert.Contains(folders, f => f.Folder == @"D:\o'b");
            Assert.Single(BLL.SaveHistory.get_save_history(1));

            Assert.True(BLL.Favorite.add_request_history(new Model.Favorite { SiteNumber = "Picasa", Name = "相册", Url = "https://p.example/1", Remark = "备注" }));
            Assert.True(BLL.Favorite.add_request_history(new Model.Favorite { SiteNumber = "Alibaba.Taobao", Name = "店", Url = "https://t.example/" }));
            // the same site and URL again keeps the first name
            Assert.True(BLL.Favorite.add_request_history(new Model.Favorite { SiteNumber = "Picasa", Name = "另一个", Url = "https://p.example/1" }));
            List<Model.Favorite> favorites = BLL.Favorite.get_request_history();
            // The expected order is by SiteNumber, not by the order of adding.
            Assert.Equal(new[] { "Alibaba.Taobao", "Picasa" }, favorites.ConvertAll(f => f.SiteNumber).ToArray());
            Assert.Equal("相册", favorites[1].Name);
            Assert.Equal("备注", favorites[1].Remark);
            // A favorite added without a Remark reads back as an empty string, not null.
            Assert.Equal("", favorites[0].Remark);
        }

        [Fact]
        public void SettingsAreInsertedThenUpdatedById()
        {
            new DBController().create_new_schema(_db);
            // With Id 0 the setting is inserted; once read back it has an Id above 0, and the same
            // call then updates that row.
            Assert.True(BLL.Setting.update_setting(new Model.Setting { GroupCode = "Download", Key = "SaveFolder", Value = @"D:\图片", Remark = "" }));
            Model.Setting s = BLL.Setting.get_setting("SaveFolder");
            Assert.True(s.Id > 0);
            Assert.Equal(@"D:\图片", s.Value);

            s.Value = "E:\\it's";
            Assert.True(BLL.Setting.update_setting(s));
            Assert.Equal("E:\\it's", BLL.Setting.get_setting_value("SaveFolder"));
            // The update changed the one row rather than adding a second.
            Assert.Single(BLL.Setting.get_setting());
            // A missing key gives "" from get_setting_value but null from get_setting.
            Assert.Equal("", BLL.Setting.get_setting_value("Missing"));
            Assert.Null(BLL.Setting.get_setting("Missing"));
        }
    }
}
