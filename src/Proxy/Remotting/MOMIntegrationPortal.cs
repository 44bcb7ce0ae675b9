/*
 * Client-side wrapper around a .NET Remoting object reached at a URL. Open gets a proxy through
 * Activator.GetObject, calls Login on it and keeps the returned session ID; Close calls Logout and
 * clears that state. Most other public methods pass the call straight to the stored proxy. They
 * cast it to IMOMBaseSetting or ISystemIntegration where needed and add the current session ID as
 * the last argument. When no proxy is stored, because Open has not run or Close has cleared it,
 * these methods skip the remote call and return a fixed value: false, null, -1 or an empty string,
 * depending on the return type. Callers must therefore call Open first and must read those fixed
 * values as "not connected", not as server answers. Exceptions thrown by the remote side reach the
 * caller from every pass-through; only Close swallows them.
 */
using System;
using System.Runtime.Remoting;
using System.Data;
using System.Runtime.Remoting.Messaging;
using System.Xml.Serialization;
using MOMProtocol;
using SelsaRo.AIF.MOM.Common;
using SelsaRo.AIF.MOM.MOMMessageFilter;
using SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy.Remotting;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy.Remotting
{
	public class MOMIntegrationPortal : IMOMIntegrationPortalForClient,
	        IMOMBaseSettingForClient, ISystemIntegrationForClient
	{
	    
        /// <summary>
        /// 得到远程对象地址
        /// </summary>
        public string Url
        {
            // Only the sUrl constructor assigns the backing field, so this is either the
            // normalized absolute form of that argument or "" after the parameterless constructor.
            get { return __sInternalUrl;}
        }
        
        /// <summary>
        /// 会话ID
        /// </summary>
        public string SessionID
        {
            // Empty before Open and after Close; while open it holds whatever Login returned,
            // unless a caller has replaced it through the setter.
            get { return __sSessionID;}
            // Replacing the ID changes what every later pass-through sends and what Close passes
            // to Logout; the next Open overwrites it again with the result of Login.
            set { __sSessionID = value;}
        }	
        
        /// <summary>
        /// Each read calls Activator.GetObject again and returns a new proxy for Url. Open reads it
        /// once and stores the result, and all later calls go through that stored proxy, not
        /// through this property. Because the property is virtual, a subclass can give Open a
        /// different object.
        /// </summary>
        public virtual IMOMIntegrationPortal MOMIP
        {
            get
            { 
                return 
                    (IMOMIntegrationPortal)System.Activator.GetObject(typeof(IMOMIntegrationPortal), __sInternalUrl);
            }
        }
          
            
        #region 变量声明
        /// <summary>
        /// The proxy used by every remote call; null before Open and after Close, and this null
        /// check is the test each pass-through makes before calling out.
        /// </summary>
        private IMOMIntegrationPortal __oInternalObj = null;
        /// <summary>
        /// Assigned once, by the sUrl constructor, and read by MOMIP when Open builds the proxy.
        /// </summary>
        private string __sInternalUrl = "";
        /// <summary>
        /// Stays "" until Open stores the result of Login; Close resets it to "" so that the next
        /// Open starts from a fresh Login.
        /// </summary>
        private string __sSessionID = "";
        /// <summary>
        /// Starts true, so the first Open is allowed and a Close on an instance that was never
        /// opened does nothing.
        /// </summary>
        private bool __isClosed = true; //连接是否打开
        #endregion 

        #region 构造函数
        /// <summary>
        /// Leaves Url empty, and Url has no setter, so Open then asks MOMIP for a proxy at ""
        /// unless a subclass overrides MOMIP.
        /// </summary>
        public MOMIntegrationPortal() 
        {
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// </summary>
        /// <param name="sUrl">远程对象的地址</param>
        public MOMIntegrationPortal(string sUrl) 
        {
            Uri uri = new Uri(sUrl);
            __sInternalUrl = uri.AbsoluteUri;
        }
        #endregion
        #region 析构函数
        ~MOMIntegrationPortal()
        {
            // Runs on the finalizer thread when the instance is collected. Close returns at once
            // if the instance is already closed; otherwise it attempts Logout and ignores any
            // failure, so a session that was never closed still gets one logout attempt.
            Close();
        }       
        #endregion
        #region Open,Close函数
        /// <summary>
        /// 建立对象与远程对象间的链接
        /// </summary>
        public void Open()
        {
            // A second Open without a Close in between throws a plain Exception with the message
            // shown, so Open never replaces a live session without first passing through Logout.
            if(!__isClosed)
            {
            	throw new Exception("请先关闭");
            }
            // Keeps a fresh proxy from MOMIP for the whole session; Login and every later call use
            // this one object.
            __oInternalObj = MOMIP;
            // The proxy is null only when an override of MOMIP returns null. In that case no Login
            // happens, yet the instance is still marked open, and every pass-through returns its
            // not-connected value.
            if(__oInternalObj != null)
            { 
                // The string returned by Login becomes the session ID added to every later remote
                // call.
                __sSessionID = __oInternalObj.Login();
            }
            // Reached only after Login returns, so a Login that throws leaves __isClosed true and
            // a later Open is still allowed.
            __isClosed = false;
        }

        public void Close()
        {
			// Calling Close on a closed or never-opened instance has no effect; this covers
			// repeated calls and the finalizer's call after an explicit Close.
			if(__isClosed)
			{
				return ;
			}
			try
			{
	            // Logout is skipped when there is no proxy or when the session ID is null, empty
	            // or whitespace only, for example after the SessionID setter was given "  ".
	            if(__oInternalObj != null && __sSessionID != null && __sSessionID.Trim().Length > 0)
	            {
	                __oInternalObj.Logout(__sSessionID);
	            }
	      	}catch{}
	        // With the proxy cleared, every pass-through returns its not-connected value until the
	        // next Open.
	        __oInternalObj = null;
	        __sSessionID = "";
	        __isClosed=true;
        }
        #endregion

        /// <summary>
        ///  更改服务器后台的配置信息，如日志轮训时间，日志大小，启动状态时的FLAG
        /// </summary>
        public bool UpdataMOMSrvConfiguration(string sXmlConfig)
        {
           
            // The XML text goes to the server unchanged, together with the session ID. A false
            // from this method means either that the instance is not open or that the server
            // returned false; the caller cannot tell which.
            if(__oInternalObj!=null)
            {
	            return 
	              __oInternalObj.UpdataMOMSrvConfiguration(sXmlConfig,__sSessionID);    
            }
            return false;
        }
        
        /// <summary>
        ///  得到服务器后台目前的配置信息，如日志轮训时间，日志大小，启动状态时的FLAG
        /// </summary>
        public string GetMOMSrvConfiguration()
        {
            // Null means not open; otherwise the server's configuration string is returned as
            // received.
            if(__oInternalObj!=null)
            {
	            return __oInternalObj.GetMOMSrvConfiguration(__sSessionID);
            }
            return null;
        }
        
        /// <summary>
        /// 得到错误信息或初始化配置信息
        /// </summary>
        /// <param name="sKey">关键字：如果Key为Init，则表示得到初始化配置信息(用于公共枚举值)</param>
        public string GetError(string sKey)
        {
            // Makes at most two round trips. The first asks for sKey; if the answer is null or
            // empty, a second call asks for the "Init" entry. For example, if the key "X" returns
            // "", the caller gets whatever GetError(session, "Init") returns.
            if(__oInternalObj!=null)
            {
            	// Unlike the IMOMBaseSetting and ISystemIntegration calls below, this remote
            	// method takes the session ID first and the key second.
            	string result = __oInternalObj.GetError(__sSessionID,sKey);
	            if(result==null||result.Length==0)
	            {
	            	// This also runs when sKey is itself "Init" and the first answer is empty,
	            	// which repeats the same request once.
	            	result = __oInternalObj.GetError(__sSessionID,"Init");
	            }
	            // Can still be null or empty if the "Init" entry is empty too.
	            return  result;
            }
            return null;
        }
        #region IMOMBaseSettingForClient 成员

        /// <summary>
        /// In this region each method casts the stored proxy to IMOMBaseSetting, keeps the argument
        /// order of its own signature and adds the session ID last. This one returns null when not
        /// open.
        /// </summary>
        public string GetMsgSchema(int iMsgTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetMsgSchema(iMsgTypeID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Passes eight arguments through in order. Here iMsgFilterID comes before iAppTypeID,
        /// whereas in AppendMsgType the filter ID follows the category ID; two int arguments
        /// swapped by mistake still compile.
        /// </summary>
        public bool ModifyMsgType(int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema, string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyMsgType(iMsgTypeID, sMsgType, sFriendName, sMsgFormatSchema, sDes, iMsgFilterID, iAppTypeID, iMsgTypeCategoryID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False here means not open or a false result from the server.
        /// </summary>
        public bool DeleteMsgType(int iMsgTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteMsgType(iMsgTypeID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// The message type ID comes first and the filter ID second, and the remote call receives
        /// them in the same order.
        /// </summary>
        public bool DeleteMsgFilterForMsgType(int iMsgTypeID, int iMsgFilterID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteMsgFilterForMsgType(iMsgTypeID, iMsgFilterID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Sends only the system ID and the session; false when no proxy is stored.
        /// </summary>
        public bool DeleteAppSystem(int iAppSysID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteAppSystem(iAppSysID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// iAppSysID is the last business argument, after the description; it is followed only by
        /// the session ID.
        /// </summary>
        public bool ModifyAppType(int iAppTypeID, string sAppType, string sFriendName, string sDes, int iAppSysID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyAppType(iAppTypeID, sAppType, sFriendName, sDes, iAppSysID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// -1 is the not-connected value; any other int comes back from the server unchanged. Here
        /// iAppTypeID comes before sDes, the reverse of ModifyAppTag.
        /// </summary>
        public int AppendAppTag(string sAppTag, string sFriendName, int iAppTypeID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendAppTag(sAppTag, sFriendName, iAppTypeID, sDes, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Here iAppTypeID follows sDes, the opposite of the order in AppendAppTag.
        /// </summary>
        public bool ModifyAppTag(int iAppTagID, string sAppTag, string sFriendName, string sDes, int iAppTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyAppTag(iAppTagID, sAppTag, sFriendName, sDes, iAppTypeID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// The tag ID comes first and the message type ID second; DeleteMsgTypeAndAppTagRelation
        /// uses the same order.
        /// </summary>
        public bool AppendMsgTypeAndAppTagRelation(int iAppTagID, int iMsgTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendMsgTypeAndAppTagRelation(iAppTagID, iMsgTypeID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Null means not connected; otherwise the DataSet comes straight from the server.
        /// </summary>
        public DataSet GetAppTags(int iAppTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetAppTags(iAppTypeID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Looks up a single name by int ID; null when no proxy is stored.
        /// </summary>
        public string GetAppTagName(int iID)
        {
            if(__oInternalObj != null)
            {
                return (( IMOMBaseSetting)__oInternalObj).GetAppTagName(iID,__sSessionID);
            }

            return null;
        }

        /// <summary>
        /// Lists app types for one system ID; null when not open.
        /// </summary>
        public DataSet GetAppTypes(int iAppSysID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetAppTypes(iAppSysID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// The parent ID comes before the system ID, both in this signature and in the remote call.
        /// </summary>
        public DataSet GetSubAppTypes(int iParentID, int iAppSysID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetSubAppTypes(iParentID, iAppSysID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Same argument order as AppendMsgTypeAndAppTagRelation: tag ID, then message type ID.
        /// </summary>
        public bool DeleteMsgTypeAndAppTagRelation(int iAppTagID, int iMsgTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteMsgTypeAndAppTagRelation(iAppTagID, iMsgTypeID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Sends the tag ID and the session; null when not open.
        /// </summary>
        public DataSet GetMsgTypesForAppTag(int iAppTagID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetMsgTypesForAppTag(iAppTagID, __sSessionID);
            }
            return null;
        }
        
         /// <summary>
         /// The single parameter is an app tag ID, passed on as given with the session.
         /// </summary>
         public DataSet GetMsgTypeForMOMService(int iAppTagID)
        {
            if (__oInternalObj != null)
            {
                 return (( IMOMBaseSetting)__oInternalObj).GetMsgTypeForMOMService(iAppTagID,__sSessionID);
            }

            return null;
        }

        public DataSet GetAppTagsForMsgType(int iMsgTypeID)
        {
            return null;
        }

        /// <summary>
        /// Sends the system ID, name, friendly name and description in that order; false when not
        /// open.
        /// </summary>
        public bool ModifyAppSystem(int iAppSysID, string sAppSys, string sFriendName, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyAppSystem(iAppSysID, sAppSys, sFriendName, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False when not connected, otherwise the server's boolean.
        /// </summary>
        public bool DeleteAppType(int iAppTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteAppType(iAppTypeID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// -1 when not connected. The system ID follows the description, as in ModifyAppType.
        /// </summary>
        public int AppendAppType(string sAppType, string sFriendName, string sDes, int iAppSysID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendAppType(sAppType, sFriendName, sDes, iAppSysID, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Takes the same arguments as AppendAppType plus iParentID, which the remote call receives
        /// just before the session ID.
        /// </summary>
        public int AppendSubAppType(string sAppType, string sFriendName, string sDes, int iAppSysID, int iParentID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendSubAppType(sAppType, sFriendName, sDes, iAppSysID, iParentID, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Filters by app type ID; null when no proxy is stored.
        /// </summary>
        public DataSet GetMsgTypes(int iAppTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetMsgTypes(iAppTypeID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Sends the tag ID and the session; false when not open.
        /// </summary>
        public bool DeleteAppTag(int iAppTagID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteAppTag(iAppTagID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// -1 when not connected. The argument order is type name, friendly name, schema, app type,
        /// category, filter and description.
        /// </summary>
        public int AppendMsgType(string sMsgType, string sFriendName, string sSchema, int iAppTypeID, int iMsgCategoryID, int iMsgFilterID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendMsgType(sMsgType, sFriendName, sSchema, iAppTypeID, iMsgCategoryID, iMsgFilterID, sDes, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// -1 is returned without a remote call when the instance is not open.
        /// </summary>
        public int AppendAppSystem(string sAppSys, string sFriendName, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendAppSystem(sAppSys, sFriendName, sDes, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Takes nothing but the session, so the only local decision is whether a proxy is stored.
        /// </summary>
        public DataSet GetAppSystems()
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetAppSystems(__sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Null when not connected; otherwise the server's DataSet.
        /// </summary>
        public DataSet GetMsgTypeCategories()
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetMsgTypeCategories(__sSessionID);
            }
            return null;

        }

        /// <summary>
        /// -1 when not connected; otherwise the server's int is returned unchanged.
        /// </summary>
        public  int AppendMsgTypeCategories(string sName, string sDescription)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendMsgTypeCategories(sName, sDescription, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Sends the ID, name and description; false when not open.
        /// </summary>
        public bool ModifyMsgTypeCategories(int iID, string sName, string sDescription)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyMsgTypeCategories(iID, sName, sDescription, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False means not connected or a false result from the server.
        /// </summary>
        public bool DeleteMsgTypeCategories(int iID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteMsgTypeCategories(iID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Sends only the session; null without a proxy.
        /// </summary>
        public DataSet GetMsgFilters()
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetMsgFilters(__sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Looks up one filter by ID; null when not open.
        /// </summary>
        public DataSet GetMsgFilter(int iMsgFilterID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetMsgFilter(iMsgFilterID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Looks up by message type ID, not by filter ID; null when not open.
        /// </summary>
        public DataSet GetMsgFilterWithMsgTypeID(int iMsgTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetMsgFilterWithMsgTypeID(iMsgTypeID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Runtime invoking info comes before design-time info, both here and in AppendMsgFilter.
        /// </summary>
        public bool ModifyMsgFilter(int iMsgFilterID, string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyMsgFilter(iMsgFilterID, sFilterName, sRuntimeInvokingInfo, sDesigntimeInvokingInfo,sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Sends the filter ID and the session; false when not open.
        /// </summary>
        public bool DeleteMsgFilter(int iMsgFilterID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteMsgFilter(iMsgFilterID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// -1 when not connected; otherwise the server's int.
        /// </summary>
        public int AppendMsgFilter(string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendMsgFilter(sFilterName, sRuntimeInvokingInfo, sDesigntimeInvokingInfo,sDes, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public DataSet GetChannelProcessorTypes()
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetChannelProcessorTypes(__sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Sends the type ID, name and description; false when not open.
        /// </summary>
        public bool ModifyChannelProcessorType(int iProcessorTypeID, string sProcessorTypeName, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyChannelProcessorType(iProcessorTypeID, 
                    sProcessorTypeName, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False when not connected or when the server returns false.
        /// </summary>
        public bool DeleteChannelProcessorType(int iProcessorTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteChannelProcessorType(iProcessorTypeID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// -1 when not connected; the remote call receives the name, the description and the
        /// session.
        /// </summary>
        public int AppendChannelProcessorType(string sProcessorTypeName, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendChannelProcessorType( sProcessorTypeName, sDes, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Lists processors for one int processor type ID; null when not open.
        /// </summary>
        public DataSet GetChannelProcessors(int iProcessorTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetChannelProcessors(iProcessorTypeID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Processors are keyed by a string ID here, while processor types use int IDs.
        /// </summary>
        public DataSet GetChannelProcessor(string sID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetChannelProcessor(sID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Passes six strings through; unlike AppendChannelProcessor, it takes no processor type
        /// ID.
        /// </summary>
        public bool ModifyChannelProcessor(string sProcessorID, string sProcessorName, string sRuntimeInvokingInfo,
            string sDesigntimeInvokingInfo, string sDesigntimeArgs,
            string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyChannelProcessor(sProcessorID, sProcessorName,
                    sRuntimeInvokingInfo,sDesigntimeInvokingInfo,sDesigntimeArgs,sDes,__sSessionID);
                  
            }
            return false;
        }

        /// <summary>
        /// Sends the string processor ID and the session; false when not open.
        /// </summary>
        public bool DeleteChannelProcessor(string sProcessorID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteChannelProcessor(sProcessorID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Returns bool, not a new ID, because the caller supplies sProcessorID; the type ID sits
        /// third, after the name.
        /// </summary>
        public bool AppendChannelProcessor(string sProcessorID, string sProcessorName, int iProcessorTypeID,
            string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo,
            string sDesigntimeArgs, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendChannelProcessor(sProcessorID, sProcessorName,
                    iProcessorTypeID, sRuntimeInvokingInfo,
                    sDesigntimeInvokingInfo, sDesigntimeArgs, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public DataSet GetMsgChannelTemplates()
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetMsgChannelTemplates(__sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Looks up one template by its string channel ID; null when not open.
        /// </summary>
        public DataSet GetMsgChannelTemplate(string sMsgChannelID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetMsgChannelTemplate(sMsgChannelID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Passes 18 arguments in this order: ID, name, four origin IDs (system, type, tag, message
        /// type), four target IDs in the same order, two flags, filter ID, filter expression,
        /// processors, endpoint, response channel and description. Swapping two ints of the same
        /// kind still compiles.
        /// </summary>
        public bool ModifyMsgChannelTemplate(string sMsgChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType,
            int iOriginAppTag, int iOriginMsgType, int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType,
            bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression,
            string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyMsgChannelTemplate(sMsgChannelID, sChannelName, 
                    iOriginAppSys, iOriginAppType,
                iOriginAppTag, iOriginMsgType, iTargetAppSys, iTargetAppType, iTargetAppTag, iTargetMsgType,
                bIsSubscription,bIsResponse, iMsgFilterID, sFilterExpression,
                sChannelProcessors, sEndPointID, sResponseChannelID, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Sends the channel ID and the session; false when not open.
        /// </summary>
        public bool DeleteMsgChannelTemplate(string sMsgChannelID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteMsgChannelTemplate(sMsgChannelID,  __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Uses the same argument order as ModifyMsgChannelTemplate, with the session ID appended.
        /// </summary>
        public bool AppendMsgChannelTemplate(string sMsgChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType,
            int iOriginAppTag, int iOriginMsgType, int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType,
            bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression,
            string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendMsgChannelTemplate(sMsgChannelID, sChannelName,
                    iOriginAppSys, iOriginAppType,
                iOriginAppTag, iOriginMsgType, iTargetAppSys, iTargetAppType, iTargetAppTag, iTargetMsgType,
                bIsSubscription, bIsResponse, iMsgFilterID, sFilterExpression,
                sChannelProcessors, sEndPointID, sResponseChannelID, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public DataSet GetExceptionChannelTemplates()
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetExceptionChannelTemplates(__sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Exception channel templates have only an origin side: four origin IDs followed by the
        /// endpoint and description.
        /// </summary>
        public bool ModifyExceptionChannelTemplate(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag,
            int iOriginMsgType, string sEndPointID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyExceptionChannelTemplate(sChannelID, sChannelName,
                    iOriginAppSys, iOriginAppType, iOriginAppTag, iOriginMsgType,
                    sEndPointID, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False when not connected.
        /// </summary>
        public bool DeleteExceptionChannelTemplate(string sChannelID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteExceptionChannelTemplate(sChannelID,  __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Same argument order as ModifyExceptionChannelTemplate, with the session ID added last.
        /// </summary>
        public bool AppendExceptionChannelTemplate(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendExceptionChannelTemplate(sChannelID, sChannelName,
                    iOriginAppSys, iOriginAppType,
                iOriginAppTag, iOriginMsgType, sEndPointID, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// The record is addressed by the int iID; sProtocolID is a separate string value that is
        /// sent along with the other fields.
        /// </summary>
        public bool ModifyProtocol(int iID, string sProtocolID, string sFriendName, string sPARTInvokingInfo,
            string sPADTInvokingInfo, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyProtocol(iID, sProtocolID, sFriendName, 
                    sPARTInvokingInfo,sPADTInvokingInfo, sDes, __sSessionID);

            }
            return false;
        }

        /// <summary>
        /// -1 when not connected; the caller does not pass the int ID, only the string protocol ID
        /// and the other fields.
        /// </summary>
        public int AppendProtocol(string sProtocolID, string sFriendName, string sPARTInvokingInfo,
            string sPADTInvokingInfo, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendProtocol(
                    sProtocolID, sFriendName, sPARTInvokingInfo,sPADTInvokingInfo, sDes, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public DataSet GetProtocols()
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetProtocols(__sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Deletes by the int ID, not by the string protocol ID.
        /// </summary>
        public bool DeleteProtocol(int iID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteProtocol(iID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// sCondition is sent exactly as given; nothing here inspects or builds it.
        /// </summary>
        public DataSet GetAppEndPoints(string sCondition)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).GetAppEndPoints(sCondition, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// The tag ID comes second, and the protocol parameters come before the protocol ID.
        /// </summary>
        public bool ModifyAppEndPoint(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams, string sProtocolID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).ModifyAppEndPoint(sEndPointID, iAppTagID , sAppAddress,
                    sProtocolParams, sProtocolID, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Same order as ModifyAppEndPoint; the caller supplies the endpoint ID, so the result is a
        /// bool.
        /// </summary>
        public bool AppendAppEndPoint(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams, string sProtocolID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).AppendAppEndPoint(sEndPointID,iAppTagID, sAppAddress,
                    sProtocolParams, sProtocolID, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Sends the string endpoint ID and the session; false when not open.
        /// </summary>
        public bool DeleteAppEndPoint(string sEndPointID)
        {
            if (__oInternalObj != null)
            {
                return ((IMOMBaseSetting)__oInternalObj).DeleteAppEndPoint(sEndPointID, __sSessionID);
            }
            return false;
        }
        #endregion

        #region ISystemIntegrationForClient 成员

        /// <summary>
        /// In this region each method casts the stored proxy to ISystemIntegration and adds the
        /// session ID last; the not-connected values follow the same pattern as in IMOMBaseSetting.
        /// </summary>
        public DataSet GetIBEntities()
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetIBEntities(__sSessionID);
            }
            return null;
        }

        /// <summary>
        /// sExtendProperties sits between the friendly name and the description.
        /// </summary>
        public bool ModifyIBEntity(int iEntityID, string sEntityTag, string sFriendName, 
            string sExtendProperties, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).ModifyIBEntity(iEntityID, sEntityTag, sFriendName,
                    sExtendProperties,
                    sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False when not connected.
        /// </summary>
        public bool DeleteIBEntity(int iEntityID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).DeleteIBEntity(iEntityID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Returns -1 when not connected; the system ID comes back through the out parameter.
        /// </summary>
        public int AppendIBEntity(string sEntityTag, string sFriendName, string sAppSys, string sFriendNameForAppSys,
            string sExtendProperties, out int iAppSysID, string sDes)
        {
            // An out parameter must be assigned on every path; callers see -1 when no proxy is
            // stored, and the remote call overwrites it otherwise.
            iAppSysID = -1;
            if (__oInternalObj != null)
            {
                // The out argument sits between sExtendProperties and sDes, matching this method's
                // own signature.
                return ((ISystemIntegration)__oInternalObj).AppendIBEntity(sEntityTag, sFriendName, 
                    sAppSys, sFriendNameForAppSys,
                    sExtendProperties,out iAppSysID, sDes, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public DataSet GetAppTypesForIB(int iAppSysID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetAppTypesForIB(iAppSysID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// The parent ID comes before the system ID, as in GetSubAppTypes.
        /// </summary>
        public DataSet GetSubAppTypesForIB(int iParentID, int iAppSysID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetSubAppTypesForIB(iParentID, iAppSysID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Extended properties come between the friendly name and the description, and the system
        /// ID comes last.
        /// </summary>
        public bool ModifyAppTypeForIB(int iAppTypeID, string sAppType, string sFriendName,  string sExtendProperties,string sDes, int iAppSysID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).ModifyAppTypeForIB(iAppTypeID, sAppType, 
                    sFriendName, sExtendProperties, sDes, iAppSysID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False when not connected.
        /// </summary>
        public bool DeleteAppTypeForIB(int iAppTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).DeleteAppTypeForIB(iAppTypeID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// -1 when not connected; the system ID comes after the description.
        /// </summary>
        public int AppendAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties,string sDes, int iAppSysID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).AppendAppTypeForIB(sAppType, 
                    sFriendName, sExtendProperties, sDes,
                    iAppSysID, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Same as AppendAppTypeForIB plus iParentID, which is sent just before the session ID.
        /// </summary>
        public int AppendSubAppTypeForIB(string sAppType, string sFriendName,string sExtendProperties,  string sDes, int iAppSysID, int iParentID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).AppendSubAppTypeForIB(sAppType, sFriendName,
                    sExtendProperties,
                    sDes,iAppSysID, iParentID, __sSessionID);
            }
            return -1;
        }

        public DataSet GetMsgTypeCategoriesForIB()
        {
            return null;
        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public DataSet GetMsgTypesForIB(int iAppTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetMsgTypesForIB(iAppTypeID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Returns the schema string, or null when not open.
        /// </summary>
        public string GetMsgSchemaForIB(int iMsgTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetMsgSchemaForIB(iMsgTypeID, __sSessionID);
            }
            return null;
        }
        
        /// <summary>
        /// Looks up a schema through an app tag ID instead of a message type ID.
        /// </summary>
        public string GetMsgSchemaForIBByAppTagID(int iAppTagID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetMsgSchemaForIBByAppTagID(iAppTagID, __sSessionID);
            }
            return null;
        }
        /// <summary>
        /// 通过消息类型ID获取消息类型信息
        /// </summary>
        public string GetMsgTypeExPropertiesForIB(int iMsgTypeID)
        {
            // Null when not connected.
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetMsgTypeExPropertiesForIB(iMsgTypeID, __sSessionID);
            }
            return null;
        }
        /// <summary>
        /// Reads one property: sKey is sent between the message type ID and the session ID.
        /// </summary>
        public string GetMsgTypeExPropertyForIB(int iMsgTypeID,string sKey)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetMsgTypeExPropertyForIB(iMsgTypeID, sKey, __sSessionID);
            }
            return null;
            
        }

        /// <summary>
        /// Replaces only the schema text of one message type; false when not open.
        /// </summary>
        public bool ModifyMsgSchemaForIB(int iMsgTypeID, string sMsgSchema)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).ModifyMsgSchemaForIB(iMsgTypeID, sMsgSchema, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// bCustomize comes first. After it, the order matches ModifyMsgType with sExtendProperties
        /// added before sDes.
        /// </summary>
        public bool ModifyMsgTypeForIB(bool bCustomize, int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema, 
            string sExtendProperties, string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).ModifyMsgTypeForIB(bCustomize, iMsgTypeID,
                    sMsgType, sFriendName, sMsgFormatSchema, sExtendProperties,
                    sDes, iMsgFilterID, iAppTypeID,
                    iMsgTypeCategoryID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False when not connected.
        /// </summary>
        public bool DeleteMsgTypeForIB(int iMsgTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).DeleteMsgTypeForIB(iMsgTypeID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// The message type ID comes first and the filter ID second.
        /// </summary>
        public bool DeleteMsgFilterForMsgTypeForIB(int iMsgTypeID, int iMsgFilterID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).DeleteMsgFilterForMsgTypeForIB(iMsgTypeID,
                    iMsgFilterID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// -1 when not connected. bCustomize leads, and extended properties come just after the
        /// schema.
        /// </summary>
        public int AppendMsgTypeForIB(bool bCustomize, string sMsgType, string sFriendName, string sSchema, string sExtendProperties, 
            int iAppTypeID, int iMsgCategoryID, int iMsgFilterID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).AppendMsgTypeForIB(bCustomize, 
                    sMsgType, sFriendName,
                    sSchema, sExtendProperties, iAppTypeID, iMsgCategoryID, iMsgFilterID, sDes, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public DataSet GetAppTagsForIB(int iAppTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetAppTagsForIB(iAppTypeID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public string GetAppTagNameForIB(int iID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetAppTagNameForIB(iID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// bCustomize leads; iAppTypeID comes last, after the description.
        /// </summary>
        public bool ModifyAppTagForIB(bool bCustomize, int iAppTagID, string sAppTag, string sFriendName, string sExtendProperties, 
            string sDes, int iAppTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).ModifyAppTagForIB(bCustomize, 
                    iAppTagID, sAppTag, sFriendName, sExtendProperties,
                    sDes, iAppTypeID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False when not connected.
        /// </summary>
        public bool DeleteAppTagForIB(int iAppTagID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).DeleteAppTagForIB(iAppTagID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Here iAppTypeID comes before sDes, the reverse of ModifyAppTagForIB.
        /// </summary>
        public int AppendAppTagForIB(bool bCustomize, string sAppTag, string sFriendName, string sExtendProperties, 
            int iAppTypeID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).AppendAppTagForIB(bCustomize, sAppTag, sFriendName,
                    sExtendProperties,
                    iAppTypeID, sDes, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public DataSet GetMsgTypesForAppTagForIB(int iAppTagID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetMsgTypesForAppTagForIB(iAppTagID, __sSessionID);
            }
            return null;

        }

        public DataSet GetAppTagsForMsgTypeForIB(int iMsgTypeID)
        {
            return null;
        }

        /// <summary>
        /// The tag ID comes first and the message type ID second.
        /// </summary>
        public bool DeleteMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).DeleteMsgTypeAndAppTagRelationForIB(iAppTagID, iMsgTypeID, __sSessionID);
            }
            return false;

        }

        /// <summary>
        /// Same argument order as the delete counterpart just above.
        /// </summary>
        public bool AppendMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).AppendMsgTypeAndAppTagRelationForIB(iAppTagID, iMsgTypeID, __sSessionID);
            }
            return false;

        }

        /// <summary>
        /// sCondition is sent unchanged.
        /// </summary>
        public DataSet GetAppEndPointsForIB(string sCondition)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetAppEndPointsForIB(sCondition, __sSessionID);
            }
            return null;
        }
      
        /// <summary>
        /// Same argument layout as ModifyAppEndPoint.
        /// </summary>
        public bool ModifyAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams, 
            string sProtocolID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).ModifyAppEndPointForIB(sEndPointID,iAppTagID, sAppAddress, 
                    sProtocolParams, sProtocolID, sDes, __sSessionID);
            }
            return false;

        }

        /// <summary>
        /// Same order as ModifyAppEndPointForIB; returns bool because the caller supplies the
        /// endpoint ID.
        /// </summary>
        public bool AppendAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams,
            string sProtocolID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).AppendAppEndPointForIB(sEndPointID, iAppTagID, sAppAddress, sProtocolParams, 
                    sProtocolID,sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False when not connected.
        /// </summary>
        public bool DeleteAppEndPointForIB(string sEndPointID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).DeleteAppEndPointForIB(sEndPointID,  __sSessionID);
            }
            return false;

        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public DataSet GetMsgChannelsForIB()
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetMsgChannelsForIB(__sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Looks up one channel by string ID; null when not open.
        /// </summary>
        public DataSet GetMsgChannelForIB(string sMsgChannelID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetMsgChannelForIB(sMsgChannelID, __sSessionID);
            }
            return null;

        }

        /// <summary>
        /// Same 18-argument order as ModifyMsgChannelTemplate, with sExtendProperties inserted
        /// before sDes, which makes 19 before the session ID.
        /// </summary>
        public bool ModifyMsgChannelForIB(string sMsgChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, 
            int iOriginAppTag, int iOriginMsgType, int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType,
            bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression, string sChannelProcessors,
            string sEndPointID, string sResponseChannelID, string sExtendProperties, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).ModifyMsgChannelForIB(sMsgChannelID, sChannelName,
                    iOriginAppSys, iOriginAppType, iOriginAppTag, iOriginMsgType, iTargetAppSys, iTargetAppType, iTargetAppTag, iTargetMsgType,
                bIsSubscription, bIsResponse,iMsgFilterID, sFilterExpression, sChannelProcessors,
                sEndPointID, sResponseChannelID, sExtendProperties, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// bEnabled is passed as given, so one method both enables and disables; false means not
        /// connected or a false result from the server.
        /// </summary>
        public bool EnabledMsgChannelForIB(string sChannelID, bool bEnabled)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).EnabledMsgChannelForIB(sChannelID, bEnabled,__sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False when not connected.
        /// </summary>
        public bool DeleteMsgChannelForIB(string sMsgChannelID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).DeleteMsgChannelForIB(sMsgChannelID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Same argument order as ModifyMsgChannelForIB.
        /// </summary>
        public bool AppendMsgChannelForIB(string sMsgChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType,
            int iOriginAppTag, int iOriginMsgType, int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType,
            bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression, string sChannelProcessors,
            string sEndPointID, string sResponseChannelID, string sExtendProperties, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).AppendMsgChannelForIB(sMsgChannelID, sChannelName,
                    iOriginAppSys, iOriginAppType, iOriginAppTag, iOriginMsgType, iTargetAppSys, iTargetAppType, iTargetAppTag, iTargetMsgType,
                bIsSubscription,bIsResponse, iMsgFilterID, sFilterExpression, sChannelProcessors,
                sEndPointID, sResponseChannelID,sExtendProperties, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public DataSet GetExceptionChannelsForIB()
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetExceptionChannelsForIB(__sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Has only an origin side: four origin IDs, then the endpoint and description.
        /// </summary>
        public bool ModifyExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType,
            int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).ModifyExceptionChannelForIB(sChannelID, sChannelName,
                    iOriginAppSys, iOriginAppType,
                iOriginAppTag, iOriginMsgType, sEndPointID, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False when not connected.
        /// </summary>
        public bool DeleteExceptionChannelForIB(string sChannelID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).DeleteExceptionChannelForIB(sChannelID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Same order as ModifyExceptionChannelForIB.
        /// </summary>
        public bool AppendExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType,
            int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).AppendExceptionChannelForIB(sChannelID, sChannelName,
                    iOriginAppSys, iOriginAppType,
                iOriginAppTag, iOriginMsgType, sEndPointID,sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Sends the channel ID and the enabled flag; false when not open.
        /// </summary>
        public bool EnabledExceptionChannelForIB(string sChannelID, bool bEnabled)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).EnabledExceptionChannelForIB(sChannelID, bEnabled, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// Null when not connected.
        /// </summary>
        public DataSet GetMsgFilterForIB(int iMsgFilterID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetMsgFilterForIB(iMsgFilterID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Looks up by message type ID; null when not open.
        /// </summary>
        public DataSet GetMsgFilterWithMsgTypeIDForIB(int iMsgTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetMsgFilterWithMsgTypeIDForIB(iMsgTypeID, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Runtime info comes before design-time info, as in AppendMsgFilterForIB.
        /// </summary>
        public bool ModifyMsgFilterForIB(int iMsgFilterID, string sFilterName, string sRuntimeInvokingInfo, 
            string sDesigntimeInvokingInfo,
            string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).ModifyMsgFilterForIB(iMsgFilterID, sFilterName,
                    sRuntimeInvokingInfo,
                    sDesigntimeInvokingInfo, sDes, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// False when not connected.
        /// </summary>
        public bool DeleteMsgFilterForIB(int iMsgFilterID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).DeleteMsgFilterForIB(iMsgFilterID, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// -1 when not connected.
        /// </summary>
        public int AppendMsgFilterForIB(string sFilterName, string sRuntimeInvokingInfo,
            string sDesigntimeInvokingInfo,
            string sDes)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).AppendMsgFilterForIB(sFilterName,
                    sRuntimeInvokingInfo,
                    sDesigntimeInvokingInfo,
                    sDes, __sSessionID);
            }
            return -1;
        }

        /// <summary>
        /// The SQL text is sent exactly as given with the session ID; nothing in this class
        /// inspects it. Returns null when not open.
        /// </summary>
        public DataSet GetData(string sSql)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetData(sSql, __sSessionID);
            }
            return null;
        }

        /// <summary>
        /// Returns only a bool; false means not connected or a false result from the server.
        /// </summary>
        public bool ExecuteNonQuery(string sSql)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).ExecuteNonQuery(sSql, __sSessionID);
            }
            return false;
        }
        #endregion

        #region UAP中消息定义应用中使用的函数

        /// <summary>
        /// 得到消息的Schema
        /// </summary>

        public string GetMsgSchemaByMsgEntity(string sEntityTag
            , string sAppType
            , string sMsgType)
        {
            // Looks up by three strings (entity tag, app type, message type) instead of numeric
            // IDs; null when not open.
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).
                    GetMsgSchemaByMsgEntity(sEntityTag,
                                            sAppType,
                                            sMsgType, __sSessionID);
            }

            return null;
        }

        #endregion

        #region ISystemIntegrationForClient 成员


        /// <summary>
        /// Sends four strings in the order entity tag, app type, message type, app tag; false when
        /// not open.
        /// </summary>
        public bool UnRegMsgType(string sEntityTag, string sAppType, string sMsgType, string sAppTag)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).UnRegMsgType(sEntityTag, sAppType, 
                    sMsgType,sAppTag, __sSessionID);

            }

            return false;
        }
        #endregion

        #region IMOMIntegrationPortalForClient 成员


        /// <summary>
        /// Listed under IMOMIntegrationPortalForClient, yet the proxy is cast to
        /// ISystemIntegration. Origin and target are given by string names rather than IDs, and the
        /// result is null when not open.
        /// </summary>
        public string SubscibeByNewConsumer(string sMsgChannelID, string sChannelName, string sOriginEntity, string sOriginAppType,
                                                string sOriginAppTag, string sOriginMsgType,
                                                string sTargetEntity,string sTargetAppType,
                                                string sTargetAppTag, string sTargetMsgType,
                                                string sFilterExpression,
                                                string sExtendProperties)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).
                    SubscibeByNewConsumer(sMsgChannelID, sChannelName,sOriginEntity,sOriginAppType ,
                                          sOriginAppTag, sOriginMsgType,
                                          sTargetEntity,sTargetAppType, 
                                          sTargetAppTag, sTargetMsgType,
                                          sFilterExpression,sExtendProperties, __sSessionID);
            }

            return null;
        }

        
        /// <summary>
        /// The parameter is an app tag ID, sent together with the session.
        /// </summary>
        public bool DeleteMsgTypeForWF(int appTagID)
        {
             if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).DeleteMsgTypeForWF(appTagID, __sSessionID);
            }
            return false;
        }
        #endregion

	    #region ISystemIntegrationForClient 成员


	     /// <summary>
        /// 取消发布队列中的消息
        /// </summary>
        public bool TerminateMessagePublish(string msgId)
        {
            // Sends the message ID and the session; false when not connected.
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).TerminateMessagePublish(msgId, __sSessionID);
            }
            return false;
        }

        /// <summary>
        /// 清除服务端无效的消息
        /// </summary>
        public bool CleanInvalidMessages()
        {
            // Takes no arguments besides the session; false when not open.
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).CleanInvalidMessages(__sSessionID);
            }
            return false;
        }

        /// <summary>
        /// 清除服务端无效的通道
        /// </summary>
        public bool CleanInvalidChannels()
        {
            // Takes no arguments besides the session; false when not open.
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).CleanInvalidChannels(__sSessionID);
            }
            return false;

        }

        public string GetPubMsgContent(string msgId)
        {
	        // Returns "" rather than null when not connected, so an empty result cannot be told
	        // apart from an empty message by its value alone.
	        if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).GetPubMsgContent(msgId, __sSessionID);
            }
            return "";
        }

        #endregion


        #region ISystemIntegrationForClient 成员

        /// <summary>
        /// The SQL text is built on the remote side from these arguments; "" means not connected.
        /// appTypeTopLayer is passed as the object it is.
        /// </summary>
        public string CreateMsgTypeSQL(bool bCustomize, string msgTypeCategory,
                        string entityTag, string entityName,
                        AppTypeLayer appTypeTopLayer, string msgType, string msgTypeName,
                        int msgTypeID)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).CreateMsgTypeSQL(
                    bCustomize, msgTypeCategory, entityTag, entityName, appTypeTopLayer,
                    msgType, msgTypeName,msgTypeID, __sSessionID);
            }
            return "";
        }

        /// <summary>
        /// Like CreateMsgTypeSQL, this returns "" when no proxy is stored; the ten arguments keep
        /// their order, with the session ID last.
        /// </summary>
        public string CreateAppTagInterfaceSQL(bool bCustomize, bool bPlugin,
                        string entityTag, string entityName,
                        AppTypeLayer appTypeTopLayer, string appTag, string appTagName,
                        string appTagExProp,int appTagID, string appTagDesc)
        {
            if (__oInternalObj != null)
            {
                return ((ISystemIntegration)__oInternalObj).CreateAppTagInterfaceSQL(
                    bCustomize, bPlugin, entityTag, entityName, appTypeTopLayer,
                    appTag, appTagName,appTagExProp,appTagID, appTagDesc, __sSessionID);
            }
            return "";
        }

        #endregion
    }
}
