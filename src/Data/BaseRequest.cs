/*
 * Declares the request and response shapes exchanged with the member interface, a shared response
 * wrapper, and the InterfaceParam settings that GetInterfaceParam fills from POS_INTERFACE.
 * Request classes extend BaseRequest and expose their payload through properties whose
 * JsonProperty attributes fix the JSON names. Response classes use public fields named as in the
 * JSON, which is how PosDBProc's JSON round trip maps responses onto them. MemInfo describes one
 * member from a member query; SaveORDER_THIRDCRM reads it as a list and stores only the first
 * entry.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace LanraRio.Data
{
    /// <summary>
    /// Newtonsoft serializes these public fields under their own names next to each subclass's
    /// properties, so every request carries these keys as well.
    /// </summary>
    public class BaseRequest
    {
        public string interfaceId;  //接口ID      
        public string organId;      //鉴权使用的organId 
        public string token;        //token
        public string orderNo;      //订单号
        public string skfs;
    }

    /// <summary>
    /// 参数结果
    /// </summary>
    public class BaseResponse
    {       
        /// <summary>
        /// Typed as object, so a consumer must convert it to a concrete response class, the way
        /// PosDBProc converts dataSave by a JSON round trip.
        /// </summary>
        public object data;        //返回数据
        public string msg;         //信息
        /// <summary>
        /// The code is a string, so it compares as text such as "1", not as a number.
        /// </summary>
        public string result;      //结果代码  1 成功  0 失败  其他异常
    }

    #region 鉴权请求 P_GetToken / R_GetToken
    /// <summary>
    /// 鉴权请求请求数据
    /// </summary>
    public class P_GetToken
    {
        /// <summary>
        /// The backing fields are private, so Newtonsoft serializes only the properties below and
        /// does not write these fields a second time.
        /// </summary>
        private string appid;
        private string appsecret;
        private string url;
        [JsonProperty(PropertyName = "appid")]
        public string Appid
        {
            get { return appid; }
            set { appid = value; }
        }

        [JsonProperty(PropertyName = "appsecret")]
        public string Appsecret
        {
            get { return appsecret; }
            set { appsecret = value; }
        }
        /// <summary>
        /// Url has no JsonProperty, so Newtonsoft writes it under the name Url when a P_GetToken is
        /// serialized, next to appid and appsecret.
        /// </summary>
        public string Url
        {
            get { return url; }
            set { url = value; }
        }
    }
    /// <summary>
    /// 鉴权请求返回数据
    /// </summary>
    public class R_GetToken
    {
        /// <summary>
        /// These fields are matched to the token reply's keys by name; code is a string, not a
        /// number.
        /// </summary>
        public string msg;

        public string code;

        public string token;
    }
    #endregion

    #region 查询会员信息 P_MemInfo / R_MemInfo
    /// <summary>
    /// 会员信息请求
    /// </summary>
    public class P_MemInfo : BaseRequest
    {
        //手机号
        private string telephone;
        /// <summary>
        /// Serialized as telephone, the only key P_MemInfo adds to the inherited BaseRequest
        /// fields.
        /// </summary>
        [JsonProperty(PropertyName = "telephone")]
        public string Telephone
        {
            get { return telephone; }
            set { telephone = value; }
        }
    }
    /// <summary>
    /// 会员信息返回
    /// </summary>
    public class MemInfo
    {
        //会员ID
        public int memberId;
        //会员名字
        public string memberName;//string,//会员姓名，可为空 
        //性别
        public string sex;//string,//性别 男，女
        //手机号
        public string telephone;//string,//手机号
        //会员卡号
        public string cardNo;//string,会员卡号，可为空 
        //会员等级
        public string nameAndGrade;//会员等级，可为空 
        //积分
        public double score;//int //积分
    }
    #endregion

    #region 增加消费记录 P_AddSaleRecord / AddSaleRecordInfo
    /// <summary>
    /// 增加消费记录
    /// </summary>
    public class P_AddSaleRecord : BaseRequest
    {
        /// <summary>
        /// Times are carried as strings, so their format is whatever the caller puts in; all
        /// amounts below are doubles.
        /// </summary>
        private string projectId;     //所属办别	
        private string userId;        //会员ID	
        private string orderStatus;   //订单状态，001表示订单已支付  
        private string orderPayNo;    //收银支付记录单号	
        private string payTime;       //支付时间	
        private int orderSource;      //下单线上来源   0	无 1	小程序 2	PC官网 3	APP 4	手机wap页 5	其他线上 6	获客非优品多抽单 7	获客优品多抽单
        private string createTime;    //单据创建时间
        private int shopId;           //所属店铺
        private string shopName;      //所属店铺

        private string payWay;   //支付方式
        private double goodTotal;    //商品明细总金额（原价）
        private double orderTotal;       //实际订单总金额（优惠后的）
        private double payTotal;    //实际付款总金额

        /// <summary>
        /// Line items are sent under goodData, one goodsInfo object each.
        /// </summary>
        private List<goodsInfo> goodData;

        [JsonProperty(PropertyName = "projectId")]
        public string ProjectId
        {
            get { return projectId; }
            set { projectId = value; }
        }

        [JsonProperty(PropertyName = "userId")]
        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        [JsonProperty(PropertyName = "orderStatus")]
        public string OrderStatus
        {
            get { return orderStatus; }
            set { orderStatus = value; }
        }

        [JsonProperty(PropertyName = "orderPayNo")]
        public string OrderPayNo
        {
            get { return orderPayNo; }
            set { orderPayNo = value; }
        }

        [JsonProperty(PropertyName = "payTime")]
        public string PayTime
        {
            get { return payTime; }
            set { payTime = value; }
        }

        [JsonProperty(PropertyName = "orderSource")]
        public int OrderSource
        {
            get { return orderSource; }
            set { orderSource = value; }
        }

        [JsonProperty(PropertyName = "createTime")]
        public string CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }

        [JsonProperty(PropertyName = "payWay")]
        public string PayWay
        {
            get { return payWay; }
            set { payWay = value; }
        }

        [JsonProperty(PropertyName = "shopId")]
        public int ShopId
        {
            get { return shopId; }
            set { shopId = value; }
        }

        [JsonProperty(PropertyName = "shopName")]
        public string ShopName
        {
            get { return shopName; }
            set { shopName = value; }
        }

        [JsonProperty(PropertyName = "goodData")]
        public List<goodsInfo> GoodData
        {
            get { return goodData; }
            set { goodData = value; }
        }

        [JsonProperty(PropertyName = "goodTotal")]
        public double GoodTotal
        {
            get { return goodTotal; }
            set { goodTotal = value; }
        }

        [JsonProperty(PropertyName = "orderTotal")]
        public double OrderTotal
        {
            get { return orderTotal; }
            set { orderTotal = value; }
        }

        [JsonProperty(PropertyName = "payTotal")]
        public double PayTotal
        {
            get { return payTotal; }
            set { payTotal = value; }
        }
    }
    /// <summary>
    /// 商品详情
    /// </summary>
    public class goodsInfo
    {
        /// <summary>
        /// goodsInfo has no JsonProperty attributes, so these public fields serialize under exactly
        /// these names.
        /// </summary>
        public string goodId;   //商品ID
        public string goodCode; //商品编码
        public string goodName; //商品名称
        public double price;   //商品单价
        public int num;     //商品数量
        public int payWay;  //支付方式 1积分抵扣 2积分 3现金 4返利金（我们0 1 2 3）
        public double total;   //商品金额
        public double yjPrice;   //商品原价
    }

    /// <summary>
    /// 增加消费记录返回
    /// </summary>
    public class AddSaleRecordInfo
    {
        /// <summary>
        /// SavePaymentDetail stores orderId as SHDDH and orderPayNo as WBDDH; SaveORDER_THIRDCRM
        /// writes orderId into the WBDDH of the member line it updates.
        /// </summary>
        public string orderPayNo;	//支付单号
        public string orderId;	//订单ID
    }
    #endregion

    #region 退货接口  P_OrderReturn / R_OrderReturn / OrderReturnInfo
    /// <summary>
    /// 退货请求数据
    /// </summary>
    public class P_OrderReturn : BaseRequest
    {
        /// <summary>
        /// orderId names the original order being returned, while the response's returnOrderId
        /// names the return itself.
        /// </summary>
        private string projectId;     //所属办别	
        private string orderId;  //原订单号
        private string userId;        //会员ID	
        private double money;     //金额
        private int num;             //数量
        /// <summary>
        /// Both the field and the JSON name are lowercase createtime, unlike createTime in
        /// P_AddSaleRecord.
        /// </summary>
        private string createtime;    //时间
      

        [JsonProperty(PropertyName = "projectId")]
        public string ProjectId
        {
            get { return projectId; }
            set { projectId = value; }
        }

        [JsonProperty(PropertyName = "userId")]
        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        [JsonProperty(PropertyName = "orderId")]
        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }

        [JsonProperty(PropertyName = "money")]
        public double Money
        {
            get { return money; }
            set { money = value; }
        }

        [JsonProperty(PropertyName = "num")]
        public int Num
        {
            get { return num; }
            set { num = value; }
        }

        [JsonProperty(PropertyName = "createtime")]
        public string Createtime
        {
            get { return createtime; }
            set { createtime = value; }
        }

       
    }
    /// <summary>
    /// 退货请求返回数据
    /// </summary>
    public class R_OrderReturn
    {
        /// <summary>
        /// SaveORDER_THIRDCRM reads a return response as this class to store the member's card,
        /// phone and grade. SavePaymentDetail reads the same response as OrderReturnInfo and keeps
        /// only returnOrderId.
        /// </summary>
        public string returnOrderId;  //退单号
        public string telephone;                //手机号    
        public string nameAndGrade;	            //会员等级名称,可为空
        public string cardNo;	                //会员卡号 可为空
    }
    public class OrderReturnInfo
    {
        public string returnOrderId;	//退单号
    }
    #endregion

    #region 处理优惠券 P_ProcessVoucher / ProcessVoucherInfo
    /// <summary>
    /// 处理优惠券
    /// </summary>
    public class P_ProcessVoucher : BaseRequest
    {
        private string projectId;     //所属办别	
        private string couponCode;  //优惠券码
        private int shopId;        //门店ID	
        /// <summary>
        /// The order amount goes out as a double, and the coupon's value comes back separately as
        /// writeOffMoney.
        /// </summary>
        private double orderMoney;     //订单金额
        
        [JsonProperty(PropertyName = "projectId")]
        public string ProjectId
        {
            get { return projectId; }
            set { projectId = value; }
        }

        [JsonProperty(PropertyName = "couponCode")]
        public string CouponCode
        {
            get { return couponCode; }
            set { couponCode = value; }
        }

        [JsonProperty(PropertyName = "shopId")]
        public int ShopId
        {
            get { return shopId; }
            set { shopId = value; }
        }

        [JsonProperty(PropertyName = "orderMoney")]
        public double OrderMoney
        {
            get { return orderMoney; }
            set { orderMoney = value; }
        }

        
    }      
    /// <summary>
    /// 处理优惠券返回
    /// </summary>
    public class ProcessVoucherInfo
    {
        /// <summary>
        /// SavePaymentDetail stores couponCode as PARAM1 and couponType as its decimal string in
        /// PARAM2.
        /// </summary>
        public string couponCode;	            //优惠券编号，优惠券ID
        /// <summary>
        /// This is multiplied by 100 before saving, so a value of 12.5 is stored from 1250 in SKJE.
        /// </summary>
        public double writeOffMoney;	            //优惠券面额
        public int couponType;	              //券类型1代金券2评论券3立减券4现金券9积分兑换券10抵现券 
    }
    #endregion

    #region 接口参数 InterfaceParam

    /// <summary>
    /// GetInterfaceParam sets Id from the requested id and every other property from the
    /// POS_INTERFACE column of the same name, each read as a string.
    /// </summary>
    public class InterfaceParam
    {
        //接口ID
        private int id;
        //接口名字
        private string name;
        //接口URL
        private string url;
        //接入key
        private string appkey;
        //接入密钥
        private string appsecret;
        //预留参数
        private string val1;
        //预留参数
        private string val2;
        //预留参数
        private string val3;
        //预留参数
        private string val4;

        /// <summary>
        /// An int here, while GetInterfaceParam receives the id as a string and parses it with
        /// int.Parse.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string Appkey
        {
            get { return appkey; }
            set { appkey = value; }
        }

        public string Appsecret
        {
            get { return appsecret; }
            set { appsecret = value; }
        }

        public string Val1
        {
            get { return val1; }
            set { val1 = value; }
        }

        public string Val2
        {
            get { return val2; }
            set { val2 = value; }
        }

        public string Val3
        {
            get { return val3; }
            set { val3 = value; }
        }

        public string Val4
        {
            get { return val4; }
            set { val4 = value; }
        }
    }

    #endregion



}
