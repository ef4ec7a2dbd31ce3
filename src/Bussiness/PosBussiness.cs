/*
 * Sends till requests to a remote HTTP service and turns its JSON replies into a bool result, a
 * BaseResponse and a MsgInfo error. Each business method first loads endpoint settings for
 * req.interfaceId through PosDBProc.GetInterfaceParam, then calls GetToken with that record's
 * Appkey, Appsecret and Url, writing the token into req.token. It then copies settings values such
 * as Val1 into the request, serializes it without its local-only fields and posts it to the Url
 * plus a fixed path. Every call fetches a new token, no state is kept between calls, and each
 * failure path returns false with msg set.
 */
using System;
using Newtonsoft.Json;
using CommonService.Utils.Common;
using LanraRio.DBProc;
using Newtonsoft.Json.Linq;
using LanraRio.Data;

namespace LanraRio.Bussiness
{
    public class PosBussiness
    {
        /*
         * 接口[/api/auth/getToken] 获取token
         * @param req 接口入参
         * @param token 获取的token
         * @param msg 异常信息
         * @return 返回值
         */
        public static bool GetToken(P_GetToken req, out string token, out CommonService.PubData.MsgInfo msg)
        {
            msg = null;
            string reqStr = string.Empty;
            token = string.Empty;
            bool succ = false;


            // Url is only used to build the endpoint address below, so it is listed for exclusion
            // from the serialized body.
            var exclude = new string[] { "Url" };
            reqStr = JsonHelper.ToJson(req, false, exclude);
            string resStr = string.Empty;
            // The path is appended with no separator, so the configured Url must already end with
            // one; the business methods build their addresses the same way.
            if (NetUtils.PostTrans_Json(req.Url+"auth/getToken", reqStr, ref resStr))
            {
                JObject jo = JObject.Parse(resStr);
                // This endpoint reports success through code equal to the text 200, while the
                // business endpoints use result equal to ok; ToString makes a numeric 200 and a
                // string "200" match alike.
                if (jo["code"].ToString().Equals("200"))
                {
                    token = jo["token"].ToString();
                    succ = true;
                }
                else
                {
                    // The service's own msg text is carried into the error for the caller.
                    msg = CommonService.PubData.ErrorMsg.E2002("接口[auth/getToken]返回:" + jo["msg"].ToString());
                    return false;
                }
            }
            else
            {
                msg = CommonService.PubData.ErrorMsg.E2002("接口调用失败:" + resStr);
                return false;
            }
            // Only the code 200 branch sets succ, so reaching here means a token was read.
            return succ;
        }


        /*
         * 接口[/api/sql/get/apiM/meminfo] 获取会员信息
         * @param req 接口入参
         * @param res 接口出参
         * @param msg 异常信息
         * @return 返回值
         */
        public static bool GetMemInfo(P_MemInfo req, out BaseResponse res, out CommonService.PubData.MsgInfo msg)
        {
            msg = null;
            string reqStr = string.Empty;
            res = null;
            bool succ = false;

            InterfaceParam iParam = null;
            // reqStr first receives the lookup's error text on failure and is later reused for the
            // JSON body.
            succ = PosDBProc.GetInterfaceParam(req.interfaceId, out iParam, out reqStr);
            if (!succ)
            {
                msg = CommonService.PubData.ErrorMsg.E2002("接口[GetMemInfo]失败:" + reqStr);
                return succ;
            }
            // The token lands directly in req.token through the out field, so it is serialized
            // with the request; on failure GetToken has already filled msg, which is passed back
            // untouched.
            succ = GetToken(new P_GetToken()
            {
                Appid = iParam.Appkey,
                Appsecret = iParam.Appsecret,
                Url = iParam.Url
            }, out req.token, out msg);
            if (!succ)
            {
                return succ;
            }
            req.organId = iParam.Val1;//统一交易编码
            // interfaceId and orderNo serve only this side, so they stay out of the posted JSON.
            string[] exclude = { "interfaceId", "orderNo" };
            reqStr = JsonHelper.ToJson(req, false, exclude);
            string resStr = string.Empty;
            if ( NetUtils.PostTrans_Json(iParam.Url+"api/sql/get/apiM/meminfo", reqStr, ref resStr) )
            {
                res = new BaseResponse();
                JObject jo = JObject.Parse(resStr);
                if ( jo["result"].ToString().Equals("ok"))
                {
                    // A reply of ok with count 0 still fails, so an unknown member never returns
                    // success.
                    int countNum = int.Parse(jo["count"].ToString());
                    if ( countNum == 0 )
                    {
                        msg = CommonService.PubData.ErrorMsg.E2002("查询会员失败");
                        return false;
                    }
                    // The data node is handed back as a JSON token, not mapped to a typed class.
                    object arg = jo["data"];
                    succ = true;
                    res.data = arg;
                }
                else
                {
                    msg = CommonService.PubData.ErrorMsg.E2002("接口[api/sql/get/apiM/meminfo]返回[查询会员失败]");
                    return false;
                }
                            
            }
            else
            {
                msg = CommonService.PubData.ErrorMsg.E2002("接口调用失败:" + resStr);
                return false;
            }
            return succ;
        }



        /*
         * 接口[addSaleRecord] 添加销售记录
         * @param req 接口入参
         * @param res 接口出参
         * @param msg 异常消息
         * @return 返回值
         */
        public static bool AddSaleRecord(P_AddSaleRecord req, out BaseResponse res, out CommonService.PubData.MsgInfo msg)
        {
            msg = null;
            string reqStr = string.Empty;
            res = null;
            bool succ = false;
            InterfaceParam iParam = null;
            succ = PosDBProc.GetInterfaceParam(req.interfaceId, out iParam, out reqStr);
            if ( !succ )
            {
                msg = CommonService.PubData.ErrorMsg.E2002("接口[addSaleRecord]失败:" + reqStr);
                return succ;
            }
            succ = GetToken(new P_GetToken()
            {
                Appid = iParam.Appkey,
                Appsecret = iParam.Appsecret,
                Url = iParam.Url
            }, out req.token, out msg);
            if (!succ)
            {
                return succ;
            }
            req.organId = iParam.Val1;//统一交易编码
            req.ProjectId = iParam.Val2;//	 商家ID
            // Creation and payment times are always overwritten with the local clock, whatever the
            // caller sent.
            req.CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            req.PayTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            req.PayWay = "3";
            // Amounts are divided by 100 and rounded to two places in place on req, so 12345
            // becomes 123.45; passing the same req a second time would divide again, giving 1.23.
            req.GoodTotal = Math.Round(req.GoodTotal / 100.00, 2);
            req.OrderTotal = Math.Round(req.OrderTotal / 100.00, 2);
            req.PayTotal = Math.Round(req.PayTotal / 100.00, 2);
            req.OrderSource = 4;
            // skfs is also kept out of the body here and for returns and vouchers.
            string[] exclude = { "interfaceId", "orderNo", "skfs" };
            reqStr = JsonHelper.ToJson(req, false, exclude);
            string resStr = string.Empty;
            if ( NetUtils.PostTrans_Json(iParam.Url+"addSaleRecord", reqStr, ref resStr) )
            {
                res = new BaseResponse();
                JObject jo = JObject.Parse(resStr);
                if ( jo["result"].ToString().Equals("ok"))
                {
                    succ = true;

                    res.data = jo["data"];
                }
                else
                {
                    msg = CommonService.PubData.ErrorMsg.E2002("接口[addSaleRecord]返回失败:" + jo["msg"].ToString());
                    return false;
                }
            }
            else
            {
                msg = CommonService.PubData.ErrorMsg.E2002("接口[addSaleRecord]调用失败:" + resStr);
                return false;
            }
            return succ;
        }


        /*
         * 接口[orderReturn] 订单退货
         * @param req 接口入参
         * @param res 接口出参
         * @param msg 异常消息
         * @return 返回值
         */
        public static bool OrderReturn(P_OrderReturn req, out BaseResponse res, out CommonService.PubData.MsgInfo msg)
        {
            msg = null;
            string reqStr = string.Empty;
            res = null;
            bool succ = false;
            InterfaceParam iParam = null;
            succ = PosDBProc.GetInterfaceParam(req.interfaceId, out iParam, out reqStr);
            if (!succ)
            {
                msg = CommonService.PubData.ErrorMsg.E2002("接口[OrderReturn]失败:" + reqStr);
                return succ;
            }
            succ = GetToken(new P_GetToken()
            {
                Appid = iParam.Appkey,
                Appsecret = iParam.Appsecret,
                Url = iParam.Url
            }, out req.token, out msg);
            if (!succ)
            {
                return succ;
            }
            string cardNo = "";
            string telephone = "";
            string nameAndGrade = "";
            int userId = 0;
            //查找会员卡号
            succ = PosDBProc.GetORDER_THIRDCRMInfo(req.OrderId, out cardNo, out telephone, out nameAndGrade, out userId, out reqStr);
            if ( !succ )
            {
                // This failure uses E3001 tagged with the method name instead of E2002.
                msg = CommonService.PubData.ErrorMsg.E3001("OrderReturn", "接口[OrderReturn]失败:" + reqStr, "");
                // Code 02 marks a failed local lookup, so the till can tell it apart from a service
                // error.
                msg.code = "02";
                return false;
            }
            req.organId = iParam.Val1;//统一交易编码
            req.ProjectId = iParam.Val2;//	 商家ID
            req.UserId = userId.ToString();
            req.Createtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Money is scaled like the sale amounts, so 5000 becomes 50.00, and req is changed in
            // place.
            req.Money = Math.Round(req.Money / 100.00, 2);
            string[] exclude = { "interfaceId", "orderNo", "skfs" };
            reqStr = JsonHelper.ToJson(req, false, exclude);
            string resStr = string.Empty;
            if (NetUtils.PostTrans_Json(iParam.Url + "orderReturn", reqStr, ref resStr))
            {
                res = new BaseResponse();
                JObject jo = JObject.Parse(resStr);
                if (jo["result"].ToString().Equals("ok"))
                {
                    succ = true;
                    res.data = jo["data"];
                    // The data node is serialized, logged, and read back as R_OrderReturn so the
                    // locally found member fields can be attached.
                    string sData = JsonHelper.ToJson(res.data);
                    CommonService.LogHelper.Info(sData, "");
                    R_OrderReturn rData = JsonHelper.FromJson<R_OrderReturn>(sData);
                    rData.cardNo = cardNo;
                    // The member card number is written to the log here.
                    CommonService.LogHelper.Info("卡号:" + rData.cardNo, "");
                    rData.nameAndGrade = nameAndGrade;
                    rData.telephone = telephone;
                    // A final round trip stores a fresh R_OrderReturn copy, so res.data is typed
                    // here, unlike the JSON token the other methods return.
                    res.data = JsonHelper.FromJson<R_OrderReturn>(JsonHelper.ToJson(rData));
                }
                else
                {
                    msg = CommonService.PubData.ErrorMsg.E2002("接口[orderReturn]返回失败:" + jo["msg"].ToString());
                    return false;
                }
            }
            else
            {
                msg = CommonService.PubData.ErrorMsg.E2002("接口[orderReturn]调用失败:" + resStr);
                return false;
            }
            return succ;
        }


        /*
         * 接口[/api/couponwriteoff] 优惠券核销
         * @param req 接口入参
         * @param res 接口出参
         * @param msg 异常消息
         * @return 返回值
         */
        public static bool ProcessVoucher(P_ProcessVoucher req, out BaseResponse res, out CommonService.PubData.MsgInfo msg)
        {
            msg = null;
            string reqStr = string.Empty;
            res = null;
            bool succ = false;
            InterfaceParam iParam = null;
            succ = PosDBProc.GetInterfaceParam(req.interfaceId, out iParam, out reqStr);
            if (!succ)
            {
                msg = CommonService.PubData.ErrorMsg.E2002("接口[ProcessVoucher]失败:" + reqStr);
                return succ;
            }
            succ = GetToken(new P_GetToken()
            {
                Appid = iParam.Appkey,
                Appsecret = iParam.Appsecret,
                Url = iParam.Url
            }, out req.token, out msg);
            if (!succ)
            {
                return succ;
            }
            // Only organId and ProjectId are filled in; no amounts or times are rewritten, unlike
            // sales and returns.
            req.organId = iParam.Val1;//统一交易编码
            req.ProjectId = iParam.Val2;//	 商家ID
            string[] exclude = { "interfaceId", "orderNo", "skfs" };
            reqStr = JsonHelper.ToJson(req, false, exclude);
            string resStr = string.Empty;
            if (NetUtils.PostTrans_Json(iParam.Url + "couponwriteoff", reqStr, ref resStr))
            {
                res = new BaseResponse();
                JObject jo = JObject.Parse(resStr);
                if (jo["result"].ToString().Equals("ok"))
                {
                    succ = true;

                    res.data = jo["data"];
                }
                else
                {
                    msg = CommonService.PubData.ErrorMsg.E2002("接口[couponwriteoff]返回失败:" + jo["msg"].ToString());
                    return false;
                }
            }
            else
            {
                msg = CommonService.PubData.ErrorMsg.E2002("接口[couponwriteoff]调用失败:" + resStr);
                return false;
            }
            return succ;
        }
    }
}
