/*
 * The static constructor runs once, the first time any TestEnv member is touched, so every test
 * that needs the database or member service goes through Url or Call. The assembly attribute stops
 * tests from running in parallel. All tests share one database file, the process-wide POS_DB
 * variable, and the member service's in-memory points and coupon state.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CommonService.PubData;
using CommonService.Utils.Db;
using LanraRio.InnerData;
using LanraRio.Proc;
using MemberService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanraRio.Tests
{
    /// <summary>
    /// 测试环境：由 schema.sql 新建的 SQLite 库（POS_DB），空闲回环端口上的会员服务替身，POS_INTERFACE 第 1 行指向它
    /// </summary>
    public static class TestEnv
    {
        public static readonly string Url;

        static TestEnv()
        {
            string dir = AppContext.BaseDirectory;
            // Port 0 makes the OS pick a free loopback port. The probe is stopped right away so
            // MemberServer can bind the same number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            new MemberServer(Path.Combine(dir, "members.json")).Start(port);
            Url = "http://127.0.0.1:" + port + "/";

            string db = Path.Combine(dir, "test.db");
            // File.Delete does nothing when the file is absent, so the first run and later runs
            // both start from an empty database.
            File.Delete(db);
            // This must come before any DbHelper call, because every connection reads POS_DB when
            // it opens.
            Environment.SetEnvironmentVariable("POS_DB", "Data Source=" + db);
            // The whole schema script runs as one command; the empty anonymous object binds no
            // parameters.
            DbHelper.InsertOrUpdateSqlWithTran(File.ReadAllText(Path.Combine(dir, "schema.sql")), new { });
            DbHelper.InsertOrUpdateSqlWithTran("insert into POS_INTERFACE(ID,NAME,APPKEY,APPSECRET,URL,VAL1,VAL2) values (1,'CRM','till-app','till-secret',:URL,'ORG001','P01')", new { URL = Url });
        }

        /// <summary>
        /// 像收银机一样调用 PosProc.General
        /// </summary>
        public static bool Call(P_Innner_Request req, out R_Innner_Resp resp, out MsgInfo msg)
        {
            object resObj;
            bool ok = PosProc.General(req, out resObj, out msg);
            // The cast expects General to put an R_Innner_Resp (or null) into resObj; any other
            // type throws InvalidCastException.
            resp = (R_Innner_Resp)resObj;
            return ok;
        }
    }
}
