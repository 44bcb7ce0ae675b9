/*
 * STAND-IN for the portal server (MOMSRV) and its SQL Server database, which these machines lack.
 * It does the real work of the members that the client library calls, on SQLite (Mono.Data.Sqlite),
 * and no more; every other ISystemIntegration member throws NotSupportedException, and
 * IMOMBaseSetting is not served. The API sends T-SQL: on SQLite only what SQLite lacks is
 * rewritten (WITH (NOLOCK), a leading SELECT TOP n, N'...', newid(), SCOPE_IDENTITY()), and
 * GetData returns Int64 columns as Int32, as SQL Server's int columns and COUNT come back. On a
 * connection the caller hands in (DBConnection, DBTransaction) statements run unchanged.
 * Each member records its last error for the session under the member's name, for GetError.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml;

using Mono.Data.Sqlite;

using MOMProtocol;
using SelsaRo.AIF.MOM.Common;

#endregion Using Directives

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public class MOMIntegrationPortal : MarshalByRefObject, IMOMIntegrationPortal, ISystemIntegration
    {
        #region 变量声明
        private string _momDBConStr = ConfigurationManager.AppSettings["MOMDBConStr"] ?? "Data Source=MOMDB.sqlite";
        private IDbConnection _dbConnection = null;
        private IDbTransaction _dbTransaction = null;
        private string _sSchemaDBConStr = null; //已建立架构的数据库
        private string _sSrvConfiguration = "";
        private Dictionary<string, Dictionary<string, string>> _sessionErrors = new Dictionary<string, Dictionary<string, string>>();

        private static readonly Regex __reTSql = new Regex(@"'(?:[^']|'')*'|\bN(?=')|\s*WITH\s*\(\s*NOLOCK\s*\)|\bnewid\(\)|\bSCOPE_IDENTITY\(\)", RegexOptions.IgnoreCase);
        private static readonly Regex __reTop = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s+", RegexOptions.IgnoreCase);
        #endregion

        #region attributes
        /// <summary>
        /// MOM机制DB数据库连接字符串 (SQLite)
        /// </summary>
        public string MOMDBConStr
        {
            get { return _momDBConStr; }
            set { _momDBConStr = value; }
        }

        /// <summary>
        /// 调用方的数据库连接; when set, statements run on it instead of MOMDBConStr.
        /// </summary>
        public IDbConnection DBConnection
        {
            set { _dbConnection = value; }
        }

        /// <summary>
        /// 调用方的事务; statements run inside it.
        /// </summary>
        public IDbTransaction DBTransaction
        {
            set { _dbTransaction = value; }
        }
        #endregion

        /// <summary>
        /// The portal lives until its host is killed.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region IMOMIntegrationPortal 成员
        public string Login()
        {
            string sSessionID = Guid.NewGuid().ToString();
            lock (_sessionErrors)
            {
                _sessionErrors[sSessionID] = new Dictionary<string, string>();
            }
            return sSessionID;
        }

        public void Logout(string sSessionID)
        {
            lock (_sessionErrors)
            {
                _sessionErrors.Remove(sSessionID);
            }
        }

        public bool UpdataMOMSrvConfiguration(string sXmlConfig, string sSessionID)
        {
            if (!IsSession(sSessionID))
            {
                return false;
            }
            try
            {
                new XmlDocument().LoadXml(sXmlConfig);
            }
            catch (XmlException ex)
            {
                SetError(sSessionID, "UpdataMOMSrvConfiguration", ex.Message);
                return false;
            }
            _sSrvConfiguration = sXmlConfig;
            return true;
        }

        public string GetMOMSrvConfiguration(string sSessionID)
        {
            return IsSession(sSessionID) ? _sSrvConfiguration : null;
        }

        /// <summary>
        /// The last error that the member named sKey recorded for the session; "" when none.
        /// </summary>
        public string GetError(string sSessionID, string sKey)
        {
            string sError = null;
            lock (_sessionErrors)
            {
                Dictionary<string, string> errors;
                if (_sessionErrors.TryGetValue(sSessionID, out errors))
                {
                    errors.TryGetValue(sKey, out sError);
                }
            }
            return sError ?? "";
        }
        #endregion

        #region ISystemIntegration 成员
        public DataSet GetData(string sSql, string sSessionID)
        {
            return Run(sSessionID, null, con =>
            {
                DataSet ds = new DataSet();
                ds.Tables.Add(Query(con, sSql));
                return ds;
            });
        }

        public bool ExecuteNonQuery(string sSql, string sSessionID)
        {
            return Run(sSessionID, false, con =>
            {
                Execute(con, sSql);
                return true;
            });
        }

        /// <summary>
        /// Adds the entity and its AppSys row, which takes the entity's ID; -1 when the tag exists.
        /// </summary>
        public int AppendIBEntity(string sEntityTag, string sFriendName, string sAppSys, string sFriendNameForAppSys,
            string sExtendProperties, out int iAppSysID, string sDes, string sSessionID)
        {
            int iEntityID = Run(sSessionID, -1, con =>
            {
                int iID = AppendRow(con, "IB_Entities", "EntityTag=@p0", "EntityTag,FriendName,ExtendProperties,Des",
                    sEntityTag, sFriendName, sExtendProperties, sDes);
                Execute(con, "INSERT INTO IB_AppSys(ID,EntityID,AppSys,FriendName,Des) VALUES(@p0,@p0,@p1,@p2,@p3)",
                    iID, sAppSys, sFriendNameForAppSys, sDes);
                return iID;
            });
            iAppSysID = iEntityID;
            return iEntityID;
        }

        public int AppendAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties, string sDes, int iAppSysID, string sSessionID)
        {
            return Run(sSessionID, -1, con => AppendRow(con, "IB_AppType", "AppType=@p0 AND AppSysID=@p4",
                "AppType,FriendName,ExtendProperties,Des,AppSysID", sAppType, sFriendName, sExtendProperties, sDes, iAppSysID));
        }

        public int AppendMsgTypeForIB(bool bCustomize, string sMsgType, string sFriendName, string sSchema, string sExtendProperties,
            int iAppTypeID, int iMsgCategoryID, int iMsgFilterID, string sDes, string sSessionID)
        {
            return Run(sSessionID, -1, con => AppendRow(con, "IB_MsgType", "MsgType=@p0 AND AppTypeID=@p5",
                "MsgType,FriendName,MsgFormatSchema,ExtendProperties,Des,AppTypeID,MsgTypeCategoryID,MsgFilterID",
                sMsgType, sFriendName, sSchema, sExtendProperties, sDes, iAppTypeID, iMsgCategoryID, iMsgFilterID));
        }

        /// <summary>
        /// Null text and IDs of 0 or less leave their column as it is.
        /// </summary>
        public bool ModifyMsgTypeForIB(bool bCustomize, int iMsgTypeID, string sMsgType, string sFriendName, string sMsgFormatSchema,
            string sExtendProperties, string sDes, int iMsgFilterID, int iAppTypeID, int iMsgTypeCategoryID, string sSessionID)
        {
            return Run(sSessionID, false, con => ModifyRow(con, "IB_MsgType", iMsgTypeID,
                "MsgType,FriendName,MsgFormatSchema,ExtendProperties,Des,MsgFilterID,AppTypeID,MsgTypeCategoryID",
                sMsgType, sFriendName, sMsgFormatSchema, sExtendProperties, sDes, iMsgFilterID, iAppTypeID, iMsgTypeCategoryID));
        }

        public bool DeleteMsgTypeForIB(int iMsgTypeID, string sSessionID)
        {
            return Run(sSessionID, false, con => DeleteMsgType(con, iMsgTypeID));
        }

        public int AppendAppTagForIB(bool bCustomize, string sAppTag, string sFriendName, string sExtendProperties,
            int iAppTypeID, string sDes, string sSessionID)
        {
            return Run(sSessionID, -1, con => AppendRow(con, "IB_AppTag", "AppTag=@p0 AND AppTypeID=@p4",
                "AppTag,FriendName,ExtendProperties,Des,AppTypeID", sAppTag, sFriendName, sExtendProperties, sDes, iAppTypeID));
        }

        public bool ModifyAppTagForIB(bool bCustomize, int iAppTagID, string sAppTag, string sFriendName, string sExtendProperties,
            string sDes, int iAppTypeID, string sSessionID)
        {
            return Run(sSessionID, false, con => ModifyRow(con, "IB_AppTag", iAppTagID,
                "AppTag,FriendName,ExtendProperties,Des,AppTypeID", sAppTag, sFriendName, sExtendProperties, sDes, iAppTypeID));
        }

        public bool AppendMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID, string sSessionID)
        {
            return Run(sSessionID, false, con =>
            {
                AppendRow(con, "IB_AppTag_MsgType", "AppTagID=@p0 AND MsgTypeID=@p1", "AppTagID,MsgTypeID", iAppTagID, iMsgTypeID);
                return true;
            });
        }

        public bool DeleteMsgTypeAndAppTagRelationForIB(int iAppTagID, int iMsgTypeID, string sSessionID)
        {
            return Run(sSessionID, false, con => Affected(Execute(con,
                "DELETE FROM IB_AppTag_MsgType WHERE AppTagID=@p0 AND MsgTypeID=@p1", iAppTagID, iMsgTypeID), "AppTag_MsgType"));
        }

        public bool DeleteMsgChannelForIB(string sMsgChannelID, string sSessionID)
        {
            return Run(sSessionID, false, con => Affected(Execute(con,
                "DELETE FROM IB_MsgChannel WHERE ID=@p0", sMsgChannelID), "MsgChannel"));
        }

        /// <summary>
        /// Unregisters the integration's message type, found by entity, AppType and code, with its
        /// channels and AppTag links; the AppTag is not needed to find it.
        /// </summary>
        public bool UnRegMsgType(string sEntityTag, string sAppType, string sMsgType, string sAppTag, string sSessionID)
        {
            return Run(sSessionID, false, con =>
            {
                int[] ids = ResolveIDs(con, sEntityTag, sAppType, null, sMsgType);
                Execute(con, "DELETE FROM IB_MsgChannel WHERE OriginMsgType=@p0 OR TargetMsgType=@p0", ids[3]);
                Execute(con, "DELETE FROM IB_ExceptionReportSubChannel WHERE OriginMsgType=@p0", ids[3]);
                return DeleteMsgType(con, ids[3]);
            });
        }

        /// <summary>
        /// Writes a subscription channel from the origin's message type to the consumer's, which
        /// lives under the consumer's AppType and is made, and linked to the consumer's AppTag, when missing.
        /// Returns the channel ID; "" with an error when a key is not found.
        /// </summary>
        public string SubscibeByNewConsumer(string sMsgChannelID, string sChannelName, string sOriginEntity, string sOriginAppType,
            string sOriginAppTag, string sOriginMsgType, string sTargetEntity, string sTargetAppType,
            string sTargetAppTag, string sTargetMsgType, string sFilterExpression, string sExtendProperties, string sSessionID)
        {
            return Run(sSessionID, "", con =>
            {
                int[] origin = ResolveIDs(con, sOriginEntity, sOriginAppType, sOriginAppTag, sOriginMsgType);
                int[] target = ResolveIDs(con, sTargetEntity, sTargetAppType, sTargetAppTag, null);
                target[3] = FindID(con, "SELECT ID FROM IB_MsgType WHERE MsgType=@p0 AND AppTypeID=@p1", sTargetMsgType, target[1]);
                if (target[3] <= 0)
                {
                    target[3] = AppendRow(con, "IB_MsgType", "MsgType=@p0 AND AppTypeID=@p2", "MsgType,FriendName,AppTypeID,MsgTypeCategoryID,MsgFilterID",
                        sTargetMsgType, sTargetMsgType, target[1], FindID(con, "SELECT TOP 1 ID FROM MOM_MsgTypeCategories"), -1);
                }
                if (FindID(con, "SELECT ID FROM IB_AppTag_MsgType WHERE AppTagID=@p0 AND MsgTypeID=@p1", target[2], target[3]) <= 0)
                {
                    Execute(con, "INSERT INTO IB_AppTag_MsgType(AppTagID,MsgTypeID) VALUES(@p0,@p1)", target[2], target[3]);
                }
                Execute(con, "INSERT INTO IB_MsgChannel(ID,ChannelName,OriginAppSys,OriginAppType,OriginAppTag,OriginMsgType,"
                    + "TargetAppSys,TargetAppType,TargetAppTag,TargetMsgType,IsSubscription,FilterExpression,ExtendProperties) "
                    + "VALUES(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,1,@p10,@p11)", sMsgChannelID, sChannelName,
                    origin[0], origin[1], origin[2], origin[3], target[0], target[1], target[2], target[3], sFilterExpression, sExtendProperties);
                return sMsgChannelID;
            });
        }

        /// <summary>
        /// Marks the distributed message terminated; false when none is open under that ID.
        /// </summary>
        public bool TerminateMessagePublish(string msgId, string sSessionID)
        {
            return Run(sSessionID, false, con => Affected(Execute(con,
                "UPDATE IB_MsgDistributed SET IsTerminated=1 WHERE ID=@p0 AND IsTerminated=0", msgId), "open MsgDistributed"));
        }

        public DataSet GetIBEntities(string sSessionID) { throw new NotSupportedException(); }
        public bool ModifyIBEntity(int iEntityID, string sEntityTag, string sFriendName, string sExtendProperties, string sDes, string sSessionID) { throw new NotSupportedException(); }
        public bool DeleteIBEntity(int iEntityID, string sSessionID) { throw new NotSupportedException(); }
        public DataSet GetAppTypesForIB(int iAppSysID, string sSessionID) { throw new NotSupportedException(); }
        public DataSet GetSubAppTypesForIB(int iParentID, int iAppSysID, string sSessionID) { throw new NotSupportedException(); }
        public bool ModifyAppTypeForIB(int iAppTypeID, string sAppType, string sFriendName, string sExtendProperties, string sDes, int iAppSysID, string sSessionID) { throw new NotSupportedException(); }
        public bool DeleteAppTypeForIB(int iAppTypeID, string sSessionID) { throw new NotSupportedException(); }
        public int AppendSubAppTypeForIB(string sAppType, string sFriendName, string sExtendProperties, string sDes, int iAppSysID, int iParentID, string sSessionID) { throw new NotSupportedException(); }
        public DataSet GetMsgTypesForIB(int iAppTypeID, string sSessionID) { throw new NotSupportedException(); }
        public string GetMsgSchemaForIB(int iMsgTypeID, string sSessionID) { throw new NotSupportedException(); }
        public string GetMsgSchemaForIBByAppTagID(int iAppTagID, string sSessionID) { throw new NotSupportedException(); }
        public string GetMsgTypeExPropertiesForIB(int iMsgTypeID, string sSessionID) { throw new NotSupportedException(); }
        public string GetMsgTypeExPropertyForIB(int iMsgTypeID, string sKey, string sSessionID) { throw new NotSupportedException(); }
        public bool ModifyMsgSchemaForIB(int iMsgTypeID, string sMsgSchema, string sSessionID) { throw new NotSupportedException(); }
        public bool DeleteMsgFilterForMsgTypeForIB(int iMsgTypeID, int iMsgFilterID, string sSessionID) { throw new NotSupportedException(); }
        public DataSet GetAppTagsForIB(int iAppTypeID, string sSessionID) { throw new NotSupportedException(); }
        public string GetAppTagNameForIB(int iID, string sSessionID) { throw new NotSupportedException(); }
        public bool DeleteAppTagForIB(int iAppTagID, string sSessionID) { throw new NotSupportedException(); }
        public DataSet GetMsgTypesForAppTagForIB(int iAppTagID, string sSessionID) { throw new NotSupportedException(); }
        public DataSet GetAppEndPointsForIB(string sCondition, string sSessionID) { throw new NotSupportedException(); }
        public bool ModifyAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams, string sProtocolID, string sDes, string sSessionID) { throw new NotSupportedException(); }
        public bool AppendAppEndPointForIB(string sEndPointID, int iAppTagID, string sAppAddress, string sProtocolParams, string sProtocolID, string sDes, string sSessionID) { throw new NotSupportedException(); }
        public bool DeleteAppEndPointForIB(string sEndPointID, string sSessionID) { throw new NotSupportedException(); }
        public DataSet GetMsgChannelsForIB(string sSessionID) { throw new NotSupportedException(); }
        public DataSet GetMsgChannelForIB(string sMsgChannelID, string sSessionID) { throw new NotSupportedException(); }
        public bool ModifyMsgChannelForIB(string sMsgChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType, bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression, string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sExtendProperties, string sDes, string sSessionID) { throw new NotSupportedException(); }
        public bool EnabledMsgChannelForIB(string sChannelID, bool bEnabled, string sSessionID) { throw new NotSupportedException(); }
        public bool AppendMsgChannelForIB(string sMsgChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, int iTargetAppSys, int iTargetAppType, int iTargetAppTag, int iTargetMsgType, bool bIsSubscription, bool bIsResponse, int iMsgFilterID, string sFilterExpression, string sChannelProcessors, string sEndPointID, string sResponseChannelID, string sExtendProperties, string sDes, string sSessionID) { throw new NotSupportedException(); }
        public DataSet GetExceptionChannelsForIB(string sSessionID) { throw new NotSupportedException(); }
        public bool ModifyExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID) { throw new NotSupportedException(); }
        public bool DeleteExceptionChannelForIB(string sChannelID, string sSessionID) { throw new NotSupportedException(); }
        public bool AppendExceptionChannelForIB(string sChannelID, string sChannelName, int iOriginAppSys, int iOriginAppType, int iOriginAppTag, int iOriginMsgType, string sEndPointID, string sDes, string sSessionID) { throw new NotSupportedException(); }
        public bool EnabledExceptionChannelForIB(string sChannelID, bool bEnabled, string sSessionID) { throw new NotSupportedException(); }
        public DataSet GetMsgFilterForIB(int iMsgFilterID, string sSessionID) { throw new NotSupportedException(); }
        public DataSet GetMsgFilterWithMsgTypeIDForIB(int iMsgTypeID, string sSessionID) { throw new NotSupportedException(); }
        public bool ModifyMsgFilterForIB(int iMsgFilterID, string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo, string sDes, string sSessionID) { throw new NotSupportedException(); }
        public bool DeleteMsgFilterForIB(int iMsgFilterID, string sSessionID) { throw new NotSupportedException(); }
        public int AppendMsgFilterForIB(string sFilterName, string sRuntimeInvokingInfo, string sDesigntimeInvokingInfo, string sDes, string sSessionID) { throw new NotSupportedException(); }
        public string GetMsgSchemaByMsgEntity(string sEntityTag, string sAppType, string sMsgType, string sSessionID) { throw new NotSupportedException(); }
        public bool DeleteMsgTypeForWF(int appTagID, string sSessionID) { throw new NotSupportedException(); }
        public bool CleanInvalidMessages(string sSessionID) { throw new NotSupportedException(); }
        public bool CleanInvalidChannels(string sSessionID) { throw new NotSupportedException(); }
        public string GetPubMsgContent(string msgId, string sSessionID) { throw new NotSupportedException(); }
        public string CreateMsgTypeSQL(bool bCustomize, string msgTypeCategory, string entityTag, string entityName, AppTypeLayer appTypeTopLayer, string msgType, string msgTypeName, int msgTypeID, string sSessionID) { throw new NotSupportedException(); }
        public string CreateAppTagInterfaceSQL(bool bCustomize, bool bPlugin, string entityTag, string entityName, AppTypeLayer appTypeTopLayer, string appTag, string appTagName, string appTagExProp, int appTagID, string appTagDesc, string sSessionID) { throw new NotSupportedException(); }
        #endregion

        #region 数据访问
        private bool IsSession(string sSessionID)
        {
            lock (_sessionErrors)
            {
                return sSessionID != null && _sessionErrors.ContainsKey(sSessionID);
            }
        }

        private void SetError(string sSessionID, string sMember, string sError)
        {
            lock (_sessionErrors)
            {
                Dictionary<string, string> errors;
                if (_sessionErrors.TryGetValue(sSessionID, out errors))
                {
                    errors[sMember] = sError;
                }
            }
        }

        /// <summary>
        /// Runs one member's work on an open connection. A call outside a session gives failValue;
        /// an exception gives failValue and records its message as the member's error.
        /// </summary>
        private T Run<T>(string sSessionID, T failValue, Func<IDbConnection, T> work, [CallerMemberName] string sMember = "")
        {
            if (!IsSession(sSessionID))
            {
                return failValue;
            }
            IDbConnection con = null;
            try
            {
                con = OpenConnection();
                return work(con);
            }
            catch (Exception ex)
            {
                SetError(sSessionID, sMember, ex.Message);
                return failValue;
            }
            finally
            {
                if (con != null && con != _dbConnection)
                {
                    con.Dispose();
                }
            }
        }

        /// <summary>
        /// The caller's connection when one is set, else a new SQLite connection whose database gets
        /// the schema MOMDB.sql the first time it is opened.
        /// </summary>
        private IDbConnection OpenConnection()
        {
            if (_dbConnection != null)
            {
                if (_dbConnection.State != ConnectionState.Open)
                {
                    _dbConnection.Open();
                }
                return _dbConnection;
            }
            SqliteConnection con = new SqliteConnection(_momDBConStr);
            con.Open();
            if (_sSchemaDBConStr != _momDBConStr)
            {
                using (Stream stream = typeof(MOMIntegrationPortal).Assembly.GetManifestResourceStream("MOMDB.sql"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    Execute(con, reader.ReadToEnd());
                }
                _sSchemaDBConStr = _momDBConStr;
            }
            return con;
        }

        /// <summary>
        /// T-SQL to SQLite: WITH (NOLOCK) goes, N'...' loses its N, newid() and SCOPE_IDENTITY()
        /// get SQLite's own, and a leading SELECT TOP n becomes a LIMIT. Literals stay as they are.
        /// </summary>
        private static string ToSQLite(string sSql)
        {
            sSql = __reTSql.Replace(sSql, m =>
            {
                string s = m.Value;
                if (s.StartsWith("'"))
                {
                    return s;
                }
                if (s.Equals("newid()", StringComparison.OrdinalIgnoreCase))
                {
                    // SQL Server's newid() gives a uniqueidentifier whose text is 36 characters
                    // with dashes. This gives 32 lowercase hex digits with no dashes, so IDs
                    // generated here have a different form.
                    return "lower(hex(randomblob(16)))";
                }
                if (s.Equals("SCOPE_IDENTITY()", StringComparison.OrdinalIgnoreCase))
                {
                    // SQL Server's SCOPE_IDENTITY() gives the identity inserted in the current
                    // scope, or NULL when there is none. last_insert_rowid() gives the rowid of
                    // the connection's latest successful insert, is not limited to a scope, and
                    // gives 0 when nothing has been inserted.
                    return "last_insert_rowid()";
                }
                return "";
            });
            Match top = __reTop.Match(sSql);
            if (top.Success)
            {
                sSql = "SELECT " + sSql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            }
            return sSql;
        }

        /// <summary>
        /// A command for sSql with args as @p0, @p1 ... (null as DBNull), in the caller's transaction.
        /// </summary>
        private IDbCommand CreateCommand(IDbConnection con, string sSql, object[] args)
        {
            IDbCommand cmd = con.CreateCommand();
            cmd.CommandText = con is SqliteConnection ? ToSQLite(sSql) : sSql;
            cmd.Transaction = _dbTransaction;
            for (int i = 0; i < args.Length; i++)
            {
                IDbDataParameter param = cmd.CreateParameter();
                param.ParameterName = "@p" + i;
                param.Value = args[i] ?? DBNull.Value;
                cmd.Parameters.Add(param);
            }
            return cmd;
        }

        private int Execute(IDbConnection con, string sSql, params object[] args)
        {
            using (IDbCommand cmd = CreateCommand(con, sSql, args))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The query's rows, with Int64 columns as Int32.
        /// </summary>
        private DataTable Query(IDbConnection con, string sSql, params object[] args)
        {
            DataTable table = new DataTable();
            using (IDbCommand cmd = CreateCommand(con, sSql, args))
            using (IDataReader reader = cmd.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    Type type = reader.GetFieldType(i);
                    table.Columns.Add(reader.GetName(i), type == typeof(long) ? typeof(int) : type);
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    for (int i = 0; i < values.Length; i++)
                    {
                        // SQL Server's client returns a bigint column as Int64. Here every Int64
                        // value becomes Int32, and a value outside Int32's range makes
                        // Convert.ToInt32 throw OverflowException.
                        if (values[i] is long)
                        {
                            values[i] = Convert.ToInt32(values[i]);
                        }
                    }
                    table.Rows.Add(values);
                }
            }
            return table;
        }

        /// <summary>
        /// The first column of the first row as an ID; -1 when there is no row.
        /// </summary>
        private int FindID(IDbConnection con, string sSql, params object[] args)
        {
            DataTable table = Query(con, sSql, args);
            return table.Rows.Count > 0 ? Convert.ToInt32(table.Rows[0][0]) : -1;
        }

        /// <summary>
        /// Inserts a row of sColumns (values @p0, @p1 ... in that order) and returns its ID; throws
        /// when a row matching sWhere, its code under its parent, exists.
        /// </summary>
        private int AppendRow(IDbConnection con, string sTable, string sWhere, string sColumns, params object[] args)
        {
            if (FindID(con, "SELECT ID FROM " + sTable + " WHERE " + sWhere, args) > 0)
            {
                throw new Exception(sTable.Substring(3) + "已存在.");
            }
            string[] names = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                names[i] = "@p" + i;
            }
            string sSql = string.Format("INSERT INTO {0}({1}) VALUES({2});SELECT SCOPE_IDENTITY()", sTable, sColumns, string.Join(",", names));
            return FindID(con, sSql, args);
        }

        /// <summary>
        /// Updates the row's sColumns (values @p1, @p2 ...); null text and IDs of 0 or less keep
        /// the column's value. Throws when there is no row with that ID.
        /// </summary>
        private bool ModifyRow(IDbConnection con, string sTable, int iID, string sColumns, params object[] values)
        {
            string[] columns = sColumns.Split(',');
            object[] args = new object[values.Length + 1];
            args[0] = iID;
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = string.Format("{0}=COALESCE(@p{1},{0})", columns[i], i + 1);
                args[i + 1] = (values[i] is int && (int)values[i] <= 0) ? null : values[i];
            }
            return Affected(Execute(con, "UPDATE " + sTable + " SET " + string.Join(",", columns) + " WHERE ID=@p0", args), sTable.Substring(3));
        }

        private bool DeleteMsgType(IDbConnection con, int iMsgTypeID)
        {
            Execute(con, "DELETE FROM IB_AppTag_MsgType WHERE MsgTypeID=@p0", iMsgTypeID);
            return Affected(Execute(con, "DELETE FROM IB_MsgType WHERE ID=@p0", iMsgTypeID), "MsgType");
        }

        /// <summary>
        /// True when the statement touched a row; else throws "不存在该{sKey}.".
        /// </summary>
        private static bool Affected(int iRows, string sKey)
        {
            if (iRows <= 0)
            {
                throw new Exception("不存在该" + sKey + ".");
            }
            return true;
        }

        /// <summary>
        /// The AppSys, AppType, AppTag and MsgType IDs of an integration entry, each under the one
        /// before; a null AppTag or MsgType is not looked up (0). Throws for a key not found.
        /// </summary>
        private int[] ResolveIDs(IDbConnection con, string sEntityTag, string sAppType, string sAppTag, string sMsgType)
        {
            int[] ids = new int[4];
            ids[0] = RequireID(con, "EntityTag", "SELECT IB_AppSys.ID FROM IB_AppSys INNER JOIN IB_Entities ON IB_AppSys.EntityID=IB_Entities.ID WHERE IB_Entities.EntityTag=@p0", sEntityTag);
            ids[1] = RequireID(con, "AppType", "SELECT ID FROM IB_AppType WHERE AppType=@p0 AND AppSysID=@p1", sAppType, ids[0]);
            if (sAppTag != null)
            {
                ids[2] = RequireID(con, "AppTag", "SELECT ID FROM IB_AppTag WHERE AppTag=@p0 AND AppTypeID=@p1", sAppTag, ids[1]);
            }
            if (sMsgType != null)
            {
                ids[3] = RequireID(con, "MsgType", "SELECT ID FROM IB_MsgType WHERE MsgType=@p0 AND AppTypeID=@p1", sMsgType, ids[1]);
            }
            return ids;
        }

        private int RequireID(IDbConnection con, string sKey, string sSql, params object[] args)
        {
            int iID = FindID(con, sSql, args);
            if (iID <= 0)
            {
                throw new Exception("不存在该" + sKey + ".");
            }
            return iID;
        }
        #endregion
    }
}
