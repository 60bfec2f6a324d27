/*
 * Runs PlayFieldPresenter against a view that only records what it is handed, counting the
 * presenter's events in lists. The tests check three things: a new field is solvable under the
 * Hitori rules; each click reports the broken rule as an error number; giving up finishes the game
 * once. xUnit builds a new instance for each test, so the lists and counters start empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xunit;

namespace Hitori.Tests
{
	/// <summary>
	/// Records what PlayFieldPresenter hands to its view.
	/// </summary>
	class RecordingPlayField : IPlayFieldControl
	{
		/// <summary>
		/// The tests write digits into this array and expect the presenter's checks to see them, so
		/// they rely on it being the presenter's own field.
		/// </summary>
		public DigitElem[,] Source;
		public DigitElem[,] LastState;
		public int FinishCalls;

		public void SetButtonsSourceImages(DigitElem[,] array) { Source = array; }
		public void RefreshButtonsState(DigitElem[,] fieldArray) { LastState = fieldArray; }
		public void HandleFinishGame() { FinishCalls++; }
	}

	public class PlayFieldPresenterTests
	{
		readonly RecordingPlayField _view = new RecordingPlayField();
		readonly PlayFieldPresenter _presenter = new PlayFieldPresenter();
		readonly List<int> _ruleStates = new List<int>();
		readonly List<GameFinishEventArgs> _finishes = new List<GameFinishEventArgs>();
		int _starts;

		public PlayFieldPresenterTests()
		{
			_presenter.GameStarted += (s, e) => _starts++;
			_presenter.RuleStateRefreshed += (s, e) => _ruleStates.Add(e.ErrorNumber);
			_presenter.GameFinished += (s, e) => _finishes.Add(e);
		}

		void NewGame(int rows, int cols, LevelType level)
		{
			// As MainWindowPresenter and PlayFieldControl's constructor join them.
			_presenter.PlayField = _view;
			_presenter.RowsCount = rows;
			_presenter.ColsCount = cols;
			_presenter.GameLevel = level;
			_presenter.PrepareField();
		}

		/// <summary>
		/// Returns the error number of the latest RuleStateRefreshed, so every play is expected to
		/// raise that event.
		/// </summary>
		int Click(int i, int j, MouseButton button)
		{
			_presenter.HandlePlayCommand(i, j, button);
			return _ruleStates.Last();
		}

		[Fact]
		public void NewGame_HandsOverAFieldOfDigitsWithAValidSolution()
		{
			NewGame(9, 9, LevelType.MEDIUM);

			Assert.Equal(1, _starts);
			// A fresh, all-undecided field already reports error 1, the repeated-digit rule.
			Assert.Equal(new[] { 1 }, _ruleStates);
			Assert.Equal(9, _view.Source.GetLength(0));
			Assert.Equal(9, _view.Source.GetLength(1));
			Assert.All(_view.Source.Cast<DigitElem>(), d =>
			{
				Assert.Equal(DigitState.Simple, d.DigitState);
				Assert.InRange(d.Digit, 1, 17);
			});
			var digits = (DigitElem[,])_view.Source.Clone();

			// Giving up hands the view the solution, which the loops below check against all three
			// rules.
			_presenter.GiveUpCommand();
			DigitElem[,] solution = _view.LastState;
			bool[,] shaded = new bool[9, 9];
			for (int i = 0; i < 9; i++)
				for (int j = 0; j < 9; j++)
					shaded[i, j] = solution[i, j].DigitState == DigitState.Black;

			for (int i = 0; i < 9; i++)
			{
				for (int j = 0; j < 9; j++)
				{
					// Shaded cells may not touch across an edge; checking only the right and lower
					// neighbour covers every pair once.
					Assert.False(shaded[i, j] && i + 1 < 9 && shaded[i + 1, j], "shaded cells touch");
					Assert.False(shaded[i, j] && j + 1 < 9 && shaded[i, j + 1], "shaded cells touch");
					for (int k = 0; k < 9; k++)
					{
						Assert.False(k != j && !shaded[i, j] && !shaded[i, k] && digits[i, j].Digit == digits[i, k].Digit, "digit repeats in a row");
						Assert.False(k != i && !shaded[i, j] && !shaded[k, j] && digits[i, j].Digit == digits[k, j].Digit, "digit repeats in a column");
					}
				}
			}
			// Every unshaded cell must lie in the one connected region reached from the first
			// unshaded cell.
			Assert.Equal(shaded.Cast<bool>().Count(s => !s), CountConnectedUnshaded(shaded));
		}

		/// <summary>
		/// Depth-first flood fill. The seed loop stops at the first unshaded cell in row-major
		/// order. Cells off the grid, already seen or shaded are skipped. Returns that region's
		/// size, or 0 when every cell is shaded.
		/// </summary>
		static int CountConnectedUnshaded(bool[,] shaded)
		{
			int rows = shaded.GetLength(0), cols = shaded.GetLength(1);
			var seen = new bool[rows, cols];
			var stack = new Stack<Tuple<int, int>>();
			for (int i = 0; i < rows * cols && stack.Count == 0; i++)
				if (!shaded[i / cols, i % cols])
					stack.Push(Tuple.Create(i / cols, i % cols));
			int count = 0;
			while (stack.Count > 0)
			{
				var c = stack.Pop();
				if (c.Item1 < 0 || c.Item2 < 0 || c.Item1 >= rows || c.Item2 >= cols || seen[c.Item1, c.Item2] || shaded[c.Item1, c.Item2])
					continue;
				seen[c.Item1, c.Item2] = true;
				count++;
				stack.Push(Tuple.Create(c.Item1 + 1, c.Item2));
				stack.Push(Tuple.Create(c.Item1 - 1, c.Item2));
				stack.Push(Tuple.Create(c.Item1, c.Item2 + 1));
				stack.Push(Tuple.Create(c.Item1, c.Item2 - 1));
			}
			return count;
		}

		[Fact]
		public void Play_ReportsEachBrokenRuleAndWinsOnASolution()
		{
			NewGame(3, 3, LevelType.HARD);
			// The view's digits are replaced by a known 3×3 grid so each error can be traced.
			byte[,] grid = { { 1, 1, 2 }, { 2, 3, 1 }, { 3, 2, 4 } };
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					_view.Source[i, j].Digit = grid[i, j];

			// (1,0) holds a 2, so shading it leaves the two 1s of row 0 repeating, and (0,1) is
			// flagged.
			Assert.Equal(1, Click(1, 0, MouseButton.Left));   // the 1s of the first row repeat
			Assert.Equal(DigitState.Black, _view.LastState[1, 0].DigitState);
			Assert.False(_view.LastState[0, 1].ConformRules);
			Assert.Equal(2, Click(0, 0, MouseButton.Left));   // two shaded cells touch
			// A second left click on a shaded cell makes it undecided again.
			Assert.Equal(1, Click(0, 0, MouseButton.Left));   // unshaded again
			Assert.Equal(DigitState.Simple, _view.LastState[0, 0].DigitState);
			// (0,1) and (1,0) shaded end all repeats, but they wall (0,0) off from the other
			// cells.
			Assert.Equal(3, Click(0, 1, MouseButton.Left));   // the corner is cut off

			// The right button toggles between White and undecided.
			Click(2, 2, MouseButton.Right);
			Assert.Equal(DigitState.White, _view.LastState[2, 2].DigitState);
			Click(2, 2, MouseButton.Right);
			Assert.Equal(DigitState.Simple, _view.LastState[2, 2].DigitState);
			Assert.Empty(_finishes);

			// With only (0,1) shaded, rows and columns have no repeats and (0,0) joins through
			// (1,0), so the game is won.
			Assert.Equal(0, Click(1, 0, MouseButton.Left));
			GameFinishEventArgs finish = Assert.Single(_finishes);
			Assert.True(finish.WasVictory);
			Assert.Equal(LevelType.HARD, finish.Level);
			Assert.Equal(1, _view.FinishCalls);
			// The other 8 cells end White, including (2,2), which the right clicks had left
			// undecided.
			Assert.Equal(8, _view.LastState.Cast<DigitElem>().Count(d => d.DigitState == DigitState.White));
			Assert.Equal(DigitState.Black, _view.LastState[0, 1].DigitState);
		}

		[Fact]
		public void GiveUp_ShowsTheSolutionOnce()
		{
			NewGame(5, 5, LevelType.EASY);
			_presenter.HandlePlayCommand(0, 0, MouseButton.Right);

			_presenter.GiveUpCommand();
			GameFinishEventArgs finish = Assert.Single(_finishes);
			Assert.False(finish.WasVictory);
			Assert.Equal(LevelType.EASY, finish.Level);
			// The solution comes in another array than the field the player marked.
			Assert.NotSame(_view.Source, _view.LastState);
			Assert.DoesNotContain(_view.LastState.Cast<DigitElem>(), d => d.DigitState == DigitState.Simple);
			Assert.Equal(1, _view.FinishCalls);

			// The game has already ended, so this second call raises nothing.
			_presenter.GiveUpCommand();
			Assert.Single(_finishes);
			Assert.Equal(1, _view.FinishCalls);
		}
	}
}
