/*
 * Local-mode tests of subscribing, unsubscribing and stopping message dispatch. xUnit makes a new
 * instance for each test, so each one gets its own SQLite file. The constructor registers the
 * ERP/Orders producer and a WMS Inbound consumer AppTag named Receiver that has no message types,
 * so a subscription must create the consumer's message type itself. Results are checked by reading
 * the IB_ tables through the catalog's portal.
 */
using System;
using System.Data;

using Xunit;

using SelsaRo.AIF.MOM.MOMIntegrationPortal.API;
using SelsaRo.AIF.MOM.MOMMessageFilter.Interface;

namespace SelsaRo.AIF.MOM.Tests
{
    public class SubscriptionTests : LocalTestBase
    {
        private readonly IntegrationCatalogDefinition _catalog;
        private readonly SubscriptionRegister _subscriptions;
        /// <summary>
        /// Names the producer, message type and AppTag that RegisterOrders registers.
        /// </summary>
        private readonly IntegrationEntity _source = new IntegrationEntity("ERP", "Orders", "OrderService", "OrderCreated");

        public SubscriptionTests()
        {
            _catalog = Catalog();
            RegisterOrders(_catalog);
            string sError;
            // The ID returned for the entity tag is passed as the system ID of the Inbound
            // AppType.
            int iAppSysID = _catalog.RegisterEntityTag("WMS", "Warehouse", null, out sError);
            int iAppTypeID = _catalog.RegisterApplictionType("Inbound", "Inbound", null, iAppSysID, out sError);
            _catalog.RegisterAppTag("Receiver", "Receiver", sEndpointText, null, iAppTypeID, null, out sError);
            _subscriptions = Local(new SubscriptionRegister("local"));
        }

        private DataRow Row(string sSql)
        {
            return Row(_catalog, sSql);
        }

        [Fact]
        public void SubscibeWritesTheChannelWithRoutingAndProperties()
        {
            ExtendProperties props = new ExtendProperties();
            props.Add("Dock", "A&B");
            string sChannelID = _subscriptions.Subscibe(_source, new IntegrationEntity("WMS", "Inbound", "Receiver", "OrderIn"),
                new XPath("/Order[Amount>100]"), props);

            // The filter and the properties are stored as XML text, so > and & appear escaped in
            // those columns.
            DataRow channel = Row("SELECT FilterExpression,ExtendProperties,TargetAppTag,TargetMsgType,TargetAppType FROM IB_MsgChannel WHERE ID='" + sChannelID + "'");
            Assert.Contains("/Order[Amount&gt;100]", (string)channel[0]);
            Assert.Contains("A&amp;B", (string)channel[1]);
            DataRow msgType = Row("SELECT ID,AppTypeID FROM IB_MsgType WHERE MsgType='OrderIn'");
            // The target type and AppType IDs match the OrderIn row created for the consumer, and
            // a link row ties the Receiver AppTag to that type.
            Assert.Equal(channel[3], msgType[0]);
            Assert.Equal(channel[4], msgType[1]);
            Assert.NotNull(Row("SELECT ID FROM IB_AppTag_MsgType WHERE AppTagID=" + channel[2] + " AND MsgTypeID=" + channel[3]));

            // SubscibeByNewConsumer makes a separate channel; with a null filter the stored
            // FilterExpression is an empty string.
            string sStatic = _subscriptions.SubscibeByNewConsumer(_source, new IntegrationEntity("WMS", "Inbound", "Receiver", "OrderIn"), null, null);
            Assert.NotEqual(sChannelID, sStatic);
            Assert.Equal("", Row("SELECT FilterExpression FROM IB_MsgChannel WHERE ID='" + sStatic + "'")[0]);
        }

        [Fact]
        public void FailedSubscriptionThrowsThePortalsError()
        {
            Exception ex = Assert.Throws<Exception>(() => _subscriptions.Subscibe(_source,
                new IntegrationEntity("WMS", "Inbound", "Missing", "OrderIn"), null, null));
            // A missing AppTag fails the subscription, and the portal's error message is passed
            // through unchanged.
            Assert.Equal("不存在该AppTag.", ex.Message);
        }

        [Fact]
        public void UnRegSubRemovesTheChannelAndTheConsumersType()
        {
            string sChannelID = _subscriptions.Subscibe(_source, new IntegrationEntity("WMS", "Inbound", "Receiver", "OrderIn"), null, null);
            // Unregistering deletes the channel and the consumer's OrderIn type; a second call
            // finds no channel and returns false.
            Assert.True(_subscriptions.UnRegSub(sChannelID));
            Assert.Null(Row("SELECT ID FROM IB_MsgChannel"));
            Assert.Null(Row("SELECT ID FROM IB_MsgType WHERE MsgType='OrderIn'"));
            Assert.False(_subscriptions.UnRegSub(sChannelID));

            // An E_BaseMessage type, unlike OrderIn, stays registered after its channel is
            // removed.
            string sBaseChannel = _subscriptions.Subscibe(_source, new IntegrationEntity("WMS", "Inbound", "Receiver", "E_BaseMessage"), null, null);
            Assert.True(_subscriptions.UnRegSub(sBaseChannel));
            Assert.NotNull(Row("SELECT ID FROM IB_MsgType WHERE MsgType='E_BaseMessage' AND AppTypeID=(SELECT ID FROM IB_AppType WHERE AppType='Inbound')"));
        }

        [Fact]
        public void UnRegSubWithDesMsgTypeRemovesTheNamedType()
        {
            IntegrationEntity consumer = new IntegrationEntity("WMS", "Inbound", "Receiver", "OrderIn");
            string sChannelID = _subscriptions.Subscibe(_source, consumer, null, null);
            // Giving the consumer entity removes its named type along with the channel, and
            // repeating the call returns false.
            Assert.True(_subscriptions.UnRegSubWithDesMsgType(sChannelID, consumer));
            Assert.Null(Row("SELECT ID FROM IB_MsgChannel"));
            Assert.Null(Row("SELECT ID FROM IB_MsgType WHERE MsgType='OrderIn'"));
            Assert.False(_subscriptions.UnRegSubWithDesMsgType(sChannelID, consumer));
        }

        [Fact]
        public void TerminateMessageDispatchStopsAnOpenMessageOnce()
        {
            // A message row is inserted directly; the first terminate returns true, a repeat
            // returns false, and an unknown ID returns false.
            Assert.True(_catalog.MOMPortal.ExecuteNonQuery("INSERT INTO IB_MsgDistributed(ID) VALUES('m1')"));
            MessageManagement messages = Local(new MessageManagement("local"));
            Assert.True(messages.TerminateMessageDispatch("m1"));
            Assert.False(messages.TerminateMessageDispatch("m1"));
            Assert.False(messages.TerminateMessageDispatch("unknown"));
        }
    }
}
