/*
 * The portal's protocol interfaces. The server side (IMOMIntegrationPortal, IMOMBaseSetting,
 * ISystemIntegration) takes the caller's session ID as the last argument of every call; the
 * client side (the ...ForClient interfaces) is what the API classes call on the portal client,
 * which adds the session itself.
 */
#region Using Directives

using System.Data;

using SelsaRo.AIF.MOM.Common;

#endregion Using Directives

namespace MOMProtocol
{
    /// <summary>
    /// 服务端门户接口: session and server configuration.
    /// </summary>
    public interface IMOMIntegrationPortal
    {
        /// <summary>
        /// The one server member that takes no session ID. Logout and every other member of the
        /// three server interfaces take one, so Login has to come before any of them.
        /// </summary>
        string Login();
        void Logout(string sSessionID);
        bool UpdataMOMSrvConfiguration(string sXmlConfig, string sSessionID);
        string GetMOMSrvConfiguration(string sSessionID);
        /// <summary>
        /// Takes the session ID first and the key second, which reverses the session-last order of
        /// every other server member. Both are strings, so a call with the two swapped still
        /// compiles.
        /// </summary>
        string GetError(string sSessionID, string sKey);
    }

    /// <summary>
    /// 服务端基础设置接口: the Remoting client calls each member through a cast, the session ID last.
    /// </summary>
    public interface IMOMBaseSetting
    {
        string GetMsgSchema(int iMsgTypeID, string sSessionID);
        /// <summary>
        /// The three trailing IDs run filter, AppType, category. AppendMsgType takes them as
        /// AppType, category, filter. All are ints, so a mixed-up order compiles without complaint.
        /// </summary>
        bool ModifyMsgType(int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema, string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID, string sSessionID);
        bool DeleteMsgType(int iMsgTypeID, string sSessionID);
        bool DeleteMsgFilterForMsgType(int iMsgTypeID, int iMsgFilterID, string sSessionID);
        bool DeleteAppSystem(int iAppSysID, string sSessionID);
        bool ModifyAppType(int iAppTypeID, string sAppType, string sFriendName, string sDes, int iAppSysID, string sSessionID);
        /// <summary>
        /// iAppTypeID comes before sDes here, but after sDes in ModifyAppTag.
        /// </summary>
        int AppendAppTag(string sAppTag, string sFriendName, int iAppTypeID, string sDes, string sSessionID);
        bool ModifyAppTag(int iAppTagID, string sAppTag, string sFriendName, string sDes, int iAppTypeID, string sSessionID);
        /// <summary>
        /// The AppTag ID comes first and the message type ID second. DeleteMsgTypeAndAppTagRelation
        /// and both ForIB relation members use the same order.
        /// </summary>
        bool AppendMsgTypeAndAppTagRelation(int iAppTagID, int iMsgTypeID, string sSessionID);
        DataSet GetAppTags(int iAppTypeID, string sSessionID);
        string GetAppTagName(int iID, string sSessionID);
        DataSet GetAppTypes(int iAppSysID, string sSessionID);
        /// <summary>
        /// Takes the parent before the AppSys. AppendSubAppType and AppendSubAppTypeForIB take
        /// iAppSysID before iParentID.
        /// </summary>
        DataSet GetSubAppTypes(int iParentID, int iAppSysID, string sSessionID);
        bool DeleteMsgTypeAndAppTagRelation(int iAppTagID, int iMsgTypeID, string sSessionID);
        DataSet GetMsgTypesForAppTag(int iAppTagID, string sSessionID);
        DataSet GetMsgTypeForMOMService(int iAppTagID, string sSessionID);
        bool ModifyAppSystem(int iAppSysID, string sAppSys, string sFriendName, string sDes, string sSessionID);
        bool DeleteAppType(int iAppTypeID, string sSessionID);
        int AppendAppType(string sAppType, string sFriendName, string sDes, int iAppSysID, string sSessionID);
        int AppendSubAppType(string sAppType, string sFriendName, string sDes, int iAppSysID, int iParentID, string sSessionID);
        DataSet GetMsgTypes(int iAppTypeID, string sSessionID);
        bool DeleteAppTag(int iAppTagID, string sSessionID);
        /// <summary>
        /// Unlike ModifyMsgType, this takes no sDes before the IDs; sDes is last here.
        /// </summary>
        int AppendMsgType(string sMsgType, string sFriendName, string sSchema, int iAppTypeID, int iMsgCategoryID, int iMsgFilterID, string sDes, string sSessionID);
        int AppendAppSystem(string sAppSys, string sFriendName, string sDes, string sSessionID);
        DataSet GetAppSystems(string sSessionID);
        DataSet GetMsgTypeCategories(string sSessionID);
        int AppendMsgTypeCategories(string sName, string sDescription, string sSessionID);
        bool ModifyMsgTypeCategories(int iID, string sName, string sDescription, string sSessionID);
        bool DeleteMsgTypeCategories(int iID, string sSessionID);
        DataSet GetMsgFilters(string sSessionID);
        DataSet GetMsgFilter(int iMsgFilterID, string sSessionID);
        DataSet GetMsgFilterWithMsgTypeID(int iMsgTypeID, string sSessionID);
        bool ModifyMsgFilter(int iMsgFilterID, string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo, string sDes, string sSessionID);
        bool DeleteMsgFilter(int iMsgFilterID, string sSessionID);
        int AppendMsgFilter(string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo, string sDes, string sSessionID);
        DataSet GetChannelProcessorTypes(string sSessionID);
        bool ModifyChannelProcessorType(int iProcessorTypeID, string sProcessorTypeName, string sDes, string sSessionID);
        bool DeleteChannelProcessorType(int iProcessorTypeID, string sSessionID);
        int AppendChannelProcessorType(string sProcessorTypeName, string sDes, string sSessionID);
        DataSet GetChannelProcessors(int iProcessorTypeID, string sSessionID);
        /// <summary>
        /// Takes a string processor ID, while GetChannelProcessors takes an int processor type ID.
        /// </summary>
        DataSet GetChannelProcessor(string sID, string sSessionID);
        bool ModifyChannelProcessor(string sProcessorID, string sProcessorName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo, string sDesigntimeArgs, string sDes, string sSessionID);
        bool DeleteChannelProcessor(string sProcessorID, string sSessionID);
        /// <summary>
        /// The caller supplies the string processor ID, so this returns bool.
        /// AppendChannelProcessorType, whose rows have int IDs, returns int.
        /// </summary>
        bool AppendChannelProcessor(string sProcessorID, string sProcessorName, int iProcessorTypeID, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo, string sDesigntimeArgs, string sDes, string sSessionID);
        DataSet GetMsgChannelTemplates(string sSessionID);
        DataSet GetMsgChannelTemplate(string sMsgChannelID, string sSessionID);
        /// <summary>
        /// After the caller's string channel ID and name come four origin IDs and then four target
        /// IDs. Each group runs AppSys, AppType, AppTag, MsgType. AppendMsgChannelTemplate takes
        /// the same list in the same order.
        /// </summary>
        bool ModifyMsgChannelTemplate(string sMsgChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType, bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression, string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sDes, string sSessionID);
        bool DeleteMsgChannelTemplate(string sMsgChannelID, string sSessionID);
        bool AppendMsgChannelTemplate(string sMsgChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType, bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression, string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sDes, string sSessionID);
        DataSet GetExceptionChannelTemplates(string sSessionID);
        bool ModifyExceptionChannelTemplate(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID);
        bool DeleteExceptionChannelTemplate(string sChannelID, string sSessionID);
        /// <summary>
        /// An exception channel has only the origin group of four IDs and an endpoint ID, with no
        /// target and no filter.
        /// </summary>
        bool AppendExceptionChannelTemplate(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID);
        /// <summary>
        /// Carries two keys: the int iID that DeleteProtocol also takes, and the string
        /// sProtocolID, which is a column that can be changed here.
        /// </summary>
        bool ModifyProtocol(int iID, string sProtocolID, string sFriendName, string sPARTInvokingInfo, string sPADTInvokingInfo, string sDes, string sSessionID);
        int AppendProtocol(string sProtocolID, string sFriendName, string sPARTInvokingInfo, string sPADTInvokingInfo, string sDes, string sSessionID);
        DataSet GetProtocols(string sSessionID);
        bool DeleteProtocol(int iID, string sSessionID);
        DataSet GetAppEndPoints(string sCondition, string sSessionID);
        bool ModifyAppEndPoint(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams, string sProtocolID, string sDes, string sSessionID);
        /// <summary>
        /// The caller supplies the string endpoint ID; the endpoint links to an AppTag by its int
        /// ID.
        /// </summary>
        bool AppendAppEndPoint(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams, string sProtocolID, string sDes, string sSessionID);
        bool DeleteAppEndPoint(string sEndPointID, string sSessionID);
    }

    /// <summary>
    /// 服务端系统集成接口: the Remoting client calls each member through a cast, the session ID last.
    /// </summary>
    public interface ISystemIntegration
    {
        DataSet GetIBEntities(string sSessionID);
        bool ModifyIBEntity(int iEntityID, string sEntityTag, string sFriendName, string sExtendProperties, string sDes, string sSessionID);
        bool DeleteIBEntity(int iEntityID, string sSessionID);
        /// <summary>
        /// The out parameter iAppSysID sits before sDes and the session ID rather than at the end.
        /// The entity and its AppSys names are both given in the one call, unlike AppendAppSystem.
        /// </summary>
        int AppendIBEntity(string sEntityTag, string sFriendName, string sAppSys, string sFriendNameForAppSys, string sExtendProperties, out int iAppSysID, string sDes, string sSessionID);
        DataSet GetAppTypesForIB(int iAppSysID, string sSessionID);
        DataSet GetSubAppTypesForIB(int iParentID, int iAppSysID, string sSessionID);
        bool ModifyAppTypeForIB(int iAppTypeID, string sAppType, string sFriendName, string sExtendProperties, string sDes, int iAppSysID, string sSessionID);
        bool DeleteAppTypeForIB(int iAppTypeID, string sSessionID);
        /// <summary>
        /// Matches AppendAppType, with sExtendProperties inserted before sDes.
        /// </summary>
        int AppendAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties, string sDes, int iAppSysID, string sSessionID);
        int AppendSubAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties, string sDes, int iAppSysID, int iParentID, string sSessionID);
        DataSet GetMsgTypesForIB(int iAppTypeID, string sSessionID);
        string GetMsgSchemaForIB(int iMsgTypeID, string sSessionID);
        string GetMsgSchemaForIBByAppTagID(int iAppTagID, string sSessionID);
        string GetMsgTypeExPropertiesForIB(int iMsgTypeID, string sSessionID);
        string GetMsgTypeExPropertyForIB(int iMsgTypeID, string sKey, string sSessionID);
        bool ModifyMsgSchemaForIB(int iMsgTypeID, string sMsgSchema, string sSessionID);
        /// <summary>
        /// Matches ModifyMsgType, with bCustomize first and sExtendProperties after the schema. The
        /// ID order is still filter, AppType, category.
        /// </summary>
        bool ModifyMsgTypeForIB(bool bCustomize, int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema, string sExtendProperties, string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID, string sSessionID);
        bool DeleteMsgTypeForIB(int iMsgTypeID, string sSessionID);
        bool DeleteMsgFilterForMsgTypeForIB(int iMsgTypeID, int iMsgFilterID, string sSessionID);
        /// <summary>
        /// Matches AppendMsgType, with bCustomize first and sExtendProperties after the schema. The
        /// ID order is still AppType, category, filter.
        /// </summary>
        int AppendMsgTypeForIB(bool bCustomize, string sMsgType, string sFriendName, string sSchema, string sExtendProperties, int iAppTypeID, int iMsgCategoryID, int iMsgFilterID, string sDes, string sSessionID);
        DataSet GetAppTagsForIB(int iAppTypeID, string sSessionID);
        string GetAppTagNameForIB(int iID, string sSessionID);
        bool ModifyAppTagForIB(bool bCustomize, int iAppTagID, string sAppTag, string sFriendName, string sExtendProperties, string sDes, int iAppTypeID, string sSessionID);
        bool DeleteAppTagForIB(int iAppTagID, string sSessionID);
        int AppendAppTagForIB(bool bCustomize, string sAppTag, string sFriendName, string sExtendProperties, int iAppTypeID, string sDes, string sSessionID);
        DataSet GetMsgTypesForAppTagForIB(int iAppTagID, string sSessionID);
        bool DeleteMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID, string sSessionID);
        bool AppendMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID, string sSessionID);
        DataSet GetAppEndPointsForIB(string sCondition, string sSessionID);
        bool ModifyAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams, string sProtocolID, string sDes, string sSessionID);
        bool AppendAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams, string sProtocolID, string sDes, string sSessionID);
        bool DeleteAppEndPointForIB(string sEndPointID, string sSessionID);
        DataSet GetMsgChannelsForIB(string sSessionID);
        DataSet GetMsgChannelForIB(string sMsgChannelID, string sSessionID);
        /// <summary>
        /// Matches ModifyMsgChannelTemplate, with sExtendProperties inserted before sDes.
        /// AppendMsgChannelForIB takes the same list.
        /// </summary>
        bool ModifyMsgChannelForIB(string sMsgChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType, bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression, string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sExtendProperties, string sDes, string sSessionID);
        /// <summary>
        /// A single member serves both enabling and disabling: bEnabled picks which.
        /// </summary>
        bool EnabledMsgChannelForIB(string sChannelID, bool bEnabled, string sSessionID);
        bool DeleteMsgChannelForIB(string sMsgChannelID, string sSessionID);
        bool AppendMsgChannelForIB(string sMsgChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType, bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression, string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sExtendProperties, string sDes, string sSessionID);
        DataSet GetExceptionChannelsForIB(string sSessionID);
        bool ModifyExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID);
        bool DeleteExceptionChannelForIB(string sChannelID, string sSessionID);
        bool AppendExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID);
        bool EnabledExceptionChannelForIB(string sChannelID, bool bEnabled, string sSessionID);
        DataSet GetMsgFilterForIB(int iMsgFilterID, string sSessionID);
        DataSet GetMsgFilterWithMsgTypeIDForIB(int iMsgTypeID, string sSessionID);
        bool ModifyMsgFilterForIB(int iMsgFilterID, string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo, string sDes, string sSessionID);
        bool DeleteMsgFilterForIB(int iMsgFilterID, string sSessionID);
        int AppendMsgFilterForIB(string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo, string sDes, string sSessionID);
        DataSet GetData(string sSql, string sSessionID);
        bool ExecuteNonQuery(string sSql, string sSessionID);
        /// <summary>
        /// Finds the schema by text codes (entity, AppType, message type) rather than by an int ID,
        /// and takes no AppTag.
        /// </summary>
        string GetMsgSchemaByMsgEntity(string sEntityTag, string sAppType, string sMsgType, string sSessionID);
        bool UnRegMsgType(string sEntityTag, string sAppType, string sMsgType, string sAppTag, string sSessionID);
        /// <summary>
        /// Names both ends by text codes, not by the int IDs that AppendMsgChannelForIB takes. Each
        /// end runs entity, AppType, AppTag, MsgType. The filter and extended properties travel as
        /// text, and the result is a string.
        /// </summary>
        string SubscibeByNewConsumer(string sMsgChannelID, string sChannelName, string sOriginEntity, string sOriginAppType, string sOriginAppTag, string sOriginMsgType, string sTargetEntity, string sTargetAppType, string sTargetAppTag, string sTargetMsgType, string sFilterExpression, string sExtendProperties, string sSessionID);
        /// <summary>
        /// Its int argument is named appTagID, not a message type ID.
        /// </summary>
        bool DeleteMsgTypeForWF(int appTagID, string sSessionID);
        bool TerminateMessagePublish(string msgId, string sSessionID);
        bool CleanInvalidMessages(string sSessionID);
        bool CleanInvalidChannels(string sSessionID);
        string GetPubMsgContent(string msgId, string sSessionID);
        /// <summary>
        /// AppTypeLayer is [Serializable], so a Remoting call copies it to the server by value. The
        /// script comes back as a string.
        /// </summary>
        string CreateMsgTypeSQL(bool bCustomize, string msgTypeCategory, string entityTag, string entityName, AppTypeLayer appTypeTopLayer, string msgType, string msgTypeName, int msgTypeID, string sSessionID);
        string CreateAppTagInterfaceSQL(bool bCustomize, bool bPlugin, string entityTag, string entityName, AppTypeLayer appTypeTopLayer, string appTag, string appTagName, string appTagExProp, int appTagID, string appTagDesc, string sSessionID);
    }

    /// <summary>
    /// 客户端门户接口: opens and closes the session and reads the errors it recorded.
    /// </summary>
    public interface IMOMIntegrationPortalForClient : IMOMBaseSettingForClient, ISystemIntegrationForClient
    {
        void Open();
        void Close();
        string GetError(string sKey);

        #region IMOMIntegrationPortalForClient 成员
        /// <summary>
        /// Declared on the portal client interface itself, not on ISystemIntegrationForClient. The
        /// server declares it on ISystemIntegration. The list is the server's without the trailing
        /// session ID.
        /// </summary>
        string SubscibeByNewConsumer(string sMsgChannelID, string sChannelName, string sOriginEntity, string sOriginAppType,
                                     string sOriginAppTag, string sOriginMsgType,
                                     string sTargetEntity, string sTargetAppType,
                                     string sTargetAppTag, string sTargetMsgType,
                                     string sFilterExpression,
                                     string sExtendProperties);
        #endregion
    }

    /// <summary>
    /// 客户端基础设置接口: the API classes call none of its members.
    /// </summary>
    public interface IMOMBaseSettingForClient
    {
    }

    /// <summary>
    /// 客户端系统集成接口: the members the API classes call.
    /// </summary>
    public interface ISystemIntegrationForClient
    {
        /// <summary>
        /// Same parameters as the server's AppendIBEntity without the session ID; the AppSys ID
        /// still comes back through the out parameter.
        /// </summary>
        int AppendIBEntity(string sEntityTag, string sFriendName, string sAppSys, string sFriendNameForAppSys,
            string sExtendProperties, out int iAppSysID, string sDes);
        int AppendAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties, string sDes, int iAppSysID);
        bool ModifyMsgTypeForIB(bool bCustomize, int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema,
            string sExtendProperties, string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID);
        bool DeleteMsgTypeForIB(int iMsgTypeID);
        int AppendMsgTypeForIB(bool bCustomize, string sMsgType, string sFriendName, string sSchema, string sExtendProperties,
            int iAppTypeID, int iMsgCategoryID, int iMsgFilterID, string sDes);
        bool ModifyAppTagForIB(bool bCustomize, int iAppTagID, string sAppTag, string sFriendName, string sExtendProperties,
            string sDes, int iAppTypeID);
        int AppendAppTagForIB(bool bCustomize, string sAppTag, string sFriendName, string sExtendProperties,
            int iAppTypeID, string sDes);
        bool DeleteMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID);
        bool AppendMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID);
        bool DeleteMsgChannelForIB(string sMsgChannelID);
        DataSet GetData(string sSql);
        bool ExecuteNonQuery(string sSql);
        /// <summary>
        /// The codes run entity, AppType, message type, AppTag; the AppTag is last, after the
        /// message type.
        /// </summary>
        bool UnRegMsgType(string sEntityTag, string sAppType, string sMsgType, string sAppTag);
        bool TerminateMessagePublish(string msgId);
    }
}
