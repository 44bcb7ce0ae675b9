/*
 * Content routing of a subscription: a subscriber's XPath expression, wrapped in a script, an
 * expression and a condition filter, whose XML node carries the XPath text to the portal.
 */
#region Using Directives

using System.Xml;

using SelsaRo.AIF.MOM.Common.Container;
using SelsaRo.AIF.MOM.MOMMessageFilter.Interface;

#endregion Using Directives

namespace SelsaRo.AIF.MOM.MOMMessageFilter.Interface
{
    /// <summary>
    /// 内容路由策略: an XPath expression that a message must match.
    /// </summary>
    public class XPath
    {
        private string _sXPath = "";

        public XPath(string sXPath)
        {
            _sXPath = sXPath;
        }

        public string Text
        {
            get
            {
                return _sXPath;
            }
        }
    }

    /// <summary>
    /// 表达式脚本
    /// </summary>
    public class ExpScript
    {
        private XPath _script = null;

        public XPath Script
        {
            get
            {
                return _script;
            }
            set
            {
                _script = value;
            }
        }
    }

    /// <summary>
    /// 条件表达式: a script over the data it is evaluated on.
    /// </summary>
    public class Expression
    {
        private CommonDatas _datas = null;
        private ExpScript _script = null;

        public Expression(CommonDatas datas)
        {
            _datas = datas;
        }

        public ExpScript Script
        {
            get
            {
                return _script;
            }
            set
            {
                _script = value;
            }
        }
    }
}

namespace SelsaRo.AIF.MOM.MOMMessageFilter
{
    /// <summary>
    /// 条件表达式过滤器
    /// </summary>
    public class ConditionExpressionsFilter
    {
        private Expression _expression = null;

        public ConditionExpressionsFilter(Expression expression)
        {
            _expression = expression;
        }

        /// <summary>
        /// &lt;ConditionExpressionsFilter&gt;&lt;Expression XPath="..." /&gt;&lt;/ConditionExpressionsFilter&gt;,
        /// created in xdc; an expression with no script gives an empty XPath.
        /// </summary>
        public XmlNode ToXmlNode(XmlDocument xdc)
        {
            XmlElement xFilter = xdc.CreateElement("ConditionExpressionsFilter");
            XmlElement xExpression = xdc.CreateElement("Expression");
            string sXPath = "";
            if (_expression.Script != null && _expression.Script.Script != null)
            {
                sXPath = _expression.Script.Script.Text;
            }
            xExpression.SetAttribute("XPath", sXPath);
            xFilter.AppendChild(xExpression);
            return xFilter;
        }
    }
}
