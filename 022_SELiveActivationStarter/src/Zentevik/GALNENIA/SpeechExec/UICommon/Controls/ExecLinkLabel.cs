using System.ComponentModel;
using System.Windows.Forms;
using Zentevik.GALNENIA.SpeechExec;
using SpeechExec.Core.UI.WinForms.Styling;

namespace Zentevik.GALNENIA.SpeechExec.UICommon.Controls
{
	/// <summary>
	/// summary for ExecLinkLabel
	/// </summary>
	public class ExecLinkLabel : LinkLabel
	{
		public const string START_LINK_TAG = "[EXECLINKLABEL]"; 

		public const string END_LINK_TAG = "[/EXECLINKLABEL]";
		 
		private string m_sText = "";
		private bool m_bUseLinkAreaTags = false;
		private readonly int START_LINK_TAG_LENGTH = START_LINK_TAG.Length;
		
		/// <summary>
		/// ExecLinkLabel constructor.
		/// </summary>
		public ExecLinkLabel()
		{
			Trace.LogEnter("ExecLinkLabel", "ExecLinkLabel");
			
			calculateLinkArea();
		}
		
		/// <summary>
		/// text to display to the user.
		/// </summary>
		/// Leading blanks are not trimmed, be sure to trim as needed.
		/// 
		/// If this is an updated text for a link label that uses link area tags, this 
		/// function will first set the text property and then calulcate the new link area.
		
		public override string Text
		{
			get 
			{ 
				return base.Text;
			}
			set
			{
				m_sText = value;

				if (!DesignMode)
				{
					base.Text = untagText(m_sText);
				}
				else
				{
					base.Text = m_sText;
				}

				calculateLinkArea();
			}
		}

		/// <summary>
		/// strip out link area tags, if any are there.
		/// </summary>
		
		protected virtual string untagText(string s)
		{
			Trace.LogEnter("ExecLinkLabel", "untagText" , "{0}",s);
			return s == null ? s : s.Replace(START_LINK_TAG, "").Replace(END_LINK_TAG, "");
		}

		/// <summary>
		/// sets the link area given a start pos and a length.
		/// may silently NOP.
		/// </summary>
		protected virtual void setLinkArea(int iStart, int iLength)
		{
			Trace.LogEnter("ExecLinkLabel", "setLinkArea" , "{0}, {1}",iStart, iLength);

			try
			{
				LinkArea la = new LinkArea(iStart, iLength); 
				base.LinkArea = la;
			}
			catch
			{
			}
		}

		protected override void OnCreateControl()
		{
			Trace.LogEnter("ExecLinkLabel", "OnCreateControl");
			SetStyle(ControlStyles.Selectable, false);
			base.OnCreateControl();
			SetStyle(ControlStyles.Selectable, false);
		}

		/// <summary>
		/// calculates the link area based on the contents of the text.
		/// 
		/// The link area covers the text between the start link tag and the end link tag.
		/// </summary>
		protected virtual void calculateLinkArea()
		{
			Trace.LogEnter("ExecLinkLabel", "calculateLinkArea");

			if (UseLinkAreaTags == false)
			{
				setLinkArea(0, Text == null ? 0 : Text.Length);

				return;
			}

			if (m_sText == null || m_sText.Length == 0)
			{
				setLinkArea(0, 0);

				return;
			}

			int iStart = 0;
			int iLength = m_sText.Length;
			
			try
			{
				iStart = m_sText.IndexOf(START_LINK_TAG);
				iLength = m_sText.IndexOf(END_LINK_TAG);

				int txtLength = Text.Length;

				if (iStart == -1 || iLength == -1)
				{
					iStart = 0;
					iLength = txtLength;

					return;
				}
				else
				{
					if (!DesignMode)
					{
					    iLength -= START_LINK_TAG_LENGTH;
					}
					else
					{
                        iStart += START_LINK_TAG_LENGTH;
					}
				}
			}
			finally
			{
				setLinkArea(iStart, iLength - iStart);
			}
		}

		/// <summary>
		/// link area of this link label. Setting it has no effect.
		/// 
		/// Use UseLinkAreaTags instead to mark an area in the text as the link area
		/// </summary>
		public new LinkArea LinkArea
		{
			set
			{
			}

			get
			{
				return base.LinkArea;
			}
		}

		/// <summary>
		/// if true, you can pass in link area binding tags to text and this control will automatically strip them
		/// out and bind to the range between the tags.
		/// 
		/// The tags are:
		/// 
		/// START_LINK_TAG and END_LINK_TAG
		/// 
		/// The link area binding tags do not affect the layout in any way. The start tag and the end tag are gotten rid of
		/// and the remaining text is shown to the user.
		/// </summary>
		[DefaultValue(false)]
        [Category("Behaviour")]
        [Browsable(true)]
		public virtual bool UseLinkAreaTags
		{
			get
			{
				return m_bUseLinkAreaTags;
			}
			set
			{
				m_bUseLinkAreaTags = value;
				
				calculateLinkArea();
			}
		}
	}
	
	/// <summary>
	/// Link label with the common SpeechExec fore color.
	/// </summary>
	public class ExecLinkLabelCommonStyle : ExecLinkLabel
	{
		public ExecLinkLabelCommonStyle() : base()
		{
			Trace.LogEnter("ExecLinkLabelCommonStyle", "ExecLinkLabelCommonStyle");
			
			ForeColor = StyleConstants.DefaultForeColor;
		}
	}
}
