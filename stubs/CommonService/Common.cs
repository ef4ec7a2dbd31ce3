// 替身：代替厂商共享库 CommonService.Utils.Common（不在本仓库中）：JSON 用 Newtonsoft.Json，HTTP 用 HttpClient。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CommonService.Utils.Common
{
    public class JsonHelper
    {
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// exclude 按 C# 成员名去掉不上送的字段
        /// </summary>
        public static string ToJson(object obj, bool indented, string[] exclude)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new ExcludeResolver(exclude) };
            return JsonConvert.SerializeObject(obj, indented ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        private class ExcludeResolver : DefaultContractResolver
        {
            private readonly string[] exclude;

            public ExcludeResolver(string[] exclude)
            {
                this.exclude = exclude ?? new string[0];
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                return base.CreateProperties(type, memberSerialization).Where(p => !exclude.Contains(p.UnderlyingName)).ToList();
            }
        }
    }

    public class NetUtils
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// POST JSON；2xx 时返回 true，res 为应答内容，否则 false，res 为错误信息
        /// </summary>
        public static bool PostTrans_Json(string url, string json, ref string res)
        {
            try
            {
                HttpResponseMessage resp = client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).GetAwaiter().GetResult();
                string body = resp.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (resp.IsSuccessStatusCode)
                {
                    res = body;
                    return true;
                }
                res = "HTTP " + (int)resp.StatusCode + " " + body;
            }
            catch (Exception ex)
            {
                res = ex.Message;
            }
            return false;
        }
    }

    public class CommonUtils
    {
        /// <summary>
        /// 四舍五入到整数（分）
        /// </summary>
        public static int RoundMoney(double money)
        {
            return (int)Math.Round(money, MidpointRounding.AwayFromZero);
        }

        public static string MoneyToString(int cents)
        {
            return cents.ToString(CultureInfo.InvariantCulture);
        }
    }
}
