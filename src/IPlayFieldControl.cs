namespace Hitori
{
	/// <summary>
	/// The view of the play field that PlayFieldPresenter draws on.
	/// </summary>
	public interface IPlayFieldControl
	{
		void SetButtonsSourceImages(DigitElem[,] array);
		void RefreshButtonsState(DigitElem[,] fieldArray);
		void HandleFinishGame();
	}
}
