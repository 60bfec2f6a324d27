using System;

namespace Hitori
{
	/// <summary>
	/// The main window as MainWindowPresenter sees it.
	/// </summary>
	public interface IMainForm
	{
		TimeSpan GameClockTS { get; }
		void Handle_GameStarted();
		void Handle_GameFinished(GameFinishEventArgs e);
		void SetRuleHintVisibility(int errorNum);
		void ShowField(IPlayFieldControl playField);
		void RemoveField();
		void SetPlayingBackground();
		void StartTimer();
		void StopTimer();
	}
}
