/*
 * Builds the client object that the API classes use to talk to the message-bus portal, choosing an
 * in-process helper or a .NET Remoting proxy from the server string and the transport. Server
 * names that denote this machine select the local helper before the transport is examined. The
 * second overload goes through that path and then sets the helper's database connection string.
 */
using System;

using MOMProtocol;

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy
{
    /// <summary>
    /// MOM命令代理工厂类
    /// </summary>
    public class MOMIPProxyFactory
    {
        /// <summary>
        /// 构造一个构造函数"无"意义,因为这个类只提供了静态创建IMOMIPProxyForClient对象的静态方法
        /// </summary>
        public MOMIPProxyFactory()
        {
        }


        /// <summary>
        /// Path appended after the host for web-service URLs.
        /// </summary>
        private static string sSOAPEndPoint = "/MOMSRV/MOMPortal.asmx";
        private static string sRemottingEndPoint = "/MOMSRV/MOMIntegrationPortal.rem";
        /// <summary>
        /// 创建客户端的传输对象
        /// </summary>
        /// <param name="sServer">服务端MOM IP地址.注:当MOM与客户端在一个电脑,则把IP设置为"local""localhost""." 或127.0.0.1;当webservice方式设置服务网址+服务端点;当Remoting方式,则设置成主机名</param>
        /// <param name="communicationType"> 网络传输开关:SOAP或Remoting.SOAP:Internet上使用(需Web服务:IIS)，Remoting：局域网(内网)使用</param>
        /// <returns>IMOMPortalForClient</returns>
        public static IMOMIntegrationPortalForClient CreateMOMPortal(string sServer, Common.CommunicationType communicationType)
        {
            // A null or empty server is treated as the local machine.
            if (string.IsNullOrEmpty(sServer))
            {
                sServer = ".";
            }

            if (sServer.ToLower() == "local" || sServer.ToLower() == "localhost" || sServer == "." || sServer=="127.0.0.1")
            {
                return new MOMIPLocalHelper();
            }

            string sUrl;
            switch (communicationType)
            {
                case Common.CommunicationType.Remoting:
                    sUrl = "http://" + sServer + Proxy.MOMIPProxyFactory.sRemottingEndPoint;
                    return new Proxy.Remotting.MOMIntegrationPortal(sUrl);
                case Common.CommunicationType.SOAP:
                    sUrl = "http://" + sServer + Proxy.MOMIPProxyFactory.sSOAPEndPoint;
                    return null;
                case Common.CommunicationType.LOCAL:
                    return new MOMIPLocalHelper();
                default:
                    // Any enum value outside the three handled cases is rejected with an
                    // exception.
                    throw new Exception("CommunicationType error!"); /*note:网络传输开关错误!*/
            }
        }

        /// <summary>
        /// 创建本地连接(单元测试时使用)
        /// </summary>
        /// <param name="sMOMDbConStr">连接数据库的字符串</param>
        /// <returns>IMOMIntegrationPortalForClient</returns>
        public static IMOMIntegrationPortalForClient CreateMOMPortal(string sMOMDbConStr)
        {
            // Passing . guarantees the local branch, so the as cast below yields a
            // MOMIPLocalHelper and not null.
            IMOMIntegrationPortalForClient momPortal = CreateMOMPortal(".", Common.CommunicationType.LOCAL);

            (momPortal as MOMIPLocalHelper).MOMDBConStr = sMOMDbConStr;

            return momPortal;
        }
    }
}
