namespace CymeVik.CymeVikAdministratriveServices {
	using System.Web.Services;
	using System.ComponentModel;
	using System.Web.Services.Protocols;
	using System.Xml.Serialization;
	
	
	/// <summary>
	/// Client proxy for the site's AdministrationServices.asmx web service, in the form
	/// wsdl.exe generates, holding the one operation the code calls. Callers set Url.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Web.Services.WebServiceBindingAttribute(Name="AdministrationServicesSoap", Namespace="http://tempuri.org/")]
	public partial class AdministrationServices : System.Web.Services.Protocols.SoapHttpClientProtocol {
		
		/// <remarks/>
		public AdministrationServices() {
		}
		
		/// <remarks/>
		[System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RunUserNotifications", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
		public void RunUserNotifications(string authorizationKey) {
			this.Invoke("RunUserNotifications", new object[] {
						authorizationKey});
		}
	}
}
