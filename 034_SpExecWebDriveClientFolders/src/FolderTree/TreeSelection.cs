/*
 * Holds two node keys: the selected node and its ancestor just below the top node.
 */
namespace SpExec.WebDrive.Client.Folders.FolderTree
{
    public class TreeSelection
    {
        public string TopLevelParentNodeKey { get; set; }
        public string SelectedNodeKey { get; set; }
    }
}
