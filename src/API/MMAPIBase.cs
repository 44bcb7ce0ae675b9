/*
 * Base for client API classes. It stores a server name, a communication type and optional database
 * settings. On first use, MOMsPortal builds one portal, passes the database settings only when the
 * factory returns the in-process helper, and then opens it. Later reads reuse that cached portal,
 * so every setting must be in place before the first read. The finalizer closes the cached portal,
 * if there is one.
 */
#region Using Directives

using System;
using System.Data.SqlClient;

using MOMProtocol;
using SelsaRo.AIF.MOM.Common;
using SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy;

#endregion Using Directives

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal.API
{
    public abstract class MMAPIBase
    {
        private String __sMOMServer = "";
        /// <summary>
        /// Only the constructor taking a CommunicationType sets this, so otherwise it stays at the
        /// enum's default, Remoting, unless CommType is assigned.
        /// </summary>
        private CommunicationType __communicationType;

        private String _momDBConStr = "";
        private SqlConnection _momDBCon = null;
        private SqlTransaction _momDBTrans = null;

        private IMOMIntegrationPortalForClient _momPortal = null;

        public MMAPIBase()
        {
        }

        public MMAPIBase(string sMOMServer)
        {
            MOMServer = sMOMServer;
        }

        public MMAPIBase(string sMOMServer,String momDbCon)
        {
            MOMServer = sMOMServer;
            
            // Written straight to the field. A null or empty value means the local helper is given
            // no connection string.
            _momDBConStr = momDbCon;
        }

        public MMAPIBase(string sMOMServer, CommunicationType communicationType)
        {
            MOMServer = sMOMServer;

            CommType = communicationType;
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~MMAPIBase()
        {
            // Closes only a portal that MOMsPortal created; nothing is opened here.
            if(_momPortal != null)
            {
                _momPortal.Close();
            }
        }

        #region attributes
        /// <summary>
        /// MOM的IP地址或者域名
        /// </summary>
        public string MOMServer
        {
            get
            {
                return __sMOMServer;                
            }
            set
            {
                __sMOMServer = value;
            }
        }

        /// <summary>
        /// 通讯方式
        /// </summary>
        public CommunicationType CommType
        {
            get
            {
                return __communicationType;
            }
            set
            {
                __communicationType = value;
            }
        }

        /// <summary>
        /// MOM机制DB数据库连接字符串
        /// 默认读取MOM SERVER端的配置信息
        /// </summary>
        public String MOMDBConStr
        {
            set
            {
                _momDBConStr = value;
            }
        }

        /// <summary>
        /// SqlConnection 服务端内部方法调用时使用
        /// 适用于Local模式
        /// MOM机制DB数据库连接字符串
        /// 默认读取MOM SERVER端的配置信息
        /// </summary>
        public SqlConnection DBConnection
        {
            set
            {
                _momDBCon = value;
            }
        }

        /// <summary>
        /// SqlTransaction 服务端内部方法调用时使用
        /// 适用于Local模式
        /// MOM机制DB数据库连接字符串
        /// 默认读取MOM SERVER端的配置信息
        /// </summary>
        public SqlTransaction DBTransaction
        {
            set
            {
                _momDBTrans = value;
            }
        }
		#endregion

		#region protected variables
        /// <summary>
        /// Portal接口实例
        /// </summary>
        protected IMOMIntegrationPortalForClient MOMsPortal
		{
			get
			{
                // A null from the factory is not cached, so the next read calls the factory again.
                if(_momPortal == null)
                {
                    _momPortal = MOMIPProxyFactory.CreateMOMPortal(this.__sMOMServer, this.__communicationType);
                    if (_momPortal is MOMIPLocalHelper)
                    {
                        // A transaction takes priority over a connection, because the helper takes
                        // the transaction's own connection. If both are set, the separate
                        // connection is never passed.
                        if (this._momDBTrans != null)
                        {
                            (_momPortal as MOMIPLocalHelper).DBTransaction = _momDBTrans;
                        }
                        else if (this._momDBCon != null)
                        {
                            (_momPortal as MOMIPLocalHelper).DBConnection = _momDBCon;
                        }

                        // Applied after the connection or transaction, and only when non-empty.
                        if (String.IsNullOrEmpty(this._momDBConStr) == false)
                        {
                            (_momPortal as MOMIPLocalHelper).MOMDBConStr = _momDBConStr;
                        }
                    }
                    // Open runs only at creation, so every later read returns the portal already
                    // opened. A portal whose Open throws is not cached, so the next read tries again.
                    if (_momPortal != null)
                    {
                        try
                        {
                            _momPortal.Open();
                        }
                        catch
                        {
                            _momPortal = null;
                            throw;
                        }
                    }
                }

                return _momPortal; 
			}
		}
		#endregion
    }
}
