using System.Drawing;

namespace SpeechExec.Core.UI.WinForms.Styling
{
	/// <summary>
	/// Constants
	/// </summary>
	public sealed class StyleConstants2019
	{
        /// <summary>
		/// ULTRALABEL_FOLDER_NOT_AVAILABLE_2019
		/// </summary> 
		public const string ULTRALABEL_FOLDER_NOT_AVAILABLE_2019 = "ULTRALABEL_FOLDER_NOT_AVAILABLE_2019";

        /// <summary>
		/// ULTRAPROGRESS_SPEECHLIVESYNCPROGRESS_2019
		/// </summary> 
		public const string ULTRAPROGRESS_SPEECHLIVESYNCPROGRESS_2019 = "ULTRAPROGRESS_SPEECHLIVESYNCPROGRESS_2019";

        public const string ULTRAPROGRESS_SPEECHLIVEUPLOAD_PROGRESS_2019 = "ULTRAPROGRESS_SPEECHLIVEUPLOAD_PROGRESS_2019";
        /// <summary>
		/// ULTRACOMBO_2019
		/// </summary> 
		public const string ULTRACOMBO_2019 = "ULTRACOMBO_2019";

        /// <summary>
        /// ULTRATOOLBARMAN_MAINWINDOWS_2019
        /// </summary> 
        public const string ULTRATOOLBARMAN_MAINWINDOWS_2019 = "ULTRATOOLBARMAN_MAINWINDOWS_2019";
	

        /// <summary>
		/// ULTRAGRID_SPEECHLIVEUPLOAD_2019, The ultragrid payload for the file lit view.
		/// </summary> 
		public const string ULTRAGRID_SPEECHLIVEUPLOAD_2019 = "FILELISTGRID";


        /// <summary>
		/// ULTRALABEL_2019
		/// </summary> 
		public const string ULTRALABEL_2019 = "ULTRALABEL_2019";

        /// <summary>
        /// ULTRABUTTON_IMAGE_ONLY_2019
        /// </summary> 
        public const string ULTRABUTTON_IMAGE_ONLY_2019 = "ULTRABUTTON_IMAGE_ONLY_2019";

        


        /// <summary>
        /// Default ForeColor
        /// </summary>         
        public static readonly Color ForeColor = Color.FromArgb(0x5d, 0x5d, 0x5d);

		/// <summary>
		/// Default Frame border, Control borders
		/// </summary>         
		public static readonly Color BorderColor = Color.FromArgb(0xB9, 0xB9, 0xB9);
		
	
		/// <summary>
		/// Progress bars, empty color.
		/// </summary>         
		public static readonly Color ProgressEmptyColor = Color.White;
		
		/// <summary>
		/// Progress bars, complete color. (Same color as BorderColor)
		/// </summary>         
		public static readonly Color ProgressCompleteColor = BorderColor;

		/// <summary>
		/// Progress bars, complete green color.
		/// </summary>         
		public static readonly Color ProgressCompleteGreenColor = Color.FromArgb(0xb6, 0xbf, 0x00);

		public static readonly Color ErrorForeColorOnLightBackground = Color.FromArgb(205, 32, 44);

		public static readonly Color WarningForeColorOnLightBackground = Color.FromArgb(251, 212, 118);

		public static readonly Color SuccessForeColorOnLightBackground = Color.FromArgb(91, 143, 34);

		public static readonly Color MenuItemPressedBorder = Color.FromArgb(213, 225, 242);
		/// <summary>
		/// Filtered menuitem background.
		/// </summary>		
		public static readonly Color FilteringMenuItemBackground = Color.FromArgb(251, 212, 118);

		public static readonly Color PanelBackground = Color.FromArgb(224, 224, 224);

		public static readonly Color PanelBackground2 = Color.FromArgb(239, 239, 239);
	}

	/// <summary>
	/// Common style constants used in the file list grid.
	/// </summary>
	public sealed class CommonFileListGridStyleConstants2019
	{
		/// <summary>
		/// Priority low color.
		/// </summary>		
		public static readonly Color PrioLowForeColor = StyleConstants2019.ForeColor;

		/// <summary>
		/// Priority mid color.
		/// </summary>		
		public static readonly Color PrioMidForeColor = Color.FromArgb(0x00, 0x66, 0xa1);

		/// <summary>
		/// Priority high color.
		/// </summary>		
		public static readonly Color PrioHighForeColor = StyleConstants2019.ErrorForeColorOnLightBackground;
	}

    /// <summary>
    /// Constants
    /// </summary>
	public sealed class StyleConstants
	{
		public static string NEWSTYLESET = "NEWSTYLESET";
		
		/// <summary>
		/// ULTRAPANEL_FRAME
		/// </summary> 
		public const string ULTRAPANEL_FRAME = "ULTRAPANEL_FRAME";

		/// <summary>
		/// ULTRAGRID
		/// </summary> 
		public const string ULTRAGRID = "ULTRAGRID";
		
		/// <summary>
		/// ULTRAGRPBOX
		/// </summary> 
		public const string ULTRAGRPBOX = "ULTRAGRPBOX";
		
		/// <summary>
		/// ULTRAGRPBOX_NORMAL_PANEL
		/// </summary> 
		public const string ULTRAGRPBOX_NORMAL_PANEL = "ULTRAGRPBOX_NORMAL_PANEL";

		/// <summary>
		/// ULTRACHECKEDITOR
		/// </summary> 
		public const string ULTRACHECKEDITOR = "ULTRACHECKEDITOR";

		/// <summary>
		/// ULTRACOMBO
		/// </summary> 
		public const string ULTRACOMBO = "ULTRACOMBO";

		/// <summary>
		/// ULTRASTATUSBAR
		/// </summary> 
		public const string ULTRASTATUSBAR = "ULTRASTATUSBAR";

		/// <summary>
		/// ULTRATOOLBARMAN_MAINWINDOWS
		/// </summary> 
		public const string ULTRATOOLBARMAN_MAINWINDOWS = "ULTRATOOLBARMAN_MAINWINDOWS";

		/// <summary>
		/// ULTRATOOLBARMAN_TRANSPARENT_MENU
		/// </summary> 
		public const string ULTRATOOLBARMAN_TRANSPARENT_MENU = "ULTRATOOLBARMAN_TRANSPARENT_MENU";

		/// <summary>
		/// ULTRATABCONTROL
		/// </summary> 
		public const string ULTRATABCONTROL = "ULTRATABCONTROL";

		/// <summary>
		/// ULTRATEXTEDITOR
		/// </summary> 
		public const string ULTRATEXTEDITOR = "ULTRATEXTEDITOR";

		/// <summary>
		/// ULTRALABEL
		/// </summary> 
		public const string ULTRALABEL = "ULTRALABEL";

		/// <summary>
		/// ULTRABUTTON
		/// </summary> 
		public const string ULTRABUTTON = "ULTRABUTTON";
		
		/// <summary>
		/// ULTRAPROGRESSBAR
		/// </summary> 
		public const string ULTRAPROGRESSBAR = "ULTRAPROGRESSBAR";
        
        /// <summary>
        /// ONLREC_MENUBKGRPANEL
        /// </summary>
        public const string ONLREC_MENUBKGRPANEL = "ONLREC_MENUBKGRPANEL";

        /// <summary>
        /// Default ForeColor
        /// </summary> 
        public static readonly Color DefaultForeColor = Color.FromArgb(42, 90, 125);

		/// <summary>
		/// Default Window background color
		/// </summary>
		public static readonly Color DefaultWindowBackgroundColor = Color.FromArgb(230, 242, 251);

		/// <summary>
		/// Default Frame border color
		/// </summary>
		public static readonly Color DefaultFrameBorderColor = Color.FromArgb(75, 150, 204);

		/// <summary>
		/// Default Gradient start color
		/// </summary>
		public static readonly Color DefaultGradientStartColor = Color.FromArgb(246, 251, 255);

		/// <summary>
		/// Default Gradient end color
		/// </summary>
		public static readonly Color DefaultGradientEndColor = Color.FromArgb(191, 223, 246);

		/// <summary>
		/// Orange button background color
		/// </summary>
		public static readonly Color OrangeButtonBackgroundColor = Color.FromArgb(255, 215, 97);

		/// <summary>
		/// Orange button border color
		/// </summary>
		public static readonly Color OrangeButtonBorderColor = Color.FromArgb(251, 140, 59);
	}
}
