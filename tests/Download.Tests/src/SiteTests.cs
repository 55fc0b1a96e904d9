using System.Collections.Generic;
using System.Threading;
using Obremex.CommonLib.Model.Tables;
using Obremex.Download.Core;
using Obremex.Download.Engine;
using Xunit;

namespace Download.Tests
{
    /// <summary>
    /// The site's login through the shared cookie store, the run control sites poll, and the data
    /// package rows a site exports.
    /// </summary>
    public class SiteTests
    {
        [Fact]
        public void LoginTakesTheCookiesOfEveryCookieDomain()
        {
            // GatherManager.Instance is shared, so it is started and its cookies cleared to drop
            // anything earlier tests left.
            GatherManager.Instance.Start();
            GatherManager.Instance.cookieManager.Clear();
            GatherManager.Instance.cookieManager.AppendCookie("shop.example", "_tb_token_=t1; cna=9");
            GatherManager.Instance.cookieManager.AppendCookie("img.example", "sid=5");
            Site site = new Site();
            // The "sid" cookie of img.example reaches the site only because that domain is listed
            // here.
            site.cookie_domains.Add("img.example");

            Assert.True(site.DoLogin("shop.example", "_tb_token_", "请登录", true));
            Assert.Equal("t1", site.cc.GetValue("_tb_token_"));
            Assert.Equal("5", site.cc.GetValue("sid"));

            // stopped while the login window would be open: the login fails
            GatherManager.Instance.cookieManager.Clear();
            // Stopped and with no token cookie, DoLogin must return false instead of waiting;
            // finally restarts the manager for other tests.
            GatherManager.Instance.Stop();
            try
            {
                Assert.False(site.DoLogin("shop.example", "_tb_token_", "请登录", true));
            }
            finally
            {
                GatherManager.Instance.Start();
            }
        }

        [Fact]
        public void RunPauseBlocksWhilePausedAndStopReleasesIt()
        {
            GatherManager manager = new GatherManager();
            manager.Pause();
            Thread worker = new Thread(() => manager.RunPause());
            worker.Start();
            // Join(300) returning false shows RunPause is still blocked; the 2000 ms joins bound
            // the wait after Resume or Stop.
            Assert.False(worker.Join(300));
            manager.Resume();
            Assert.True(worker.Join(2000));

            manager.Pause();
            worker = new Thread(() => manager.RunPause());
            worker.Start();
            Assert.False(worker.Join(300));
            manager.Stop();
            Assert.True(worker.Join(2000));
            // Stop releases a paused worker as Resume does, and also clears EnableRun.
            Assert.False(manager.EnableRun);
        }

        [Fact]
        public void RowsGoUnderTheHeaderOneAfterAnother()
        {
            Site site = new Site();
            site.Parent.DataPackages.add_column(0, 0, "序号");
            site.Parent.DataPackages.add_column(1, 0, "名称");
            // Row 0 holds the header, so data rows start at y = 1.
            site.Parent.DataPackages.CurrentPosition.y = 1;
            site.Parent.AddRow(new List<Cell> { new Cell { value = "1" }, new Cell { value = "春" }, new Cell { value = "多出的一列" } });
            site.Parent.AddRow(new List<Cell> { new Cell { value = "2" }, new Cell { value = new byte[] { 1 }, type = ValueType.Image } });

            Assert.Equal("名称", site.Parent.DataPackages.get_cell(1, 0).value);
            // A cell past the two header columns is still kept, at column 2.
            Assert.Equal("多出的一列", site.Parent.DataPackages.get_cell(2, 1).value);
            Assert.Equal(ValueType.Image, site.Parent.DataPackages.get_cell(1, 2).type);
            // Two rows added from y = 1 leave the position at 3.
            Assert.Equal(3, site.Parent.DataPackages.CurrentPosition.y);
        }
    }
}
