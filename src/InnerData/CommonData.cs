/*
 * Holds the trade-type strings that PosProc.General compares against a request's TradeType, plus a
 * mapping from the ChannelType enum to channel names.
 */
namespace LanraRio.InnerData
{
    public class CommonData
    {
        public const string TRADETYPE_SALE = "SALE";
        public const string TRADETYPE_QUERY = "SALEQUERY";
        public const string TRADETYPE_REFUND = "REFUND";
        public const string TRADETYPE_REFUNDQUERY = "REFUNDQUERY";
        public const string INTERFACE_GETMEM = "GETMEM";
        public const string INTERFACE_ADDSALERECORD = "ADDSALERECORD";
        public const string INTERFACE_ORDERRETURN = "ORDERRETURN";
        public const string INTERFACE_PROCESSVOUCHER = "PROCESSVOUCHER";

        public static string GetChannelType(ChannelType channelType)
        {
            switch (channelType)
            {
                case ChannelType.CT_BANK:
                    return "BANK";
                case ChannelType.CT_WX:
                    return "WECHAT";
                case ChannelType.CT_ZFB:
                    return "ALIPAY";
                case ChannelType.CT_OTHERS:
                    return "OTHER";
                // Any enum value not listed, such as a cast integer, maps to an empty string
                // rather than throwing; for example CT_ZFB gives "ALIPAY".
                default:
                    return "";
            }
        }
    }
}
