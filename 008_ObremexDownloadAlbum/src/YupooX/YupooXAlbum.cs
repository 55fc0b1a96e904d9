/*
 * Reads an album's photo count from HTML. getPhotoCount takes the text of the first albumstat div,
 * then the digits between "(" and 张, so "(12张)" yields 12. It returns 0 when either match fails or
 * the text does not parse.
 */
using System.Text.RegularExpressions;
using Obremex.Download.Core;

namespace Obremex.Download.Album.YupooX
{
    public class YupooXAlbum : Set
    {
        private static int getPhotoCount(string content)
        {
            //首页AblumCount6张布局，或量高级页AblumCount3张布局
            string pattern = @"(?<=class\=""albumstat"">)(.*?)(?=</div>)";

            Match match = Regex.Match(content, pattern,
                        RegexOptions.Singleline);

            if (!match.Success)
                return 0;

            string pattern2 = @"(?<=\()(.*?)(?=张)";

            Match match2 = Regex.Match(match.Value, pattern2,
                        RegexOptions.Singleline);
            if (!match2.Success)
                return 0;
            int count = 0;
            int.TryParse(match2.Value, out count);
            return count;

        }

    }
}
