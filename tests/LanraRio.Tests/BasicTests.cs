/*
 * Unit checks that need little or no setup. PosProc.General must refuse a blank or unhandled trade
 * type with a specific message. PosDBProc.GetInterfaceParam must read the row TestEnv inserts and
 * fail on an absent ID. CommonData.GetChannelType maps only listed channels, and
 * WebUtils.CreateLinkString joins sorted pairs.
 */
using System.Collections.Generic;
using CommonService.PubData;
using LanraRio.Data;
using LanraRio.DBProc;
using LanraRio.InnerData;
using LanraRio.Proc;
using LanraRio.Utils;
using Xunit;

namespace LanraRio.Tests
{
    public class BasicTests
    {
        /// <summary>
        /// One case is an empty trade type and the other a non-empty but unhandled one; each has
        /// its own message in msgInfo.msg.
        /// </summary>
        [Theory]
        [InlineData("", "交易类型错误")]
        [InlineData("NOSUCH", "不支持此交易类型")]
        public void General_RefusesEmptyOrUnknownTradeType(string tradeType, string expected)
        {
            object resObj;
            MsgInfo msgInfo;
            Assert.False(PosProc.General(new P_Innner_Request { TradeType = tradeType }, out resObj, out msgInfo));
            Assert.Equal(expected, msgInfo.msg);
        }

        [Fact]
        public void GetInterfaceParam_ReadsRowOrSaysUndefined()
        {
            string url = TestEnv.Url; // 先建好测试库
            InterfaceParam res;
            string msg;
            // ID "1" is the row TestEnv inserts, so Url is the member-service address on the
            // probed port and the other fields equal that insert's literals.
            Assert.True(PosDBProc.GetInterfaceParam("1", out res, out msg));
            Assert.Equal(url, res.Url);
            Assert.Equal("till-app", res.Appkey);
            Assert.Equal("till-secret", res.Appsecret);
            Assert.Equal("ORG001", res.Val1);
            Assert.Equal("P01", res.Val2);

            // An ID with no row gives false, a null out value and the undefined-parameter message.
            Assert.False(PosDBProc.GetInterfaceParam("99", out res, out msg));
            Assert.Null(res);
            Assert.Equal("此接口参数未定义", msg);
        }

        [Fact]
        public void GetChannelType_MapsListedValuesOnly()
        {
            Assert.Equal("WECHAT", CommonData.GetChannelType(ChannelType.CT_WX));
            // A channel without a mapping gives an empty string instead of throwing.
            Assert.Equal("", CommonData.GetChannelType(ChannelType.CT_YLEWM));
        }

        [Fact]
        public void CreateLinkString_JoinsSortedPairs()
        {
            // Keys are added out of order on purpose; the dictionary orders them, so the result is
            // "a=1&b=2", and an empty dictionary gives an empty string with no separator.
            SortedDictionary<string, string> dic = new SortedDictionary<string, string> { { "b", "2" }, { "a", "1" } };
            Assert.Equal("a=1&b=2", WebUtils.CreateLinkString(dic));
            Assert.Equal("", WebUtils.CreateLinkString(new SortedDictionary<string, string>()));
        }
    }
}
