using Xunit;

namespace Sites.Tests
{
    /// <summary>
    /// Job B2: each template whose site has its own code, run through the album example on pages made in
    /// the shape its code reads (tests/Sites.Tests/web/HOST/PATH) with the patterns and scripts it asks
    /// the web service for (tests/Sites.Tests/service): the sets and files that land in the folder.
    /// </summary>
    public class SiteTests : IClassFixture<AlbumRun>
    {
        private readonly AlbumRun _run;

        public SiteTests(AlbumRun run)
        {
            _run = run;
        }

        [Theory]
        // the page title names the one archive behind data-du
        [InlineData("http://picasaweb.google.com/lh/summer", "Picasa", "1/Summer 2015.zip")]
        // <h1> names the set; the pic-list-wrap images, numbered
        [InlineData("http://bj.58.com/ershoufang/30001x.shtml", "FiveEight", "朝阳两室一厅/1.jpg|朝阳两室一厅/2.jpg|朝阳两室一厅/3.jpg")]
        [InlineData("http://kuaibao.qq.com/s/20180101A0ABCD00", "KuaiBao", "秋天的故宫/1.jpg|秋天的故宫/2.jpg")]
        // a gallery (https) and an article page
        [InlineData("https://www.toutiao.com/a6500000001/", "TouTiao.PictureSet", "西湖美景/1.jpg|西湖美景/2.jpg")]
        [InlineData("https://www.toutiao.com/a6500000002/", "TouTiao.PictureSet", "山里的秋天/1.jpg|山里的秋天/2.jpg")]
        // title and photos from the server script vip2
        [InlineData("https://www.houzz.com/projects/12345/modern-kitchen", "HouzzProject", "Modern Kitchen/1.jpg|Modern Kitchen/2.jpg")]
        // the login window confirms with no cookie; the PhotoBlock/GetTitle patterns find the lots
        [InlineData("http://www.sothebys.com/en/auctions/2018/impressionist.html", "Sothebys", "苏富比(Sothebys)/Impressionist and Modern Art/1.jpg|苏富比(Sothebys)/Impressionist and Modern Art/2.jpg")]
        // the forum's albums (the listing page), each album's photos from its JSON list
        [InlineData("http://tieba.baidu.com/f?kw=cat", "XiaoHongShu", "百度贴吧图册_cat/猫片一/橘猫.jpg|百度贴吧图册_cat/猫片一/黑猫.jpg|百度贴吧图册_cat/猫片二/白猫.jpg")]
        // brand names the shop folder; main and description photos
        [InlineData("https://detail.youzan.com/show/goods?alias=2fvx9k", "YouZan", "一号店_山野/复古帆布包/商品主图.jpg|一号店_山野/复古帆布包/商品描述.png")]
        // thumbnail, main photo, SKU photos and a description photo on the code's own host for relative paths
        [InlineData("http://www.mytx.com/product/detail.htm?productId=1001", "mytx", "真丝围巾/主图.jpg|真丝围巾/宝贝SKU_红色.jpg|真丝围巾/宝贝SKU_蓝色.jpg|真丝围巾/描述.jpg|真丝围巾/缩略图.jpg")]
        public void SiteDownloadsItsSetsAndFiles(string url, string number, string files)
        {
            AlbumRun.Result result = _run.Run(url, number);
            try
            {
                Assert.True(result.ExitCode == 0, result.Output);
                Assert.Equal(files.Split('|'), result.Files);
            }
            finally
            {
                result.Delete();
            }
        }
    }
}
