/*
 * Web-service client proxy whose constructor parses the given address with System.Uri and assigns
 * its absolute form to Url. A relative or malformed address throws UriFormatException, and null
 * throws ArgumentNullException.
 */
namespace SelsaRo.AIF.MOM.MOMIntegrationPortal.Proxy.SOAP {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="MOMIntegrationPortalSoap", Namespace="http://tempuri.org/")]
    public partial class MOMIntegrationPortal : System.Web.Services.Protocols.SoapHttpClientProtocol {


        public MOMIntegrationPortal(string sUrl) {
            System.Uri uri = new System.Uri(sUrl);

            this.Url = uri.AbsoluteUri;
        }
    }
}
