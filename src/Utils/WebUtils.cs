/*
 * Joins sorted key-value pairs into a key=value&key=value string.
 */
using System.Collections.Generic;
using System.Text;

namespace LanraRio.Utils
{
    public class WebUtils
    {
        /// <summary>
        /// 把数组所有元素，按照“参数=参数值”的模式用“&”字符拼接成字符串
        /// </summary>
        /// <param name="dicArray">需要拼接的数组</param>
        /// <returns>拼接完成以后的字符串</returns>
        public static string CreateLinkString(SortedDictionary<string, string> dicArray)
        {
            StringBuilder prestr = new StringBuilder();
            // Keys come out in sorted order, so {b:2, a:1} yields "a=1&b=2"; keys and values are
            // appended as they are, without encoding.
            foreach (KeyValuePair<string, string> temp in dicArray)
            {
                prestr.Append(temp.Key + "=" + temp.Value + "&");
            }

            int nLen = prestr.Length;

            //去掉最後一个&字符
            if (nLen > 0)
            {
                // Skipped for an empty dictionary, which returns an empty string.
                prestr.Remove(nLen - 1, 1);
            }

            return prestr.ToString();
        }
    }
}
