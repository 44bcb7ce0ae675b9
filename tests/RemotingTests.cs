/*
 * Runs the API against a separate MOMServer process over remoting. MOMServerFixture picks a free
 * loopback port, starts the server under mono on the fresh SQLite file from LocalTestBase, and
 * waits for its first output line. It kills the process on disposal before the base class deletes
 * the file. xUnit shares one fixture among all RemotingTests tests, so they use one server and one
 * database, and each test registers names the others do not use.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

using Xunit;

using SelsaRo.AIF.MOM.MOMIntegrationPortal.API;
using SelsaRo.AIF.MOM.MOMMessageFilter.Interface;

namespace SelsaRo.AIF.MOM.Tests
{
    /// <summary>
    /// The stand-in server started as a user starts it: mono MOMServer.exe PORT "Data Source=FILE".
    /// </summary>
    public class MOMServerFixture : LocalTestBase
    {
        private readonly Process _server;
        public readonly string sServer;

        public MOMServerFixture()
        {
            // Binding to port 0 makes the OS choose a free port; stopping the listener releases it
            // for the server to bind.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int iPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            // The server executable is the assembly that holds MOMIntegrationPortal; CodeBase is a
            // URI, so LocalPath turns it into a file path mono accepts.
            string sExe = new Uri(typeof(global::SelsaRo.AIF.MOM.MOMIntegrationPortal.MOMIntegrationPortal).Assembly.CodeBase).LocalPath;
            // The path and the connection string are quoted so that spaces in them do not split
            // the arguments.
            ProcessStartInfo start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", sExe, iPort, DBConStr));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            _server = Process.Start(start);
            // ReadLine blocks until the server prints its first line, so the tests start only
            // after the "MOMServer:" banner has appeared.
            Assert.StartsWith("MOMServer:", _server.StandardOutput.ReadLine());
            sServer = "127.0.0.1:" + iPort;
        }

        public override void Dispose()
        {
            // The process is killed and awaited before base.Dispose so that it no longer holds the
            // SQLite file when the file is deleted.
            _server.Kill();
            _server.WaitForExit();
            base.Dispose();
        }
    }

    public class RemotingTests : IClassFixture<MOMServerFixture>
    {
        private readonly string _sServer;

        public RemotingTests(MOMServerFixture server)
        {
            _sServer = server.sServer;
        }

        [Fact]
        public void RegisterBindAndSubscribeOverRemoting()
        {
            IntegrationCatalogDefinition catalog = new IntegrationCatalogDefinition(_sServer);
            string sError;
            int iMsgTypeID = catalog.RegisterMessageType("Invoice", "Invoice", "", null, "FIN", "Billing", "", out sError);
            Assert.True(iMsgTypeID > 0, sError);
            // Registering the same message type again returns the existing ID rather than failing
            // or adding a duplicate.
            Assert.Equal(iMsgTypeID, catalog.RegisterMessageType("Invoice", "Invoice", "", null, "FIN", "Billing", "", out sError));
            int iAppTypeID = catalog.RegisterApplictionType("Billing", "Billing", null, "FIN", out sError);
            Assert.True(catalog.RegisterAppTag("InvoiceService", "Invoices", LocalTestBase.sEndpointText, null, iAppTypeID, new int[] { iMsgTypeID }, out sError) > 0, sError);

            // The endpoint text stored with the AppTag comes back identical through the binding
            // lookup.
            string sBinding = new ServiceEndpointConfiguration(_sServer).GetServiceEndpointBinding("FIN", "Billing", "InvoiceService", out sError).ToString();
            Assert.Equal(LocalTestBase.sEndpointText, sBinding);

            SubscriptionRegister subscriptions = new SubscriptionRegister(_sServer);
            IntegrationEntity source = new IntegrationEntity("FIN", "Billing", "InvoiceService", "Invoice");
            string sChannelID = subscriptions.Subscibe(source, new IntegrationEntity("FIN", "Billing", "InvoiceService", "InvoiceCopy"), new XPath("/Invoice"), null);
            Assert.True(subscriptions.UnRegSub(sChannelID));
            // An unknown entity tag makes Subscibe throw an Exception whose message is the
            // server's error text, unchanged.
            Exception ex = Assert.Throws<Exception>(() => subscriptions.Subscibe(source, new IntegrationEntity("None", "", "", "x"), null, null));
            Assert.Equal("不存在该EntityTag.", ex.Message);
        }

        [Fact]
        public void IntegrationEntityDeleteMsgTypeUnregistersTheType()
        {
            string sError;
            Assert.True(new IntegrationCatalogDefinition(_sServer).RegisterMessageType("Payment", "Payment", "", null, "BANK", "Transfers", "", out sError) > 0, sError);
            IntegrationEntity entity = new IntegrationEntity("BANK", "Transfers", "", "Payment");
            // The first delete removes the registered type, so the second finds nothing and
            // returns false.
            Assert.True(entity.DeleteMsgType(_sServer));
            Assert.False(entity.DeleteMsgType(_sServer));
        }
    }
}
