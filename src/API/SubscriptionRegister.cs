/*
 * Creates and removes subscriptions, which the portal stores as message channels that link a
 * source entity's message type to a consumer entity. Subscibe forwards to SubscibeByNewConsumer.
 * That method turns an optional XPath routing strategy into a condition-filter XML string,
 * serializes optional extend properties, asks MOMsPortal to create the channel, logs the result
 * and returns the channel ID the portal reports. UnRegSub and UnRegSubWithDesMsgType delete a
 * channel by ID and then try to remove the destination message type and its application-tag
 * relation, reading IDs with SQL through the same portal. Subscribing throws when MOMsPortal is
 * null; unsubscribing returns false.
 */
using System;
using SelsaRo.AIF.MOM.Common;
using SelsaRo.AIF.MOM.Common.Container;
using SelsaRo.AIF.MOM.Common.Configuration;
using SelsaRo.AIF.MOM.MOMMessageFilter;
using System.Xml;
using SelsaRo.AIF.MOM.MOMMessageFilter.Interface;
using System.Runtime.Remoting.Metadata;
using System.Data;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal.API
{
    /// <summary>
    /// 系统集成-消息总线系统接口
    /// 消息订阅操作
    /// </summary>
    public class SubscriptionRegister : MMAPIBase
    {
        public SubscriptionRegister(string sMOMServer) : base(sMOMServer)
        {
        }

        public SubscriptionRegister(string sMOMServer, CommunicationType communicationType)
            : base(sMOMServer, communicationType)
        {
        }

        /// <summary>
        /// Doubles single quotes before values are placed inside quoted SQL literals; null passes
        /// through unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return null == value ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// 订阅一个消息,如果contentRouteStrategies 和 extendProperties参数都为空,则为静态订阅,否则为动态订阅
        /// 返回静态订阅或动态订阅生成的消息通道ID,如果为空返回则表示订阅失败
        /// </summary>
        /// <param name="sourceMsgEntity">被订阅消息源信息对象</param>
        /// <param name="consumerEntity">消息消费者对象</param>
        /// <param name="contentRouteStrategies">内容路由策略</param>
        /// <param name="extendProperties">消息消费者需要提供的外围属性值</param>
        /// <returns>返回订阅通道对象的ID,说明:当多个订阅客户端(同一个消息消费者对象)对一个消息进行订阅时,请保存好通道ID的值,取消订阅时根据该通道ID删除订阅</returns>
        public string Subscibe(IntegrationEntity sourceMsgEntity, IntegrationEntity consumerEntity
            , XPath contentRouteStrategies, ExtendProperties extendProperties)
        {
            // Has the same contract as SubscibeByNewConsumer and forwards every argument
            // unchanged.
            return SubscibeByNewConsumer(sourceMsgEntity, consumerEntity, contentRouteStrategies, extendProperties);
        }

        /// <summary>
        /// 订阅一个消息,如果contentRouteStrategies 和 extendProperties参数都为空,则为静态订阅,否则为动态订阅
        /// 返回静态订阅或动态订阅生成的消息通道ID,如果为空返回则表示订阅失败
        /// </summary>
        /// <param name="sourceMsgEntity">被订阅消息源信息对象</param>
        /// <param name="consumerEntity">消息消费者对象</param>
        /// <param name="contentRouteStrategies">内容路由策略</param>
        /// <param name="extendProperties">消息消费者需要提供的外围属性值</param>
        /// <returns>返回订阅通道对象的ID,说明:当多个订阅客户端(同一个消息消费者对象)对一个消息进行订阅时,请保存好通道ID的值,取消订阅时根据该通道ID删除订阅</returns>
        public string SubscibeByNewConsumer(IntegrationEntity sourceMsgEntity, IntegrationEntity consumerEntity
            , XPath contentRouteStrategies, ExtendProperties extendProperties)
        {
            if (null != MOMsPortal)
            {
                // The subscription counts as static only when both the routing strategy and the
                // extend properties are null; either one alone makes it dynamic. The flag only
                // selects the label used in the log.
                bool bDynamic = true;

                if (null == contentRouteStrategies && null == extendProperties)
                {
                    bDynamic = false;
                }

                // One fresh GUID is passed both as the channel ID and as the channel name.
                string sguid = System.Guid.NewGuid().ToString();
                string sChannelName = sguid;

                string xCondition = "";
                if (null != contentRouteStrategies)
                {
                    // The XPath is wrapped in a script, then in an expression built over
                    // CommonDatas(null), then in a condition filter. The filter's XML node becomes
                    // the root of a new document, and its OuterXml is the condition string sent to
                    // the portal. With no strategy the condition stays empty.
                    ExpScript script = new ExpScript();
                    script.Script = contentRouteStrategies;
                    Expression exp = new Expression(new CommonDatas(null));
                    exp.Script = script;
                    ConditionExpressionsFilter filter = new ConditionExpressionsFilter(exp);
                    XmlDocument xdc = new XmlDocument();
                    xdc.AppendChild(filter.ToXmlNode(xdc));
                    xCondition = xdc.OuterXml;
                }

                string sExtendProperties = "";
                if (null != extendProperties)
                {
                    sExtendProperties = extendProperties.ToString();
                }

                // Both entities must be non-null, because their tag, type and message type fields
                // are read here. The identifier returned by the portal, not the local GUID, is
                // what this method hands back.
                string sChannelID = MOMsPortal.SubscibeByNewConsumer(sguid, sChannelName
                                                                       , sourceMsgEntity.EntityTag
                                                                       ,
                                                                       sourceMsgEntity.AppType, sourceMsgEntity.AppTag
                                                                       , sourceMsgEntity.MsgType
                                                                       , consumerEntity.EntityTag
                                                                       ,
                                                                       consumerEntity.AppType, consumerEntity.AppTag
                                                                       , consumerEntity.MsgType
                                                                       , xCondition
                                                                       , sExtendProperties
                                                                       );
                // A null or empty identifier means the portal did not create the channel.
                if (sChannelID != null && sChannelID.Length > 0)
                {
                    string sSubscriType = "DynamicSubscription";
                    if (!bDynamic)
                    {
                        sSubscriType = "StaticSubscription";
                    }

                    string sLog = string.Format(@"[SubscribeType={0};ChannelID={1}]
[OriginalEntityTag={2};OriginalAppType={3};OriginalAppTag={4};OriginalMsgType={5}]
[TargetEntityTag={6};TargetAppType={7};TargetAppTag={8};TargetMsgType={9}]
[Expression={10}]
[ExtendProperties={11}]", sSubscriType, sChannelID
                                                , sourceMsgEntity.EntityTag, sourceMsgEntity.AppType,
                                                sourceMsgEntity.AppTag, sourceMsgEntity.MsgType
                                                , consumerEntity.EntityTag, consumerEntity.AppType,
                                                consumerEntity.AppTag, consumerEntity.MsgType
                                                , xCondition
                                                , sExtendProperties);

                    // Logging happens only after success. WriteSubscriptionLog swallows its own
                    // errors, so a logging failure cannot turn a created subscription into an
                    // exception.
                    WriteSubscriptionLog(sLog, bDynamic);

                    return sChannelID;
                }
                else
                {
                    // Falls back to a fixed message when the portal reports no error text, so the
                    // thrown exception always carries a message.
                    string sError = MOMsPortal.GetError("SubscibeByNewConsumer");
                    if (sError == null || sError.Length == 0)
                    {
                        sError = "添加消息通道失败";
                    }

                    throw new Exception(sError);
                }
            }
            else
            {
                throw new Exception("MOM服务器设置不能为空");
            }
        }

        /// <summary>
        /// 根据订阅消息通道ID获取删除对应订阅通道信息
        /// </summary>
        /// <param name="channelID">订阅消息通道ID</param>
        /// <returns>是否成功</returns>
        public bool UnRegSub(string channelID)
        {
            if (null != MOMsPortal)
            {
               // 写调试日志;
                MOMSrvCommon.Log.WriteDebug(string.Format("开始删除动态订阅通道[{0}]...", channelID));

                // Both stay -1 when the channel row is missing, which makes the positive checks
                // below skip cleanup.
                int nAppTagID = -1;
                int nDesMsgTypeID = -1;

                // The two selected columns are cast to int below, so they must hold integer
                // values. NOLOCK reads IB_MsgChannel without waiting for locks.
                string sqlStr = string.Format("SELECT TargetAppTag,TargetMsgType FROM IB_MsgChannel WITH (NOLOCK) WHERE ID='{0}'", EscapeSql(channelID));

                DataSet ds = MOMsPortal.GetData(sqlStr);
                if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // The channel's target AppTag and message type, whose relation is removed
                    // below.
                    nAppTagID = (int)ds.Tables[0].Rows[0][0];
                    nDesMsgTypeID = (int)ds.Tables[0].Rows[0][1];

                    // 删除订阅通道;
                    if (MOMsPortal.DeleteMsgChannelForIB(channelID))
                    {
                        // Cleanup runs only when both IDs are positive. The channel itself is
                        // already deleted at this point, so the method returns true whatever the
                        // cleanup does.
                        if (nAppTagID > 0 && nDesMsgTypeID > 0)
                        {
                            //检查‘转’通道是否被其他动态订阅使用
                            bool isOccupy = false;
                            // A count above zero for this ID with message type E_BaseMessage marks
                            // the type as in use; in that case neither the relation nor the type
                            // is deleted.
                            sqlStr = string.Format("SELECT COUNT(ID) FROM IB_MsgType WITH (NOLOCK) WHERE MsgType=N'E_BaseMessage' AND ID={0}", nDesMsgTypeID);
                            DataSet ds_Oc = MOMsPortal.GetData(sqlStr);
                            if (null != ds_Oc && ds_Oc.Tables.Count > 0 && ds_Oc.Tables[0].Rows.Count > 0)
                            {
                                int nCount = (int)ds_Oc.Tables[0].Rows[0][0];
                                if (nCount > 0)
                                    isOccupy = true;
                            }

                            // The message type is deleted only after its relation to the
                            // application tag has been removed; if that removal fails, the type
                            // stays.
                            if ((false==isOccupy) && MOMsPortal.DeleteMsgTypeAndAppTagRelationForIB(nAppTagID, nDesMsgTypeID))
                            {
                                MOMsPortal.DeleteMsgTypeForIB(nDesMsgTypeID);

                                //写调试日志
                                MOMSrvCommon.Log.WriteDebug(string.Format("删除动态订阅通道[{0}]成功.", channelID));
                            }
                        }

                        return true;
                    }
                }
                else
                {
                    // When no channel row is found, the channel delete is still attempted and its
                    // result is returned, with no type cleanup.
                    return MOMsPortal.DeleteMsgChannelForIB(channelID);
                }

            }

            // Reached when there is no portal, or when the channel row existed but
            // DeleteMsgChannelForIB failed.
            return false;
        }

        /// <summary>
        /// Deletes a channel by ID, then resolves the destination entity's application type,
        /// application tag and message type IDs in turn, and removes the tag-to-type relation and
        /// then the type. A lookup that finds nothing ends the cleanup early. The return value
        /// reflects only the channel delete.
        /// </summary>
        public bool UnRegSubWithDesMsgType(string channelID, IntegrationEntity desEntity)
        {
            if (null != MOMsPortal)
            {
                // 写调试日志;
                MOMSrvCommon.Log.WriteDebug(string.Format("UnRegSubWithDesMsgType开始删除订阅通道[{0}]...", channelID));

                bool ret = MOMsPortal.DeleteMsgChannelForIB(channelID);

                if (ret)
                {
                    // 写调试日志;
                    MOMSrvCommon.Log.WriteDebug(
                        string.Format("UnRegSubWithDesMsgType删除订阅通道[{0}]成功.", channelID));

                    int nAppTypeID = -1;
                    string sqlStr = string.Format("SELECT IB_AppType.ID FROM IB_AppType INNER JOIN (SELECT IB_AppSys.ID FROM IB_AppSys INNER JOIN IB_Entities ON IB_AppSys.EntityID=IB_Entities.ID WHERE IB_Entities.EntityTag='{0}') AS A ON IB_AppType.AppSysID=A.ID WHERE IB_AppType.AppType='{1}'",
                        EscapeSql(desEntity.EntityTag), EscapeSql(desEntity.AppType)); 
                    DataSet ds = MOMsPortal.GetData(sqlStr);
                    if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        nAppTypeID = (int)ds.Tables[0].Rows[0][0];
                    }

                    if (nAppTypeID <= 0)
                    {
                        return ret;
                    }


                    int nAppTagID = -1;
                    //得到AppTagID
                    sqlStr = string.Format("SELECT ID FROM IB_AppTag WHERE AppTypeID={0} AND AppTag='{1}'"
                                                        , nAppTypeID, EscapeSql(desEntity.AppTag));

                    ds = MOMsPortal.GetData(sqlStr);
                    if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        nAppTagID = (int)ds.Tables[0].Rows[0][0];
                    }

                    if (nAppTagID <= 0)
                    {
                        return ret;
                    }

                    int nMsgTypeID = -1;
                    //得到MsgTypeID
                    sqlStr = string.Format("SELECT ID FROM IB_MsgType WHERE AppTypeID={0} AND MsgType='{1}'"
                                                        , nAppTypeID, EscapeSql(desEntity.MsgType));

                    ds = MOMsPortal.GetData(sqlStr);
                    if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        nMsgTypeID = (int)ds.Tables[0].Rows[0][0];
                    }

                    if (nMsgTypeID <= 0)
                    {
                        return ret;
                    }

                    // As in UnRegSub, the type is deleted only once its relation to the tag is
                    // gone.
                    if (MOMsPortal.DeleteMsgTypeAndAppTagRelationForIB(nAppTagID, nMsgTypeID))
                    {
                        MOMsPortal.DeleteMsgTypeForIB(nMsgTypeID);
                    }

                }
                else
                {
                    MOMSrvCommon.Log.WriteDebug(
                        string.Format("UnRegSubWithDesMsgType删除订阅通道[{0}]失败.", channelID));
                }

                return ret;
            }

            return false;
        }

        /// <summary>
        /// Wraps the subscription details, passed in sError, between star banners under a dynamic
        /// or static heading, and writes them as one debug entry. Every exception is discarded.
        /// </summary>
        private void WriteSubscriptionLog(string sError, bool isDynamicSubscribe)
        {

            try
            {
                string sSubscriType = "创建动态订阅";
                if (!isDynamicSubscribe)
                {
                    sSubscriType = "创建静态订阅";
                }

           string sLog = string.Format(@"******************* {0} ********************" + "\r\n", sSubscriType);
            sLog = sLog + sError + "\r\n";
            sLog += "*****************************************************\r\n";
            MOMSrvCommon.Log.WriteDebug(sLog);
            }
            catch
            { 
            }

        }

    }
}
