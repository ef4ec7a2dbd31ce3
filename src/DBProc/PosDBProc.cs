/*
 * Reads and writes the point-of-sale tables behind a member and coupon interface: settings from
 * POS_INTERFACE, payment lines in ORDER_PAYMENT_DETAIL, and member lines in ORDER_THIRDCRM, with
 * SKTORDER_THIRDCRM as a read fallback. The save methods take the interface's response as an
 * untyped object. They convert it to the matching response class by serializing it to JSON and
 * reading it back, then choose columns by the interface constant passed in tradeType. Every method
 * is static and returns a Boolean, with the failure reason in an out string or MsgInfo. The member
 * lookup reads back the lines that SaveORDER_THIRDCRM stored for an earlier order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using CommonService;
using CommonService.PubData;
using CommonService.Utils.Db;
using LanraRio.Data;
using LanraRio.InnerData;
using CommonService.Utils.Common;

namespace LanraRio.DBProc
{
    /// <summary>
    /// Has no fields, so calls share nothing but the database.
    /// </summary>
    public class PosDBProc
    {
        #region 获取接口参数设置
        /// <summary>
        /// 获取接口参数设置
        /// </summary>
        /// <param name="id"></param>
        /// <param name="res"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static Boolean GetInterfaceParam(string id, out InterfaceParam res, out string msg)
        {
            // Both outs are reset first, so res stays null on every false return and callers must
            // check the Boolean before using it.
            msg = string.Empty;
            res = null;
            // This runs before the try, so a null id throws ArgumentNullException, a non-numeric
            // one FormatException and an out-of-range one OverflowException, all to the caller
            // instead of returning false.
            int intId = int.Parse(id);
            StringBuilder sqlBuilder = new StringBuilder();
            try
            {
                sqlBuilder.Append("select ID,NAME,APPKEY,APPSECRET,URL,VAL1,VAL2,VAL3,VAL4 from POS_INTERFACE WHERE ID= :ID ");

                object obj = new {ID= intId };

                // Only the first returned row is read; further rows for the same id are ignored.
                DataTable dt = DbHelper.SelectAll(sqlBuilder.ToString(), obj);
                if (dt != null && dt.Rows.Count > 0)
                {
                    res = new InterfaceParam();
                    // The settings carry the same id that selected the row.
                    res.Id = intId;
                    res.Name = DbUtils.GetString(dt.Rows[0]["NAME"]);
                    res.Url = DbUtils.GetString(dt.Rows[0]["URL"]);
                    res.Appkey = DbUtils.GetString(dt.Rows[0]["APPKEY"]);
                    res.Appsecret = DbUtils.GetString(dt.Rows[0]["APPSECRET"]);
                    res.Val1 = DbUtils.GetString(dt.Rows[0]["VAL1"]);
                    res.Val2 = DbUtils.GetString(dt.Rows[0]["VAL2"]);
                    res.Val3 = DbUtils.GetString(dt.Rows[0]["VAL3"]);
                    res.Val4 = DbUtils.GetString(dt.Rows[0]["VAL4"]);
                }
                else
                {
                    // A null or empty table is the only false return without an exception, and it
                    // leaves res null.
                    msg = "此接口参数未定义";
                    return false;
                }
            }
            catch (Exception ex)
            {
                msg = "查询接口参数异常:" + ex.Message;
                LogHelper.Info(msg + ":" + ex.Message, "");
                return false;
            }
            return true;
        }
        #endregion

        #region 保存支付信息
        /// <summary>
        /// 保存支付信息
        /// </summary>
        /// <param name="tradeType"></param>
        /// <param name="orderNo"></param>
        /// <param name="userId"></param>
        /// <param name="payCode"></param>
        /// <param name="dataSave"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static Boolean SavePaymentDetail(string tradeType,string orderNo,string userId,string payCode,object dataSave,out MsgInfo msgInfo)
        {
            // msgInfo stays null on every true return, including the skip paths, and is set only
            // when false is returned.
            msgInfo = null;
            //交易数据
            R_PosO2OPay rPay = new R_PosO2OPay();
            // Amounts start at zero, so sale and refund lines are saved with zero SKJE, YHJE and
            // YHJE_SHOP; only the voucher branch sets a paid amount.
            rPay.actTotalFee = 0;
            rPay.couponFee = 0;
            rPay.couponFee_Shop = 0;

            // The constant picks the AppType and the class dataSave is read as. These JSON
            // conversions run before the try, so a response that fails to convert throws to the
            // caller instead of setting msgInfo.
            if (tradeType.Equals(CommonData.INTERFACE_ADDSALERECORD))
            {
                tradeType = CommonData.TRADETYPE_SALE;
                AddSaleRecordInfo res = JsonHelper.FromJson<AddSaleRecordInfo>(JsonHelper.ToJson(dataSave));
                rPay.transactionId = res.orderId;
                rPay.outTradeNo = res.orderPayNo;
                rPay.param1 = userId;
            }
            else if (tradeType.Equals(CommonData.INTERFACE_ORDERRETURN))
            {
                tradeType = CommonData.TRADETYPE_REFUND;
                OrderReturnInfo res = JsonHelper.FromJson<OrderReturnInfo>(JsonHelper.ToJson(dataSave));
                rPay.transactionId = res.returnOrderId;
                // Refunds take outTradeNo from the caller's orderNo, whereas sales take it from
                // the response's orderPayNo.
                rPay.outTradeNo = orderNo;
                rPay.param1 = userId;
            }
            else if (tradeType.Equals(CommonData.INTERFACE_PROCESSVOUCHER))
            {
                // Voucher lines get the type QUERY and a fixed transaction number, so the
                // duplicate check below tells one coupon's line from another's only by PARAM1, the
                // coupon code.
                tradeType = "QUERY";
                ProcessVoucherInfo res = JsonHelper.FromJson<ProcessVoucherInfo>(JsonHelper.ToJson(dataSave));
                rPay.transactionId = "0000000000";
                // The face value is scaled by 100 before rounding; a writeOffMoney of 12.5 passes
                // 1250.0 to RoundMoney.
                rPay.actTotalFee = CommonUtils.RoundMoney(res.writeOffMoney * 100d);
                rPay.param2 = res.couponType.ToString();
                rPay.param1 = res.couponCode;
                rPay.outTradeNo = "0000000000";
            }
            else
            {
                // Any other interface saves nothing and still reports success.
                return true;
            }

            //调用保存付款记录
            P_PosO2OPay pPay = new P_PosO2OPay();
            pPay.Orderno = orderNo;
            pPay.PayCode = payCode;
            pPay.PosId = "";
            pPay.ReceiptNo = "";
            pPay.AppType = tradeType;
            pPay.BuyerCode = "";
            // Each call gets a new GUID in format N, 32 hex digits without hyphens, for the GUID
            // column.
            pPay.Guid = Guid.NewGuid().ToString("N");

            StringBuilder sqlBuilder = new StringBuilder();
            int intAppType = 0;

            try
            {
                int iNoSave = 0;
                sqlBuilder.Length = 0;
                // Skips the insert when a line with status 1 already exists for this order with the
                // same SHDDH (transactionId) and PARAM1, so repeating the call adds no second line,
                // while another coupon on the same order still gets its own line.
                sqlBuilder.Append("select Count(*) SL from ORDER_PAYMENT_DETAIL where ORDERNO =:ORDERNO AND SHDDH=:SHDDH AND PARAM1=:PARAM1 AND STATUS=:STATUS");
                object cmdParms = new { ORDERNO = pPay.Orderno, SHDDH = rPay.transactionId, PARAM1 = rPay.param1, STATUS=1 };
                DataTable dtPay = DbHelper.SelectAll(sqlBuilder.ToString(), cmdParms);
                if (dtPay != null && dtPay.Rows.Count > 0)
                {
                    iNoSave = DbUtils.GetInt(dtPay.Rows[0]["SL"]);
                }
                if (iNoSave > 0)
                {
                    return true;
                }

                sqlBuilder.Length = 0;
                sqlBuilder.Append("insert into ORDER_PAYMENT_DETAIL(ORDERNO,INX,SKFS,SKTNO,JLBH,JYSJ,LX,JYTYPE,SKJE,YHJE,YHJE_SHOP,SHDDH,WBDDH,SCANCODE,STATUS,GUID,PARAM1,PARAM2)");
                sqlBuilder.Append("values (:ORDERNO,(SELECT NVL(MAX(INX),0)+1 FROM ORDER_PAYMENT_DETAIL WHERE ORDERNO=:ORDERNO1),:SKFS,:SKTNO,:JLBH,:JYSJ,:LX,:JYTYPE,:SKJE,:YHJE,:YHJE_SHOP,:SHDDH,:WBDDH,:SCANCODE,:STATUS,:GUID,:PARAM1,:PARAM2)");
                // Every line is written with LX 12, JYTYPE 0 and STATUS 1, the status the
                // duplicate check searches for, so each saved line blocks a repeat of itself.
                cmdParms = new
                {
                    ORDERNO = pPay.Orderno,
                    ORDERNO1 = pPay.Orderno,
                    SKFS = pPay.PayCode,
                    SKTNO = pPay.PosId,
                    JLBH = pPay.ReceiptNo,
                    JYSJ = DateTime.Now,
                    LX = 12,
                    JYTYPE = intAppType,
                    SKJE = CommonUtils.MoneyToString(rPay.actTotalFee),
                    YHJE = CommonUtils.MoneyToString(rPay.couponFee),
                    YHJE_SHOP = CommonUtils.MoneyToString(rPay.couponFee_Shop),
                    SHDDH = rPay.transactionId,
                    WBDDH = rPay.outTradeNo,
                    SCANCODE = pPay.BuyerCode,
                    STATUS = 1,
                    GUID = pPay.Guid,
                    PARAM1 = rPay.param1,
                    PARAM2 = rPay.param2
                };
   
                // Success means exactly one inserted row; any other count becomes E2001 with tip
                // 20042.
                int iRet = CommonService.Utils.Db.DbHelper.InsertOrUpdateSqlWithTran(sqlBuilder.ToString(), cmdParms);
                if (iRet != 1)
                {
                    msgInfo = ErrorMsg.E2001("SavePayment_o2o", "SavePayment_o2o保存失败！", TipsMsg.GetTipInfo("20042"));                    
                    return false;
                }

            }
            catch (Exception er)
            {
                // Exceptions from the duplicate check or the insert are returned as E1002 with the
                // same tip code.
                msgInfo = ErrorMsg.E1002("SavePayment_o2o", "", er, TipsMsg.GetTipInfo("20042"));
                return false;
            }
            return true;
        }
        #endregion

        #region 保存积分信息
        /// <summary>
        /// 保存积分信息
        /// </summary>
        /// <param name="tradeType"></param>
        /// <param name="orderNo"></param>
        /// <param name="userId"></param>
        /// <param name="dataSave"></param>
        /// <param name="msgInfo"></param>
        /// <returns></returns>
        public static Boolean SaveORDER_THIRDCRM(string tradeType, string orderNo, string userId, object dataSave, out MsgInfo msgInfo)
        {
            // The number of CLLX 0 lines for the order decides between updating an existing member
            // line and inserting a new one.
            msgInfo = null;
            StringBuilder sqlBuilder = new StringBuilder();

            try
            {
                int iNoSave = 0;
                sqlBuilder.Length = 0;
                sqlBuilder.Append("select Count(*) SL from ORDER_THIRDCRM where ORDERNO =:ORDERNO AND CLLX=0");
                object cmdParms = new { ORDERNO = orderNo };
                DataTable dtPay = DbHelper.SelectAll(sqlBuilder.ToString(), cmdParms);
                if (dtPay != null && dtPay.Rows.Count > 0)
                {
                    iNoSave = DbUtils.GetInt(dtPay.Rows[0]["SL"]);
                }
                if (iNoSave > 0)
                {
                    // A sale moves the member line to CLLX 1 and stores the response's orderId in
                    // WBDDH. The update matches on ORDERNO and HYID only and must change exactly
                    // one row, so a userId that differs from the stored HYID fails with E2001.
                    if (tradeType.Equals(CommonData.INTERFACE_ADDSALERECORD))
                    {
                        sqlBuilder.Length = 0;
                        sqlBuilder.Append("UPDATE ORDER_THIRDCRM  SET WBDDH = :WBDDH,CLLX = 1 WHERE  ORDERNO = :ORDERNO AND HYID = :HYID");

                        AddSaleRecordInfo res = JsonHelper.FromJson<AddSaleRecordInfo>(JsonHelper.ToJson(dataSave));
                        cmdParms = new { WBDDH = res.orderId, ORDERNO = orderNo,HYID=userId };
                        int iRet = CommonService.Utils.Db.DbHelper.InsertOrUpdateSqlWithTran(sqlBuilder.ToString(), cmdParms);
                        if (iRet != 1)
                        {
                            msgInfo = ErrorMsg.E2001("SaveORDER_THIRDCRM", "SaveORDER_THIRDCRM保存失败！", TipsMsg.GetTipInfo("20042"));
                            return false;
                        }

                    }
                    else
                    {
                        // Any other interface, such as a repeated member query, leaves the
                        // existing CLLX 0 line unchanged and returns true.
                        return true;
                    }

                }
                else
                {
                    sqlBuilder.Length = 0;
                    sqlBuilder.Append("insert into ORDER_THIRDCRM(ORDERNO,WBDDH,HYID,HYKNO,LJJF,CLLX,TELEPHONE,GRADE)");
                    sqlBuilder.Append("values (:ORDERNO,:WBDDH,:HYID,:HYKNO,:LJJF,:CLLX,:TELEPHONE,:GRADE)");
                    //获取会员信息
                    if (tradeType.Equals(CommonData.INTERFACE_GETMEM))
                    {
                        List<MemInfo> res = JsonHelper.FromJson<List<MemInfo>>(JsonHelper.ToJson(dataSave));
                        MemInfo memInfo = res[0];
                        cmdParms = new { ORDERNO = orderNo, WBDDH = "", HYID = memInfo.memberId, HYKNO = memInfo.cardNo, LJJF = 0, CLLX = 0 ,TELEPHONE=memInfo.telephone,GRADE=memInfo.nameAndGrade};
                    }
                    else if (tradeType.Equals(CommonData.INTERFACE_ORDERRETURN))
                    {
                        // A return inserts a CLLX 2 line with the return order id and the card,
                        // phone and grade read from R_OrderReturn.
                        R_OrderReturn res = JsonHelper.FromJson<R_OrderReturn>(JsonHelper.ToJson(dataSave));
                        cmdParms = new { ORDERNO = orderNo, WBDDH = res.returnOrderId, HYID = userId, HYKNO = res.cardNo, LJJF = 0, CLLX = 2, TELEPHONE = res.telephone, GRADE = res.nameAndGrade };
                    }
                    else
                    {
                        // Other interfaces, including a sale when no CLLX 0 line exists, save
                        // nothing and return true.
                        return true;
                    }
                    int iRet = CommonService.Utils.Db.DbHelper.InsertOrUpdateSqlWithTran(sqlBuilder.ToString(), cmdParms);
                    if (iRet != 1)
                    {
                        msgInfo = ErrorMsg.E2001("SaveORDER_THIRDCRM", "SaveORDER_THIRDCRM保存失败！", TipsMsg.GetTipInfo("20042"));
                        return false;
                    }
                }

            }
            catch (Exception er)
            {
                msgInfo = ErrorMsg.E1002("SaveORDER_THIRDCRM", "", er, TipsMsg.GetTipInfo("20042"));
                return false;
            }
            return true;
        }
        #endregion

        #region 获取付款原积分信息
        /// <summary>
        /// 获取付款原积分信息
        /// </summary>
        /// <param name="oldOrderNo"></param>
        /// <param name="hykno"></param>
        /// <param name="tel"></param>
        /// <param name="grade"></param>
        /// <param name="hyid"></param>
        /// <returns></returns>
        public static Boolean GetORDER_THIRDCRMInfo(string oldOrderNo,out string hykno, out string tel, out string grade,out int hyid ,out string msg)
        {
  
            // All outs start empty or zero, so callers get those values whenever false is
            // returned.
            msg = string.Empty;
            hykno = string.Empty;
            tel = string.Empty;
            grade = string.Empty;
            hyid = 0;
            DataTable dt = null;
            StringBuilder sqlBuilder = new StringBuilder();
            try
            {
                // No CLLX filter is applied, so whichever matching line the database returns first
                // supplies the values.
                sqlBuilder.Append("SELECT HYKNO,TELEPHONE,GRADE,HYID FROM ORDER_THIRDCRM WHERE ORDERNO = :ORDERNO ");

                object obj = new { ORDERNO = oldOrderNo };
                dt = DbHelper.SelectAll(sqlBuilder.ToString(), obj);
                if (dt != null && dt.Rows.Count > 0)
                {
                    hykno = DbUtils.GetString(dt.Rows[0]["HYKNO"]);
                    tel = DbUtils.GetString(dt.Rows[0]["TELEPHONE"]);
                    grade = DbUtils.GetString(dt.Rows[0]["GRADE"]);
                    // HYID is converted to int through DbUtils.GetInt.
                    hyid = DbUtils.GetInt(dt.Rows[0]["HYID"]);
                }
                else
                {
                    // SKTORDER_THIRDCRM is tried with the same columns and key only when
                    // ORDER_THIRDCRM has no line for the order.
                    sqlBuilder.Length = 0;
                    sqlBuilder.Append("SELECT HYKNO,TELEPHONE,GRADE,HYID FROM SKTORDER_THIRDCRM WHERE ORDERNO = :ORDERNO ");
                    obj = new { ORDERNO = oldOrderNo };
                    dt = DbHelper.SelectAll(sqlBuilder.ToString(), obj);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        hykno = DbUtils.GetString(dt.Rows[0]["HYKNO"]);
                        tel = DbUtils.GetString(dt.Rows[0]["TELEPHONE"]);
                        grade = DbUtils.GetString(dt.Rows[0]["GRADE"]);
                        hyid = DbUtils.GetInt(dt.Rows[0]["HYID"]);
                    }
                    else
                    {
                        // When neither table has the order, false is returned with msg still
                        // empty; msg is set only for an exception, which lets callers tell the two
                        // cases apart.
                        return false;
                    }
                }
                
            }
            catch (Exception ex)
            {
                msg = "查询原增加积分交易异常:" + ex.Message;
                LogHelper.Info(msg + ":" + ex.Message, "");
                return false;
            }
            return true;
        }
        #endregion

    }
}
