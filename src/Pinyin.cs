/*
 * Builds an uppercase initials string. ASCII letters and digits pass through uppercased and other
 * ASCII is dropped. Every other character is encoded as GB2312, and its two-byte code is placed
 * between the boundaries in areacode to pick a letter.
 */
using System.Text;

/// <summary>
/// 汉字拼音首字母
/// </summary>
public class Pinyin
{
    // GB2312 一级汉字按拼音排序,以下为各声母第一个字的区位码(I、U、V 无字)
    private static readonly int[] areacode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
    private static readonly string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";

    /// <summary>
    /// 取每个汉字的拼音首字母(大写),字母和数字照录,其他字符略去
    /// </summary>
    public static string GetFirst(string str)
    {
        StringBuilder sb = new StringBuilder();
        Encoding gb = Encoding.GetEncoding("gb2312");
        foreach (char c in str)
        {
            if (c < 128)
            {
                if (char.IsLetterOrDigit(c)) sb.Append(char.ToUpper(c));
                continue;
            }
            byte[] b = gb.GetBytes(c.ToString());
            // A character GB2312 cannot encode becomes a single fallback byte and is skipped.
            if (b.Length < 2) continue;
            int code = b[0] * 256 + b[1];
            // There are 24 boundaries and 23 letters. Letter i covers codes from areacode[i] up to
            // but not including areacode[i+1], so a code below the first boundary, or at or above
            // the last, adds nothing.
            for (int i = 0; i < letters.Length; i++)
            {
                if (code >= areacode[i] && code < areacode[i + 1])
                {
                    sb.Append(letters[i]);
                    break;
                }
            }
        }
        return sb.ToString();
    }
}
