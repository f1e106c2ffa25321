/*
 * WCF service contract with one operation that does nothing. ASP.NET compatibility mode is allowed
 * but not required.
 */
using System.ServiceModel;
using System.ServiceModel.Activation;

[AspNetCompatibilityRequirements( RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed )]
[ServiceContract( Namespace = "" )]
public class TestService
{
  [OperationContract]
  public void DoWork() { }
}
