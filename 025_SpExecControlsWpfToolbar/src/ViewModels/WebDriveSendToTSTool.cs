/*
 * Provides a send-to-transcription toolbar tool that can be hidden temporarily and whose tooltip
 * switches between two texts. While IsAdditionalToolTipRequired is false the tooltip is
 * BaseToolTipText, and when it is true the tooltip is the text stored in base.ToolTipText.
 * Changing the flag also reports ToolTipText as changed, so bound tooltips refresh.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.Common.Tools;
using SpExec.Core.UI.Wpf.Mvvm.Foundation;

namespace SpExec.Controls.Wpf.Toolbar.ViewModels {
  public class WebDriveSendToTSTool : TemporaryHideableTool {
    private const string ClassName = "WebDriveSendToTSTool";

    #region Constructor(s)
    public WebDriveSendToTSTool(CommandTool commandTool, string text, bool alwaysVisible)
      : base(commandTool, text, alwaysVisible) {
      Trace.LogEnter(ClassName, ClassName, "{0}, {1}", text, alwaysVisible);
      this.AddPropertyDependecy(this, x => x.IsAdditionalToolTipRequired, x => x.ToolTipText);
    }
    #endregion

    public override string ToolTipText {
      get {
        return IsAdditionalToolTipRequired ? base.ToolTipText : BaseToolTipText;
      }
      set {
        // Compares against the stored base text rather than the switched getter, so storing a new
        // text raises a change even while BaseToolTipText is the one shown.
        if (base.ToolTipText != value) {
          base.ToolTipText = value;
          RaisePropertyChanged(_ToolTipTextChangedArgs);
        }
      }
    }

    public bool IsAdditionalToolTipRequired {
      get {
        return _isAdditionalToolTipRequired;
      }
      set {
        if (_isAdditionalToolTipRequired != value) {
          _isAdditionalToolTipRequired = value;
          RaisePropertyChanged(_IsAdditionalToolTipRequiredChangedArgs);
        }
      }
    }

    #region Fields
    private bool _isAdditionalToolTipRequired;
    private static readonly PropertyChangedEventArgs _IsAdditionalToolTipRequiredChangedArgs = CreateArgs<WebDriveSendToTSTool>(o => o.IsAdditionalToolTipRequired);

    private static readonly PropertyChangedEventArgs _ToolTipTextChangedArgs = CreateArgs<TemporaryHideableTool>(o => o.ToolTipText);
    #endregion
  }
}
