// 替身：代替会员（CRM）服务，本机上没有。基于 HttpListener，只绑定 127.0.0.1；设置、会员和优惠券读自 JSON 文件，状态只在内存中。
// 用法：MemberService <端口> [members.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace MemberService
{
    public class MemberServer
    {
        private readonly JObject settings;
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly HttpListener listener = new HttpListener();

        public MemberServer(string settingsFile)
        {
            settings = JObject.Parse(File.ReadAllText(settingsFile));
        }

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            new MemberServer(args.Length > 1 ? args[1] : "members.json").Start(port);
            Console.WriteLine("会员服务替身已启动: http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        // 逐个处理请求，所以内存状态无需加锁
        private void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                JObject reply;
                try
                {
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    reply = Handle(ctx.Request.Url.AbsolutePath.Trim('/'), JObject.Parse(body));
                }
                catch (Exception ex)
                {
                    reply = Fail("请求错误:" + ex.Message);
                }
                if (reply == null)
                {
                    ctx.Response.StatusCode = 404;
                    reply = Fail("未知接口");
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString());
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private JObject Handle(string path, JObject req)
        {
            if (path == "auth/getToken")
            {
                if ((string)req["appid"] != (string)settings["appid"] || (string)req["appsecret"] != (string)settings["appsecret"])
                {
                    return new JObject { ["code"] = "401", ["msg"] = "appid或appsecret错误" };
                }
                string token = Guid.NewGuid().ToString("N");
                tokens.Add(token);
                return new JObject { ["code"] = "200", ["token"] = token };
            }
            if (!tokens.Contains((string)req["token"] ?? ""))
            {
                return Fail("token无效");
            }
            if ((string)req["organId"] != (string)settings["organId"])
            {
                return Fail("organId不符");
            }
            JToken member = settings["members"].FirstOrDefault(m => (string)m["memberId"] == (string)req["userId"]);
            switch (path)
            {
                case "api/sql/get/apiM/meminfo":
                    JArray found = new JArray(settings["members"].Where(m => (string)m["telephone"] == (string)req["telephone"]));
                    return new JObject { ["result"] = "ok", ["count"] = found.Count, ["data"] = found };
                case "addSaleRecord":
                    if (member == null)
                    {
                        return Fail("会员不存在");
                    }
                    member["score"] = (double)member["score"] + (double)req["payTotal"];
                    return Ok(new JObject { ["orderPayNo"] = req["orderPayNo"], ["orderId"] = NewId("SO") });
                case "orderReturn":
                    if (member == null)
                    {
                        return Fail("会员不存在");
                    }
                    member["score"] = (double)member["score"] - (double)req["money"];
                    return Ok(new JObject { ["returnOrderId"] = NewId("RO") });
                case "couponwriteoff":
                    JToken coupon = settings["coupons"].FirstOrDefault(c => (string)c["couponCode"] == (string)req["couponCode"]);
                    if (coupon == null)
                    {
                        return Fail("优惠券不存在");
                    }
                    if ((bool?)coupon["used"] == true)
                    {
                        return Fail("优惠券已核销");
                    }
                    coupon["used"] = true;
                    return Ok(new JObject { ["couponCode"] = coupon["couponCode"], ["writeOffMoney"] = coupon["writeOffMoney"], ["couponType"] = coupon["couponType"] });
                default:
                    return null;
            }
        }

        private static string NewId(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        private static JObject Ok(JObject data)
        {
            return new JObject { ["result"] = "ok", ["data"] = data };
        }

        private static JObject Fail(string msg)
        {
            return new JObject { ["result"] = "fail", ["msg"] = msg };
        }
    }
}
