/*
 * Carries a CheckForErrors code to RuleStateRefreshed subscribers: 0 solved, 1 duplicate digits, 2
 * touching shaded cells or no unshaded cell, 3 a split region.
 */
using System;

namespace Hitori
{
	public class RuleStateRefreshedEventArgs : EventArgs
	{
		#region Fields
		private int _errorNumber;
		#endregion

		#region Properties

		public int ErrorNumber
		{
			get { return _errorNumber; }
			set { _errorNumber = value; }
		} 
		#endregion

		public RuleStateRefreshedEventArgs(int errorNumber)
		{
			ErrorNumber = errorNumber;
		}
	}
}

namespace Hitori
{
	public delegate void RuleStateRefreshedEventHandler(object sender, RuleStateRefreshedEventArgs e);
}
