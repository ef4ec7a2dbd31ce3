/*
 * Payment channel kinds numbered 1 to 5, each tagged with a text label via Description.
 */
using System.ComponentModel;

namespace LanraRio.InnerData
{
    public enum ChannelType
    {
        [Description("WECHAT")] CT_WX = 1,
        [Description("ALIPAY")] CT_ZFB = 2,
        [Description("YLEWM")] CT_YLEWM = 3,
        [Description("BANK")] CT_BANK = 4,
        [Description("OTHER")] CT_OTHERS = 5
    }
}
