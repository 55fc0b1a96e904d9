using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Files = Obremex.Gather.BLL.FileEntity;

namespace Gather.Tests
{
    /// <summary>Gathered files saved in one batch.</summary>
    [Collection("db")]
    public class FileEntityTests
    {
        private static List<Obremex.Gather.FileEntity> Gathered(params string[] names)
        {
            return names.Select(n => new Obremex.Gather.FileEntity { Name = n, Id = n, Url = "http://img.shop.test/" + n + ".jpg", ExtName = "jpg", Time = "2024-05-06 07:08:09" }).ToList();
        }

        [Fact]
        public void BatchInsertSavesEachFileOnceForItsRequest()
        {
            // Random request ids keep these rows apart from earlier runs; the second batch uses
            // the next id.
            int first = new Random().Next(100000, 200000), second = first + 1;
            var files = Gathered("a", "b");
            // A time that cannot be read is stored as 1980-01-01.
            files[1].Time = "not a time";

            Assert.True(Files.batchInsert(first, files));
            Assert.True(Files.batchInsert(second, Gathered("c")));

            var rows = Obremex.Gather.BLL.Dummy.FileEntity.GetAll();
            // Ordered by FileId so the rows follow insertion order, a then b.
            var mine = rows.Where(r => r.UserRequestId == first).OrderBy(r => r.FileId).ToList();
            Assert.Equal(new[] { "a", "b" }, mine.Select(r => r.Filename));
            Assert.Equal("http://img.shop.test/a.jpg", mine[0].FileUrl);
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), mine[0].FileTime);
            Assert.Equal(new DateTime(1980, 1, 1), mine[1].FileTime);
            // Every inserted row starts out as "New".
            Assert.All(mine, r => Assert.Equal("New", r.Status));
            // The second batch stays under its own request id.
            Assert.Single(rows, r => r.UserRequestId == second);
        }

        [Fact]
        public void BatchInsertKeepsTheDescription()
        {
            // A range apart from the other test's ids.
            int id = new Random().Next(300000, 400000);
            var files = Gathered("d");
            files[0].Description = "正面";
            Assert.True(Files.batchInsert(id, files));
            Assert.Equal("正面", Obremex.Gather.BLL.Dummy.FileEntity.GetAll().Single(r => r.UserRequestId == id).FileDescription);
        }
    }
}
