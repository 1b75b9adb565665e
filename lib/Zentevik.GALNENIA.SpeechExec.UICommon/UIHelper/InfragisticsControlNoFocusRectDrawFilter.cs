namespace Zentevik.GALNENIA.SpeechExec.UICommon.UIHelper
{
    /// <summary>The draw filter that keeps a grid from drawing focus rectangles; the grid stand-in draws none, so it holds nothing.</summary>
    public class InfragisticsControlNoFocusRectDrawFilter
    {
    }
}
