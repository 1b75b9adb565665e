namespace SELive.ActivationStarter.Controls.Interfaces
{
	/// <summary>
	/// this is the common interface for controls
	/// </summary>
	public interface IProgressControl
	{
		void SetProgressText(string newProgressTextValue);
		void SetProgressBarVisibility(bool newVisibilityValue);
		string ProgressText { get; }
		bool ProgressBarVisible { get; }
	}
}
