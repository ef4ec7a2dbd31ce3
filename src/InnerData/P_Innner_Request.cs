/*
 * A flat request model that callers of PosProc.General fill. Every field is a string, and
 * PosProc.MakeRequest reads the ones each trade type needs, copies them into the matching business
 * request and parses the numeric ones. TradeType picks the handler, and OrderNo travels with every
 * trade and is the order number passed to the database writes. Telephone also serves as the member
 * id for sales and returns.
 */
namespace LanraRio.InnerData
{
    public class P_Innner_Request
    {
        private string orderNo;
        private string tradeType;
        private string sktno;
        private string jlbh;
        private string operator1;
        private string outTradeNo;
        private string totalFee;
        private string buyerCode;
        private string attach;
        private string storeId;
        private string refundNo;
        private string skfs;
        private string telephone;
        private string token;
        private string organId;
        private string projectId;
        private string orderStatus;
        private string shopId;
        private string shopName;
        private string num;
        private string couponCode;
        private string orderMoney;

        /// <summary>
        /// Must be non-empty and equal, case-sensitively, to one of the CommonData.INTERFACE_*
        /// values, otherwise General rejects the request.
        /// </summary>
        public string TradeType
        {
            get { return tradeType; }
            set { tradeType = value;}
        }

        public string Sktno
        {
            get { return sktno; }
            set { sktno = value;}
        }
        public string Jlbh
        {
            get { return jlbh; }
            set { jlbh = value;}
        }
        public string Operator1
        {
            get { return operator1; }
            set { operator1 = value;}
        }
        /// <summary>
        /// Copied to the sale record's OrderPayNo; read only for ADDSALERECORD.
        /// </summary>
        public string OutTradeNo
        {
            get { return outTradeNo; }
            set { outTradeNo = value;}
        }
        /// <summary>
        /// Amount in cents; the sale and return totals are sent as given and divided by 100 in the
        /// business layer, while a voucher's OrderMoney is divided when the request is built.
        /// </summary>
        public string TotalFee
        {
            // Parsed with Double.Parse for ADDSALERECORD and ORDERRETURN, so an empty or
            // non-numeric value throws and the handler reports 入参转化失败; for a sale the same figure
            // fills GoodTotal, OrderTotal and PayTotal.
            get { return totalFee; }
            set { totalFee = value;}
        }

        //open_id
        public string BuyerCode
        {
            get { return buyerCode; }
            set { buyerCode = value; }
        }

        //商品信息
        public string Attach
        {
            // For ADDSALERECORD this must be a JSON array of goodsInfo; each item's price and
            // total are divided by 100 while the request is built, so 1250 becomes 12.5.
            get { return attach; }
            set { attach = value; }
        }

        public string StoreId
        {
            get { return storeId; }
            set { storeId = value; }
        }

        /// <summary>
        /// Becomes the return request's OrderId for ORDERRETURN.
        /// </summary>
        public string RefundNo
        {
            get { return refundNo; }
            set { refundNo = value; }
        }

        /// <summary>
        /// 收款方式 arrears 挂账 other 其他 integral 积分 
        /// </summary>
        public string Skfs
        {
            get { return skfs; }
            set { skfs = value; }
        }
        /// <summary>
        /// Sent as Telephone for GETMEM but as UserId for ADDSALERECORD and ORDERRETURN, and echoed
        /// in the success messages.
        /// </summary>
        public string Telephone
        {
            get { return telephone; }
            set { telephone = value; }
        }
        /// <summary>
        /// 交易订单状态【1039-扣积分；1005-成功；1006-失败；1000-正在创建；2001-待支付；2002-取消订单；2008-部分退款；2009-已退款；2010-待确认；2014-线下消费；2016-部分确认】
        /// </summary>
        public string OrderStatus
        {
            get { return orderStatus; }
            set
            {
                orderStatus = value;
            }
        }
        /// <summary>
        /// Parsed with Int32.Parse for ORDERRETURN, so it must hold a whole number there.
        /// </summary>
        public string Num
        {
            get { return num; }
            set
            {
                num = value;
            }
        }
        public string CouponCode
        {
            get { return couponCode; }
            set { couponCode = value; }
        }



        /// <summary>
        /// 接入码
        /// </summary>
        public string Token
        {
            get { return token; }
            set { token = value; }
        }

        /// <summary>
        /// 集团号
        /// </summary>
        public string OrganId
        {
            get { return organId; }
            set { organId = value; }
        }
        /// <summary>
        /// 店铺ID
        /// </summary>
        public string ProjectId
        {
            get { return projectId; }
            set { projectId=value; }
        }
        /// <summary>
        /// 销售店铺名称
        /// </summary>
        public string ShopName
        {
            get { return shopName; }
            set { shopName = value; }
        }
        /// <summary>
        /// Parsed with Int32.Parse for ADDSALERECORD and PROCESSVOUCHER; a value like "12A" throws
        /// and the trade fails as a conversion error.
        /// </summary>
        public string ShopId
        {
            get { return shopId; }
            set { shopId = value; }
        }
        /// <summary>
        /// 订单金额
        /// </summary>
        public string OrderMoney
        {
            // For PROCESSVOUCHER, "1999" becomes 19.99 after Double.Parse and division by 100.
            get { return orderMoney; }
            set { orderMoney = value; }
        }
        /// <summary>
        /// 订单编号（唯一）
        /// </summary>
        public string OrderNo
        {
            get { return orderNo; }
            set { orderNo = value; }
        }
    }
}
