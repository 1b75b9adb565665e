namespace SpExec.WebDrive.Client.Broker
{
    using System.Runtime.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ActivationRecordTypes", Namespace="http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service")]
    public enum ActivationRecordTypes : int
    {      
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Activation = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RequestPassword = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ActivatedViaWebButNotViaClient = 3,
    }
}
