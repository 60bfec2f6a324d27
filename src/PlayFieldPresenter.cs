/*
 * Generates a random puzzle of the Hitori kind, keeps the live cell grid plus a solved copy, and
 * turns mouse clicks into cell state changes. GenerateField shades random cells so that no two
 * touch and the rest stay connected, then fills the unshaded cells without repeats per row or
 * column, and snapshots that as the solution. It then gives each shaded cell a repeated digit and
 * unshades it. After each click CheckForErrors scores the grid and drives RuleStateRefreshed and
 * GameFinished, while PlayField is only told to redraw. RowsCount, ColsCount and PlayField must be
 * set before PrepareField.
 */
using System;
using System.Windows.Input;

namespace Hitori
{
	public class PlayFieldPresenter
	{
		#region Private fields
		private DigitElem[,] _digitsArray;
		/// <summary>
		/// Solution snapshot: unshaded cells are White, and shaded cells are Black with digit 0,
		/// because shaded cells get digits only after the snapshot.
		/// </summary>
		private DigitElem[,] _digitsArrayFull;
		/// <summary>
		/// Set when a field is generated and cleared on a win or give-up; only GiveUpCommand reads
		/// it.
		/// </summary>
		private bool _gameInProgress;
		#endregion

		#region Properties
		public IPlayFieldControl PlayField { get; set; }
		public int RowsCount { get; set; }
		public int ColsCount { get; set; }
		public LevelType GameLevel { get; set; }
		#endregion

		#region Public events
		public event EventHandler GameStarted;
		public event GameFinishEventHandler GameFinished;
		public event RuleStateRefreshedEventHandler RuleStateRefreshed;
		#endregion

		#region Private methods

		private DigitElem[,] GenerateField(int rowsCount, int colsCount)
		{
			RowsCount = rowsCount;
			ColsCount = colsCount;

			_digitsArray = new DigitElem[RowsCount, ColsCount];

			for (int i = 0; i < RowsCount; i++)
			{
				for (int j = 0; j < ColsCount; j++)
				{
					_digitsArray[i, j] = new DigitElem(0, DigitState.Simple, true, i, j);
				}
			}

			// Visits every cell once in random order; value k maps to the k-th cell in row-major
			// order, counting from 1.
			var randomArray = GenerateRandomArray(RowsCount * ColsCount);
	
			int posI;
			int posJ;

			foreach (var itemVal in randomArray)
			{
				GetArrayItemPosition(itemVal, out posI, out posJ);

				// A cell is shaded only if no neighbour is shaded and the other cells stay
				// connected, so the visiting order decides the pattern.
				if (BlackTypeInsertAllowed(posI, posJ))
				{
          _digitsArray[posI, posJ].DigitState = DigitState.Black;
				}
			}

			int[] randomDigits;

			for (int i = 0; i < RowsCount; i++)
			{
				randomDigits = GenerateRandomArray(RowsCount > ColsCount ? RowsCount : ColsCount);

				// Three fallback candidates follow the shuffled digits: on a 5-by-5 grid the array
				// has length 8 and ends with 6, 7, 8, which are reached only if all of 1 to 5
				// clash.
				var candidateDigits = new int[randomDigits.Length + 3];
				randomDigits.CopyTo(candidateDigits, 0);
				candidateDigits[candidateDigits.Length - 3] = candidateDigits.Length - 2;
				candidateDigits[candidateDigits.Length - 2] = candidateDigits.Length - 1;
				candidateDigits[candidateDigits.Length - 1] = candidateDigits.Length;

        for (int j = 0; j < ColsCount; j++)
				{
					if (_digitsArray[i, j].DigitState == DigitState.Simple)
					{
						foreach (var randomNumItem in candidateDigits)
						{
							_digitsArray[i, j].Digit = (byte)randomNumItem;

							// A candidate is kept only if its row and column hold no repeated
							// nonzero digit; zero marks unfilled and shaded cells, so they never
							// clash.
							if (CheckRule1SuccessForCustomDigit(i, j))
							{
								break;
							}

							// The reset keeps a rejected candidate from causing clashes for the
							// next try; if every candidate fails, the cell stays 0.
							_digitsArray[i, j].Digit = 0;
						}
					}
				}
			}

			// Taken before shaded cells get digits, with undecided cells turned White so that it
			// displays as the finished solution.
			_digitsArrayFull = new DigitElem[RowsCount, ColsCount];

			for (int i = 0; i < RowsCount; i++)
			{
				for (int j = 0; j < ColsCount; j++)
				{
					_digitsArrayFull[i, j] = _digitsArray[i, j].Clone() as DigitElem;
					if (_digitsArrayFull[i, j].DigitState == DigitState.Simple)
					{
						_digitsArrayFull[i, j].DigitState = DigitState.White;
					}
				}
			}

			for (int i = 0; i < RowsCount; i++)
			{
				for (int j = 0; j < ColsCount; j++)
				{
					if(_digitsArray[i,j].DigitState == DigitState.Black)
					{
						// Each shaded cell takes the first shuffled value already present
						// elsewhere in its row or column and becomes undecided, giving the player
						// a duplicate to shade. If no value matches, it stays Black with digit 0.
						int[] cellValues = GenerateRandomArray(RowsCount > ColsCount ? RowsCount : ColsCount);
						foreach (var cellValue in cellValues)
						{
							if (CheckIfValueMatchPosition(cellValue, i, j))
							{
								_digitsArray[i, j].Digit = (byte)cellValue;
								_digitsArray[i, j].DigitState = DigitState.Simple;
								break;
							}
						}
					}
				}
			}

			// Flags the cells that now share digits, so the first redraw shows them.
			CheckForErrors();

			_gameInProgress = true;

			return _digitsArray;
		}

		/// <summary>
		/// True when value already sits in another cell of row posI or column posJ.
		/// </summary>
		private bool CheckIfValueMatchPosition(int value, int posI, int posJ)
    {
			for (int i = 0; i < ColsCount; i++)
			{
				if (i != posJ && value == _digitsArray[posI, i].Digit)
				{
					return true;
				}
			}

			for (int i = 0; i < RowsCount; i++)
			{
				if (i != posI && value == _digitsArray[i, posJ].Digit)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Scans all of row i and column j, not just cell (i, j), and returns false at the first
		/// pair of equal nonzero digits.
		/// </summary>
		private bool CheckRule1SuccessForCustomDigit(int i, int j)
		{
			//check byCol
			for (int k = 0; k < ColsCount; k++)
			{
				if (_digitsArray[i, k].Digit != 0)
				{
					for (int l = 0; l < ColsCount; l++)
					{
						if (k != l && _digitsArray[i, l].Digit != 0 && _digitsArray[i, k].Digit == _digitsArray[i, l].Digit)
						{
							return false;
						}
					}
				}
			}
			//check byRow
			for (int k = 0; k < RowsCount; k++)
			{
				if (_digitsArray[k, j].Digit != 0)
				{
					for (int l = 0; l < RowsCount; l++)
					{
						if (k != l && _digitsArray[l, j].Digit != 0 && _digitsArray[k, j].Digit == _digitsArray[l, j].Digit)
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Works on a clone so that the trial shading and flood-fill marks never touch the live
		/// grid.
		/// </summary>
		private bool BlackTypeInsertAllowed(int posI, int posJ)
		{
			var localArray = new DigitElem[RowsCount, ColsCount];

			for (int i = 0; i < RowsCount; i++)
			{
				for (int j = 0; j < ColsCount; j++)
				{
					localArray[i, j] = _digitsArray[i, j].Clone() as DigitElem;
				}
			}

			// During generation cells are only Simple or Black, so requiring Simple neighbours
			// means no two shaded cells touch; grid edges count as allowed.
			bool upperNeighbor = posI == 0 || localArray[posI - 1, posJ].DigitState == DigitState.Simple;
			bool lowerNeighbor = posI == RowsCount - 1 || localArray[posI + 1, posJ].DigitState == DigitState.Simple;
			bool leftNeighbor = posJ == 0 || localArray[posI, posJ - 1].DigitState == DigitState.Simple;
			bool rightNeighbor = posJ == ColsCount - 1 || localArray[posI, posJ + 1].DigitState == DigitState.Simple;

			if (!leftNeighbor || !rightNeighbor || !upperNeighbor || !lowerNeighbor)
			{
				return false;
			}

			localArray[posI, posJ].DigitState = DigitState.Black;

			int i1 = -1;
			int j1 = -1;

			for (int i = 0; i < RowsCount; i++)
			{
				bool breakLoop = false;

				for (int j = 0; j < ColsCount; j++)
				{
					if (localArray[i, j].DigitState == DigitState.Simple)
					{
						i1 = i;
						j1 = j;
						breakLoop = true;
						break;
					}
				}

				if (breakLoop)
				{
					break;
				}
			}

			// The fill turns every reachable cell White, so any Simple cell left afterwards has
			// been cut off by the trial shading.
			FloodFill(localArray, i1, j1);

			for (int i = 0; i < RowsCount; i++)
			{
				for (int j = 0; j < ColsCount; j++)
				{
					if (localArray[i, j].DigitState == DigitState.Simple)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Recursive four-way fill through non-Black cells; Marked stops revisits, and the
		/// recursion can go as deep as the number of reachable cells.
		/// </summary>
		private void FloodFill(DigitElem[,] array, int i, int j)
		{
			array[i, j].DigitState = DigitState.White;
			array[i, j].Marked = true;

			if (i - 1 >= 0 && array[i - 1, j].DigitState != DigitState.Black && !array[i - 1, j].Marked)
			{
				FloodFill(array, i - 1, j);
			}

			if (i + 1 < RowsCount && array[i + 1, j].DigitState != DigitState.Black && !array[i + 1, j].Marked)
			{
				FloodFill(array, i + 1, j);
			}

			if (j - 1 >= 0 && array[i, j - 1].DigitState != DigitState.Black && !array[i, j - 1].Marked)
			{
				FloodFill(array, i, j - 1);
			}

			if (j + 1 < ColsCount && array[i, j + 1].DigitState != DigitState.Black && !array[i, j + 1].Marked)
			{
				FloodFill(array, i, j + 1);
			}
		}

		/// <summary>
		/// Converts a 1-based row-major index to row and column. With 4 columns, value 4 gives i =
		/// 1, then 0 because 4 % 4 == 0, and j = -1, then 3, so (0, 3); value 5 gives (1, 0).
		/// </summary>
		private void GetArrayItemPosition(int value, out int i, out int j)
		{
			if (value > RowsCount * ColsCount)
			{
				throw new Exception("Value can't be more then Pow(sideSize, 2)");
			}

			i = value / ColsCount;

			if (value % ColsCount == 0)
			{
				i = i - 1;
			}

			j = value % ColsCount - 1;

			if (j < 0)
			{
				j = ColsCount - 1;
			}

		}

		/// <summary>
		/// Returns 1 to count in shuffled order by swapping each position with an index from
		/// Utils.Random(count - 1).
		/// </summary>
		private int[] GenerateRandomArray(int count)
		{
			int[] randomArray = new int[count];

			for (int i = 0; i < count; i++)
			{
				randomArray[i] = i + 1;
			}

			for (int i = 0; i < count; i++)
			{
				int index = (int)Utils.Random((uint)(count - 1));
				int tmp = randomArray[i];
				randomArray[i] = randomArray[index];
				randomArray[index] = tmp;
			}

			return randomArray;

		}

		/// <summary>
		/// Sets ConformRules false on offending cells, so callers must reset the flags first.
		/// Returns 0 when solved, 1 for equal digits among non-shaded cells in a row or column, 2
		/// for touching shaded cells or no non-shaded cell, and 3 when the non-shaded cells are
		/// split. A 2 overwrites an earlier 1, and connectivity is checked only when neither was
		/// found.
		/// </summary>
		private int CheckForErrors()
		{
			int result = 0;

			for (int i = 0; i < RowsCount; i++)
			{
				for (int j = 0; j < ColsCount; j++)
				{
					if (_digitsArray[i, j].DigitState != DigitState.Black)
					{
						for (int z = 0; z < ColsCount; z++)
						{
							if (_digitsArray[i, z].DigitState != DigitState.Black 
								&& j != z 
								&& _digitsArray[i, j].Digit== _digitsArray[i, z].Digit)
							{
								_digitsArray[i, j].ConformRules = false;
								_digitsArray[i, z].ConformRules = false;
								result = 1;
							}
						}
					}

				}
			}

			for (int y = 0; y < ColsCount; y++)
			{
				for (int x = 0; x < RowsCount; x++)
				{

					if (_digitsArray[x, y].DigitState != DigitState.Black)
					{
						for (int z = 0; z < RowsCount; z++)
						{
							if (_digitsArray[z, y].DigitState != DigitState.Black 
								&& x != z 
								&& _digitsArray[x, y].Digit == _digitsArray[z, y].Digit)
							{
								_digitsArray[x, y].ConformRules = false;
								_digitsArray[z, y].ConformRules = false;
								result = 1;
							}
						}
					}

				}
			}

			for (int y = 0; y < RowsCount; y++)
			{
				for (int x = 0; x < ColsCount; x++)
				{
					if (_digitsArray[y, x].DigitState == DigitState.Black)
					{
						// Here neighbours only need to be non-Black, because the player can also
						// create White cells.
						bool upperNeighbor = y == 0 || !(_digitsArray[y - 1, x].DigitState == DigitState.Black);
						bool lowerNeighbor = y == RowsCount - 1 || !(_digitsArray[y + 1, x].DigitState == DigitState.Black);
						bool leftNeighbor = x == 0 || !(_digitsArray[y, x - 1].DigitState == DigitState.Black);
						bool rightNeighbor = x == ColsCount - 1 || !(_digitsArray[y, x + 1].DigitState == DigitState.Black);

						if (!leftNeighbor || !rightNeighbor || !upperNeighbor || !lowerNeighbor)
						{
							_digitsArray[y, x].ConformRules = false;
							result = 2;
						}
					}
				}
			}

			if (result != 0)
			{
				return result;
			}

			var localArray = new DigitElem[RowsCount, ColsCount];

			for (int i = 0; i < RowsCount; i++)
			{
				for (int j = 0; j < ColsCount; j++)
				{
					localArray[i, j] = _digitsArray[i, j].Clone() as DigitElem;
					localArray[i, j].Marked = false;
				}
			}

			int i1 = -1;
			int j1 = -1;

			for (int i = 0; i < RowsCount; i++)
			{
				bool breakLoop = false;

				for (int j = 0; j < ColsCount; j++)
				{
					if (localArray[i, j].DigitState != DigitState.Black)
					{
						i1 = i;
						j1 = j;
						breakLoop = true;
						break;
					}
				}

				if (breakLoop)
				{
					break;
				}
			}

			// No non-shaded cell means the whole grid is shaded, which is reported as 2.
			if (i1 > -1 && j1 > -1)
			{
				FloodFill(localArray, i1, j1);

				for (int i = 0; i < RowsCount; i++)
				{
					for (int j = 0; j < ColsCount; j++)
					{
						// Unreached cells are either still Simple or were already White from the
						// player and stay unmarked.
						if (localArray[i, j].DigitState == DigitState.Simple 
							|| (localArray[i, j].DigitState == DigitState.White && !localArray[i, j].Marked))
						{
							result = 3;
						}
					}
				}

				return result;
			}
			else
			{
				return 2;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Raises RuleStateRefreshed with 1, the duplicate code, because a new puzzle normally has
		/// repeated digits to resolve.
		/// </summary>
		public void PrepareField()
		{
			var digitsArray = GenerateField(RowsCount, ColsCount);

			PlayField.SetButtonsSourceImages(digitsArray);
			PlayField.RefreshButtonsState(digitsArray);

			GameStarted?.Invoke(this, EventArgs.Empty);
			RuleStateRefreshed?.Invoke(this, new RuleStateRefreshedEventArgs(1));
		}

		public void HandlePlayCommand(int posI, int posJ, MouseButton mouseButton)
		{
			// Captured at entry so that a win reports the moment of the click.
			DateTime finishDate = DateTime.Now;

			// Left click sends undecided and White cells to Black, and Black back to undecided;
			// right click marks a cell White, and White returns to undecided.
			switch (mouseButton)
			{
				case MouseButton.Left:
					switch (_digitsArray[posI, posJ].DigitState)
					{
						case DigitState.Simple:
							_digitsArray[posI, posJ].DigitState = DigitState.Black;
							break;
						case DigitState.Black:
							_digitsArray[posI, posJ].DigitState = DigitState.Simple;
							break;
						case DigitState.White:
							_digitsArray[posI, posJ].DigitState = DigitState.Black;
							break;
					}
					break;

				case MouseButton.Right:
					switch (_digitsArray[posI, posJ].DigitState)
					{
						case DigitState.Simple:
							_digitsArray[posI, posJ].DigitState = DigitState.White;
							break;
						case DigitState.Black:
							_digitsArray[posI, posJ].DigitState = DigitState.White;
							break;
						case DigitState.White:
							_digitsArray[posI, posJ].DigitState = DigitState.Simple;
							break;
					}
					break;
			}

			for (int i = 0; i < RowsCount; i++)
			{
				for (int j = 0; j < ColsCount; j++)
				{
					// Cleared before scoring because CheckForErrors only ever sets the flags
					// false.
					_digitsArray[i, j].ConformRules = true;
				}
			}

			int ruleState = CheckForErrors();

			if (ruleState == 0)
			{
				// On a solved grid, cells still undecided become White so the redraw shows the
				// finished solution.
				for (int i = 0; i < RowsCount; i++)
				{
					for (int j = 0; j < ColsCount; j++)
					{
						if (_digitsArray[i, j].DigitState == DigitState.Simple)
						{
							_digitsArray[i, j].DigitState = DigitState.White;
						}
					}
				}
			}

			RuleStateRefreshed?.Invoke(this, new RuleStateRefreshedEventArgs(ruleState));

			PlayField.RefreshButtonsState(_digitsArray);

			if (ruleState == 0)
			{
				_gameInProgress = false;

				PlayField.HandleFinishGame();

				GameFinished?.Invoke(this, new GameFinishEventArgs(true, GameLevel, finishDate));
			}
		}

		/// <summary>
		/// Does nothing unless a game is running; shows the stored solution instead of the live
		/// grid and reports a loss.
		/// </summary>
		public void GiveUpCommand()
		{
			if (!_gameInProgress)
			{
				return;
			}

			PlayField.RefreshButtonsState(_digitsArrayFull);
			PlayField.HandleFinishGame();
			GameFinished?.Invoke(this, new GameFinishEventArgs(false, GameLevel, DateTime.Now));

			_gameInProgress = false;
		}
		#endregion
	}
}
