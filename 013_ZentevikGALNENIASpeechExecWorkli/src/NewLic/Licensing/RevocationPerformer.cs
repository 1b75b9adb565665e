/*
 * Sends a license return for one product license specification to a given server. Revoke first
 * sets the server address and the operations-server communication type on the shared library, then
 * creates an ActivationReturn bound to that same library and sends it. The settings stay on the
 * library after the call. The client is disposed in all cases.
 */
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing.Native;
using Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Enums;
using Zentevik.GALNENIA.SpeechExec.Core;

namespace Zentevik.GALNENIA.SpeechExec.Worklist.NewLic.Licensing
{
    class RevocationPerformer
    {
        readonly CommonLibrary _appLibrary;

        public RevocationPerformer(CommonLibrary appLibrary)
        {
            Trace.LogEnter("RevocationPerformer", "RevocationPerformer");
            _appLibrary = appLibrary;
        }

        public virtual void Revoke(string serverAddress, ProductLicenseSpecification prodLicSpec)
        {
            Trace.LogEnter("RevocationPerformer", "Revoke", "{0}",serverAddress);
            ActivationReturn activationReturn = null;
            try
            {
                SetCommunicationDetails(serverAddress);

                // Must come after SetCommunicationDetails, because the client uses the library
                // state set there.
                activationReturn = CreateRevocationClient(prodLicSpec);
                activationReturn.SendActivationReturn();
            }
            finally
            {
                // The null check covers failures before the client was created, such as an
                // exception from setting the server.
                activationReturn?.Dispose();
            }
        }

        private void SetCommunicationDetails(string serverAddress)
        {
            Trace.LogEnter("RevocationPerformer", "SetCommunicationDetails", "{0}" , serverAddress);
            _appLibrary.SetActivationServer(serverAddress);
            _appLibrary.SetCommunicationType(CommunicationTypes.OperationsServer);
        }

        private ActivationReturn CreateRevocationClient(ProductLicenseSpecification prodLicSpec)
        {
            Trace.LogEnter("RevocationPerformer", "CreateRevocationClient");
            // Bound to the same library instance that was just configured.
            ActivationReturn activationReturn = ObjectFactory.GetInstance<ActivationReturn>(false, _appLibrary);
            activationReturn.SetProductLicenseSpecification(prodLicSpec);
            return activationReturn;
        }
    }
}
