/*
 * Holds one puzzle cell: its digit, display state, a rule-check flag, its row and column, and a
 * Marked flag used by flood fills. Clone and Equals cover the same five values but not Marked, so
 * a clone always starts unmarked.
 */
using System;

namespace Hitori
{
	public class DigitElem : ICloneable, IEquatable<DigitElem>
	{
		#region Properties

		public byte Digit { get; set; }
		public DigitState DigitState { get; set; }
		public bool ConformRules { get; set; } = true;
		/// <summary>
		/// Row and column stay -1 unless set through the five-argument constructor or the setters.
		/// </summary>
		public int PosI { get; set; } = -1;
		public int PosJ { get; set; } = -1;
		public bool Marked { get; set; }
		
		#endregion

		#region Constructors

		public DigitElem()
		{

		}

		public DigitElem(byte digit, DigitState digitState, bool conformRules, int posI, int posJ)
		{
			Digit = digit;
			DigitState = digitState;
			ConformRules = conformRules;
			PosI = posI;
			PosJ = posJ;
		}

		#endregion

		#region Public methods

		public object Clone()
		{
			return new DigitElem(Digit, DigitState, ConformRules, PosI, PosJ);
		}

		public bool Equals(DigitElem other)
		{
			return Digit == other.Digit 
            && DigitState == other.DigitState
            && ConformRules == other.ConformRules 
            && PosI == other.PosI 
            && PosJ == other.PosJ;
		} 
		#endregion
	}
}
