/*
 * Trade outcomes, from failed at 0 to unknown at 3.
 */
namespace LanraRio.InnerData
{
    public enum TradeStatus
    {
        TS_FAILED = 0,
        TS_SUCCESS = 1,
        TS_NEEDQUERY = 2,
        TS_UNKNOWN = 3
    }
}
