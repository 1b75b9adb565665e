using System;
using System.Drawing;
using System.Windows.Forms;
using SELive.ActivationStarter.Enums;
using Zentevik.GALNENIA.SpeechExec.UICommon.Controls;

namespace SELive.ActivationStarter.Controls
{
    /// <summary>
    /// One application in a page's list: its image and a link. A click on the link runs LinkClickAction.
    /// </summary>
    public class ActivationApplicationItemControlBase : UserControl
    {
        private readonly PictureBox m_picture = new PictureBox { Bounds = new Rectangle(3, 3, 64, 64), SizeMode = PictureBoxSizeMode.Zoom };
        private readonly ExecLinkLabelCommonStyle m_link = new ExecLinkLabelCommonStyle { Bounds = new Rectangle(73, 27, 260, 20) };

        public ActivationApplicationItemControlBase(SEAppType appType)
        {
            ApplicationType = appType;
            Size = new Size(340, 70);
            Controls.Add(m_picture);
            Controls.Add(m_link);
            m_link.LinkClicked += (sender, e) =>
            {
                if (LinkClickAction != null)
                    LinkClickAction(new ActivationApplicationItemLinkClickedEventArgs(this));
            };
        }

        public SEAppType ApplicationType { get; private set; }

        public Image ApplicationImage
        {
            get { return m_picture.Image; }
            set { m_picture.Image = value; }
        }

        public string LinkText
        {
            get { return m_link.Text; }
            set { m_link.Text = value; }
        }

        public Action<ActivationApplicationItemLinkClickedEventArgs> LinkClickAction { get; set; }
    }
}
