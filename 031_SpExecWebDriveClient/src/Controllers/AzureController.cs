using Microsoft.Win32;
using Zentevik.GALNENIA.SpeechExec.Common.UserSettings;
using Zentevik.GALNENIA.SpeechExec.Core;
using SELive.Service.Logic.Controllers;
using SELive.Service.Web.Common.Storage;
using SpExec.WebDrive.Client.Broker;
using SpExec.WebDrive.Client.Exceptions;
using SpExec.WebDrive.Client.Properties;
using SpExec.WebDrive.Client.WebDriveServer;
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Description;
using Zentevik.GALNENIA.SpeechExec;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.RetryPolicies;

namespace SpExec.WebDrive.Client.Controllers
{
  public class AzureController
  {
    /// <summary>
    /// Address of the broker service in OnPremise mode.
    /// </summary>
    private const string BrokerServiceAddress = "SELiveBrokerServiceAddress";

    /// <summary>
    /// SELive Broker service contract name.
    /// </summary>
    private const string BrokerServiceContractName = "SELiveBroker.svc";

    /// <summary>
    /// The se live service address
    /// </summary>
    private const string SELiveServiceAddress = "SELiveServiceAddress";

    private const string SELiveActivationServiceAddress = "SELiveActivationAddress";

    /// <summary>
    /// SELive service contract name
    /// </summary>
    private const string SELiveServiceContractName = "WebDriveServer.svc";

    public const string WEBDRIVE_URL_REGKEY = @"SOFTWARE\Zentevik Speech\SpeechExec\SpeechDrive";

    /// <summary>
    /// Gets the address of the service running on SELive cloud.
    /// </summary>
    /// <value>
    /// The server address.
    /// </value>
    public static string BrokerServerAddress { get; private set; }

    /// <summary>
    /// The address of the blob storage, with {0} for the storage account: the registry value SpeechDriveBlobURL beside the broker's URL, or Azure's.
    /// </summary>
    public static string BlobServerAddress { get; private set; }

    /// <summary>
    /// The service (WCF connection) to communicate with the SpeechExec Live service running on SpeechExec Live Cloud. It can be used to call operations published on the cloud on webdrive client.
    /// </summary>
    /// <value>
    /// The se live service client.
    /// </value>
    public virtual SELiveService SELiveServiceClient { get; private set; }

    /// <summary>
    /// Gets the se live activation client.
    /// </summary>
    /// <value>
    /// The se live activation client.
    /// </value>
    public SELiveActivation SELiveActivationClient { get; private set; }


    /// <summary>
    /// Gets or sets the service that does the communication with the broker service.
    /// </summary>
    /// <value>
    /// The se live broker client.
    /// </value>
    private ISELiveBroker _seLiveBrokerClient;

    /// <summary>
    /// Gets or sets a value indicating whether the configuration is initiated.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is SE live service client initialized; otherwise, <c>false</c> if it is not yet initialized.
    /// </value>
    public bool IsSELiveServiceClientInitialized { get; private set; }

    /// <summary>
    /// Gets the client version.
    /// </summary>
    /// <value>
    /// The client version.
    /// </value>
    public string ClientVersion
    {
      get { return "1.880.0.0"; }
    }

    /// <summary>
    /// The binding for the regional SpeechDrive service
    /// </summary>
    private WSHttpBinding _regionalServiceBinding;

    /// <summary>
    /// Proxy settings to be configured for the client connection. Can be null if none given
    /// </summary>
    private ProxySettings _proxySettings;

    /// <summary>
    /// Initializes static members of the AzureController class.
    /// </summary>
    static AzureController()
    {
      try
      {
        using (RegistryKey webdriveRegKey = Registry.CurrentUser.OpenSubKey(WEBDRIVE_URL_REGKEY))
        {
          if (webdriveRegKey != null)
          {
            BrokerServerAddress = webdriveRegKey.GetValue("SpeechDriveBrokerURL", "") as string;
            BlobServerAddress = webdriveRegKey.GetValue("SpeechDriveBlobURL", "") as string;
          }
        }
      }
      catch (Exception ex)
      {
        Trace.LogError(@"Error when reading SELive server address from Registry!", ex);
      }

      if (string.IsNullOrEmpty(BrokerServerAddress))
      {
        BrokerServerAddress = @"https://broker.dictation.example";
      }

      BrokerServerAddress = Path.Combine(BrokerServerAddress, BrokerServiceContractName).Replace('\\', '/');
      if (string.IsNullOrEmpty(BlobServerAddress))
      {
        BlobServerAddress = @"https://{0}.blob.core.windows.net";
      }
    }

    protected AzureController()
        : this(null, null, 0)
    {
      SELiveServiceClient = ObjectFactory.GetInstance<SELiveService, SELiveServiceClient>(false, _regionalServiceBinding, string.Empty);
      SELiveActivationClient = ObjectFactory.GetInstance<SELiveActivation, SELiveActivationClient>(false, _regionalServiceBinding, string.Empty);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AzureController" /> class.
    /// </summary>
    /// <param name="subscriptionId">If &lt;=0 server connection is not yet initialized after the call. Call ReinitializeSELiveServiceClients in such cases.</param>
    /// <param name="proxySettings">Proxy settings to be used to access Azure, may be null if no proxy</param>
    public AzureController(ProxySettings proxySettings, IEndpointBehavior regionalServiceEndpointBehavior, int subscriptionId)
    {
      Trace.LogEnter(@"AzureController", @"AzureController");
      _proxySettings = proxySettings;
      var configurationHelper = ObjectFactory.GetInstance<AzureControllerConfigurationHelper>(false);
      _regionalServiceBinding = configurationHelper.CreateBinding(BrokerServerAddress, _proxySettings);

      var seliveBrokerServiceAddress = new EndpointAddress(String.Format("{0}/{1}", BrokerServerAddress, BrokerServiceAddress));
      _seLiveBrokerClient = ObjectFactory.GetInstance<ISELiveBroker, SELiveBrokerClient>(false, _regionalServiceBinding, seliveBrokerServiceAddress);
      if (_seLiveBrokerClient == null)
      {
        throw new SELiveServiceClientInitializationFailedException(
          subscriptionId,
          ClientVersion,
          @"Couldn't create SELiveBrokerClient object",
          Resources.ErrorCouldNotConnectToSELiveServer);
      }

      if (subscriptionId <= 0)
      {
        return;
      }

      ReinitializeSELiveServiceClients(subscriptionId, regionalServiceEndpointBehavior);
    }

    /// <summary>
    /// Calls the regional service tells the broker service that we want to use it.
    /// </summary>
    /// <param name="subscriptionId">The subscription id.</param>
    /// <param name="regionalServiceEndpointBehavior">Endpoint behavior added to the regional service client, may be null.</param>
    public virtual void ReinitializeSELiveServiceClients(int subscriptionId, IEndpointBehavior regionalServiceEndpointBehavior)
    {
      Trace.LogEnter(@"AzureController", @"ReinitializeSELiveServiceClients", @"{0}", subscriptionId);

      // Get regional service address
      try
      {
        IsSELiveServiceClientInitialized = false;
        var serviceUrlFromBroker = _seLiveBrokerClient.GetServiceUrl(subscriptionId, ClientVersion);
        _regionalServiceBinding = ObjectFactory.GetInstance<AzureControllerConfigurationHelper>(false).CreateBinding(serviceUrlFromBroker, _proxySettings);

        CreateSELiveServiceClient(subscriptionId, serviceUrlFromBroker, regionalServiceEndpointBehavior);
        CreateSELiveActivationClient(subscriptionId, serviceUrlFromBroker);
        IsSELiveServiceClientInitialized = true;
      }
      catch (SELiveServiceClientInitializationFailedException)
      {
        throw;
      }
      catch (FaultException<NoSuitableServiceFoundFault>)
      {
        throw new SELiveServiceClientInitializationFailedException(
          subscriptionId,
          ClientVersion,
          @"No regional SpeechDrive service is associated to your SpeechExec Live subscription, therefore you currently cannot use SpeechExec Live.",
          Resources.ErrorNoSuitableRegionalServiceFound);
      }
      catch (CommunicationException ex)
      {
        throw new SELiveServiceClientInitializationFailedException(
          subscriptionId,
          ClientVersion,
          @"Could not connect to the SE Live server.",
          Resources.ErrorCouldNotConnectToSELiveServerSpecificError, ex);
      }
    }

    public virtual void DeinitializeSELiveServiceClients()
    {
      Trace.LogEnter(@"AzureController", @"DeinitializeSELiveServiceClients");
      IsSELiveServiceClientInitialized = false;
    }

    private void CreateSELiveServiceClient(int subscriptionId, string regionalServiceServerAddress, IEndpointBehavior regionalServiceEndpointBehavior)
    {
      Trace.LogEnter(@"AzureController", @"CreateSELiveServiceClient", @"{0}", regionalServiceServerAddress);

      var seliveSerivceAddress = new EndpointAddress(regionalServiceServerAddress + @"/" +
                                                     SELiveServiceContractName + @"/" + SELiveServiceAddress);
      SELiveServiceClient = ObjectFactory.GetInstance<SELiveService, SELiveServiceClient>(false, _regionalServiceBinding, seliveSerivceAddress);

      if (SELiveServiceClient == null)
      {
        throw new SELiveServiceClientInitializationFailedException(
          subscriptionId,
          ClientVersion,
          @"Couldn't create SELiveServiceClient object",
          Resources.ErrorCouldNotConnectToSELiveServer);
      }

      if (regionalServiceEndpointBehavior != null)
      {
        ((SELiveServiceClient)SELiveServiceClient).Endpoint.Behaviors.Add(regionalServiceEndpointBehavior);
      }
    }

    private void CreateSELiveActivationClient(int subscriptionId, string regionalServiceServerAddress)
    {
      Trace.LogEnter(@"AzureController", @"CreateSELiveActivationClient", @"{0}", regionalServiceServerAddress);

      var activationAddress = new EndpointAddress(regionalServiceServerAddress + @"/" + SELiveServiceContractName + @"/" + SELiveActivationServiceAddress);
      SELiveActivationClient = ObjectFactory.GetInstance<SELiveActivation, SELiveActivationClient>(false, _regionalServiceBinding, activationAddress);

      if (SELiveActivationClient == null)
      {
        throw new SELiveServiceClientInitializationFailedException(
          subscriptionId,
          ClientVersion,
          @"Couldn't create SELiveActivationClient object",
          Resources.ErrorCouldNotConnectToSELiveServer);
      }
    }

    /// <summary>
    /// Gets the se live activation client.
    /// </summary>
    /// <value>
    /// The se live activation client.
    /// </value>
    public virtual SELiveActivation GetSELiveActivationClient(string regionalServiceServerAddress)
    {
      Trace.LogEnter(@"AzureController", @"GetSELiveActivationClient", @"{0}", regionalServiceServerAddress);

      var activationAddress = new EndpointAddress(regionalServiceServerAddress + "/" + SELiveServiceContractName + @"/" + SELiveActivationServiceAddress);
      return ObjectFactory.GetInstance<SELiveActivation, SELiveActivationClient>(false, _regionalServiceBinding, activationAddress);
    }

    /// <summary>
    /// Gets the SELive service client for a regional service
    /// </summary>
    /// <value>
    /// The se live activation client.
    /// </value>
    public virtual SELiveService GetSELiveServiceClient(string regionalServiceServerAddress, IEndpointBehavior endpointBehaviour)
    {
      Trace.LogEnter(@"AzureController", @"GetSELiveActivationClient", @"{0}", regionalServiceServerAddress);

      var activationAddress = new EndpointAddress(regionalServiceServerAddress + "/" + SELiveServiceContractName + @"/" + SELiveServiceAddress);

      var result = ObjectFactory.GetInstance<SELiveService, SELiveServiceClient>(false, _regionalServiceBinding, activationAddress);
      if (endpointBehaviour != null)
      {
        ((SELiveServiceClient)result).Endpoint.Behaviors.Add(endpointBehaviour);
      }
      return result;
    }

    public virtual SubscriptionListContext GetAssociatedSubscriptionList(string email, string password, int role)
    {
      Trace.LogEnter(@"AzureController", @"GetAssociatedSubscriptionList", @"{0}, {1}", email, role);
      return _seLiveBrokerClient.GetAssociatedSubscriptionList(email, password, role, ClientVersion);
    }

    public virtual PreActivationDetailsContext GetSubscriptionForActivation(int subscriptionId, Guid activationId, int role)
    {
      Trace.LogEnter(@"AzureController", @"GetAssociatedSubscriptionList", @"{0}, {1}, {2}", subscriptionId, activationId, role);
      return _seLiveBrokerClient.GetSubscriptionForActivation(subscriptionId, activationId, role, ClientVersion);
    }

    public virtual PreActivationDetailsContext GetSubscriptionForActivationWihoutId(Guid activationId, int role)
    {
      Trace.LogEnter(@"AzureController", @"GetSubscriptionForActivationWihoutId", @"{0}, {1}", activationId, role);
      return _seLiveBrokerClient.GetSubscriptionForActivationWithoutSubscriptionId(activationId, role, ClientVersion);
    }

    public virtual Stream OpenBlobStreamForRead(UnsealedCloudBlockBlob blob)
    {
      Trace.LogEnter(@"AzureController", @"OpenBlobStreamForRead");
      return blob.OpenRead();
    }

    public virtual Stream OpenBlobStreamForWrite(UnsealedCloudBlockBlob blob)
    {
      Trace.LogEnter(@"AzureController", @"OpenBlobStreamForWrite");
      return blob.OpenWrite(FileTransferControllerEncryptDecryptBase.ChunkSize);
    }

    public virtual UnsealedCloudBlockBlob CreateSharedAccessSignatureBlob(FileTransferToken fileTransferToken)
    {
      Trace.LogEnter(@"AzureController", @"CreateSharedAccessSignatureBlob");

      var accessSignatureCredentials = new StorageCredentials(fileTransferToken.AccessSignature);
      var blobClient = new CloudBlobClient(new Uri(string.Format(BlobServerAddress, fileTransferToken.StorageAccount)), accessSignatureCredentials);

      var webDriveGeneralConnectionTimeoutSeconds = ObjectFactory.GetInstance<AzureControllerConfigurationHelper>(false).GetWebDriveGeneralConnectionTimeoutSecondsFromRegistry();
      blobClient.RetryPolicy = new LinearRetry(TimeSpan.FromSeconds(Math.Min(0.5, webDriveGeneralConnectionTimeoutSeconds / 5)), 5);

      int separatorIndex = fileTransferToken.TransferId.IndexOf('/');

      var containerAddress = fileTransferToken.TransferId.Substring(0, separatorIndex);
      var blobAddress = fileTransferToken.TransferId.Substring(separatorIndex + 1);

      return new UnsealedCloudBlockBlob(blobClient.GetContainerReference(containerAddress).GetBlockBlobReference(blobAddress));
    }
  }
}
