using System.IO;
using System.Linq;
using Xunit;

namespace Sites.Tests
{
    /// <summary>
    /// The rules the sites rest on, through the album example: names of sets and files, files already
    /// there, the trial limit without a token, and paging by the server's next-page pattern.
    /// </summary>
    public class RuleTests : IClassFixture<AlbumRun>
    {
        private readonly AlbumRun _run;

        public RuleTests(AlbumRun run)
        {
            _run = run;
        }

        [Fact]
        public void SetAndFileNamesDropWhatAFolderCannotHoldAndFilesTakeTheUrlsExtension()
        {
            // ':', '/', '"' and '?' are dropped from the h1 text. The second file gets no
            // extension because its URL path has none.
            AlbumRun.Result result = _run.Run("http://bj.58.com/ershoufang/30003x.shtml", "FiveEight");
            try
            {
                Assert.True(result.ExitCode == 0, result.Output);
                // <h1>新房/旧房: "对比"?</h1>; .png from the first URL's path, none from the second's
                Assert.Equal(new[] { "新房旧房 对比/1.png", "新房旧房 对比/2" }, result.Files);
            }
            finally
            {
                result.Delete();
            }
        }

        [Fact]
        public void AFileAlreadyThereIsLeftAsItIs()
        {
            // The run is given a new folder so the user's own 2.jpg is already in place before it
            // starts.
            string folder = AlbumRun.NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "朝阳两室一厅"));
            File.WriteAllText(Path.Combine(folder, "朝阳两室一厅", "2.jpg"), "mine");

            AlbumRun.Result result = _run.Run("http://bj.58.com/ershoufang/30001x.shtml", "FiveEight", "", folder);
            try
            {
                Assert.True(result.ExitCode == 0, result.Output);
                Assert.Equal(new[] { "朝阳两室一厅/1.jpg", "朝阳两室一厅/2.jpg", "朝阳两室一厅/3.jpg" }, result.Files);
                Assert.Equal("mine", File.ReadAllText(Path.Combine(folder, "朝阳两室一厅", "2.jpg")));
                // A file that is already there is reported as "there" and left alone. Only 1.jpg
                // and 3.jpg count as saved.
                Assert.Contains("there " + folder + "\\朝阳两室一厅\\2.jpg", result.Output);
                Assert.Equal(2, result.Output.Split('\n').Count(l => l.Contains("saved ")));
            }
            finally
            {
                result.Delete();
            }
        }

        [Fact]
        public void WithoutATokenASetStopsAfterElevenFiles()
        {
            // 13 photos on the page; no login, so Global.Token is empty
            AlbumRun.Result result = _run.Run("http://bj.58.com/ershoufang/30002x.shtml", "FiveEight");
            try
            {
                Assert.True(result.ExitCode == 0, result.Output);
                // Ordinal order puts 10 and 11 straight after 1, the order result.Files is
                // compared in. Thirteen photos give eleven files.
                Assert.Equal(Enumerable.Range(1, 11).Select(i => "十三张图/" + i + ".jpg").OrderBy(f => f, System.StringComparer.Ordinal), result.Files);
            }
            finally
            {
                result.Delete();
            }
        }

        [Fact]
        public void WithoutTheServersNextPagePatternOnlyTheFirstPageIsRead()
        {
            string patterns = Path.Combine(_run.Service.DataFolder, "patterns", "PrireMex.Yupoo.GuanJia.X.json");
            string all = File.ReadAllText(patterns);
            // Lines with the next-page pattern are dropped, and then the comma they leave before
            // the closing bracket, so the JSON still parses.
            File.WriteAllText(patterns, string.Join("\n", all.Split('\n').Where(l => !l.Contains("ppdownloader.nextpage"))).Replace("},\n]", "}\n]"));
            AlbumRun.Result result = _run.Run("http://shoes.x.yupoo.com/albums/9001?uid=1", "PrireMex.Yupoo.GuanJia.X");
            try
            {
                Assert.True(result.ExitCode == 0, result.Output);
                Assert.Equal(new[] { "又拍图片管家_阿杰鞋业/9001/封面.jpg", "又拍图片管家_阿杰鞋业/9001/白色运动鞋.jpg", "又拍图片管家_阿杰鞋业/9001/黑色运动鞋.jpg" }, result.Files);
            }
            finally
            {
                // The full patterns are written back in finally so later tests read the file
                // unchanged.
                File.WriteAllText(patterns, all);
                result.Delete();
            }
        }
    }
}
