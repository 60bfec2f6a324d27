using System;

namespace Hitori.Common
{
	/// <summary>
	/// A finished game as it is sent to the score service.
	/// </summary>
	[Serializable]
	public class TransferingResultData
	{
		public string PlayerName { get; set; }
		public string PlayerCountry { get; set; }
		public int GameLevel { get; set; }
		/// <summary>
		/// The time of play as an offset from 1900-01-01.
		/// </summary>
		public DateTime GameTime { get; set; }
	}
}
