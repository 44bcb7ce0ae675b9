/*
 * A service endpoint's transport settings. Its text is an XML element whose Name attribute is the
 * protocol name, e.g. <ProtocolConfiguration Name="HTTP"><Address>http://host/svc</Address></ProtocolConfiguration>;
 * Init reads that text and ToString gives it back, so a stored binding reads back unchanged.
 */
#region Using Directives

using System.Xml;

#endregion Using Directives

namespace SelsaRo.AIF.MOM.MOMProtocol
{
    /// <summary>
    /// 传输协议配置
    /// </summary>
    public class ProtocolConfiguration
    {
        private XmlDocument _xmlConfig = null;

        public ProtocolConfiguration()
        {
        }

        /// <summary>
        /// 协议名称: the Name attribute of the root element; "" before Init.
        /// </summary>
        public string Name
        {
            get
            {
                if (_xmlConfig == null)
                {
                    return "";
                }
                return _xmlConfig.DocumentElement.GetAttribute("Name");
            }
        }

        /// <summary>
        /// Parses the configuration's text; text that is not XML throws XmlException.
        /// </summary>
        public void Init(string sConfig)
        {
            XmlDocument xmlConfig = new XmlDocument();
            xmlConfig.LoadXml(sConfig);
            _xmlConfig = xmlConfig;
        }

        /// <summary>
        /// The configuration's text, which Init reads back; "" before Init.
        /// </summary>
        public override string ToString()
        {
            if (_xmlConfig == null)
            {
                return "";
            }
            return _xmlConfig.DocumentElement.OuterXml;
        }
    }

    /// <summary>
    /// 传输协议配置帮助类
    /// </summary>
    public class ProtocolConfigurationHelper
    {
        public static ProtocolConfiguration GetProtocolConfiguration(string sConfig)
        {
            ProtocolConfiguration cfg = new ProtocolConfiguration();
            cfg.Init(sConfig);
            return cfg;
        }
    }
}
