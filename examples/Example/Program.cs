/*
 * Example.exe [SERVER] [connection string]: SERVER is "local" (the default, in-process, with the
 * connection string as its database) or HOST:PORT of a portal served over .NET Remoting. It
 * registers a message type and a service endpoint, reads the endpoint binding back, subscribes a
 * consumer with an XPath routing rule and unsubscribes it, printing each result.
 */
#region Using Directives

using System;

using SelsaRo.AIF.MOM.MOMIntegrationPortal.API;
using SelsaRo.AIF.MOM.MOMMessageFilter.Interface;
using SelsaRo.AIF.MOM.MOMProtocol;

#endregion Using Directives

namespace SelsaRo.AIF.MOM.Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string sServer = args.Length > 0 ? args[0] : "local";
            string sDBConStr = args.Length > 1 ? args[1] : "";
            string sError;

            IntegrationCatalogDefinition catalog = new IntegrationCatalogDefinition(sServer);
            catalog.MOMDBConStr = sDBConStr;
            int iMsgTypeID = catalog.RegisterMessageType("OrderCreated", "Order created", "<schema />", null, "ERP", "Orders", "", out sError);
            Console.WriteLine("RegisterMessageType: {0} {1}", iMsgTypeID, sError);
            int iAppTypeID = catalog.RegisterApplictionType("Orders", "Orders", null, "ERP", out sError);
            ProtocolConfiguration endpointCfg = ProtocolConfigurationHelper.GetProtocolConfiguration(
                "<ProtocolConfiguration Name=\"HTTP\"><Address>http://erp.example/orders</Address></ProtocolConfiguration>");
            int iAppTagID = catalog.RegisterAppTag("OrderService", "Order service", endpointCfg, null, iAppTypeID, new int[] { iMsgTypeID }, out sError);
            Console.WriteLine("RegisterAppTag: {0} {1}", iAppTagID, sError);

            ServiceEndpointConfiguration endpoints = new ServiceEndpointConfiguration(sServer);
            endpoints.MOMDBConStr = sDBConStr;
            ProtocolConfiguration binding = endpoints.GetServiceEndpointBinding("ERP", "Orders", "OrderService", out sError);
            Console.WriteLine("GetServiceEndpointBinding: {0} {1}", binding, sError);

            // The consumer: a system with an endpoint that receives the orders.
            int iConsumerSysID = catalog.RegisterEntityTag("WMS", "Warehouse", null, out sError);
            int iConsumerTypeID = catalog.RegisterApplictionType("Inbound", "Inbound", null, iConsumerSysID, out sError);
            int iConsumerTagID = catalog.RegisterAppTag("OrderReceiver", "Order receiver", endpointCfg.ToString(), null, iConsumerTypeID, null, out sError);
            Console.WriteLine("Consumer: {0} {1} {2} {3}", iConsumerSysID, iConsumerTypeID, iConsumerTagID, sError);

            SubscriptionRegister subscriptions = new SubscriptionRegister(sServer);
            subscriptions.MOMDBConStr = sDBConStr;
            ExtendProperties properties = new ExtendProperties();
            properties.Add("Warehouse", "North & South");
            string sChannelID = subscriptions.Subscibe(new IntegrationEntity("ERP", "Orders", "OrderService", "OrderCreated"),
                new IntegrationEntity("WMS", "Inbound", "OrderReceiver", "OrderCreated"), new XPath("/Order[Amount>100]"), properties);
            Console.WriteLine("Subscibe: {0}", sChannelID);
            Console.WriteLine("UnRegSub: {0}", subscriptions.UnRegSub(sChannelID));
        }
    }
}
