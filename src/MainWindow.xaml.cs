/*
 * Runs the game's main window as the view for MainWindowPresenter: the button handlers pass work
 * to the presenter, and the presenter calls back through the IMainForm members to run the clock,
 * place or remove the play field and report how a game ended. While HasWindowShowed is false, the
 * constructor first puts resource bytes in front of Constants.MESSAGE. It then runs the
 * registration check and, if the program is not registered, shows TrialWindow as a modal dialog
 * and closes itself if that dialog returns false. After a win, a VictoryWindow opens half a second
 * later and a pool thread fades this window out. Closing the VictoryWindow stops the fade and puts
 * the opacity back.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Resources;
using System.IO;
using System.ServiceModel;
using System.Windows.Controls;
using System.Threading;
using Hitori.Common;

namespace Hitori
{
	public partial class MainWindow : Window, IMainForm
	{
		#region Fields

		/// <summary>
		/// Set in the constructor, and its Form points back to this window so the presenter can
		/// drive the view.
		/// </summary>
		public MainWindowPresenter Presenter { get; set; }

		private const int VICTORY_WINDOW_WIDTH = 204,
						  VICTORY_WINDOW_HEIGHT = 148,
						  PLAY_FIELD_WIDTH_S = 660,
						  PLAY_FIELD_WIDTH_L = 717;

        /// <summary>
        /// The constructor only reads this flag and does not set it; while it is false, the
        /// resource and registration steps below run.
        /// </summary>
        public static bool HasWindowShowed { get; set; }

		#endregion

		#region Constructors

		public MainWindow()
		{
			InitializeComponent();
			// XAML bindings resolve against this window's own properties.
			DataContext = this;
			Presenter = new MainWindowPresenter();
			// Form must be set before any button can reach the presenter, because the presenter's
			// calls come back through it.
			Presenter.Form = this;
			Closed += new EventHandler(MainWindow_Closed);

            if (!HasWindowShowed)
            {
                try
                {
                    // The Base64 text of the resource bytes is inserted at the start of
                    // Constants.MESSAGE. TrialWindow.btnRegister_Click later uses that value, so
                    // this must run before the trial dialog is shown.
                    StreamResourceInfo s = Application.GetResourceStream(new Uri("/OnlineScoreData", UriKind.Relative));
                    var b = new byte[s.Stream.Length];
                    s.Stream.Read(b, 0, b.Length);
                    Constants.MESSAGE = Constants.MESSAGE.Insert(0, Convert.ToBase64String(b));
                }
                catch
                {
                    // Just if resource with addded key message does not exist for some reason all work as usual
                }

                bool isRegistered, isDateRangesOk;
                DateTime releaseDate;
                Utils.ProcessRegistrationInfo(out isRegistered, out isDateRangesOk, out releaseDate);

                if (!isRegistered)
                {
                    TrialWindow trialWindow = new TrialWindow();
                    trialWindow.IsDateRangesOk = isDateRangesOk;
                    // Convert.ToInt32 rounds rather than truncating, so 10.4 days since
                    // releaseDate gives 10 and 10.6 gives 11.
                    trialWindow.ExpiredDaysCount = Convert.ToInt32(DateTime.Now.Subtract(releaseDate).TotalDays);
                    // Copies the dialog's window state onto this window, so minimizing the dialog
                    // also minimizes the window behind it.
                    trialWindow.StateChanged += delegate
                    {
                        WindowState = trialWindow.WindowState;
                    };

                    // TrialWindow returns true only from Try or from a successful registration;
                    // Exit or closing the dialog returns false, and this window then closes.
                    bool? dialogResult = trialWindow.ShowDialog();
                    if (!dialogResult.Value)
                    {
                        Close();
                    }
                }
            }
		}

		#endregion

		private void SetOpacity()
		{
		}

		#region Event handlers

		/// <summary>
		/// The window can only be dragged by its two background images, and only when the left
		/// button is both pressed and the button that changed.
		/// </summary>
		protected override void OnMouseDown(MouseButtonEventArgs e)
		{
			var img = e.Source as System.Windows.Controls.Image;
			if (img != null)
			{
				if (img.Name == "imgMain" || img.Name == "imgPlayField")
				{
					if (e.LeftButton == MouseButtonState.Pressed)
					{
						if (e.ChangedButton == MouseButton.Left)
						{
							DragMove();
						}
					}
				}
			}

			base.OnMouseDown(e);
		}

		private void MainWindow_Closed(object sender, EventArgs e)
		{
			
		}

		private void btnMinimize_Click(object sender, MouseButtonEventArgs e)
		{
			WindowState = WindowState.Minimized;
		}

		private void btnClose_Click(object sender, MouseButtonEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The wait cursor covers the presenter call, and finally puts the arrow back even if the
		/// call throws; the handlers below work the same way.
		/// </summary>
		private void btnStartFinish_Click(object sender, MouseButtonEventArgs e)
		{
			Cursor = Cursors.Wait;
			try
			{
				Presenter.Handle_NewGame_OR_GiveUp();
			}
			finally
			{
				Cursor = Cursors.Arrow;
			}
		}

		private void btnOptions_Click(object sender, MouseButtonEventArgs e)
		{
			Cursor = Cursors.Wait;
			try
			{
				Presenter.ShowOptions();
			}
			finally
			{
				Cursor = Cursors.Arrow;
			}
		}

		private void btnRules_Click(object sender, MouseButtonEventArgs e)
		{
			Cursor = Cursors.Wait;
			try
			{
				Presenter.ShowRules();
			}
			finally
			{
				Cursor = Cursors.Arrow;
			}
		}

		private void btnStrategy_Click(object sender, MouseButtonEventArgs e)
		{
			Cursor = Cursors.Wait;
			try
			{
				Presenter.ShowStrategy();
			}
			finally
			{
				Cursor = Cursors.Arrow;
			}
		}

		private void btnResults_Click(object sender, MouseButtonEventArgs e)
		{
			Cursor = Cursors.Wait;
			try
			{
				Presenter.ShowResults();
			}
			finally
			{
				Cursor = Cursors.Arrow;
			}
		}

		private void btnAbout_Click(object sender, MouseButtonEventArgs e)
		{
			Cursor = Cursors.Wait;
			try
			{
				Presenter.ShowAbout();
			}
			finally
			{
				Cursor = Cursors.Arrow;
			}
		}

		#endregion

		#region Implementation of IMainForm

		public TimeSpan GameClockTS
		{
			get { return gameClock.Time; }
		}

		public void Handle_GameStarted()
		{
			// While a game runs, the start/finish button uses the sprite rows whose second value
			// is 288, with the base, over and click states 152 apart on the first value.
			// Handle_GameFinished restores row 0.
			btnStartFinish._BasePosition = "0; 288; 151; 46";
			btnStartFinish._OverPosition = "152; 288; 151; 46";
			btnStartFinish._ClickPosition = "304; 288; 151; 46";
		}

		public void Handle_GameFinished(GameFinishEventArgs e)
		{
			SetRuleHintVisibility(0);

			if (e.WasVictory)
			{
				// The clock stops at the finish date, so the time shown leaves out the delay
				// before the dialog appears.
				gameClock.Stop(e.FinishDate);
				TimeSpan time = GameClockTS;
				VictoryWindow victoryWindow = new VictoryWindow()
				{
					Owner = this,
					Time = time,
					Level = e.Level
				};

				// This method returns at once, so the victory sound starts straight away; a pool
				// thread waits 500 ms and then queues ShowDialog on the UI thread.
				ThreadPool.QueueUserWorkItem(s =>
				{
					Thread.Sleep(500);
					Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
						(Action)delegate
						{
							victoryWindow.Loaded += new RoutedEventHandler(victoryWindow_Loaded);
							victoryWindow.Closed += new EventHandler(victoryWindow_Closed);
							victoryWindow.ShowDialog();
						}
						);
				});
				Presenter.PlayVictorySound();
			}
			else
			{
				gameClock.Stop();
				Presenter.PlayDefeatSound();
			}

			btnStartFinish._BasePosition = "0; 0; 151; 46";
			btnStartFinish._OverPosition = "152; 0; 151; 46";
			btnStartFinish._ClickPosition = "304; 0; 151; 46";
		}

		/// <summary>
		/// These fields are shared by the fade thread and the victory window handlers. syncRoot
		/// serializes Loaded and Closed, isEnded stops the fade, isFadeFinished reports that the
		/// loop has exited, and opacity holds the value to restore.
		/// </summary>
		private double opacity = 1.0d;
		private object syncRoot = new object();
		private volatile bool isEnded;
		private volatile bool isFadeFinished;

		void victoryWindow_Loaded(object sender, RoutedEventArgs e)
		{
			lock (syncRoot)
			{
				isEnded = false;
				ThreadPool.QueueUserWorkItem(s =>
				{
					// Opacity may only be read on the UI thread, so it is copied into the field
					// through the dispatcher.
					Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate
					{
						opacity = Opacity;
					});

					// Starting from 1.0, the loop takes about 100 steps of 0.01, 10 ms apart, so
					// the fade lasts roughly one second.
					for (var i = opacity; i > 0; i -= 0.01)
					{
						if (isEnded)
						{
							break;
						}
						Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate
						{
							// A step that was queued before the close but runs after it does
							// nothing, so it cannot undo the restored opacity.
							if (!isEnded)
							{
								Opacity = i;
							}
						});

						Thread.Sleep(10);
					}

					// This is set whether the loop ran to the end or broke out on isEnded.
					isFadeFinished = true;
				});
			}
		}

		void victoryWindow_Closed(object sender, EventArgs e)
		{
			lock (syncRoot)
			{
				isEnded = true;
				// The wait lasts at most about one 10 ms sleep of the fade loop. Only after it are
				// the opacity restore and sound stop queued, behind any fade steps already waiting
				// on the dispatcher.
				SpinWait.SpinUntil(() => isFadeFinished);
				Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate
				{
					Opacity = opacity;
					Presenter.StopSound();
				});
			}
		}

		/// <summary>
		/// 0 hides the hint and 1 to 3 set its text. Any other value shows the label with whatever
		/// text it last had.
		/// </summary>
		public void SetRuleHintVisibility(int errorNum)
		{
			if (errorNum == 0)
			{
				lblRuleHint.Visibility = Visibility.Collapsed;
			}
			else
			{
				switch (errorNum)
				{
					case 1: lblRuleHint.Text = "Click on Red cells to delete duplication on rows and columns"; break;
					case 2: lblRuleHint.Text = "Black cells cannot be placed near each other"; break;
					case 3: lblRuleHint.Text = "All non-duplicated cells must connect in a single continuous path"; break;
				}
				lblRuleHint.Visibility = Visibility.Visible;
			}
		}

		public void ShowField(IPlayFieldControl _playField)
		{
			var playField = _playField as System.Windows.Controls.Control;
			if (!layoutRoot.Children.Contains(playField))
			{
				// Centres the field on the point (460, 404); for example, a field 300 wide and 200
				// high gets left 310 and top 304. The Contains check keeps the same control from
				// being added twice.
				var x = 460.0d - (playField.Width / 2.0d);
				var y = 404.0d - (playField.Height / 2.0d);
				playField.SetValue(Canvas.LeftProperty, x);
				playField.SetValue(Canvas.TopProperty, y);
				layoutRoot.Children.Add(playField);
			}
		}

		public void RemoveField()
		{
			// Walking the list backward keeps RemoveAt from shifting the children still to be
			// checked, so every IPlayFieldControl child is removed.
			for (var i = layoutRoot.Children.Count - 1; i >= 0; i--)
			{
				if (layoutRoot.Children[i] is IPlayFieldControl)
				{
					layoutRoot.Children.RemoveAt(i);
				}
			}
		}

		public void SetPlayingBackground()
		{
			// This image is also one of the drag handles in OnMouseDown.
			imgPlayField.Visibility = Visibility.Visible;
		}

		public void StartTimer()
		{
			gameClock.Start();
		}

		public void StopTimer()
		{
			gameClock.Stop();
		}

		#endregion

	}
}
