/*
 * Shared values of the portal: the transport a client uses, XML escaping for attribute values,
 * the parameter type of the SQL-script calls, the data an expression works on, and the debug log.
 */
#region Using Directives

using System;
using System.Diagnostics;

#endregion Using Directives

namespace SelsaRo.AIF.MOM.Common
{
    /// <summary>
    /// 网络传输方式; Remoting, numbered zero, is the default.
    /// </summary>
    public enum CommunicationType
    {
        Remoting,
        SOAP,
        LOCAL
    }

    /// <summary>
    /// XML工具类
    /// </summary>
    public class XMLUtility
    {
        /// <summary>
        /// Escapes a value for an XML attribute: &amp; &lt; &gt; &quot; and &apos;. Null gives "".
        /// </summary>
        public static string XmlFormatAll(string sValue)
        {
            if (sValue == null)
            {
                return "";
            }
            return sValue.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
                .Replace("\"", "&quot;").Replace("'", "&apos;");
        }
    }

    /// <summary>
    /// 应用类型层次: passed to the server's SQL-script calls; nothing here reads it.
    /// </summary>
    [Serializable]
    public class AppTypeLayer
    {
    }
}

namespace SelsaRo.AIF.MOM.Common.Container
{
    /// <summary>
    /// 公共数据容器: the data an expression is evaluated on.
    /// </summary>
    public class CommonDatas
    {
        private object _oData = null;

        public CommonDatas(object oData)
        {
            _oData = oData;
        }
    }
}

namespace SelsaRo.AIF.MOM.Common.Configuration
{
    /// <summary>
    /// MOM服务公共对象
    /// </summary>
    public class MOMSrvCommon
    {
        /// <summary>
        /// 调试日志, written through System.Diagnostics.Trace.
        /// </summary>
        public static class Log
        {
            public static void WriteDebug(string sMessage)
            {
                Trace.WriteLine(sMessage, "Debug");
            }
        }
    }
}
