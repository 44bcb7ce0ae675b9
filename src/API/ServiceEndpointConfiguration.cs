/*
 * Reads and writes the protocol parameter string stored for one application endpoint, which is
 * identified by an entity tag, an application type and an application tag. Both public methods
 * find the row by walking IB_Entities, IB_AppSys, IB_AppType, IB_AppTag and IB_EndPoint through
 * nested inner joins, as SQL text sent through the inherited MOMsPortal client. Reading turns the
 * stored string into a ProtocolConfiguration through ProtocolConfigurationHelper. Writing stores
 * endpointCfg.ToString(), either updating an existing endpoint row or inserting one under the
 * matching application tag. Failures come back through the out error string, not as exceptions.
 */
using System;
using SelsaRo.AIF.MOM.Common;
using SelsaRo.AIF.MOM.MOMProtocol;
using System.Data;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal.API
{
    /// <summary>
    /// 系统集成-消息总线系统接口
    /// 服务通信配置操作
    /// </summary>
    public class ServiceEndpointConfiguration : MMAPIBase
    {
        public ServiceEndpointConfiguration(string sMOMServer) : base(sMOMServer)
        {
        }


        public ServiceEndpointConfiguration(string sMOMServer, CommunicationType communicationType)
            : base(sMOMServer, communicationType)
        {
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal; for example
        /// ab'c becomes ab''c. Null is returned as null, which string.Format writes as nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return null == value ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取服务通信端点设置
        /// </summary>
        /// <param name="sEntityTag">服务地址标识</param>
        /// <param name="sAppType">应用类型标识</param>
        /// <param name="sAppTag">应用标识</param>
        /// <param name="sError">执行过程中错误字符串</param>
        /// <returns>ProtocolConfiguration</returns>
        public ProtocolConfiguration GetServiceEndpointBinding(string sEntityTag
            , string sAppType, string sAppTag
            , out string sError)
        {
            sError = "";

            // Without a portal client no query can run, so the method stops before it builds any
            // SQL.
            if (null == MOMsPortal)
            {
                sError = "请指定正确的MOM服务器地址.";
                return null;
            }

            // Each inner subquery narrows the ID set by one level: entity tag to application
            // systems, then application type, then application tag. TOP 1 keeps only the first
            // endpoint when several rows share that tag.
            string sqlStr = string.Format("SELECT TOP 1 IB_EndPoint.ProtocolParams FROM IB_EndPoint INNER JOIN (SELECT IB_AppTag.ID FROM IB_AppTag INNER JOIN (SELECT IB_AppType.ID FROM IB_AppType INNER JOIN (SELECT IB_AppSys.ID FROM IB_AppSys INNER JOIN IB_Entities ON IB_AppSys.EntityID=IB_Entities.ID WHERE IB_Entities.EntityTag='{0}') AS A ON IB_AppType.AppSysID=A.ID WHERE IB_AppType.AppType='{1}') AS B ON IB_AppTag.AppTypeID=B.ID WHERE IB_AppTag.AppTag='{2}') AS C ON IB_EndPoint.AppTagID=C.ID"
                , EscapeSql(sEntityTag)
                , EscapeSql(sAppType)
                , EscapeSql(sAppTag));

            DataSet ds = MOMsPortal.GetData(sqlStr);
            if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // A database null in ProtocolParams converts to an empty string here, so it falls
                // through to the no-endpoint error below.
                string sProtocolParams = ds.Tables[0].Rows[0][0].ToString();



                if (null != sProtocolParams && sProtocolParams.Length > 0)
                {
                    return ProtocolConfigurationHelper.GetProtocolConfiguration(sProtocolParams);
                }
            }

            // Reached both when no row matches and when the stored parameters are empty.
            sError = "没有服务端点信息.";

            return null;
        }

        /// <summary>
        /// 设置服务通信端点设置
        /// </summary>
        /// <param name="endpointCfg">传输协议配置(ProtocolConfiguration)对象</param>
        /// <param name="sEntityTag">服务地址标识</param>
        /// <param name="sAppType">应用类型标识</param>
        /// <param name="sAppTag">应用标识</param>
        /// <param name="sError">执行过程中错误字符串</param>
        /// <returns>true　成功
        /// <para> false 失败</para></returns>
        public bool SetServiceEndpointBinding(ProtocolConfiguration endpointCfg, string sEntityTag
            , string sAppType, string sAppTag, out string sError)
        {
            sError = "";

            if (null == MOMsPortal)
            {
                sError = "请指定正确的MOM服务器地址.";
                return false;
            }

            if (null == endpointCfg)
            {
                sError = "endpointCfg参数为空.";
                return false;
            }

            // The serialized form of endpointCfg is what gets stored, and
            // GetServiceEndpointBinding later parses it back. An empty serialization is therefore
            // rejected the same way as a null object.
            string sProtocolParams = endpointCfg.ToString();
            if (null == sProtocolParams || sProtocolParams.Length <= 0)
            {
                sError = "endpointCfg参数为空.";
                return false;
            }

            string sqlStr;
            // Uses the same join chain as the read path, but returns the endpoint ID so the method
            // can choose between update and insert.
            sqlStr = string.Format("SELECT IB_EndPoint.ID FROM IB_EndPoint INNER JOIN (SELECT IB_AppTag.ID FROM IB_AppTag INNER JOIN (SELECT IB_AppType.ID FROM IB_AppType INNER JOIN (SELECT IB_AppSys.ID FROM IB_AppSys INNER JOIN IB_Entities ON IB_AppSys.EntityID=IB_Entities.ID WHERE IB_Entities.EntityTag='{0}') AS A ON IB_AppType.AppSysID=A.ID WHERE IB_AppType.AppType='{1}') AS B ON IB_AppTag.AppTypeID=B.ID WHERE IB_AppTag.AppTag='{2}') AS C ON IB_EndPoint.AppTagID=C.ID"
                , EscapeSql(sEntityTag)
                , EscapeSql(sAppType)
                , EscapeSql(sAppTag));

            DataSet ds = MOMsPortal.GetData(sqlStr);
            string sEndpointID;
            if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // If more than one row comes back, only the first matching endpoint is updated.
                sEndpointID = ds.Tables[0].Rows[0][0].ToString();
                sqlStr = string.Format("UPDATE IB_EndPoint SET ProtocolID='{0}',ProtocolParams='{1}' WHERE ID='{2}'", EscapeSql(endpointCfg.Name), EscapeSql(sProtocolParams), EscapeSql(sEndpointID));

                if (false == MOMsPortal.ExecuteNonQuery(sqlStr))
                {
                    // The error text is fetched from the portal by the name of the call that
                    // failed.
                    sError = MOMsPortal.GetError("ExecuteNonQuery");
                    return false;
                }

                return true;
            }
            else
            {
                int nAppTagID = -1;
                // No endpoint exists yet, so the join chain stops one level earlier to find the
                // application tag ID that the new row must point to.
                sqlStr = string.Format("SELECT IB_AppTag.ID FROM IB_AppTag INNER JOIN (SELECT IB_AppType.ID FROM IB_AppType INNER JOIN (SELECT IB_AppSys.ID FROM IB_AppSys INNER JOIN IB_Entities ON IB_AppSys.EntityID=IB_Entities.ID WHERE IB_Entities.EntityTag='{0}') AS A ON IB_AppType.AppSysID=A.ID WHERE IB_AppType.AppType='{1}') AS B ON IB_AppTag.AppTypeID=B.ID WHERE IB_AppTag.AppTag='{2}'"
                    , EscapeSql(sEntityTag)
                    , EscapeSql(sAppType)
                    , EscapeSql(sAppTag));

                ds = MOMsPortal.GetData(sqlStr);
                if (null != ds && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    // The cast expects IB_AppTag.ID to be an integer column; any other stored type
                    // throws InvalidCastException.
                    nAppTagID = (int)ds.Tables[0].Rows[0][0];

                }

                // The value stays -1 when no tag matched, so an unknown entity, type or tag
                // combination inserts nothing.
                if (nAppTagID <= 0)
                {
                    sError = "AppTagID不能为空.";
                    return false;
                }

                // The configuration's Name is stored as ProtocolID, and the database generates the
                // row ID with newid().
                sqlStr = string.Format("INSERT INTO IB_EndPoint(ID,ProtocolID,ProtocolParams,AppTagID) VALUES(newid(),'{0}','{1}','{2}')"
                    , EscapeSql(endpointCfg.Name), EscapeSql(sProtocolParams), nAppTagID);

                if (false == MOMsPortal.ExecuteNonQuery(sqlStr))
                {
                    sError = MOMsPortal.GetError("ExecuteNonQuery");
                    return false;
                }

                return true;
            }
        }

    }
}
