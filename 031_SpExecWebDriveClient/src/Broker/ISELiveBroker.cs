namespace SpExec.WebDrive.Client.Broker
{
    using System.ServiceModel;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Broker.ISELiveBroker")]
    public interface ISELiveBroker
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISELiveBroker/GetServiceUrl", ReplyAction="http://tempuri.org/ISELiveBroker/GetServiceUrlResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.UnexpectedFault), Action="http://tempuri.org/ISELiveBroker/GetServiceUrlUnexpectedFaultFault", Name="UnexpectedFault", Namespace="http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.NoSuitableServiceFoundFault), Action="http://tempuri.org/ISELiveBroker/GetServiceUrlNoSuitableServiceFoundFaultFault", Name="NoSuitableServiceFoundFault", Namespace="http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        string GetServiceUrl(int subscriptionId, string clientVersion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISELiveBroker/GetProductionMasterServiceUrl", ReplyAction="http://tempuri.org/ISELiveBroker/GetProductionMasterServiceUrlResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.UnexpectedFault), Action="http://tempuri.org/ISELiveBroker/GetProductionMasterServiceUrlUnexpectedFaultFault", Name="UnexpectedFault", Namespace="http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.NoSuitableServiceFoundFault), Action="http://tempuri.org/ISELiveBroker/GetProductionMasterServiceUrlNoSuitableServiceFoundFaultFa" +
            "ult", Name="NoSuitableServiceFoundFault", Namespace="http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        string GetProductionMasterServiceUrl(int subscriptionId);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/ISELiveBroker/GetAssociatedSubscriptionList", ReplyAction = "http://tempuri.org/ISELiveBroker/GetAssociatedSubscriptionListResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.UnexpectedFault), Action = "http://tempuri.org/ISELiveBroker/GetAssociatedSubscriptionListUnexpectedFaultFault", Name = "UnexpectedFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.NoSuitableServiceFoundFault), Action = "http://tempuri.org/ISELiveBroker/GetAssociatedSubscriptionListNoSuitableServiceFoundFaultFa" +
            "ult", Name = "NoSuitableServiceFoundFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.RegionalServiceUnreachableFault), Action = "http://tempuri.org/ISELiveBroker/GetAssociatedSubscriptionListRegionalServiceUnrea" +
            "chableFaultFault", Name = "RegionalServiceUnreachableFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.AuthenticationFault), Action = "http://tempuri.org/ISELiveBroker/GetAssociatedSubscriptionListAuthenticationFaultFa" +
            "ult", Name = "AuthenticationFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        SubscriptionListContext GetAssociatedSubscriptionList(string email, string password, int role, string clientVersion);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivation", ReplyAction = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.UnexpectedFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationUnexpectedFaultFault", Name = "UnexpectedFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.InvalidActivationRecordFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationInvalidActivationRecord" +
            "FaultFault", Name = "InvalidActivationRecordFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.InvalidActivationRoleFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationInvalidActivationRoleFaul" +
            "tFault", Name = "InvalidActivationRoleFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.NoSuitableServiceFoundFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationNoSuitableService" +
            "FoundFaultFault", Name = "NoSuitableServiceFoundFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.RegionalServiceUnreachableFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationRegionalServic" +
            "eUnreachableFaultFault", Name = "RegionalServiceUnreachableFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.AuthenticationFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationAuthentication" +
            "FaultFault", Name = "AuthenticationFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.SubscriptionCanceledFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationSubscription" +
            "CanceledFaultFault", Name = "SubscriptionCanceledFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        PreActivationDetailsContext GetSubscriptionForActivation(int subscriptionId, System.Guid activationId, int role, string clientVersion);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationWithoutSubscriptionId", ReplyAction = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationWithoutSubscriptionIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.UnexpectedFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationWithoutSubscriptionIdUnexpectedFaultFault", Name = "UnexpectedFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.InvalidActivationRecordFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationWithoutSubscriptionIdInvalidActivationRecordFaultFault", Name = "InvalidActivationRecordFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.InvalidActivationRoleFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationWithoutSubscriptionIdInvalidActivationRoleFaultFault", Name = "InvalidActivationRoleFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]       
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.MultipleActivationRecordFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationWithoutSubscriptionIdMultipleActivationRecordFaultFault", Name = "MultipleActivationRecordFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.NoSuitableServiceFoundFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationWithoutSubscripti" +
            "onIdNoSuitableServiceFoundFaultFault", Name = "NoSuitableServiceFoundFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.RegionalServiceUnreachableFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationWithoutSubscripti" +
            "onIdRegionalServiceUnreachableFaultFault", Name = "RegionalServiceUnreachableFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.AuthenticationFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationWithoutSubscriptionIdAuthentica" +
            "tionFaultFault", Name = "AuthenticationFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(SpExec.WebDrive.Client.Broker.SubscriptionCanceledFault), Action = "http://tempuri.org/ISELiveBroker/GetSubscriptionForActivationWithoutSubscriptionIdSubscription" +
            "CanceledFaultFault", Name = "SubscriptionCanceledFault", Namespace = "http://schemas.datacontract.org/2004/07/SELive.SELiveBroker.Service.Faults")]
        PreActivationDetailsContext GetSubscriptionForActivationWithoutSubscriptionId(
                    System.Guid activationId,
                    int role, 
                    string clientVersion);           
   }
}
