/*
 * Maintains the integration catalog of business systems, application types, message types and
 * service endpoints. It works through the proxy MOMsPortal inherited from MMAPIBase, calling its
 * Append and Modify methods and running SQL through GetData and ExecuteNonQuery. The entries form
 * a chain: entity row, AppSys row, AppType, then MsgType and AppTag under an AppType. Overloads
 * that take string keys resolve the parent ID with a join on EntityTag and AppType before doing
 * the same work as the ID-based overloads. When a register method's Append call returns a
 * non-positive ID, it looks up an existing row with the same code under the same parent and
 * returns that row's ID, so registering twice yields the existing ID. Unregister methods first
 * delete the channel and exception-subchannel rows that reference the item, then delete the item
 * and its link rows.
 */
using MOMProtocol;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal.API
{
	/// <summary>
	/// Holds no state of its own. Every public method checks MOMsPortal for null first and, if it
	/// is null, returns -1 or false with a message in sError.
	/// </summary>
	public class IntegrationCatalogDefinition : MMAPIBase
	{
		/// <summary>
		/// Both constructors only forward to MMAPIBase. The proxy read through MOMsPortal comes
		/// from the base class.
		/// </summary>
		public IntegrationCatalogDefinition(string sMOMServer):base(sMOMServer)
		{}
        public IntegrationCatalogDefinition(string sMOMServer, SelsaRo.AIF.MOM.Common.CommunicationType communicationType)
            : base(sMOMServer, communicationType)
		{}

        /// <summary>
        /// MOM代理。
        /// </summary>
        public IMOMIntegrationPortalForClient MOMPortal
        {
            // Returns the same proxy instance the methods below use, so callers can make further
            // calls on it alongside this class.
            get { return this.MOMsPortal; }
        }

		/// <summary>
		/// 注册系统、注册成功后返回系统的唯一标识。
		/// </summary>
		/// <param name="sCode">系统的标识名称</param>
		/// <param name="sName">系统名称</param>
        /// <param name="extendProperties">扩展属性</param>
		/// <param name="sError">错误信息</param>
		/// <returns>系统的唯一标识</returns>
		public int RegisterEntityTag(string sCode,
			string sName,			
            ExtendProperties extendProperties,
			out string sError)
		{
			// Starts empty so that every success path reports no error unless a later step sets
			// one.
			sError = "";
			if (MOMsPortal != null)
			{
                string sExpandProperty = "";
                // A null extendProperties is sent as an empty string rather than null. Every
                // method that takes extendProperties follows this rule.
                if (extendProperties != null)
                {                 
                    sExpandProperty = extendProperties.ToString();
                }

				int iResult = -1;
                // The code and the name are each passed twice to the proxy. A positive return is
                // the new entity's ID, which is not the value returned to the caller; it is used
                // only to find the AppSys row below.
                int iEntityTagID = MOMsPortal.AppendIBEntity(sCode, sName, sCode, sName, sExpandProperty, out iResult, "");
				// A non-positive ID is treated as possibly meaning the entity already exists. The
				// proxy's error text is kept only if no row with this EntityTag is found in
				// V_IB_Entities.
				if(iEntityTagID <= 0)
				{
					sError = MOMsPortal.GetError("AppendIBEntity");
					string sql = string.Format("SELECT ID FROM V_IB_Entities WITH (NOLOCK) WHERE EntityTag='{0}'", EscapeSql(sCode));
					System.Data.DataSet ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						sError = "";
						// The (int) cast requires the ID column to come back as a SQL int; any
						// other column type throws InvalidCastException.
						return (int)(ds.Tables[0].Rows[0][0]);
					}

					// sError still holds the proxy's AppendIBEntity error text here.
					return -1;
				}
				else
				{
					// On success the caller gets the ID of the IB_AppSys row whose EntityID
					// matches the new entity. The message-type overload passes this value straight
					// into RegisterApplictionType as iEntityTagId, where it is compared with
					// IB_AppType.AppSysID.
					string sql = string.Format("SELECT ID FROM IB_AppSys WITH (NOLOCK) WHERE EntityID={0}", iEntityTagID);
					System.Data.DataSet ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						return (int)(ds.Tables[0].Rows[0][0]);
					}
					// The entity was created but no AppSys row refers to it, so -1 is returned
					// with this message.
					sError = "不存在AppSys.";
					return -1;
				}
			}
			// Reached only when the proxy is null.
			sError = "MOM代理对象不能为空.";
			return -1;
		}

		/// <summary>
		/// 注册应用类型、注册成功后返回应用类型的唯一标识
		/// </summary>
		/// <param name="sCode">应用类型标识名称</param>
		/// <param name="sName">应用类型名称</param>
        /// <param name="extendProperties">扩展属性</param>
		/// <param name="iEntityTagId">系统的唯一标识(如果＝-1表示若需要注册应用类型、则该字段必须为有效的系统唯一标识)</param>
		/// <param name="sError">错误信息</param>
		/// <returns>应用类型的唯一标识</returns>
		public int RegisterApplictionType(string sCode,
			string sName,
            ExtendProperties extendProperties,
			int iEntityTagId,
			out string sError)
		{
			sError = "";
			if (MOMsPortal != null)
			{
                string sExpandProperty = "";
                if (extendProperties != null)
                {
                    sExpandProperty = extendProperties.ToString();
                }

                // iEntityTagId is used as the AppSys ID, as the fallback query below shows by
                // matching it against AppSysID.
                int iAppTypeID = MOMsPortal.AppendAppTypeForIB(sCode, sName, sExpandProperty, "", iEntityTagId);
				// Example: registering AppType "X" again under AppSysID 12 makes Append return a
				// value of 0 or less. The lookup on AppType='X' AND AppSysID=12 then finds the
				// existing row, the error is cleared and that row's ID is returned.
				if(iAppTypeID <= 0)
				{
					sError = MOMsPortal.GetError("AppendAppTypeForIB");
					string sql = string.Format("SELECT ID FROM IB_AppType WITH (NOLOCK) WHERE AppType='{0}' AND AppSysID={1}", EscapeSql(sCode), iEntityTagId);
					System.Data.DataSet ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						sError = "";
						return (int)(ds.Tables[0].Rows[0][0]);
					}

					// No existing row was found either, so -1 is returned with the proxy's error
					// text.
					return -1;
				}
				else
				{
					return iAppTypeID;
				}
			}
			sError = "MOM代理对象不能为空.";
			return -1;
		}

		/// <summary>
		/// 注册应用类型、注册成功后返回应用类型的唯一标识
		/// </summary>
		/// <param name="sCode">应用类型标识名称</param>
		/// <param name="sName">应用类型名称</param>
        /// <param name="extendProperties">扩展属性</param>
		/// <param name="sEntityTag">业务系统的唯一标识(如果为空如果不存在该系统则无法再次建立，如果存在则在此系统下注册指定的类型)</param>
		/// <param name="sError">错误信息</param>
		/// <returns>应用类型的唯一标识</returns>
		public int RegisterApplictionType(string sCode,
			string sName,
            ExtendProperties extendProperties,
			string sEntityTag,
			out string sError)
		{
			sError = "";
			if (MOMsPortal != null)
			{
                string sExpandProperty = "";
                if (extendProperties != null)
                {
                    sExpandProperty = extendProperties.ToString();
                }

				int iAppSysID = -1;
				// The string key is resolved through IB_Entities to the entity's IB_AppSys row. The
				// AppSys ID found here is what the later Append call and fallback query use.
				string sql = string.Format("SELECT IB_AppSys.ID FROM IB_AppSys WITH (NOLOCK) INNER JOIN IB_Entities WITH (NOLOCK) ON IB_AppSys.EntityID=IB_Entities.ID WHERE IB_Entities.EntityTag='{0}'", EscapeSql(sEntityTag));
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iAppSysID = (int)(ds.Tables[0].Rows[0][0]);
				}

				// A missing entity always fails here. This includes a null or empty sEntityTag,
				// because EscapeSql returns null and string.Format renders it as ''. The
				// message-type overload that takes strings instead registers a missing entity.
				if(iAppSysID <= 0)
				{
					sError = "EntityTag不能为空.";
					return -1;
				}

                int iAppTypeID = MOMsPortal.AppendAppTypeForIB(sCode, sName, sExpandProperty, "", iAppSysID);
				if(iAppTypeID <= 0)
				{
					// Same fallback as the ID-based overload: find an existing AppType with this
					// code under the resolved parent and return its ID with the error cleared.
					sError = MOMsPortal.GetError("AppendAppTypeForIB");
					sql = string.Format("SELECT ID FROM IB_AppType WITH (NOLOCK) WHERE AppType='{0}' AND AppSysID={1}", EscapeSql(sCode), iAppSysID);
					ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						sError = "";
						return (int)(ds.Tables[0].Rows[0][0]);
					}

					return -1;
				}
				else
				{
					return iAppTypeID;
				}
			}
			sError = "MOM代理对象不能为空.";
			return -1;
		}

		/// <summary>
		/// 注册消息类型、注册成功后返回消息类型的唯一标识
		/// </summary>
		/// <param name="sCode">消息类型标识名称</param>
		/// <param name="sName">消息类型名称</param>
		/// <param name="sSchema">消息架构</param>
        /// <param name="extendProperties">扩展属性</param>
		/// <param name="iAppTypeID">应用类型的唯一标识(如果＝-1表示若需要注册消息类型、则该字段必须为有效的应用类型唯一标识)</param>
		/// <param name="sMsgCategory">消息类型分类</param>
		/// <param name="sError">错误信息</param>
		/// <returns>消息类型的唯一标识</returns>
		public int RegisterMessageType(string sCode,
			string sName,
			string sSchema,
            ExtendProperties extendProperties,
			int iAppTypeID,
			string sMsgCategory,
			out string sError)
		{
			sError = "";
			if (MOMsPortal != null)
			{
                string sExpandProperty = "";
                if (extendProperties != null)
                {
                    sExpandProperty = extendProperties.ToString();
                }

				// The filter ID stays -1 if no XPathFilter row exists. -1 is passed on to the
				// proxy as is.
				int iFilterID = -1;
				string sql = "SELECT TOP 1 ID FROM IB_MsgFilter WITH (NOLOCK) WHERE FilterName='XPathFilter'";
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iFilterID = (int)(ds.Tables[0].Rows[0][0]);
				}
				// The filter is forced to -1 whenever the code is exactly "E_BaseMessage". The
				// comparison is ordinal and case-sensitive, so "e_basemessage" keeps the
				// XPathFilter ID.
				if(sCode == "E_BaseMessage")
				{
					iFilterID = -1;
				}

				int iMsgCategory = -1;
				// A blank category name skips the named lookup. Example: sMsgCategory "  " trims
				// to length 0, so the first row of MOM_MsgTypeCategories is used below.
				if (sMsgCategory != null && sMsgCategory.Trim().Length > 0)
				{
					sql = string.Format("SELECT ID FROM MOM_MsgTypeCategories WITH (NOLOCK) WHERE MsgTypeCategory='{0}'", EscapeSql(sMsgCategory));
					ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						iMsgCategory = (int)(ds.Tables[0].Rows[0][0]);
					}
				}
				if(iMsgCategory <= 0)
				{
					// Used both when no name was given and when the name matched no row. TOP 1 has
					// no ORDER BY, so the query itself does not fix which category row is picked.
					sql = "SELECT TOP 1 ID FROM MOM_MsgTypeCategories";
					ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						iMsgCategory = (int)(ds.Tables[0].Rows[0][0]);
					}
				}
				// With no category rows at all the method fails before any catalog write, because
				// the proxy is never asked to add a message type without a category.
				if(iMsgCategory <= 0)
				{
					sError = "MsgType必须有分类.";
					return -1;
				}

                int iMsgTypeID = MOMsPortal.AppendMsgTypeForIB(true,
                    sCode,
                    sName,
                    sSchema,
                    sExpandProperty,
                    iAppTypeID, iMsgCategory, iFilterID, "");
				// On failure an existing message type with this code under the same AppType is
				// looked up. It is then rewritten with the new name, schema, properties, filter
				// and category, so re-registering updates the entry in place. The ID is returned
				// whatever ModifyMsgTypeForIB reports.
				if(iMsgTypeID <= 0)
				{
					// In this overload sError is not cleared on the fallback path, so callers
					// should judge success by the returned ID.
					sError = MOMsPortal.GetError("AppendMsgTypeForIB");
					sql = string.Format("SELECT ID FROM IB_MsgType WITH (NOLOCK) WHERE MsgType='{0}' AND AppTypeID={1}", EscapeSql(sCode), iAppTypeID);
					ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						iMsgTypeID = (int)(ds.Tables[0].Rows[0][0]);
                        MOMsPortal.ModifyMsgTypeForIB(true, iMsgTypeID, sCode, sName, sSchema, sExpandProperty, "", iFilterID, iAppTypeID, iMsgCategory);

						return iMsgTypeID;
					}
					return -1;
				}
				else
				{
					return iMsgTypeID;
				}
			}
			sError = "MOM代理对象不能为空.";
			return -1;
		}

		/// <summary>
		/// 注册消息类型、注册成功后返回消息类型的唯一标识
		/// </summary>
		/// <param name="sCode">消息类型标识名称</param>
		/// <param name="sName">消息类型名称</param>
		/// <param name="sSchema">消息架构</param>
        /// <param name="extendProperties">扩展属性</param>
		/// <param name="iAppTypeID">应用类型的唯一标识(如果＝-1表示若需要注册消息类型、则该字段必须为有效的应用类型唯一标识)</param>
		/// <param name="iMsgCategoryID">消息类型分类的标识</param>
		/// <param name="sError">错误信息</param>
		/// <returns>消息类型的唯一标识</returns>
		public int RegisterMessageType(string sCode,
			string sName,
			string sSchema,
            ExtendProperties extendProperties,
			int iAppTypeID,
			int iMsgCategoryID,
			out string sError)
		{
			sError = "";
			if (MOMsPortal != null)
			{
                string sExpandProperty = "";
				if (extendProperties != null)
				{
					sExpandProperty = extendProperties.ToString();
				}

				int iFilterID = -1;
				string sql = "SELECT TOP 1 ID FROM IB_MsgFilter WITH (NOLOCK) WHERE FilterName='XPathFilter'";
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iFilterID = (int)(ds.Tables[0].Rows[0][0]);
				}
				if(sCode == "E_BaseMessage")
				{
					iFilterID = -1;
				}

				// A category ID of 0 or less is replaced by the first category row, the same
				// fallback the name-based overloads use.
				if(iMsgCategoryID <= 0)
				{
					sql = "SELECT TOP 1 ID FROM MOM_MsgTypeCategories WITH (NOLOCK)";
					ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						iMsgCategoryID = (int)(ds.Tables[0].Rows[0][0]);
					}
				}
				// Still non-positive means the categories table is empty.
				if(iMsgCategoryID <= 0)
				{
					sError = "MsgType必须有分类.";
					return -1;
				}

                int iMsgTypeID = MOMsPortal.AppendMsgTypeForIB(true, sCode, sName, sSchema, sExpandProperty, iAppTypeID, iMsgCategoryID, iFilterID, "");
				// On failure the existing type is updated in place and its ID returned, as in the
				// overload above; sError again keeps the Append error text.
				if(iMsgTypeID <= 0)
				{
					sError = MOMsPortal.GetError("AppendMsgTypeForIB");
					sql = string.Format("SELECT ID FROM IB_MsgType WITH (NOLOCK) WHERE MsgType='{0}' AND AppTypeID={1}", EscapeSql(sCode), iAppTypeID);
					ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						iMsgTypeID = (int)(ds.Tables[0].Rows[0][0]);
                        MOMsPortal.ModifyMsgTypeForIB(true, iMsgTypeID, sCode, sName, sSchema, sExpandProperty, "", iFilterID, iAppTypeID, iMsgCategoryID);

						return iMsgTypeID;
					}
					return -1;
				}
				else
				{
					return iMsgTypeID;
				}
			}
			sError = "MOM代理对象不能为空.";
			return -1;
		}

		/// <summary>
		/// 注册消息类型、注册成功后返回消息类型的唯一标识
		/// </summary>
		/// <param name="sCode">消息类型标识名称</param>
		/// <param name="sName">消息类型名称</param>
		/// <param name="sSchema">消息架构</param>
        /// <param name="extendProperties">扩展属性</param>
		/// <param name="sEntityTag">业务系统的唯一标识(如果为空如果不存在该系统则无法再次建立，如果存在则在此系统下注册指定的类型)</param>
		/// <param name="sAppType">应用类型(如果为空则无法再次建立，如果存在则在此应用类型下注册指定的类型)</param>
		/// <param name="sMsgCategory">消息类型分类</param>
		/// <param name="sError">错误信息</param>
		/// <returns>消息类型的唯一标识</returns>
		public int RegisterMessageType(string sCode,
			string sName,
			string sSchema,
            ExtendProperties extendProperties,
			string sEntityTag,
			string sAppType,
			string sMsgCategory,
			out string sError)
		{
			sError = "";
			if (MOMsPortal != null)
			{
                string sExpandProperty = "";
                if (extendProperties != null)
                {
                    sExpandProperty = extendProperties.ToString();
                }

				// The join finds an AppType whose AppSysID is an IB_AppSys row whose EntityID
				// belongs to the entity with this EntityTag. If several rows match, only the first
				// returned is used.
				int iAppTypeID = -1;
				string sql = string.Format("SELECT IB_AppType.ID FROM IB_AppType WITH (NOLOCK) INNER JOIN (SELECT IB_AppSys.ID FROM IB_AppSys WITH (NOLOCK) INNER JOIN IB_Entities WITH (NOLOCK) ON IB_AppSys.EntityID=IB_Entities.ID WHERE IB_Entities.EntityTag='{0}') AS A ON IB_AppType.AppSysID=A.ID WHERE IB_AppType.AppType='{1}'", EscapeSql(sEntityTag), EscapeSql(sAppType));
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iAppTypeID = (int)(ds.Tables[0].Rows[0][0]);
				}

				// A missing AppType is created on the fly. RegisterEntityTag is called with the
				// tag as both code and name, and no properties. The AppSys ID it returns feeds
				// RegisterApplictionType with the AppType string as code and name. Either failure
				// returns -1 with the error text those methods set.
				if(iAppTypeID <= 0)
				{
					int iEntityTagID = RegisterEntityTag(sEntityTag, sEntityTag, null, out sError);
					if(iEntityTagID > 0)
					{
						iAppTypeID = RegisterApplictionType(sAppType, sAppType, null, iEntityTagID, out sError);
						if(iAppTypeID <= 0)
						{
							return -1;
						}
					}
					else
					{
						return -1;
					}
				}


				// From here on the steps match the category-name overload: resolve the XPathFilter
				// ID and the category, then add the type or update an existing one.
				int iFilterID = -1;
				sql = "SELECT TOP 1 ID FROM IB_MsgFilter WITH (NOLOCK) WHERE FilterName='XPathFilter'";
				ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iFilterID = (int)(ds.Tables[0].Rows[0][0]);
				}
				if(sCode == "E_BaseMessage")
				{
					iFilterID = -1;
				}

				int iMsgCategory = -1;
				if (sMsgCategory != null && sMsgCategory.Trim().Length > 0)
				{
					sql = string.Format("SELECT ID FROM MOM_MsgTypeCategories WITH (NOLOCK) WHERE MsgTypeCategory='{0}'", EscapeSql(sMsgCategory));
					ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						iMsgCategory = (int)(ds.Tables[0].Rows[0][0]);
					}
				}
				if(iMsgCategory <= 0)
				{
					sql = "SELECT TOP 1 ID FROM MOM_MsgTypeCategories WITH (NOLOCK)";
					ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						iMsgCategory = (int)(ds.Tables[0].Rows[0][0]);
					}
				}
				if(iMsgCategory <= 0)
				{
					sError = "MsgType必须有分类.";
					return -1;
				}

				int iMsgTypeID = MOMsPortal.AppendMsgTypeForIB(true, sCode, sName, sSchema, sExpandProperty, iAppTypeID, iMsgCategory, iFilterID, "");
				if(iMsgTypeID <= 0)
				{
					sError = MOMsPortal.GetError("AppendMsgTypeForIB");
					sql = string.Format("SELECT ID FROM IB_MsgType WITH (NOLOCK) WHERE MsgType='{0}' AND AppTypeID={1}", EscapeSql(sCode), iAppTypeID);
					ds = MOMsPortal.GetData(sql);
					if(ds != null && 
						ds.Tables.Count > 0 &&
						ds.Tables[0].Rows.Count > 0)
					{
						// Unlike the other two overloads, this path clears sError when an existing
						// type is reused.
						sError = "";
						iMsgTypeID = (int)(ds.Tables[0].Rows[0][0]);
                        MOMsPortal.ModifyMsgTypeForIB(true, iMsgTypeID, sCode, sName, sSchema, sExpandProperty, "", iFilterID, iAppTypeID, iMsgCategory);

						return iMsgTypeID;
					}
					return -1;
				}
				else
				{
					return iMsgTypeID;
				}
			}
			sError = "MOM代理对象不能为空.";
			return -1;
		}

		/// <summary>
		/// Stores the endpoint's protocol settings for an AppTag in IB_EndPoint. If a row exists,
		/// the first one has its ProtocolID and ProtocolParams replaced; otherwise a row is
		/// inserted with a newid() ID and the configuration's Name as ProtocolID. It returns false
		/// with sError set for a null configuration, empty serialized text, a null proxy or a
		/// failed statement.
		/// </summary>
		private bool SetServiceEndpointBinding(SelsaRo.AIF.MOM.MOMProtocol.ProtocolConfiguration endpointCfg, int iAppTagID, out string sError)
		{
			sError = "";
            if (MOMsPortal != null)
			{
                if(endpointCfg == null)
                {
                    sError = "endpointCfg参数为空.";
                    return false;
                }
                // The configuration is serialized with ToString. Empty text is rejected the same
                // way as a null object.
                string sProtocolParams = endpointCfg.ToString();
				if(sProtocolParams == null || 
                    sProtocolParams.Length == 0)
				{
					sError = "endpointCfg参数为空.";
					return false;
				}

				// If several endpoint rows share this AppTagID, only the first one read is
				// updated.
				string sql = string.Format("SELECT ID FROM IB_EndPoint WITH (NOLOCK) WHERE AppTagID={0}", iAppTagID);
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					// The ID is turned into text and compared as a quoted literal in the UPDATE.
					string sEndpointID = ds.Tables[0].Rows[0][0].ToString();
					sql = string.Format("UPDATE IB_EndPoint SET ProtocolID='{0}',ProtocolParams='{1}' WHERE ID='{2}'", EscapeSql(endpointCfg.Name), EscapeSql(sProtocolParams), EscapeSql(sEndpointID));
					if(!MOMsPortal.ExecuteNonQuery(sql))
					{
						sError = MOMsPortal.GetError("ExecuteNonQuery");
						return false;
					}
				}
				else
				{
				    // Each parameter value is quoted. ProtocolID and ProtocolParams pass through
				    // EscapeSql; iAppTagID is an int formatted into the text.
				    sql = string.Format("INSERT INTO IB_EndPoint(ID,ProtocolID,ProtocolParams,AppTagID) VALUES(newid(),'{0}','{1}','{2}')", EscapeSql(endpointCfg.Name), EscapeSql(sProtocolParams), iAppTagID);
					if(!MOMsPortal.ExecuteNonQuery(sql))
					{
						sError = MOMsPortal.GetError("ExecuteNonQuery");
						return false;
					}
				}
			}
			else
			{
				sError = "请指定正确的MOM服务器地址.";
				return false;
			}
			return true;
		}

		/// <summary>
		/// Parses configuration text into a ProtocolConfiguration with Init, then stores it through
		/// the object overload. Null or empty text fails with a message, and the database is not
		/// touched.
		/// </summary>
		private bool SetServiceEndpointBinding(string sEndpointCfg, int iAppTagID, out string sError)
		{
			sError = "";
			if(sEndpointCfg != null && 
				sEndpointCfg.Length > 0)
			{
                SelsaRo.AIF.MOM.MOMProtocol.ProtocolConfiguration cfgParams = new SelsaRo.AIF.MOM.MOMProtocol.ProtocolConfiguration();
                cfgParams.Init(sEndpointCfg);
                return this.SetServiceEndpointBinding(cfgParams, iAppTagID, out sError);
			}
			else
			{
				sError = "协议参数不能为空.";
			}
			return false;
		}

		/// <summary>
		/// 注册服务执行点
		/// </summary>
		/// <param name="sCode">服务执行点标识名称</param>
		/// <param name="sName">服务执行点名称</param>
		/// <param name="endpointCfg">访问参数</param>
		/// <param name="iAppTypeID">应用类型的唯一标识(如果＝-1表示若需要注册服务执行点、则该字段必须为有效的应用类型唯一标识)</param>
        /// <param name="extendProperties">扩展属性</param>
		/// <param name="iMsgIDs">消息类型唯一标识的数组</param>
        /// <param name="sError">错误信息</param>
		/// <returns>服务执行点的唯一标识</returns>
        public int RegisterAppTag(string sCode, string sName, SelsaRo.AIF.MOM.MOMProtocol.ProtocolConfiguration endpointCfg, ExtendProperties extendProperties, int iAppTypeID, int[] iMsgIDs, out string sError)
		{
			// Adds or updates the service endpoint named sCode under iAppTypeID, stores its
			// protocol binding and links it to each message type ID given. A returned ID with a
			// non-empty sError means the AppTag exists but its update or endpoint binding failed,
			// because those results only reach the caller through sError.
			sError = "";
			if (MOMsPortal != null)
			{
                string sExpandProperty = "";
                if (extendProperties != null)
                {
                    sExpandProperty = extendProperties.ToString();
                }

				int iAppTagID = -1;
                // The AppTag is matched by code within the given AppType, so the same code under
                // another AppType counts as a different endpoint.
                string sql = string.Format("SELECT ID FROM IB_AppTag WITH (NOLOCK) WHERE AppTag='{0}' AND AppTypeID={1}", EscapeSql(sCode), iAppTypeID);
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iAppTagID = (int)(ds.Tables[0].Rows[0][0]);
                    // The binding is refreshed only if ModifyAppTagForIB succeeds. If it fails,
                    // the existing ID is still returned with the portal's error in sError.
                    if (MOMsPortal.ModifyAppTagForIB(true, iAppTagID, sCode, sName, sExpandProperty, "", iAppTypeID))
					{
						this.SetServiceEndpointBinding(endpointCfg, iAppTagID, out sError);
					}
					else
					{
						sError = MOMsPortal.GetError("ModifyAppTagForIB");
					}

					// A null or empty iMsgIDs adds no links. Otherwise one relation call is made
					// per ID, and its result is not read.
					if(iMsgIDs != null && iMsgIDs.Length > 0)
					{
						foreach(int iMsgTypeID in iMsgIDs)
						{
							MOMsPortal.AppendMsgTypeAndAppTagRelationForIB(iAppTagID, iMsgTypeID);
						}
					}
					
					return iAppTagID;
				}
                // No existing row, so a new AppTag is added. A non-positive ID stops the method
                // before any binding or link is written.
                iAppTagID = MOMsPortal.AppendAppTagForIB(true, sCode, sName, sExpandProperty, iAppTypeID, "");
				if(iAppTagID <= 0)
				{
					sError = "AppTagID不能为空.";
					return -1;
				}

				// The binding is stored after the AppTag exists, because the endpoint row refers
				// to it through AppTagID.
				this.SetServiceEndpointBinding(endpointCfg, iAppTagID, out sError);

				if(iMsgIDs != null && iMsgIDs.Length > 0)
				{
					foreach(int iMsgTypeID in iMsgIDs)
					{
						MOMsPortal.AppendMsgTypeAndAppTagRelationForIB(iAppTagID, iMsgTypeID);
					}
				}

				return iAppTagID;
			}
			sError = "MOM代理对象不能为空.";
            return -1;
		}

		/// <summary>
		/// 注册服务执行点
		/// </summary>
		/// <param name="sCode">服务执行点标识名称</param>
		/// <param name="sName">服务执行点名称</param>
		/// <param name="endpointCfg">访问参数</param>
        /// <param name="extendProperties">扩展属性</param>
		/// <param name="iAppTypeID">应用类型的唯一标识(如果＝-1表示若需要注册服务执行点、则该字段必须为有效的应用类型唯一标识)</param>
		/// <param name="iMsgIDs">消息类型唯一标识的数组</param>
		/// <param name="sError">错误信息</param>
		/// <returns>服务执行点的唯一标识</returns>
        public int RegisterAppTag(string sCode, string sName, string endpointCfg, ExtendProperties extendProperties, int iAppTypeID, int[] iMsgIDs, out string sError)
		{
			// Same upsert as the overload taking a ProtocolConfiguration, but the configuration
			// arrives as text. Null or empty text puts the parse message in sError while the
			// AppTag ID is still returned.
			sError = "";
			if (MOMsPortal != null)
			{
                string sExpandProperty = "";
                if (extendProperties != null)
                {
                    sExpandProperty = extendProperties.ToString();
                }

				int iAppTagID = -1;
                string sql = string.Format("SELECT ID FROM IB_AppTag WITH (NOLOCK) WHERE AppTag='{0}' AND AppTypeID={1}", EscapeSql(sCode), iAppTypeID);
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iAppTagID = (int)(ds.Tables[0].Rows[0][0]);
                    if (MOMsPortal.ModifyAppTagForIB(true, iAppTagID, sCode, sName, sExpandProperty, "", iAppTypeID))
					{
						// Goes through the text overload, which parses the configuration before
						// storing it.
						this.SetServiceEndpointBinding(endpointCfg, iAppTagID, out sError);
					}
					else
					{
						sError = MOMsPortal.GetError("ModifyAppTagForIB");
					}

					if(iMsgIDs != null && iMsgIDs.Length > 0)
					{
						foreach(int iMsgTypeID in iMsgIDs)
						{
							MOMsPortal.AppendMsgTypeAndAppTagRelationForIB(iAppTagID, iMsgTypeID);
						}
					}
					
					return iAppTagID;
				}
                iAppTagID = MOMsPortal.AppendAppTagForIB(true, sCode, sName, sExpandProperty, iAppTypeID, "");
				if(iAppTagID <= 0)
				{
					sError = "AppTagID不能为空.";
					return -1;
				}

				this.SetServiceEndpointBinding(endpointCfg, iAppTagID, out sError);

				if(iMsgIDs != null && iMsgIDs.Length > 0)
				{
					foreach(int iMsgTypeID in iMsgIDs)
					{
						MOMsPortal.AppendMsgTypeAndAppTagRelationForIB(iAppTagID, iMsgTypeID);
					}
				}

				return iAppTagID;
			}
			sError = "MOM代理对象不能为空.";
            return -1;
		}

		/// <summary>
		/// 撤销注册服务执行点
		/// </summary>
		/// <param name="sEntityTag">业务系统的唯一标识</param>
		/// <param name="sAppType">应用类型</param>
		/// <param name="sAppTag">服务执行点标识名称</param>
		/// <param name="sError">错误信息</param>
		/// <returns>是否成功</returns>
		public bool UnRegisterAppTag(string sEntityTag, string sAppType, string sAppTag, out string sError)
		{
			// Removes the AppTag named sAppTag under the AppType found from sEntityTag and
			// sAppType. All three keys must be non-blank after trimming. Only the result of the
			// last batch is returned, and when that batch fails sError stays empty.
			sError = "";
			if (MOMsPortal != null)
			{
				if(sEntityTag == null || sEntityTag.Trim().Length == 0)
				{
					sError = "sEntityTag不能为空.";
					return false;
				}
				if(sAppType == null || sAppType.Trim().Length == 0)
				{
					sError = "sAppType不能为空.";
					return false;
				}
				if(sAppTag == null || sAppTag.Trim().Length == 0)
				{
					sError = "sAppTag不能为空.";
					return false;
				}

				int iAppTypeID = -1;
				// Same join as in RegisterMessageType: from the EntityTag, through IB_AppSys, to
				// the AppType with this name.
				string sql = string.Format("SELECT IB_AppType.ID FROM IB_AppType WITH (NOLOCK) INNER JOIN (SELECT IB_AppSys.ID FROM IB_AppSys WITH (NOLOCK) INNER JOIN IB_Entities WITH (NOLOCK) ON IB_AppSys.EntityID=IB_Entities.ID WHERE IB_Entities.EntityTag='{0}') AS A ON IB_AppType.AppSysID=A.ID WHERE IB_AppType.AppType='{1}'", EscapeSql(sEntityTag), EscapeSql(sAppType));
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iAppTypeID = (int)(ds.Tables[0].Rows[0][0]);
				}
				if(iAppTypeID <= 0)
				{
					sError = "不存在该AppType.";
					return false;
				}

				int iAppTagID = -1;
				sql = string.Format("SELECT ID FROM IB_AppTag WITH (NOLOCK) WHERE AppTag='{0}' AND AppTypeID={1}", EscapeSql(sAppTag), iAppTypeID);
				ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iAppTagID = (int)(ds.Tables[0].Rows[0][0]);
				}
				// A missing AppTag fails before any delete runs, so nothing is removed for an
				// unknown name.
				if(iAppTagID <= 0)
				{
					sError = "不存在该AppTag.";
					return false;
				}

				// The same ID fills both placeholders, so channels where the tag is either the
				// origin or the target are removed. The results of this delete and the next are
				// not read.
				sql = string.Format("DELETE FROM IB_MsgChannel WHERE OriginAppTag={0} OR TargetAppTag={1}", iAppTagID, iAppTagID);
				MOMsPortal.ExecuteNonQuery(sql);

				sql = string.Format("DELETE FROM IB_ExceptionReportSubChannel WHERE OriginAppTag={0}", iAppTagID);
				MOMsPortal.ExecuteNonQuery(sql);

				// Two statements in one batch: the message-type links are removed before the
				// AppTag row itself.
				sql = string.Format("DELETE FROM IB_AppTag_MsgType WHERE AppTagID={0};DELETE FROM IB_AppTag WHERE ID={1}", iAppTagID, iAppTagID);
				return MOMsPortal.ExecuteNonQuery(sql);
			}
			sError = "MOM代理对象不能为空.";
			return false;
		}

		/// <summary>
		/// 撤销注册消息类型
		/// </summary>
		/// <param name="sEntityTag">业务系统的唯一标识</param>
		/// <param name="sAppType">应用类型</param>
		/// <param name="sMsgType">消息类型标识</param>
		/// <param name="sError">错误信息</param>
		/// <returns>是否成功</returns>
		public bool UnRegisterMsgType(string sEntityTag, string sAppType, string sMsgType, out string sError)
		{
			// Removes a message type found by name under the resolved AppType, following the same
			// order as UnRegisterAppTag: channels, exception subchannels, links, then the row.
			sError = "";
			if (MOMsPortal != null)
			{
				if(sEntityTag == null || sEntityTag.Trim().Length == 0)
				{
					sError = "sEntityTag不能为空.";
					return false;
				}
				if(sAppType == null || sAppType.Trim().Length == 0)
				{
					sError = "sAppType不能为空.";
					return false;
				}
				if(sMsgType == null || sMsgType.Trim().Length == 0)
				{
					sError = "sMsgType不能为空.";
					return false;
				}

				int iAppTypeID = -1;
				string sql = string.Format("SELECT IB_AppType.ID FROM IB_AppType WITH (NOLOCK) INNER JOIN (SELECT IB_AppSys.ID FROM IB_AppSys WITH (NOLOCK) INNER JOIN IB_Entities WITH (NOLOCK) ON IB_AppSys.EntityID=IB_Entities.ID WHERE IB_Entities.EntityTag='{0}') AS A ON IB_AppType.AppSysID=A.ID WHERE IB_AppType.AppType='{1}'", EscapeSql(sEntityTag), EscapeSql(sAppType));
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iAppTypeID = (int)(ds.Tables[0].Rows[0][0]);
				}
				if(iAppTypeID <= 0)
				{
					sError = "不存在该AppType.";
					return false;
				}

				int iMsgTypeID = -1;
				int iMsgFilterID = -1;
				sql = string.Format("SELECT ID,MsgFilterID FROM IB_MsgType WITH (NOLOCK) WHERE MsgType='{0}' AND AppTypeID={1}", EscapeSql(sMsgType), iAppTypeID);
				ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					// Both columns are cast to int, so a matching row whose MsgFilterID is NULL
					// throws InvalidCastException here.
					iMsgTypeID = (int)(ds.Tables[0].Rows[0][0]);
					iMsgFilterID = (int)(ds.Tables[0].Rows[0][1]);
				}
				if(iMsgTypeID <= 0)
				{
					sError = "不存在该MsgType.";
					return false;
				}


				// Channels are removed where the message type appears on either side.
				sql = string.Format("DELETE FROM IB_MsgChannel WHERE OriginMsgType={0} OR TargetMsgType={1}", iMsgTypeID, iMsgTypeID);
				MOMsPortal.ExecuteNonQuery(sql);

				sql = string.Format("DELETE FROM IB_ExceptionReportSubChannel WHERE OriginMsgType={0}", iMsgTypeID);
				MOMsPortal.ExecuteNonQuery(sql);

				// The link rows in IB_AppTag_MsgType go first, then the message type itself; the
				// returned bool covers this batch only.
				sql = string.Format("DELETE FROM IB_AppTag_MsgType WHERE MsgTypeID={0};DELETE FROM IB_MsgType WHERE ID={1}", iMsgTypeID, iMsgTypeID);
				return MOMsPortal.ExecuteNonQuery(sql);
			}
			sError = "MOM代理对象不能为空.";
			return false;
		}

		/// <summary>
		/// 撤销注册应用类型
		/// </summary>
		/// <param name="sEntityTag">业务系统的唯一标识</param>
		/// <param name="sAppType">应用类型</param>
		/// <param name="sError">错误信息</param>
		/// <returns>是否成功</returns>
		public bool UnRegisterApplictionType(string sEntityTag, string sAppType, out string sError)
		{
			// Removes an AppType found through its entity. It clears channels and exception
			// subchannels that reference it, then deletes the AppType rows.
			sError = "";
			if (MOMsPortal != null)
			{
				if(sEntityTag == null || sEntityTag.Trim().Length == 0)
				{
					sError = "sEntityTag不能为空.";
					return false;
				}
				if(sAppType == null || sAppType.Trim().Length == 0)
				{
					sError = "sAppType不能为空.";
					return false;
				}

				int iAppTypeID = -1;
				string sql = string.Format("SELECT IB_AppType.ID FROM IB_AppType WITH (NOLOCK) INNER JOIN (SELECT IB_AppSys.ID FROM IB_AppSys WITH (NOLOCK) INNER JOIN IB_Entities WITH (NOLOCK) ON IB_AppSys.EntityID=IB_Entities.ID WHERE IB_Entities.EntityTag='{0}') AS A ON IB_AppType.AppSysID=A.ID WHERE IB_AppType.AppType='{1}'", EscapeSql(sEntityTag), EscapeSql(sAppType));
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iAppTypeID = (int)(ds.Tables[0].Rows[0][0]);
				}
				if(iAppTypeID <= 0)
				{
					sError = "不存在该AppType.";
					return false;
				}

				// Channels are removed where the AppType appears as either origin or target.
				sql = string.Format("DELETE FROM IB_MsgChannel WHERE OriginAppType={0} OR TargetAppType={1}", iAppTypeID, iAppTypeID);
				MOMsPortal.ExecuteNonQuery(sql);

				sql = string.Format("DELETE FROM IB_ExceptionReportSubChannel WHERE OriginAppType={0}", iAppTypeID);
				MOMsPortal.ExecuteNonQuery(sql);

				// Only IB_AppType rows are removed in this batch: first its direct children by
				// ParentID, then the type itself. Rows whose ParentID points at one of those
				// children are not matched.
				sql = string.Format("DELETE FROM IB_AppType WHERE ParentID={0};DELETE FROM IB_AppType WHERE ID={1}", iAppTypeID, iAppTypeID);
				return MOMsPortal.ExecuteNonQuery(sql);
			}
			sError = "MOM代理对象不能为空.";
			return false;
		}

		/// <summary>
		/// 撤销注册业务系统标识
		/// </summary>
		/// <param name="sEntityTag">业务系统标识</param>
		/// <param name="sError">错误信息</param>
		/// <returns>是否成功</returns>
		public bool UnRegisterEntityTag(string sEntityTag, out string sError)
		{
			// Removes a business system by EntityTag. It clears channels and exception
			// subchannels, then the AppSys rows and the entity row.
			sError = "";
			if (MOMsPortal != null)
			{
				if(sEntityTag == null || sEntityTag.Trim().Length == 0)
				{
					sError = "sEntityTag不能为空.";
					return false;
				}

				int iEntityID = -1;
				string sql = string.Format("SELECT ID FROM IB_Entities WITH (NOLOCK) WHERE EntityTag='{0}'", EscapeSql(sEntityTag));
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iEntityID = (int)(ds.Tables[0].Rows[0][0]);
				}
				if(iEntityID <= 0)
				{
					sError = "不存在该EntityTag.";
					return false;
				}

				// The OriginAppSys and TargetAppSys columns are compared with the IDs of the entity's
				// AppSys rows, found through EntityID as in the last batch.
				sql = string.Format("DELETE FROM IB_MsgChannel WHERE OriginAppSys IN (SELECT ID FROM IB_AppSys WHERE EntityID={0}) OR TargetAppSys IN (SELECT ID FROM IB_AppSys WHERE EntityID={1})", iEntityID, iEntityID);
				MOMsPortal.ExecuteNonQuery(sql);

				sql = string.Format("DELETE FROM IB_ExceptionReportSubChannel WHERE OriginAppSys IN (SELECT ID FROM IB_AppSys WHERE EntityID={0})", iEntityID);
				MOMsPortal.ExecuteNonQuery(sql);

				// AppSys rows are deleted before the entity they refer to, in a single batch whose
				// result is returned.
				sql = string.Format("DELETE FROM IB_AppSys WHERE EntityID={0};DELETE FROM IB_Entities WHERE ID={1}", iEntityID, iEntityID);
				return MOMsPortal.ExecuteNonQuery(sql);
			}
			sError = "MOM代理对象不能为空.";
			return false;
		}

		/// <summary>
		/// 修改消息类型信息
		/// </summary>
		/// <param name="sEntityTag">业务系统的唯一标识</param>
		/// <param name="sAppType">应用类型</param>
		/// <param name="sMsgType">消息类型标识</param>
		/// <param name="sFriendName">消息类型名称</param>
		/// <param name="sMsgFormatSchema">消息架构</param>
        /// <param name="extendProperties">扩展属性</param>
		/// <param name="sError">错误信息</param>
		/// <returns>是否成功</returns>
        public bool ModifyMsgType(string sEntityTag, string sAppType, string sMsgType, string sFriendName, string sMsgFormatSchema, ExtendProperties extendProperties, out string sError)
		{
			// Updates the name, schema and extended properties of an existing message type, found
			// by entity tag, AppType and code. sMsgType is passed back as the code, so this method
			// cannot rename a type. It fails with a message when any key is blank or not found.
			sError = "";
			if (MOMsPortal != null)
			{
				if(sEntityTag == null || sEntityTag.Trim().Length == 0)
				{
					sError = "sEntityTag不能为空.";
					return false;
				}
				if(sAppType == null || sAppType.Trim().Length == 0)
				{
					sError = "sAppType不能为空.";
					return false;
				}
				if(sMsgType == null || sMsgType.Trim().Length == 0)
				{
					sError = "sMsgType不能为空.";
					return false;
				}

				int iAppTypeID = -1;
				string sql = string.Format("SELECT IB_AppType.ID FROM IB_AppType WITH (NOLOCK) INNER JOIN (SELECT IB_AppSys.ID FROM IB_AppSys WITH (NOLOCK) INNER JOIN IB_Entities WITH (NOLOCK) ON IB_AppSys.EntityID=IB_Entities.ID WHERE IB_Entities.EntityTag='{0}') AS A ON IB_AppType.AppSysID=A.ID WHERE IB_AppType.AppType='{1}'", EscapeSql(sEntityTag), EscapeSql(sAppType));
				System.Data.DataSet ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iAppTypeID = (int)(ds.Tables[0].Rows[0][0]);
				}
				if(iAppTypeID <= 0)
				{
					sError = "不存在该AppType.";
					return false;
				}

				int iMsgTypeID = -1;
				int iMsgFilterID = -1;
				sql = string.Format("SELECT ID,MsgFilterID FROM IB_MsgType WITH (NOLOCK) WHERE MsgType='{0}' AND AppTypeID={1}", EscapeSql(sMsgType), iAppTypeID);
				ds = MOMsPortal.GetData(sql);
				if(ds != null && 
					ds.Tables.Count > 0 &&
					ds.Tables[0].Rows.Count > 0)
				{
					iMsgTypeID = (int)(ds.Tables[0].Rows[0][0]);
					iMsgFilterID = (int)(ds.Tables[0].Rows[0][1]);
				}
				if(iMsgTypeID <= 0)
				{
					sError = "不存在该MsgType.";
					return false;
				}

                string sExpandProperty = "";
                if (extendProperties != null)
                {
                    sExpandProperty = extendProperties.ToString();
                }

                // Unlike the register paths, this call passes null for the text argument and 0 for
                // the filter, AppType and category arguments. The resolved IDs found above are not
                // sent.
                bool bResult = MOMsPortal.ModifyMsgTypeForIB(true, iMsgTypeID, sMsgType, sFriendName, sMsgFormatSchema, sExpandProperty, null, 0, 0, 0);
				if(!bResult)
				{
					// On failure the proxy's error text for ModifyMsgTypeForIB is returned to the
					// caller.
					sError = MOMsPortal.GetError("ModifyMsgTypeForIB");
				}
				return bResult;
			}
			sError = "MOM代理对象不能为空.";
			return false;
		}

		/// <summary>
		/// 转义SQL字符串常量中的单引号。
		/// </summary>
		private static string EscapeSql(string sValue)
		{
			// Every string value embedded in a quoted SQL literal in this class passes through
			// here. Integer IDs are formatted directly.
			if(sValue == null)
			{
				// null stays null; string.Format then renders it as an empty literal, so a null
				// key matches ''.
				return null;
			}
			// Only single quotes change; each one is doubled so it stays inside the literal.
			// Example: a'b becomes a''b, which SQL reads back as a'b.
			return sValue.Replace("'", "''");
		}
	}
}
