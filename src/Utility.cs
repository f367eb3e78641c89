/*
 * Regex validation helpers; the URL check runs a fixed host-and-path pattern through the general
 * matcher.
 */
using System.Text.RegularExpressions;

public class Utility
{
    /// <summary>
    /// 判斷是否為正確網址格式
    /// </summary>
    public static bool CheckIsUrlFormat(string strValue)
    {
        return Utility.CheckIsFormat(@"^(http://)?([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?$", strValue);
    }

    /// <summary>
    /// 判斷是否符合特定格式
    /// </summary>
    public static bool CheckIsFormat(string strRegex, string strValue)
    {
        // Null, empty or whitespace-only input returns false before the regex runs.
        if (strValue == null || strValue.Trim() == string.Empty || !new Regex(strRegex).IsMatch(strValue))
            return false;
        else
            return true;
    }
}
