namespace CymeVik.Silverlight.Client.SilverlightClientServiceReference {
    
    [System.Runtime.Serialization.DataContractAttribute(Name="VariableGroupCategory", Namespace="http://schemas.datacontract.org/2004/07/CymeVik.Common.Core.Enums")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum VariableGroupCategory : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Subject = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProjectSubject = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Interval = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Project = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotSet = 99,
    }
}
