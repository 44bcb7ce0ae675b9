/*
 * Unit tests that need no database or server: they check the key rules and XML output of
 * ExtendProperties, a text round trip of ProtocolConfiguration, and which portal client
 * MOMIPProxyFactory returns for each server string and transport. Each test builds its own
 * objects, so the tests share no state and can run in any order.
 */
using System;
using System.Xml;

using Xunit;

using SelsaRo.AIF.MOM.Common;
using SelsaRo.AIF.MOM.MOMIntegrationPortal.API;
using SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy;
using SelsaRo.AIF.MOM.MOMProtocol;

namespace SelsaRo.AIF.MOM.Tests
{
    public class CommonTests
    {
        [Fact]
        public void ExtendPropertiesAddRulesIndexerAndXml()
        {
            ExtendProperties props = new ExtendProperties();
            // An empty collection prints as an empty string rather than an empty element, and an
            // absent key reads as null instead of throwing.
            Assert.Equal("", props.ToString());
            Assert.Null(props["code"]);

            // Add rejects a null or blank key, a null value and a repeated key by returning false,
            // but keys are case-sensitive, so "Code" is a new key and an empty value is accepted.
            Assert.False(props.Add(null, "1"));
            Assert.False(props.Add("  ", "1"));
            Assert.False(props.Add("code", null));
            Assert.True(props.Add("code", "a<b & \"c\" 'd'"));
            Assert.False(props.Add("code", "other"));
            Assert.True(props.Add("Code", ""));

            Assert.Equal("a<b & \"c\" 'd'", props["code"]);
            Assert.Equal("", props["Code"]);
            Assert.Null(props["missing"]);

            // The value holding <, &, and both quote kinds must read back unchanged after the XML
            // is parsed, which shows that ToString escapes it.
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(props.ToString());
            Assert.Equal(MMAPICommon.MOM_XMLNS, xml.DocumentElement.NamespaceURI);
            XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);
            // The root element is in the MOM namespace, so the XPath query needs a prefix bound to
            // it.
            ns.AddNamespace("m", MMAPICommon.MOM_XMLNS);
            Assert.Equal("a<b & \"c\" 'd'", ((XmlElement)xml.SelectSingleNode("//m:item[@key='code']", ns)).GetAttribute("value"));
            // Two children, one item for each Add that returned true.
            Assert.Equal(2, xml.DocumentElement.ChildNodes.Count);
        }

        [Fact]
        public void ProtocolConfigurationTextRoundTrip()
        {
            // The &amp; in the address checks that escaping survives a parse and print with the
            // text unchanged.
            string sText = "<ProtocolConfiguration Name=\"HTTP\"><Address>http://host/svc?a=1&amp;b=2</Address></ProtocolConfiguration>";
            ProtocolConfiguration cfg = ProtocolConfigurationHelper.GetProtocolConfiguration(sText);
            Assert.Equal("HTTP", cfg.Name);

            ProtocolConfiguration again = ProtocolConfigurationHelper.GetProtocolConfiguration(cfg.ToString());
            Assert.Equal("HTTP", again.Name);
            Assert.Equal(sText, again.ToString());
            Assert.Equal("", new ProtocolConfiguration().ToString());
        }

        [Fact]
        public void FactoryChoosesTheClientByServerAndTransport()
        {
            // Null, empty, "local", "LocalHost" with different casing, "." and the loopback
            // address all give the in-process helper even when SOAP is requested.
            foreach (string sServer in new string[] { null, "", "local", "LocalHost", ".", "127.0.0.1" })
            {
                Assert.IsType<MOMIPLocalHelper>(MOMIPProxyFactory.CreateMOMPortal(sServer, CommunicationType.SOAP));
            }
            // LOCAL transport gives the in-process helper even for a remote host.
            Assert.IsType<MOMIPLocalHelper>(MOMIPProxyFactory.CreateMOMPortal("host:1", CommunicationType.LOCAL));

            var remote = Assert.IsType<SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy.Remotting.MOMIntegrationPortal>(
                MOMIPProxyFactory.CreateMOMPortal("host:8080", CommunicationType.Remoting));
            // Remoting builds its URL from the host:port plus a fixed path.
            Assert.Equal("http://host:8080/MOMSRV/MOMIntegrationPortal.rem", remote.Url);

            // SOAP to a remote host yields no client, and MessageManagement built that way returns
            // false instead of throwing.
            Assert.Null(MOMIPProxyFactory.CreateMOMPortal("host:8080", CommunicationType.SOAP));
            Assert.False(new MessageManagement("host:8080", CommunicationType.SOAP).TerminateMessageDispatch("any"));

            // A transport value outside the enum makes the factory throw a plain Exception.
            Assert.Throws<Exception>(() => MOMIPProxyFactory.CreateMOMPortal("host:8080", (CommunicationType)7));
        }
    }
}
