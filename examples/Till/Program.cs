// 示例：扮演收银机，从标准输入读一个请求（P_Innner_Request 的字段，JSON），调用 PosProc.General，
// 输出 resObj 和 msgInfo；General 返回 true 时退出码为 0，否则为 1。
using System;
using CommonService.PubData;
using LanraRio.InnerData;
using LanraRio.Proc;
using Newtonsoft.Json;

namespace Till
{
    public class Program
    {
        public static int Main()
        {
            // All of standard input is read as one JSON document and mapped onto P_Innner_Request
            // by field name.
            P_Innner_Request req = JsonConvert.DeserializeObject<P_Innner_Request>(Console.In.ReadToEnd());
            object resObj;
            MsgInfo msgInfo;
            bool ok = PosProc.General(req, out resObj, out msgInfo);
            // Both out values are printed as one indented JSON object whether General succeeded or
            // not, so a failure still shows msgInfo.
            Console.WriteLine(JsonConvert.SerializeObject(new { resObj, msgInfo }, Formatting.Indented));
            return ok ? 0 : 1;
        }
    }
}
