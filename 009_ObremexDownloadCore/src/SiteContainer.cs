using System.Collections.Generic;
using Obremex.CommonLib.Model.Tables;

namespace Obremex.Download.Core
{
    /// <summary>
    /// 站点的容器：一次下载任务的站点和它导出的数据表（Site.Parent）
    /// </summary>
    public class SiteContainer
    {
        public SiteContainer()
        {
            Sites = new List<Site>();
            DataPackages = new DataPackages();
        }

        public List<Site> Sites { get; private set; }

        public DataPackages DataPackages { get; set; }

        public void AddSite(Site site)
        {
            if (site == null || Sites.Contains(site)) return;
            site.Parent = this;
            Sites.Add(site);
        }

        /// <summary>
        /// Writes the cells as the row at CurrentPosition.y, from column CurrentPosition.x on, and
        /// moves CurrentPosition to the next row.
        /// </summary>
        public void AddRow(List<Cell> cells)
        {
            lock (DataPackages)
            {
                int y = DataPackages.CurrentPosition.y;
                int x = DataPackages.CurrentPosition.x;
                foreach (Cell cell in cells)
                {
                    DataPackages.set_cell(x++, y, cell);
                }
                DataPackages.CurrentPosition.y = y + 1;
            }
        }
    }
}
