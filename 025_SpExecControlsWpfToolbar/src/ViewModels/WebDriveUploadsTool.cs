/*
 * Provides a web drive uploads toolbar tool that can be hidden temporarily and exposes two
 * bindable values beyond the base tool: a conflict flag and a queued-upload count. Each setter
 * stores the value and raises PropertyChanged only when the value differs, using cached event
 * args.
 */
using System.ComponentModel;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Common.Tools;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace SpExec.Controls.Wpf.Toolbar.ViewModels
{
  public class WebDriveUploadsTool: TemporaryHideableTool
  {
    private const string ClassName = "WebDriveUploadsTool";

    #region Constructor(s)
      public WebDriveUploadsTool(CommandTool commandTool, string text, bool alwaysVisible)
      : base(commandTool, text, alwaysVisible)
    {
      Trace.LogEnter(ClassName, ClassName, "{0}, {1}", text, alwaysVisible);
    }
    #endregion

      private bool _HasConflict;
      private string _QueuedItemCount;

      public bool HasConflict
      {
        get
        {
            return _HasConflict;
        }
        set
        {
            if (_HasConflict != value)
            {
                _HasConflict = value;
                RaisePropertyChanged(_HasConflictChangedArgs);
            }
        }
      }

      // used to display count of queued uploads
      public string QueuedItemCount
      {
          get
          {
              return _QueuedItemCount;
          }
          set
          {
              // The count is held as a string, so callers format it, and equality is string
              // comparison; setting "3" twice raises only one notification.
              if (_QueuedItemCount != value)
              {
                  _QueuedItemCount = value;
                  RaisePropertyChanged(_QueuedItemCountChangedArgs);
              }
          }
      }

      private static readonly PropertyChangedEventArgs _QueuedItemCountChangedArgs = CreateArgs<WebDriveUploadsTool>(o => o.QueuedItemCount); 
      private static readonly PropertyChangedEventArgs _HasConflictChangedArgs = CreateArgs<WebDriveUploadsTool>(o => o.HasConflict);
  
  }
}
