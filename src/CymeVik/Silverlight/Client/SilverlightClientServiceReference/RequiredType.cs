namespace CymeVik.Silverlight.Client.SilverlightClientServiceReference {
    
    [System.Runtime.Serialization.DataContractAttribute(Name="RequiredType", Namespace="http://schemas.datacontract.org/2004/07/CymeVik.Common.Core.Enums")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum RequiredType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotSet = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        No = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Yes_ValueCanBeNull = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Yes_ValueCanNOTBeNull = 3,
    }
}
