namespace CymeVik.Silverlight.Client.SilverlightClientServiceReference {
    using System.Runtime.Serialization;
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="SLCVariableType", Namespace="http://schemas.datacontract.org/2004/07/")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum SLCVariableType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RadioButtonHorizontal = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RadioButtonVertical = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DropDownList = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Numeric = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Date = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Text = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Document = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NumericCalculation = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Memo = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Checkbox = 11,
    }
}
