using System;

namespace AlbumScripts
{
    public class Calc
    {
        public int Add(int a, int b)
        {
            return a + b;
        }

        public string Folder(string shop, int page)
        {
            // Folder("shop", 2) gives "shop/第2页".
            return string.Format("{0}/第{1}页", shop, page);
        }
//debug_begin
        public string Debug()
        {
            return "debug";
        }
//debug_end
    }
}
