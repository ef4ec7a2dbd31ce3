// 替身：代替厂商共享库 CommonService.PubData（不在本仓库中），只含本项目调用的成员。
using System;

namespace CommonService.PubData
{
    public class MsgInfo
    {
        public string code;
        public string msg;
    }

    public class ErrorMsg
    {
        private static MsgInfo Make(string code, string msg)
        {
            return new MsgInfo { code = code, msg = msg };
        }

        public static MsgInfo E1002(string method, string msg, Exception ex, string tip)
        {
            return Make("1002", msg + ex.Message);
        }

        public static MsgInfo E2001(string msg)
        {
            return Make("2001", msg);
        }

        public static MsgInfo E2001(string method, string msg, string tip)
        {
            return Make("2001", msg);
        }

        public static MsgInfo E2002(string msg)
        {
            return Make("2002", msg);
        }

        public static MsgInfo E3001(string method, string msg, string tip)
        {
            return Make("3001", msg);
        }
    }

    public class TipsMsg
    {
        public static string GetTipInfo(string code)
        {
            switch (code)
            {
                case "20042":
                    return "数据保存失败，请重试";
                default:
                    return "";
            }
        }
    }

    /// <summary>
    /// 支付结果：金额单位为分
    /// </summary>
    public class R_PosO2OPay
    {
        public int actTotalFee;
        public int couponFee;
        public int couponFee_Shop;
        public string transactionId;
        public string outTradeNo;
        public string param1;
        public string param2;
    }

    /// <summary>
    /// 付款记录
    /// </summary>
    public class P_PosO2OPay
    {
        public string Orderno { get; set; }
        public string PayCode { get; set; }
        public string PosId { get; set; }
        public string ReceiptNo { get; set; }
        public string AppType { get; set; }
        public string BuyerCode { get; set; }
        public string Guid { get; set; }
    }
}
