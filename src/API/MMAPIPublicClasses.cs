/*
 * Describes one integration registration by entity tag, application type, application tag and
 * message type. It unregisters that registration by getting a portal from the proxy factory,
 * opening it, calling its unregister method and closing it. Separately, it holds string key/value
 * results in a Hashtable that can be read by key and written out as an XML document. The classes
 * share no state apart from the namespace string, which the XML output reads at call time.
 */
#region Using Directives

using System;

using MOMProtocol;

using SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy;
using SelsaRo.AIF.MOM.Common;

#endregion Using Directives

namespace SelsaRo.AIF.MOM.MOMIntegrationPortal.API
{
	/// <summary>
	/// IntegrationEntity 系统集成实体类，标识集成消息的唯一标记
	/// 根据集成消息的实体，消息格式，消息类型，唯一标识一个集成消息TYPE
    /// 实体，消息格式如果为Entity.ALL时，则表示有效性包括所有实体，消息格式信息
	/// </summary>
	public class IntegrationEntity
	{
		/// <summary>
		/// All four codes start as empty strings, so an entity built with the parameterless
		/// constructor sends empty codes, not null, when unregistered.
		/// </summary>
		private string _sEntityTagCode = "";//实体标记码
		private string _sAppTypeCode = "";//应用类型码
		private string _sAppTagCode = "";//应用标记码
		private string _sMsgTypeCode = "";//消息类型码，分为单据和变更2种

		/// <summary>
		/// 实体集成标识码
        /// 根据集成消息的实体，消息格式，消息类型，唯一标识一个集成消息TYPE
        /// 实体，消息格式如果为Entity.ALL时，则表示有效性包括所有实体，消息格式信息
        /// </summary>
		public string EntityTag
		{
			get
			{
				return _sEntityTagCode;
			}
			set
			{
				_sEntityTagCode = value;
			}
		}
		
		/// <summary>
		/// 应用、转换类型集成标识码
        /// 根据集成消息的实体，消息格式，消息类型，唯一标识一个集成消息TYPE
        /// 实体，消息格式如果为Entity.ALL时，则表示有效性包括所有实体，消息格式信息
        /// </summary>
		public string AppType
		{
			get
			{
				return _sAppTypeCode;				
			}
			set
			{
				_sAppTypeCode = value;
			}
		}

		/// <summary>
		/// 应用格式集成标识码
        /// 根据集成消息的实体，消息格式，消息类型，唯一标识一个集成消息TYPE
        /// 实体，消息格式如果为Entity.ALL时，则表示有效性包括所有实体，消息格式信息
        /// </summary>
		public string AppTag
		{
			get
			{
				return _sAppTagCode;				
			}
			set
			{
				_sAppTagCode = value;
			}
		}	
	
		/// <summary>
		/// 消息类型集成标识码
        /// 根据集成消息的实体，消息格式，消息类型，唯一标识一个集成消息TYPE
        /// 实体，消息格式如果为Entity.ALL时，则表示有效性包括所有实体，消息格式信息
        /// </summary>
		public string MsgType
		{
			get
			{
				return _sMsgTypeCode;				
			}
			set
			{
				_sMsgTypeCode = value;
			}
		}

		public IntegrationEntity()
		{

		}
		
		/// <summary>
		/// Assigns through the property setters, which store values as given, so a null argument
		/// stays null rather than becoming an empty string.
		/// </summary>
		public IntegrationEntity(string entityTag, string appType, 
						string appTag, string msgType)
		{	
			EntityTag = entityTag;
			AppType = appType;
			AppTag = appTag;
			MsgType = msgType;
		}

		/// <summary>
		/// 注销系统集成
		/// </summary>
		/// <param name="sMOMServer">MOM服务器,localhost为本机</param>
		/// <returns>true 成功; false 失败，具体请查看日志</returns>
		public bool DeleteMsgType(string sMOMServer)
		{
			// Without a communication type the portal is reached over Remoting, the enum's default.
			return DeleteMsgType(sMOMServer, CommunicationType.Remoting);
		}

        /// <summary>
        /// 注销系统集成
        /// </summary>
        /// <param name="sMOMServer">MOM服务器</param>
        /// <param name="communicationType">连接服务器的方法，Local本地，Remoting消息发送平台，Proxy连接服务器</param>
        /// <returns>true 成功; false 失败，具体请查看日志</returns>
        public bool DeleteMsgType(string sMOMServer, CommunicationType communicationType)
		{
			// A null portal from the factory gives false, the same result as an unregister the
			// server refuses.
			IMOMIntegrationPortalForClient momPortal = MOMIPProxyFactory.CreateMOMPortal(sMOMServer, communicationType);
			if(momPortal==null)
			{
				return false;
			}
			momPortal.Open();
			// The portal takes the message type before the application tag, which is not the order
			// the constructor uses.
			bool retVal;
			try
			{
				retVal = momPortal.UnRegMsgType(EntityTag, AppType, MsgType, AppTag);
			}
			finally
			{
				momPortal.Close();
			}

			return retVal;
		}
    }

    /// <summary>
    /// MOM服务的扩展性属性对象，用于获取或者传递服务的输出参数
    /// <![CDATA[
    ///	sample:
    ///	try
    ///	{
    ///     AssignBarcodeResult res = new AssignBarcodeResult();
    ///		res = assignService.AssignBarcode(assignParam);
    ///
    ///     if(res == null || res.Properties.Count <= 0)
    ///     {
    ///         //
    ///     }
    /// 
    ///		foreach (string key in res.Properties.Keys)
    ///		{
    ///			Console.Out.WriteLine("{key = " + key + ", value = " + res.Properties[key.ToString()].ToString() + "}");
    ///		}
    ///		Console.Out.WriteLine(res.barcodeXmlString);
    ///	}
    ///	catch(System.Web.Services.Protocols.SoapException ex)
    ///	{
    ///		System.Windows.Forms.MessageBox.Show(ex.Message);
    ///	} 
    ///	]]>
    /// </summary>
    public class ExtendProperties
    {
        /// <summary>
        /// Created with the object, and Properties hands out this live table, so entries added
        /// through Properties skip the checks in Add.
        /// </summary>
        private System.Collections.Hashtable _exProperties = new System.Collections.Hashtable();
        public ExtendProperties()
        {
        }

        /// <summary>
        /// 扩展性属性, 返回Hashtable对象实例
        /// <![CDATA[
        /// sample: 
        /// 在客户端程序下，可以参考以下例子获取返回结果的属性值：
        /// if (transRecord != null)
        /// {
        ///     foreach (DictionaryEntry item in transRecord.Properties)
        ///     {
        ///         // 获取属性节点的key和value
        ///         Console.Out.WriteLine("{key = " + item.Key + ", value = " + item.Value + "}");
        ///     }
        /// }
        /// ]]>
        /// </summary>
        public System.Collections.Hashtable Properties
        {
            get
            {
                return _exProperties;
            }
        }

        /// <summary>
        /// 添加扩展性属性，如果proId重复，则返回false，否则添加并返回true
        /// </summary>
        /// <param name="proId">属性的ID</param>
        /// <param name="proValue">属性的Value值</param>
        /// <returns>新增是否成功标记</returns>
        public bool Add(string proId, string proValue)
        {
            // Rejects a null or whitespace-only id and a null value, but accepts an empty string
            // value. The id is checked in trimmed form but stored untrimmed, so " a" and "a"
            // become two keys.
            if (proId == null || proId.Trim().Length == 0 || proValue == null)
            {
                return false;
            }
            if (_exProperties == null)
            {
                _exProperties = new System.Collections.Hashtable();
            }
            // Keys use the Hashtable's default comparer, which is case-sensitive. Add("Code","1")
            // after Add("code","2") succeeds, while a later Add("code","3") returns false and
            // keeps "2".
            if ((_exProperties.Count > 0) && _exProperties.ContainsKey(proId))
            {
                return false;
            }
            _exProperties.Add(proId, proValue);
            return true;
        }

        /// <summary>
        /// A missing id or an empty table gives null, and a present entry gives its value's
        /// ToString. A null id returns null on an empty table but throws from ContainsKey once the
        /// table has entries.
        /// </summary>
        public string this[string proId]
        {
            get
            {
                if (_exProperties == null)
                {
                    return null;
                }

                if (_exProperties.Count == 0)
                {
                    return null;
                }
                if (_exProperties.ContainsKey(proId) == false)
                {
                    return null;
                }
                return _exProperties[proId].ToString();
            }
        }

        #region override ToString Method
        /// <summary>
        /// override ToString Method
        /// object to XML String
        /// </summary>
        /// <returns>System.String</returns>
        public override string ToString()
        {
            // An empty table gives an empty string, not an empty element. Otherwise one item
            // element is appended per entry, in Hashtable enumeration order rather than insertion
            // order. Each key and value is passed through XmlFormatAll, and the description
            // attribute is always empty.
            if (_exProperties != null && _exProperties.Count > 0)
            {
                string strRet = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" +
                                 "<momExtendProperties xmlns=\"" + MMAPICommon.MOM_XMLNS + "\" >";
                foreach (object key in _exProperties.Keys)
                {
                    strRet = strRet +
                             "<item key=\"" + XMLUtility.XmlFormatAll(key.ToString()) + "\" value=\"" + XMLUtility.XmlFormatAll(_exProperties[key].ToString()) + "\" description=\"\" />";
                }
                
                strRet = strRet + "</momExtendProperties>";
                return strRet;
            }
            else
            {
                return "";
            }
        }

        #endregion
        
    }

    /// <summary>
    /// MOM接口的公共常量
    /// </summary>
    public class MMAPICommon
    {
        /// <summary>
        /// Only the static namespace string is used; instances carry no state.
        /// </summary>
        public MMAPICommon()
        {
        }

        /// <summary>
        /// MOM消息的XML命名空间
        /// </summary>
        public static string MOM_XMLNS = "http://integration.example/message.xsd";
    }
}
