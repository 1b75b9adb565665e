/*
 * View contract returning the XML files found for a given folder path as a string array.
 */
namespace SpExec.WebDrive.Client.Interfaces
{
    public interface IRefreshFolderView : IWebDriveViewBase
    {
        string[] GetXmlFilesInFolder(string path);
    }
}
