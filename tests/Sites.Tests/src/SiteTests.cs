using Xunit;

namespace Sites.Tests
{
    /// <summary>
    /// Each template whose site has its own code, run through the album example on pages made in
    /// the shape its code reads (tests/Sites.Tests/web/HOST/PATH) with the patterns and scripts it asks
    /// the web service for (tests/Sites.Tests/service): the sets and files that land in the folder.
    /// </summary>
    public class SiteTests : IClassFixture<AlbumRun>
    {
        private readonly AlbumRun _run;
        private const string TaobaoOptions = "<Item Key=\"Alibaba.Taobao.AppendFolder\" Value=\"1\"/><Item Key=\"Alibaba.Taobao.Download.Mobile\" Value=\"0\"/>";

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
        // a category: its products over two pages (the next page on the code's own host for relative links)
        [InlineData("http://www.mytx.com/category.htm?categoryId=5", "mytx", "阿里速卖通_丝绸坊/绿围巾/主图.jpg|阿里速卖通_丝绸坊/绿围巾/缩略图.jpg|阿里速卖通_丝绸坊/蓝围巾/主图.jpg|阿里速卖通_丝绸坊/蓝围巾/缩略图.jpg")]
        // the login window confirms with no cookie; the shop's albums page by page (a time stamp each) until
        // a page has none, each album's photos and video from the server scripts
        [InlineData("https://www.szwego.com/static/index.html#/shop_detail/A201801011", "szwego", "小林鞋铺/夏款/1.jpg|小林鞋铺/夏款/2.jpg|小林鞋铺/春款/1.jpg|小林鞋铺/春款/2.jpg|小林鞋铺/春款/视频.mp4|小林鞋铺/秋款/1.jpg|小林鞋铺/秋款/2.jpg")]
        // the first page's pins, then the next ones posted for with its bookmark
        [InlineData("https://www.pinterest.com/search/pins/?q=lake", "Pinterest.Search.Pins", "Pinterest搜索_lake/lake/Frozen lake.jpg|Pinterest搜索_lake/lake/Lake at dawn.jpg|Pinterest搜索_lake/lake/Misty lake.jpg")]
        // the same search on the bare domain, which becomes www
        [InlineData("https://pinterest.com/search/pins/?q=lake", "Pinterest.Search.Pins", "Pinterest搜索_lake/lake/Frozen lake.jpg|Pinterest搜索_lake/lake/Lake at dawn.jpg|Pinterest搜索_lake/lake/Misty lake.jpg")]
        // an album over two pages (the next-page pattern), its cover once
        [InlineData("http://shoes.x.yupoo.com/albums/9001?uid=1", "PrireMex.Yupoo.GuanJia.X", "又拍图片管家_阿杰鞋业/9001/封面.jpg|又拍图片管家_阿杰鞋业/9001/白色运动鞋.jpg|又拍图片管家_阿杰鞋业/9001/红色运动鞋.jpg|又拍图片管家_阿杰鞋业/9001/黑色运动鞋.jpg")]
        // the Wish template's site reads a Pinduoduo goods page (TLS 1.2): main, SKU and detail photos
        [InlineData("https://mobile.yangkeduo.com/goods.html?goods_id=5566", "Wish", "纯棉T恤/SKU1_白色.jpg|纯棉T恤/SKU2_黑色.jpg|纯棉T恤/主图.jpg|纯棉T恤/描述图.jpg")]
        // the product data comes from the responses a browser's scripts fetch; the built-in browser's
        // stand-in hands over the page alone, so no file is found
        [InlineData("https://www.aliexpress.com/item/1005001.html", "Alibaba.Aliexpress", "")]
        // an item: shop, title, main, SKU and description photos and the main video from the server scripts
        // (gbk page), each photo group in its folder (AppendFolder); mobile downloads set off; an item
        // without a video has none
        [InlineData("https://item.taobao.com/item.htm?id=6001", "Alibaba.Taobao", "陶土之家/手工陶瓷杯/SKU/白色.jpg|陶土之家/手工陶瓷杯/SKU/青色.jpg|陶土之家/手工陶瓷杯/主图/1.jpg|陶土之家/手工陶瓷杯/主图/2.jpg|陶土之家/手工陶瓷杯/主图视频.mp4|陶土之家/手工陶瓷杯/描述/1.jpg|陶土之家/手工陶瓷杯/描述/2.jpg", TaobaoOptions)]
        [InlineData("https://item.jiyoujia.com/item.htm?id=6002", "Alibaba.JiYouJia", "木作小院/实木小凳/主图/1.jpg", TaobaoOptions)]
        public void SiteDownloadsItsSetsAndFiles(string url, string number, string files, string config = "")
        {
            AlbumRun.Result result = _run.Run(url, number, config);
            try
            {
                Assert.True(result.ExitCode == (files == "" ? 1 : 0), result.Output);  // 1: nothing found
                Assert.Equal(files.Split(new[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries), result.Files);
            }
            finally
            {
                result.Delete();
            }
        }

        /// <summary>
        /// Keywords, comma-separated, are one set each; a set's pages come from the server's URL formats
        /// (page 1, then 2 up to QuanJingSearch.SpiderMaxCount), a page that is not there adds nothing.
        /// </summary>
        [Fact]
        public void QuanJingSearchesEachKeywordPageByPage()
        {
            AlbumRun.Result result = _run.Run("sunset,moon", "Searcher.QuanJing", "<Item Key=\"QuanJingSearch.SpiderMaxCount\" Value=\"3\"/>");
            try
            {
                Assert.True(result.ExitCode == 0, result.Output);
                Assert.Equal(new[] { "全景图片搜索_sunset/山顶日落.jpg", "全景图片搜索_sunset/海边日落.jpg", "全景图片搜索_sunset/湖上日落.jpg" }, result.Files);
                Assert.Contains("set: 全景图片搜索_moon (0 files)", result.Output);
            }
            finally
            {
                result.Delete();
            }
        }
    }
}
