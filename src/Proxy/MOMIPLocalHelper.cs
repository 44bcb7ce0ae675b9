/*
 * Runs the integration portal in-process. The helper derives from the remoting portal type but
 * forwards work to an inner MOMIntegrationPortal that it creates itself and exposes through MOMIP.
 * Its write-only database settings are passed to that inner object, so code that gets this helper
 * from the proxy factory can give it a connection string, a connection or a transaction.
 */
#region Using Directives

using System;

using MOMProtocol;

using SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy;
using SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy.Remotting;
using System.Data.SqlClient;

#endregion Using Directives

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy
{
    public class MOMIPLocalHelper : SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy.Remotting.MOMIntegrationPortal
    {
        private IMOMIntegrationPortal _internalObj;

        public MOMIPLocalHelper()
            : base()
        {
            _internalObj = new MOMIntegrationPortal();
        }

		#region attributes
		public override IMOMIntegrationPortal MOMIP
		{
			get
			{
				return _internalObj;
			}
		}
        
        public String MOMDBConStr
        {
            set
            {
                // Null or empty values are ignored, so the inner object keeps whatever it had
                // before.
                if(!String.IsNullOrEmpty(value) && _internalObj != null && _internalObj is MOMIntegrationPortal)
                {
                    (_internalObj as MOMIntegrationPortal).MOMDBConStr = value;
                }
            }
        }
        
        public SqlConnection DBConnection
        {
            set
            {
                if(value != null && _internalObj != null && _internalObj is MOMIntegrationPortal)
                {
                    (_internalObj as MOMIntegrationPortal).DBConnection = value;
                }
            }
        }

        public SqlTransaction DBTransaction
        {
            set
            {
                // Also sets the inner connection to the transaction's own connection, replacing
                // any connection set earlier, so work runs inside that transaction.
                if (value != null && _internalObj != null && _internalObj is MOMIntegrationPortal)
                {
                    (_internalObj as MOMIntegrationPortal).DBTransaction = value;
                    (_internalObj as MOMIntegrationPortal).DBConnection = value.Connection;
                }
            }
        }
		#endregion

    }
}
