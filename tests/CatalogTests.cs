/*
 * Tests that drive IntegrationCatalogDefinition and ServiceEndpointConfiguration against a local
 * database and then read the stored rows back with raw SQL. Each test takes a catalog from the
 * base class's Catalog helper and registers entity tags, application types, message types or app
 * tags. Many tests start from RegisterOrders, whose result holds the Orders application type ID at
 * index 0, the OrderCreated message type ID at index 1 and the OrderService app tag ID at index 2.
 * Assertions then check the returned IDs, the error text in the out parameter and the column
 * values fetched through Value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;

using Xunit;

using MOMProtocol;

using SelsaRo.AIF.MOM.MOMIntegrationPortal.API;
using SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy;
using SelsaRo.AIF.MOM.MOMProtocol;

namespace SelsaRo.AIF.MOM.Tests
{
    public class CatalogTests : LocalTestBase
    {
        /// <summary>
        /// Gives the first column of the first row that Row returns, or null when there is no row.
        /// The value stays boxed, so Assert.Equal(1, Value(...)) passes only when the column really
        /// comes back as an int, as COUNT(ID) does; a long or decimal 1 would not compare equal.
        /// </summary>
        private static object Value(IntegrationCatalogDefinition catalog, string sSql)
        {
            DataRow row = Row(catalog, sSql);
            return row != null ? row[0] : null;
        }

        [Fact]
        public void RegisterEntityTagAgainGivesTheSameID()
        {
            IntegrationCatalogDefinition catalog = Catalog();
            string sError;
            int iID = catalog.RegisterEntityTag("ERP", "Enterprise", null, out sError);
            Assert.True(iID > 0, sError);
            // The lowercase "erp" finds the existing entity, so tags match case-insensitively. A
            // different friendly name does not create a second row, and success leaves sError as
            // an empty string rather than null.
            Assert.Equal(iID, catalog.RegisterEntityTag("erp", "Other name", null, out sError));
            Assert.Equal("", sError);
        }

        [Fact]
        public void RegisterApplictionTypeByIDAndByEntityTag()
        {
            IntegrationCatalogDefinition catalog = Catalog();
            string sError;
            int iAppSysID = catalog.RegisterEntityTag("ERP", "Enterprise", null, out sError);
            int iAppTypeID = catalog.RegisterApplictionType("Orders", "Orders", null, iAppSysID, out sError);
            Assert.True(iAppTypeID > 0, sError);
            Assert.Equal(iAppTypeID, catalog.RegisterApplictionType("Orders", "Orders", null, "ERP", out sError));
            Assert.Equal("", sError);

            // An unknown tag gives -1 and an error message instead of throwing.
            Assert.Equal(-1, catalog.RegisterApplictionType("Orders", "Orders", null, "Unknown", out sError));
            Assert.Equal("EntityTag不能为空.", sError);

            // With the AppSys rows of ERP and CRM swapped, the tag leads to the AppSys and not the entity ID.
            int iCrmAppSysID = catalog.RegisterEntityTag("CRM", "Customers", null, out sError);
            // Subtracting each EntityID from the sum of the two AppSys IDs swaps the pair only
            // while entity and AppSys IDs start equal: with IDs 1 and 2 the sum is 3, so EntityID
            // 1 becomes 2 and 2 becomes 1.
            Assert.True(catalog.MOMPortal.ExecuteNonQuery("UPDATE IB_AppSys SET EntityID=" + (iAppSysID + iCrmAppSysID) + "-EntityID"));
            int iLeadsID = catalog.RegisterApplictionType("Leads", "Leads", null, "CRM", out sError);
            // "CRM" resolves to CRM's entity, whose ID now sits on the ERP AppSys row, so Leads is
            // stored under iAppSysID. This shows the lookup goes through IB_AppSys.EntityID rather
            // than reusing the entity ID as the AppSys ID.
            Assert.Equal(iAppSysID, Value(catalog, "SELECT AppSysID FROM IB_AppType WHERE ID=" + iLeadsID));
        }

        [Fact]
        public void RegisterMessageTypeOverloadsAndUpdateInPlace()
        {
            IntegrationCatalogDefinition catalog = Catalog();
            string sError;
            // Neither ERP nor Orders has been registered yet, so this overload creates or finds
            // the entity and the application type on its own; the call below only fetches Orders'
            // ID.
            int iMsgTypeID = catalog.RegisterMessageType("OrderCreated", "Order created", "<a />", null, "ERP", "Orders", "", out sError);
            Assert.True(iMsgTypeID > 0, sError);
            int iAppTypeID = catalog.RegisterApplictionType("Orders", "Orders", null, "ERP", out sError);
            Assert.True(iAppTypeID > 0, sError);

            int iByName = catalog.RegisterMessageType("OrderChanged", "Order changed", "<b />", null, iAppTypeID, "Default", out sError);
            // Category ID 0 passed here is stored as category 1, as the query below checks.
            int iByID = catalog.RegisterMessageType("OrderDeleted", "Order deleted", "<c />", null, iAppTypeID, 0, out sError);
            Assert.True(iByName > 0 && iByID > 0 && iByName != iByID && iByID != iMsgTypeID, sError);
            Assert.Equal(1, Value(catalog, "SELECT MsgTypeCategoryID FROM IB_MsgType WHERE ID=" + iByID));

            ExtendProperties props = new ExtendProperties();
            props.Add("Version", "2");
            // Registering an existing name returns its ID and overwrites the friendly name, schema
            // and extend properties in place. The final count of 3 (OrderCreated, OrderChanged,
            // OrderDeleted) shows no row was added.
            Assert.Equal(iMsgTypeID, catalog.RegisterMessageType("OrderCreated", "Order placed", "<a2 />", props, "ERP", "Orders", "", out sError));
            Assert.Equal("", sError);
            Assert.Equal("Order placed", Value(catalog, "SELECT FriendName FROM IB_MsgType WHERE ID=" + iMsgTypeID));
            Assert.Equal("<a2 />", Value(catalog, "SELECT MsgFormatSchema FROM IB_MsgType WHERE ID=" + iMsgTypeID));
            Assert.Contains("Version", (string)Value(catalog, "SELECT ExtendProperties FROM IB_MsgType WHERE ID=" + iMsgTypeID));
            Assert.Equal(3, Value(catalog, "SELECT COUNT(ID) FROM IB_MsgType"));
        }

        [Fact]
        public void OnlyE_BaseMessageGoesWithoutTheXPathFilter()
        {
            IntegrationCatalogDefinition catalog = Catalog();
            string sError;
            int iBase = catalog.RegisterMessageType("E_BaseMessage", "Base", "", null, "ERP", "Orders", "", out sError);
            int iOther = catalog.RegisterMessageType("BaseMessage", "Other", "", null, "ERP", "Orders", "", out sError);
            // Only the exact name E_BaseMessage is stored with MsgFilterID -1; the similar name
            // "BaseMessage" still gets the XPathFilter row's ID.
            Assert.Equal(-1, Value(catalog, "SELECT MsgFilterID FROM IB_MsgType WHERE ID=" + iBase));
            Assert.Equal(Value(catalog, "SELECT ID FROM IB_MsgFilter WHERE FilterName='XPathFilter'"),
                Value(catalog, "SELECT MsgFilterID FROM IB_MsgType WHERE ID=" + iOther));
        }

        [Fact]
        public void RegisterAppTagWithBindingAndLinks()
        {
            IntegrationCatalogDefinition catalog = Catalog();
            int[] ids = RegisterOrders(catalog);
            Assert.True(ids[2] > 0);
            // RegisterOrders leaves exactly one link row between the tag and OrderCreated, and an
            // HTTP endpoint for the tag.
            Assert.Equal(1, Value(catalog, "SELECT COUNT(ID) FROM IB_AppTag_MsgType WHERE AppTagID=" + ids[2] + " AND MsgTypeID=" + ids[1]));
            Assert.Equal("HTTP", Value(catalog, "SELECT ProtocolID FROM IB_EndPoint WHERE AppTagID=" + ids[2]));

            string sError;
            ProtocolConfiguration cfg = ProtocolConfigurationHelper.GetProtocolConfiguration("<ProtocolConfiguration Name=\"HTTP\"><Address>http://new</Address></ProtocolConfiguration>");
            // Registering the same tag name again returns its ID, renames it and replaces the
            // endpoint's ProtocolParams with cfg.ToString(); the count of 1 shows the endpoint row
            // is updated rather than added.
            Assert.Equal(ids[2], catalog.RegisterAppTag("OrderService", "Renamed", cfg, null, ids[0], null, out sError));
            Assert.Equal("", sError);
            Assert.Equal("Renamed", Value(catalog, "SELECT FriendName FROM IB_AppTag WHERE ID=" + ids[2]));
            Assert.Equal(cfg.ToString(), Value(catalog, "SELECT ProtocolParams FROM IB_EndPoint WHERE AppTagID=" + ids[2]));
            Assert.Equal(1, Value(catalog, "SELECT COUNT(ID) FROM IB_EndPoint"));

            // With an empty protocol-parameter string the tag is still created and gets a new,
            // larger ID, yet sError is set, so a positive ID alone does not mean the call went
            // without error.
            int iNew = catalog.RegisterAppTag("Other", "Other", "", null, ids[0], null, out sError);
            Assert.True(iNew > ids[2]);
            Assert.Equal("协议参数不能为空.", sError);
        }

        [Fact]
        public void ModifyMsgTypeChangesTextAndKeepsTheRest()
        {
            IntegrationCatalogDefinition catalog = Catalog();
            int[] ids = RegisterOrders(catalog);
            string sError;
            // Only the friendly name and schema change; the query asserts keep the application
            // type and the filter ID as they were.
            Assert.True(catalog.ModifyMsgType("ERP", "Orders", "OrderCreated", "New name", "<new />", null, out sError), sError);
            Assert.Equal("New name", Value(catalog, "SELECT FriendName FROM IB_MsgType WHERE ID=" + ids[1]));
            Assert.Equal("<new />", Value(catalog, "SELECT MsgFormatSchema FROM IB_MsgType WHERE ID=" + ids[1]));
            Assert.Equal(ids[0], Value(catalog, "SELECT AppTypeID FROM IB_MsgType WHERE ID=" + ids[1]));
            Assert.Equal(1, Value(catalog, "SELECT MsgFilterID FROM IB_MsgType WHERE ID=" + ids[1]));
        }

        [Fact]
        public void ModifyAndUnregisterRefuseBlankOrUnknownKeys()
        {
            IntegrationCatalogDefinition catalog = Catalog();
            RegisterOrders(catalog);
            string sError;
            // A key of only whitespace counts as blank. Blank keys give a message naming the
            // parameter, while keys that are filled in but not found give a "does not exist"
            // message for that level.
            Assert.False(catalog.ModifyMsgType(" ", "Orders", "OrderCreated", "x", "", null, out sError));
            Assert.Equal("sEntityTag不能为空.", sError);
            Assert.False(catalog.ModifyMsgType("ERP", "Orders", "Missing", "x", "", null, out sError));
            Assert.Equal("不存在该MsgType.", sError);
            Assert.False(catalog.UnRegisterAppTag("ERP", "Orders", null, out sError));
            Assert.Equal("sAppTag不能为空.", sError);
            Assert.False(catalog.UnRegisterAppTag("ERP", "Orders", "Missing", out sError));
            Assert.Equal("不存在该AppTag.", sError);
            Assert.False(catalog.UnRegisterMsgType("ERP", "", "OrderCreated", out sError));
            Assert.Equal("sAppType不能为空.", sError);
            Assert.False(catalog.UnRegisterApplictionType("ERP", "Missing", out sError));
            Assert.Equal("不存在该AppType.", sError);
            Assert.False(catalog.UnRegisterEntityTag("Missing", out sError));
            Assert.Equal("不存在该EntityTag.", sError);
        }

        [Fact]
        public void UnregisterEachLevel()
        {
            IntegrationCatalogDefinition catalog = Catalog();
            int[] ids = RegisterOrders(catalog);
            string sError;
            // Unregisters from the bottom up: tag, then message type, which also clears the link
            // rows, then application type and entity. Afterwards every catalog table is empty.
            Assert.True(catalog.UnRegisterAppTag("ERP", "Orders", "OrderService", out sError));
            Assert.True(catalog.UnRegisterMsgType("ERP", "Orders", "OrderCreated", out sError));
            Assert.Equal(0, Value(catalog, "SELECT COUNT(ID) FROM IB_AppTag_MsgType"));
            Assert.True(catalog.UnRegisterApplictionType("ERP", "Orders", out sError));
            Assert.True(catalog.UnRegisterEntityTag("ERP", out sError));
            foreach (string sTable in new string[] { "IB_Entities", "IB_AppSys", "IB_AppType", "IB_AppTag", "IB_MsgType" })
            {
                Assert.Equal(0, Value(catalog, "SELECT COUNT(ID) FROM " + sTable));
            }
        }

        [Fact]
        public void UnRegisterEntityTagDeletesTheChannelsOfItsAppSys()
        {
            IntegrationCatalogDefinition catalog = Catalog();
            string sError;
            int iErpAppSysID = catalog.RegisterEntityTag("ERP", "Enterprise", null, out sError);
            int iCrmAppSysID = catalog.RegisterEntityTag("CRM", "Customers", null, out sError);
            // ERP's entity ID now names CRM's AppSys, and the other way round.
            Assert.True(catalog.MOMPortal.ExecuteNonQuery("UPDATE IB_AppSys SET EntityID=" + (iErpAppSysID + iCrmAppSysID) + "-EntityID"));
            // One row per side goes into each channel table. The 'erp' rows point at iCrmAppSysID,
            // the AppSys row that now carries ERP's entity ID, so removing ERP must delete them
            // and keep the 'crm' rows.
            Assert.True(catalog.MOMPortal.ExecuteNonQuery(string.Format(
                "INSERT INTO IB_MsgChannel(ID,OriginAppSys,TargetAppSys) VALUES('erp',{0},0),('crm',{1},0);INSERT INTO IB_ExceptionReportSubChannel(ID,OriginAppSys) VALUES('erp',{0}),('crm',{1})",
                iCrmAppSysID, iErpAppSysID)));
            Assert.True(catalog.UnRegisterEntityTag("ERP", out sError));
            Assert.Equal("crm", Value(catalog, "SELECT ID FROM IB_MsgChannel"));
            Assert.Equal("crm", Value(catalog, "SELECT ID FROM IB_ExceptionReportSubChannel"));
        }

        [Fact]
        public void ServiceEndpointBindingSetAndGet()
        {
            IntegrationCatalogDefinition catalog = Catalog();
            int[] ids = RegisterOrders(catalog);
            string sError;
            // The tag is re-registered with a null ProtocolConfiguration so it starts without an
            // endpoint, and the first lookup returns null with a message.
            catalog.UnRegisterAppTag("ERP", "Orders", "OrderService", out sError);
            catalog.RegisterAppTag("OrderService", "Order service", (ProtocolConfiguration)null, null, ids[0], null, out sError);

            ServiceEndpointConfiguration endpoints = Local(new ServiceEndpointConfiguration("local"));
            Assert.Null(endpoints.GetServiceEndpointBinding("ERP", "Orders", "OrderService", out sError));
            Assert.Equal("没有服务端点信息.", sError);
            foreach (string sAddress in new string[] { "http://a", "http://b" })
            {
                ProtocolConfiguration cfg = ProtocolConfigurationHelper.GetProtocolConfiguration("<ProtocolConfiguration Name=\"TCP\"><Address>" + sAddress + "</Address></ProtocolConfiguration>");
                Assert.True(endpoints.SetServiceEndpointBinding(cfg, "ERP", "Orders", "OrderService", out sError), sError);
            }
            ProtocolConfiguration binding = endpoints.GetServiceEndpointBinding("erp", "orders", "orderservice", out sError);
            Assert.Equal("TCP", binding.Name);
            Assert.Contains("http://b", binding.ToString());

            // An unknown tag is reported through a message about the AppTagID, and an empty
            // ProtocolConfiguration is rejected as a missing argument.
            Assert.False(endpoints.SetServiceEndpointBinding(binding, "ERP", "Orders", "Missing", out sError));
            Assert.Equal("AppTagID不能为空.", sError);
            Assert.False(endpoints.SetServiceEndpointBinding(new ProtocolConfiguration(), "ERP", "Orders", "OrderService", out sError));
            Assert.Equal("endpointCfg参数为空.", sError);
        }

        [Fact]
        public void LocalDatabaseSettingsReachTheInProcessPortal()
        {
            // The proxy built from the local connection string opens an in-process portal, and
            // after Close the database file is expected to exist on disk.
            IMOMIntegrationPortalForClient portal = MOMIPProxyFactory.CreateMOMPortal(DBConStr);
            portal.Open();
            Assert.Equal(1, portal.GetData("SELECT TOP 1 ID FROM MOM_MsgTypeCategories").Tables[0].Rows.Count);
            portal.Close();
            Assert.True(File.Exists(sDBFile));

            IntegrationCatalogDefinition catalog = Catalog();
            // Port 1 with a two-second timeout gives a server that cannot be reached.
            // RegisterEntityTag then returns -1 and a non-empty error instead of throwing.
            catalog.DBConnection = new SqlConnection("Data Source=127.0.0.1,1;Connect Timeout=2;User ID=u;Password=p");
            string sError;
            Assert.Equal(-1, catalog.RegisterEntityTag("ERP", "Enterprise", null, out sError));
            Assert.NotEqual("", sError);
        }
    }
}
