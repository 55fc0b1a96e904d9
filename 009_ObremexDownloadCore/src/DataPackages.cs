using System.Collections.Generic;
using Obremex.CommonLib.Model.Tables;

namespace Obremex.Download.Core
{
    /// <summary>
    /// 导出的数据表：表头和数据行，单元格按 (x, y) 存放，y = 0 为表头
    /// </summary>
    public class DataPackages
    {
        public DataPackages()
        {
            ColumnPosition = new Position();
            CurrentPosition = new Position();
            // The lists are sorted, so walking them gives rows in y order and each row's cells in
            // x order.
            Rows = new SortedDictionary<int, SortedDictionary<int, Cell>>();
        }

        /// <summary>
        /// 表头最后一列的位置
        /// </summary>
        public Position ColumnPosition { get; set; }

        /// <summary>
        /// 下一行写入的位置
        /// </summary>
        public Position CurrentPosition { get; set; }

        /// <summary>
        /// 行号 → (列号 → 单元格)
        /// </summary>
        public SortedDictionary<int, SortedDictionary<int, Cell>> Rows { get; private set; }

        /// <summary>
        /// A later call for the same (x, y) overwrites the earlier cell. Rows are made on first
        /// use.
        /// </summary>
        public void set_cell(int x, int y, Cell cell)
        {
            if (!Rows.ContainsKey(y)) Rows[y] = new SortedDictionary<int, Cell>();
            Rows[y][x] = cell;
        }

        public Cell get_cell(int x, int y)
        {
            // A missing row or a missing column both give null.
            if (!Rows.ContainsKey(y) || !Rows[y].ContainsKey(x)) return null;
            return Rows[y][x];
        }

        /// <summary>
        /// 表头的一列
        /// </summary>
        public void add_column(int x, int y, string text)
        {
            // The header row is y = 0, so callers pass 0 for y here.
            set_cell(x, y, new Cell() { value = text, type = ValueType.Text });
        }
    }
}
