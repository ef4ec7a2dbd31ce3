/*
 * Integration tests that send each trade type through TestEnv.Call and then read ORDER_THIRDCRM
 * and ORDER_PAYMENT_DETAIL to check what was stored. Ok requires true with ReturnCode "00", and
 * Refused requires false with a given code. Points and coupon use live in the member service's
 * memory for the whole run. So tests compare a member's points before and after a trade instead of
 * checking fixed values.
 */
using System;
using System.Data;
using CommonService.PubData;
using CommonService.Utils.Db;
using LanraRio.Bussiness;
using LanraRio.Data;
using LanraRio.DBProc;
using LanraRio.InnerData;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LanraRio.Tests
{
    /// <summary>
    /// 每种交易从 PosProc.General 经会员服务替身和 SQLite 走一遍
    /// </summary>
    public class TradeTests
    {
        private static P_Innner_Request GetMem(string orderNo, string telephone)
        {
            return new P_Innner_Request { TradeType = "GETMEM", OrderNo = orderNo, Telephone = telephone };
        }

        private static P_Innner_Request Return(string orderNo, string refundNo)
        {
            // TotalFee is in cents, so "500" should lower the member's points by 5. RefundNo names
            // the earlier order whose stored member record the return looks up.
            return new P_Innner_Request { TradeType = "ORDERRETURN", OrderNo = orderNo, RefundNo = refundNo, TotalFee = "500", Num = "1" };
        }

        private static R_Innner_Resp Ok(P_Innner_Request req)
        {
            R_Innner_Resp resp;
            MsgInfo msg;
            // On failure the assertion message shows msg.msg, or an empty string when General gave
            // no MsgInfo.
            Assert.True(TestEnv.Call(req, out resp, out msg), msg == null ? "" : msg.msg);
            Assert.Equal("00", resp.ReturnCode);
            return resp;
        }

        private static R_Innner_Resp Refused(P_Innner_Request req, string returnCode)
        {
            R_Innner_Resp resp;
            MsgInfo msg;
            Assert.False(TestEnv.Call(req, out resp, out msg));
            Assert.Equal(returnCode, resp.ReturnCode);
            return resp;
        }

        private static double Score(string telephone)
        {
            // Each call uses a new GUID order number, so reading points opens a fresh order row
            // and never collides with an order under test. Data is the member array and [0] is the
            // first match.
            return (double)((JArray)Ok(GetMem("SCORE-" + Guid.NewGuid().ToString("N"), telephone)).Data)[0]["score"];
        }

        private static DataRow CrmRow(string orderNo)
        {
            // Exactly one row per order number is required, which also catches duplicate inserts.
            DataTable dt = DbHelper.SelectAll("select * from ORDER_THIRDCRM where ORDERNO = :ORDERNO", new { ORDERNO = orderNo });
            Assert.Equal(1, dt.Rows.Count);
            return dt.Rows[0];
        }

        private static DataTable PayLines(string orderNo)
        {
            return DbHelper.SelectAll("select * from ORDER_PAYMENT_DETAIL where ORDERNO = :ORDERNO", new { ORDERNO = orderNo });
        }

        [Fact]
        public void GetMem_FindsMemberAndOpensOrderRow()
        {
            R_Innner_Resp resp = Ok(GetMem("M-1", "13800000001"));
            Assert.Equal(1001, (int)((JArray)resp.Data)[0]["memberId"]);
            DataRow row = CrmRow("M-1");
            // SQLite hands integers back as Int64 and SelectAll keeps the raw values, so expected
            // numbers are written as long literals.
            Assert.Equal(1001L, row["HYID"]);
            Assert.Equal("C1001", row["HYKNO"]);
            Assert.Equal("13800000001", row["TELEPHONE"]);
            Assert.Equal("金卡会员", row["GRADE"]);
            // CLLX is 0 after GETMEM; the sale test expects 1 and the return tests expect 2.
            Assert.Equal(0L, row["CLLX"]);

            // A phone number no member has is refused with "01".
            Refused(GetMem("M-2", "13900000000"), "01");
        }

        [Fact]
        public void AddSaleRecord_AddsPointsAndClosesOrderRow()
        {
            // GETMEM opens the order row that the sale then updates. The later Telephone value
            // "1001" is the memberId this phone number resolves to.
            Ok(GetMem("S-1", "13800000001"));
            double before = Score("13800000001");
            R_Innner_Resp resp = Ok(new P_Innner_Request
            {
                TradeType = "ADDSALERECORD", OrderNo = "S-1", Telephone = "1001", OutTradeNo = "PAY-1", ShopId = "8", ShopName = "一号店",
                OrderStatus = "001", TotalFee = "12345", Attach = "[{\"goodId\":\"G1\",\"price\":399,\"num\":3,\"total\":1197}]"
            });
            // 12345 cents becomes 123.45 points. The comparison uses 6 decimal places because
            // points are doubles.
            Assert.Equal(before + 123.45, Score("13800000001"), 6);
            DataRow row = CrmRow("S-1");
            Assert.Equal(1L, row["CLLX"]);
            // WBDDH holds the orderId the member service generated for this sale.
            Assert.Equal((string)((JObject)resp.Data)["orderId"], row["WBDDH"]);
        }

        [Fact]
        public void OrderReturn_TakesPointsBackOnce()
        {
            Ok(GetMem("RS-1", "13800000001"));
            double before = Score("13800000001");
            // RefundNo "RS-1" is the order opened by GETMEM, and the card number, phone and grade
            // in the reply come from that stored row.
            R_OrderReturn data = (R_OrderReturn)Ok(Return("R-1", "RS-1")).Data;
            Assert.Equal("C1001", data.cardNo);
            Assert.Equal("13800000001", data.telephone);
            Assert.Equal("金卡会员", data.nameAndGrade);
            Assert.Equal(before - 5, Score("13800000001"), 6);
            DataRow row = CrmRow("R-1");
            Assert.Equal(2L, row["CLLX"]);
            Assert.Equal(data.returnOrderId, row["WBDDH"]);
        }

        [Fact]
        public void OrderReturn_FallsBackToOlderOrderTable()
        {
            // The member record exists only in SKTORDER_THIRDCRM, so the return succeeds only if
            // the lookup reaches that table when ORDER_THIRDCRM has no row.
            DbHelper.InsertOrUpdateSqlWithTran("insert into SKTORDER_THIRDCRM(ORDERNO,HYID,HYKNO,TELEPHONE,GRADE) values ('OLD-1',1002,'C1002','13800000002','银卡会员')", new { });
            Assert.Equal("C1002", ((R_OrderReturn)Ok(Return("R-2", "OLD-1")).Data).cardNo);
        }

        [Fact]
        public void OrderReturn_WithoutMemberRecordAnswers02()
        {
            // With no member record in either table the return is refused with "02".
            Refused(Return("R-3", "NO-SUCH"), "02");
        }

        [Fact]
        public void ProcessVoucher_WritesPaymentLineOnce()
        {
            P_Innner_Request req = new P_Innner_Request { TradeType = "PROCESSVOUCHER", OrderNo = "V-1", CouponCode = "CP0001", ShopId = "8", OrderMoney = "5000", Skfs = "other" };
            Ok(req);
            DataTable dt = PayLines("V-1");
            Assert.Equal(1, dt.Rows.Count);
            // INX numbers payment lines within an order starting at 1. SKJE holds the written-off
            // amount as an integer.
            Assert.Equal(1L, dt.Rows[0]["INX"]);
            Assert.Equal("other", dt.Rows[0]["SKFS"]);
            Assert.Equal(1250L, dt.Rows[0]["SKJE"]);
            Assert.Equal("CP0001", dt.Rows[0]["PARAM1"]);
            Assert.Equal("1", dt.Rows[0]["PARAM2"]);

            // Writing off the same coupon again fails at the member service, and its message
            // surfaces in ReturnMsg.
            Assert.Contains("优惠券已核销", Refused(req, "01").ReturnMsg);

            // 同一单的第二张券另起一行，同一笔销售重复保存只留一行
            req.CouponCode = "CP0002";
            Ok(req);
            Assert.Equal(2, PayLines("V-1").Rows.Count);
            MsgInfo msg;
            object sale = new { orderId = "O-9", orderPayNo = "PAY-9" };
            // The same sale is saved twice with identical arguments, and the table must still hold
            // one line for V-2.
            Assert.True(PosDBProc.SavePaymentDetail("ADDSALERECORD", "V-2", "1001", "other", sale, out msg));
            Assert.True(PosDBProc.SavePaymentDetail("ADDSALERECORD", "V-2", "1001", "other", sale, out msg));
            Assert.Equal(1, PayLines("V-2").Rows.Count);
        }

        [Fact]
        public void GetToken_WrongSecretGivesServiceMsg()
        {
            string token;
            MsgInfo msg;
            // The service rejects the wrong secret, and its message must reach msg.msg.
            Assert.False(PosBussiness.GetToken(new P_GetToken { Appid = "till-app", Appsecret = "wrong", Url = TestEnv.Url }, out token, out msg));
            Assert.Contains("appid或appsecret错误", msg.msg);
        }
    }
}
