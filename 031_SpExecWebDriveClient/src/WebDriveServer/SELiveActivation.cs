// Contract of the regional activation service (the generated proxy is missing). The client creates its channel but calls none
// of its operations, so none is written here.
using System.ServiceModel;

namespace SpExec.WebDrive.Client.WebDriveServer
{
    [ServiceContract(Name = "SELiveActivation")]
    public interface SELiveActivation
    {
    }
}
