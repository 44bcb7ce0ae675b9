/*
 * STAND-IN host of the portal server: MOMServer.exe PORT [connection string] serves one portal at
 * http://127.0.0.1:PORT/MOMSRV/MOMIntegrationPortal.rem over .NET Remoting until it is killed.
 */
#region Using Directives

using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Threading;

#endregion Using Directives

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal
{
    public class Program
    {
        public static int Main(string[] args)
        {
            int iPort;
            if (args.Length < 1 || !int.TryParse(args[0], out iPort))
            {
                Console.Error.WriteLine("Usage: MOMServer.exe PORT [connection string]");
                return 1;
            }

            IDictionary props = new Hashtable();
            props["port"] = iPort;
            props["bindTo"] = "127.0.0.1";
            ChannelServices.RegisterChannel(new HttpChannel(props, null, null), false);

            MOMIntegrationPortal portal = new MOMIntegrationPortal();
            if (args.Length > 1)
            {
                portal.MOMDBConStr = args[1];
            }
            RemotingServices.Marshal(portal, "MOMSRV/MOMIntegrationPortal.rem");
            Console.WriteLine("MOMServer: http://127.0.0.1:{0}/MOMSRV/MOMIntegrationPortal.rem ({1})", iPort, portal.MOMDBConStr);

            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
