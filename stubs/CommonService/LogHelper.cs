// 替身：代替厂商共享库 CommonService 的日志类（不在本仓库中），只写标准错误。
using System;

namespace CommonService
{
    public class LogHelper
    {
        public static void Info(string msg)
        {
            Info(msg, "");
        }

        public static void Info(string msg, string name)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + name + " " + msg);
        }
    }
}
