/*
 * Carries the outcome of a finished game to GameFinished subscribers: whether it was won, the
 * level, and the finish time. The presenter stamps the time when the winning click arrived, or
 * when the player gave up.
 */
using System;

namespace Hitori
{
	public class GameFinishEventArgs : EventArgs
	{
		#region Fields
		private bool _wasVictory;
		private LevelType _levelType;
		private DateTime _finishDate;
		#endregion

		#region Properties
		public bool WasVictory
		{
			get { return _wasVictory; }
			set { _wasVictory = value; }
		}

		public LevelType Level
		{
			get { return _levelType; }
			set { _levelType = value; }
		}

		public DateTime FinishDate
		{
			get { return _finishDate; }
			set { _finishDate = value; }
		}
	 
		#endregion

		#region Constructors

		public GameFinishEventArgs(bool wasVictory, LevelType levelType, DateTime finishDate)
		{
			WasVictory = wasVictory;
			Level = levelType;
			FinishDate = finishDate;
		} 
		#endregion
	}
}

namespace Hitori
{
	public delegate void GameFinishEventHandler(object sender, GameFinishEventArgs e);
}
