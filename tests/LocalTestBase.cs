using System;
using System.Data;
using System.IO;

using SelsaRo.AIF.MOM.MOMIntegrationPortal.API;
using SelsaRo.AIF.MOM.MOMProtocol;

namespace SelsaRo.AIF.MOM.Tests
{
    /// <summary>
    /// Each test class instance works in local mode on a fresh SQLite file.
    /// </summary>
    public abstract class LocalTestBase : IDisposable
    {
        protected readonly string sDBFile = Path.Combine(Path.GetTempPath(), "momtest-" + Guid.NewGuid().ToString("N") + ".sqlite");
        internal const string sEndpointText = "<ProtocolConfiguration Name=\"HTTP\"><Address>http://erp/orders</Address></ProtocolConfiguration>";

        protected string DBConStr
        {
            get { return "Data Source=" + sDBFile; }
        }

        protected T Local<T>(T api) where T : MMAPIBase
        {
            api.MOMDBConStr = DBConStr;
            return api;
        }

        protected IntegrationCatalogDefinition Catalog()
        {
            return Local(new IntegrationCatalogDefinition("local"));
        }

        /// <summary>
        /// ERP/Orders with message type OrderCreated and endpoint OrderService linked to it; returns
        /// the IDs of the AppType, the message type and the AppTag.
        /// </summary>
        protected int[] RegisterOrders(IntegrationCatalogDefinition catalog)
        {
            string sError;
            int iMsgTypeID = catalog.RegisterMessageType("OrderCreated", "Order created", "<schema />", null, "ERP", "Orders", "", out sError);
            int iAppTypeID = catalog.RegisterApplictionType("Orders", "Orders", null, "ERP", out sError);
            int iAppTagID = catalog.RegisterAppTag("OrderService", "Order service", sEndpointText, null, iAppTypeID, new int[] { iMsgTypeID }, out sError);
            return new int[] { iAppTypeID, iMsgTypeID, iAppTagID };
        }

        /// <summary>
        /// The first row that sSql reads through the catalog's portal; null when there is none.
        /// </summary>
        protected static DataRow Row(IntegrationCatalogDefinition catalog, string sSql)
        {
            DataTable table = catalog.MOMPortal.GetData(sSql).Tables[0];
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        public virtual void Dispose()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            File.Delete(sDBFile);
        }
    }
}
