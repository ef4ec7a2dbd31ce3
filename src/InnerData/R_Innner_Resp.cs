/*
 * The response envelope that the PosProc handlers return as resObj. They set ReturnCode and
 * ReturnMsg, and on success Data, which carries the business response's data object unchanged. The
 * remaining string properties are plain holders with no logic.
 */
using LanraRio.Data;

namespace LanraRio.InnerData
{
    public class R_Innner_Resp
    {
        private string returnCode;
        private string returnMsg;
        private string status;
        private string outTradeNo;
        private string transactionId;
        private string orderTime;
        private string payTime;
        private string merchantId;
        private string merchantName;
        private string actTotalFee;
        private string couponFee;
        private string couponFee_Shop;
        private string channelTradeNo;
        private string channelType;

        /// <summary>
        /// A free string; nothing here ties it to the ChannelType enum or
        /// CommonData.GetChannelType.
        /// </summary>
        public string ChannelType
        {
            get { return channelType; }
            set
            {
                channelType = value;
            }
        }
        /// <summary>
        /// Backing field for Data, declared among the properties; like the rest it has no default
        /// and stays null until set.
        /// </summary>
        private object data;

        /// <summary>
        /// Set by PosProc to "00" on success and "01" on failure; a return can also get "02" when
        /// the business layer's message code is "02".
        /// </summary>
        public string ReturnCode
        {
            get { return returnCode; }
            set
            {
                returnCode = value;
            }
        }

        /// <summary>
        /// On success, a text naming the member or coupon. On failure it is usually the business
        /// layer's message text, except for a failed member query, which gets its own text.
        /// </summary>
        public string ReturnMsg
        {
            get { return returnMsg; }
            set
            {
                returnMsg = value;
            }
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public string OutTradeNo
        {
            get { return outTradeNo; }
            set
            {
                outTradeNo = value;
            }
        }

        public string TransactionId
        {
            get { return transactionId; }
            set
            {
                transactionId = value;
            }
        }

        public string OrderTime
        {
            get { return orderTime; }
            set
            {
                orderTime = value;
            }
        }

        public string PayTime
        {
            get { return payTime; }
            set
            {
                payTime = value;
            }
        }

        public string MerchantId
        {
            get { return merchantId; }
            set
            {
                merchantId = value;
            }
        }

        public string MerchantName
        {
            get { return merchantName; }
            set
            {
                merchantName = value;
            }
        }

        public string ActTotalFee
        {
            get { return actTotalFee; }
            set
            {
                actTotalFee = value;
            }
        }

        public string CouponFee
        {
            get { return couponFee; }
            set
            {
                couponFee = value;
            }
        }

        public string CouponFee_Shop
        {
            get { return couponFee_Shop; }
            set
            {
                couponFee_Shop = value;
            }
        }

        public string ChannelTradeNo
        {
            get { return channelTradeNo; }
            set
            {
                channelTradeNo = value;
            }
        }

        /// <summary>
        /// Typed as object so each trade type's payload, whatever its shape, passes through to the
        /// serializer untouched; left null on failure.
        /// </summary>
        public object Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
