/*
 * Routes POS requests to a member CRM service: General converts the loose request object into a
 * P_Innner_Request and dispatches on TradeType to one of four handlers. Each handler calls
 * MakeRequest to build the trade-specific business request, round-trips it through JSON into its
 * concrete type, calls the matching PosBussiness method and wraps the outcome in an R_Innner_Resp.
 * After a successful business call the handler records the result through PosDBProc, logging and
 * swallowing any exception from that write. The bool a handler returns is the business call's
 * outcome, or false when conversion fails.
 */
using CommonService;
using CommonService.PubData;
using CommonService.Utils.Common;
using LanraRio.Bussiness;
using LanraRio.Data;
using LanraRio.DBProc;
using LanraRio.InnerData;
using System;
using System.Collections.Generic;

namespace LanraRio.Proc
{
    public class PosProc
    {

        #region "入口方法"
        /// <summary>
        /// Returns false with resObj null and an E2001 message when the input cannot be converted,
        /// the trade type is empty, or it matches no handler; otherwise it returns the chosen
        /// handler's result and outputs unchanged.
        /// </summary>
        public static bool General(object reqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;

            P_Innner_Request _Innner_Request = null;
            try
            {
                // Serializing and re-reading lets any object whose JSON property names match
                // P_Innner_Request, such as an anonymous object, be accepted here.
                _Innner_Request = JsonHelper.FromJson<P_Innner_Request>(JsonHelper.ToJson(reqObj));
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001("入参转化失败");
                return false;
            }

            string tradeType = _Innner_Request.TradeType;//交易类型必须有值
            if (string.IsNullOrEmpty(tradeType))
            {
                msgInfo = ErrorMsg.E2001("交易类型错误");
                return false;
            }

            // String.Equals is ordinal and case-sensitive, so "getmem" falls through to the
            // unsupported-type branch.
            if (tradeType.Equals(CommonData.INTERFACE_GETMEM))
            {
                return Func_memInfo(_Innner_Request, out resObj, out msgInfo);
            }

            if (tradeType.Equals(CommonData.INTERFACE_ADDSALERECORD))
            {
                return Func_AddSaleRecord(_Innner_Request, out resObj, out msgInfo);
            }

            if (tradeType.Equals(CommonData.INTERFACE_ORDERRETURN))
            {
                return Func_OrderReturn(_Innner_Request, out resObj, out msgInfo);
            }

            if (tradeType.Equals(CommonData.INTERFACE_PROCESSVOUCHER))
            {
                return Func_ProcessVoucher(_Innner_Request, out resObj, out msgInfo);
            }
            else
            {
                msgInfo = ErrorMsg.E2001("不支持此交易类型");
                return false;
            }

        }
        #endregion

        /// <summary>
        /// Queries a member by telephone; on success Data is the business data and the result is
        /// saved with an empty string where the other handlers pass the member id.
        /// </summary>
        public static bool Func_memInfo(P_Innner_Request innerReqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;
            P_MemInfo memInfo = null;

            //组装请求入参#############################
            object reqObj = null;
            // The result of MakeRequest is ignored; the trade type has already picked P_MemInfo.
            MakeRequest(innerReqObj, out reqObj, out msgInfo);
            //组装请求入参#############################

            #region "原生业务上送"

            try
            {
                // MakeRequest's GETMEM branch only copies strings and parses nothing.
                memInfo = JsonHelper.FromJson<P_MemInfo>(JsonHelper.ToJson(reqObj));
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001("入参转化失败");
                return false;
            }

            bool returnValue = false;
            BaseResponse respObj = null;

            returnValue = PosBussiness.GetMemInfo(memInfo, out respObj, out msgInfo);
            R_Innner_Resp _Innner_Resp = new R_Innner_Resp();
            if (returnValue)
            {
                _Innner_Resp.ReturnCode = "00";
                // A failed query below reports its own text naming the telephone instead of the
                // business message.
                _Innner_Resp.ReturnMsg = "会员：[" + memInfo.Telephone + "]查询成功";
                _Innner_Resp.Data = respObj.data;

                //####################
                //业务逻辑处理成功保存ORDER_THIRDCRM
                try
                {   //入参信息，明细信息
                    // Passing msgInfo as this out argument replaces the value from the business
                    // call, so on success the caller sees whatever the save sets.
                    PosDBProc.SaveORDER_THIRDCRM(innerReqObj.TradeType, memInfo.orderNo, "", respObj.data, out msgInfo);
                }
                catch (Exception ex)
                {
                    // Exceptions from the save are only logged; the response and the true return
                    // already reflect the business success.
                    LogHelper.Info("写表失败：" + ex.Message);
                }
                //####################

            }
            else
            {
                _Innner_Resp.ReturnCode = "01";
                _Innner_Resp.ReturnMsg = "会员：[" + memInfo.Telephone + "]查询失败";
            }

            resObj = _Innner_Resp;
            return returnValue;
            #endregion

        }

        /// <summary>
        /// Records a member sale. The conversion try also covers MakeRequest, so a bad ShopId,
        /// TotalFee or Attach returns false with resObj null instead of throwing.
        /// </summary>
        public static bool Func_AddSaleRecord(P_Innner_Request innerReqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;
            P_AddSaleRecord addSaleRecord = null;

            //组装请求入参#############################
            object reqObj = null;
            //组装请求入参#############################

            #region "原生业务上送"

            try
            {
                MakeRequest(innerReqObj, out reqObj, out msgInfo);
                addSaleRecord = JsonHelper.FromJson<P_AddSaleRecord>(JsonHelper.ToJson(reqObj));
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001("入参转化失败");
                return false;
            }

            bool returnValue = false;
            BaseResponse respObj = null;

            returnValue = PosBussiness.AddSaleRecord(addSaleRecord, out respObj, out msgInfo);
            R_Innner_Resp _Innner_Resp = new R_Innner_Resp();
            if (returnValue)
            {
                _Innner_Resp.ReturnCode = "00";
                // UserId here is the request's Telephone, copied in MakeRequest.
                _Innner_Resp.ReturnMsg = "会员：[" + addSaleRecord.UserId + "]积分增加成功";
                _Innner_Resp.Data = respObj.data;

                //####################
                //业务逻辑处理成功保存ORDER_THIRDCRM
                try
                {   //入参信息，明细信息
                    PosDBProc.SaveORDER_THIRDCRM(innerReqObj.TradeType, addSaleRecord.orderNo, addSaleRecord.UserId, respObj.data, out msgInfo);
                }
                catch (Exception ex)
                {
                    LogHelper.Info("写表失败：" + ex.Message);
                }
                //####################
            }
            else
            {
                _Innner_Resp.ReturnCode = "01";
                // Failure passes the business layer's message text through as ReturnMsg.
                _Innner_Resp.ReturnMsg = msgInfo.msg;
            }

            resObj = _Innner_Resp;
            return returnValue;
            #endregion

        }

        /// <summary>
        /// Posts a retail return, with RefundNo sent as OrderId. Besides success and plain failure,
        /// it passes a business message code of "02" on as ReturnCode "02".
        /// </summary>
        public static bool Func_OrderReturn(P_Innner_Request innerReqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;
            P_OrderReturn orderReturn = null;

            //组装请求入参#############################
            object reqObj = null;
            //组装请求入参#############################

            #region "原生业务上送"

            try
            {
                MakeRequest(innerReqObj, out reqObj, out msgInfo);
                orderReturn = JsonHelper.FromJson<P_OrderReturn>(JsonHelper.ToJson(reqObj));
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001("入参转化失败");
                return false;
            }

            bool returnValue = false;
            BaseResponse respObj = null;


            returnValue = PosBussiness.OrderReturn(orderReturn, out respObj, out msgInfo);
            R_Innner_Resp _Innner_Resp = new R_Innner_Resp();
            if (returnValue)
            {
                _Innner_Resp.ReturnCode = "00";
                _Innner_Resp.ReturnMsg = "会员：[" + orderReturn.UserId + "]积分扣减成功";
                _Innner_Resp.Data = respObj.data;

                //####################
                //业务逻辑处理成功保存ORDER_THIRDCRM
                try
                {   //入参信息，明细信息
                    PosDBProc.SaveORDER_THIRDCRM(innerReqObj.TradeType, orderReturn.orderNo, orderReturn.UserId, respObj.data, out msgInfo);
                }
                catch (Exception ex)
                {
                    LogHelper.Info("写表失败：" + ex.Message);
                }
                //####################
            }
            else if (msgInfo.code.Equals("02"))
            {
                _Innner_Resp.ReturnCode = "02";
                _Innner_Resp.ReturnMsg = msgInfo.msg;
            }
            else
            {
                _Innner_Resp.ReturnCode = "01";
                _Innner_Resp.ReturnMsg = msgInfo.msg;
            }

            resObj = _Innner_Resp;
            return returnValue;
            #endregion

        }

        /// <summary>
        /// Redeems a coupon. Unlike the other handlers, it records the outcome with
        /// PosDBProc.SavePaymentDetail, passing the coupon code and payment method alongside the
        /// order number.
        /// </summary>
        public static bool Func_ProcessVoucher(P_Innner_Request innerReqObj, out object resObj, out MsgInfo msgInfo)
        {
            resObj = null;
            msgInfo = null;
            P_ProcessVoucher processVoucher = null;

            //组装请求入参#############################
            object reqObj = null;
            //组装请求入参#############################

            #region "原生业务上送"

            try
            {
                MakeRequest(innerReqObj, out reqObj, out msgInfo);
                processVoucher = JsonHelper.FromJson<P_ProcessVoucher>(JsonHelper.ToJson(reqObj));
            }
            catch (Exception ex)
            {
                msgInfo = ErrorMsg.E2001("入参转化失败");
                return false;
            }

            bool returnValue = false;
            BaseResponse respObj = null;


            returnValue = PosBussiness.ProcessVoucher(processVoucher, out respObj, out msgInfo);
            R_Innner_Resp _Innner_Resp = new R_Innner_Resp();
            if (returnValue)
            {
                _Innner_Resp.ReturnCode = "00";
                _Innner_Resp.ReturnMsg = "券：[" + processVoucher.CouponCode + "]核销成功";
                _Innner_Resp.Data = respObj.data;

                //####################
                //业务逻辑处理成功保存ORDER_THIRDCRM
                try
                {   //入参信息，明细信息
                    PosDBProc.SavePaymentDetail(innerReqObj.TradeType, processVoucher.orderNo, processVoucher.CouponCode, processVoucher.skfs, respObj.data, out msgInfo);
                }
                catch (Exception ex)
                {
                    LogHelper.Info("写表失败：" + ex.Message);
                }
                //####################
            }
            else
            {
                _Innner_Resp.ReturnCode = "01";
                _Innner_Resp.ReturnMsg = msgInfo.msg;
            }

            resObj = _Innner_Resp;
            return returnValue;
            #endregion

        }

        #region "入参封装--请求数据格式转换"
        /// <summary>
        /// Builds the business request for the trade type, typed as object so one method serves all
        /// four callers, which then convert it to their concrete type through JSON. The branches
        /// are separate ifs, but a TradeType equals at most one constant, so at most one runs. With
        /// no match, req stays null and the method still returns true. Parse failures are not
        /// caught here and reach the caller's try block.
        /// </summary>
        private static bool MakeRequest(P_Innner_Request reqObj, out object req, out MsgInfo msgInfo)
        {
            req = null;
            msgInfo = null;

            // interfaceId is set to "1" in every branch.
            if (reqObj.TradeType.Equals(CommonData.INTERFACE_GETMEM))//查询会员信息
            {
                req = new P_MemInfo();
                ((P_MemInfo)req).interfaceId = "1";
                ((P_MemInfo)req).Telephone = reqObj.Telephone;
                ((P_MemInfo)req).orderNo = reqObj.OrderNo;
            }

            if (reqObj.TradeType.Equals(CommonData.INTERFACE_ADDSALERECORD))//增加会员销售记录
            {
                req = new P_AddSaleRecord();
                ((P_AddSaleRecord)req).interfaceId = "1";
                ((P_AddSaleRecord)req).orderNo = reqObj.OrderNo;
                ((P_AddSaleRecord)req).UserId = reqObj.Telephone;
                ((P_AddSaleRecord)req).OrderStatus = reqObj.OrderStatus;
                ((P_AddSaleRecord)req).OrderPayNo = reqObj.OutTradeNo;
                ((P_AddSaleRecord)req).ShopId = Int32.Parse(reqObj.ShopId);
                ((P_AddSaleRecord)req).ShopName = reqObj.ShopName;
                ((P_AddSaleRecord)req).GoodTotal = Double.Parse(reqObj.TotalFee);
                ((P_AddSaleRecord)req).OrderTotal = Double.Parse(reqObj.TotalFee);
                ((P_AddSaleRecord)req).PayTotal = Double.Parse(reqObj.TotalFee);
                string attach = reqObj.Attach;
                // Attach is read as a JSON list of goodsInfo; each item is changed in place and
                // then added to a new list, so conGoodsInfo and goodsInfoCom hold the same
                // objects.
                List<goodsInfo> conGoodsInfo = JsonHelper.FromJson<List<goodsInfo>>(attach);
                List<goodsInfo> goodsInfoCom = new List<goodsInfo>();
                foreach (var item in conGoodsInfo)
                {
                    // Converts line amounts from cents to units: a price of 1999 becomes 19.99 and
                    // a total of 3998 becomes 39.98.
                    item.price = item.price / 100d;
                    item.total=item.total/100d;
                    goodsInfoCom.Add(item);
                }
                ((P_AddSaleRecord)req).GoodData = goodsInfoCom;
            }
            if (reqObj.TradeType.Equals(CommonData.INTERFACE_ORDERRETURN))//零售退货
            {
                req = new P_OrderReturn();
                ((P_OrderReturn)req).interfaceId = "1";
                ((P_OrderReturn)req).orderNo = reqObj.OrderNo;
                ((P_OrderReturn)req).OrderId = reqObj.RefundNo;
                ((P_OrderReturn)req).UserId = reqObj.Telephone;
                ((P_OrderReturn)req).Money = Double.Parse(reqObj.TotalFee);
                ((P_OrderReturn)req).Num = Int32.Parse(reqObj.Num);
            }
            if (reqObj.TradeType.Equals(CommonData.INTERFACE_PROCESSVOUCHER))//券核销
            {
                req = new P_ProcessVoucher();
                ((P_ProcessVoucher)req).interfaceId = "1";
                ((P_ProcessVoucher)req).skfs = reqObj.Skfs;
                ((P_ProcessVoucher)req).CouponCode = reqObj.CouponCode;
                ((P_ProcessVoucher)req).ShopId = Int32.Parse(reqObj.ShopId);
                ((P_ProcessVoucher)req).OrderMoney = Double.Parse(reqObj.OrderMoney)/100;
                ((P_ProcessVoucher)req).orderNo = reqObj.OrderNo;
            }
            // Returns true in every case; problems surface only as exceptions from the parse
            // calls.
            return true;
        }
        #endregion

        #region "出参封装--响应数据格式转换"
        private static bool MakeResponse(P_Innner_Request _Innner_Request, object resObj, out R_Innner_Resp _Innner_Resp, out MsgInfo msgInfo)
        {
            msgInfo = null;
            _Innner_Resp = new R_Innner_Resp();
            BaseResponse respObj = (BaseResponse)resObj;

            return true;
        }
        #endregion
    }
    
}
