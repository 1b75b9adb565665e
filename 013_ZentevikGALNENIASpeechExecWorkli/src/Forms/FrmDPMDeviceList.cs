/*
 * Locks a list to the connected DPM device. When a device becomes ready, the list is disabled and
 * its selection moves to the entry for that device's type. When the device disconnects, the list
 * is enabled again. The handlers are attached in the constructor and detached in Dispose.
 */
using Zentevik.GALNENIA.SpeechExec.DPM;
using Zentevik.GALNENIA.SpeechExec.UICommon.Forms;
using Zentevik.GALNENIA.SpeechExec.Worklist.Controllers;
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Forms
{
  public class FrmDPMDeviceList : FrmList
  {
    System.ComponentModel.IContainer components = null;

    public FrmDPMDeviceList()
      : base()
    {
      InitializeComponent();
      // Register for DPM events...
      DPMController.I.DPM.DeviceReady += new DeviceReadyEvent(this.DPM_DeviceReady);
      DPMController.I.DPM.DeviceDisconnected += new DeviceDisconnectedEvent(this.DPM_DeviceDisconnected);
    }

    private void DPM_DeviceReady(long Id)
    {
      base.listBox.Enabled = false;
      // Assumes the base list is bound to an EnumValueCollection, and wraps the device type in an
      // ExecId so it can be matched against the collection's values.
      var index = ((Common.Property.EnumValueCollection)base.listBox.DataSource).GetIndexToValue(new Common.IDs.ExecId((int)DPMController.I.DPM.DpmDeviceType));
      base.listBox.SelectedIndex = index;
    }

    private void DPM_DeviceDisconnected(long Id)
    {
      base.listBox.Enabled = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        DPMController.I.DPM.DeviceReady -= new DeviceReadyEvent(this.DPM_DeviceReady);
        DPMController.I.DPM.DeviceDisconnected -= new DeviceDisconnectedEvent(this.DPM_DeviceDisconnected);
      }
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Text = "FrmDPMDeviceList";
    }
    #endregion
  }
}
