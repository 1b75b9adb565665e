namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls.Treenodes
{
    /// <summary>Marks the nodes of the SpeechDrive branch of the folder tree.</summary>
    public interface ISELiveTreeNode
    {
    }
}
