using System;
using System.IO;
using System.Media;
using System.Windows.Controls;
using System.Windows.Resources;

namespace Hitori
{
	/// <summary>
	/// Builds the play field for the configured level, reacts to field events and drives the timer,
	/// music, sounds and dialogs.
	/// </summary>
	public class MainWindowPresenter
	{
		IMainForm _view = null;
		PlayFieldControl _playField = null;
		PlayFieldPresenter _playFieldPresenter = new PlayFieldPresenter();

		LevelType _level;
		LevelSettings _settings;
		/// <summary>
		/// Decides whether Handle_NewGame_OR_GiveUp starts a game or gives one up. GameStarted sets
		/// it and GameFinished clears it.
		/// </summary>
		bool _gameStarted = false;
		/// <summary>
		/// Victory and defeat sounds share this player, so starting one replaces the other, and
		/// StopSound stops whichever is playing.
		/// </summary>
		SoundPlayer _sp = new SoundPlayer();

		public IMainForm Form
		{
			get { return _view; }
			set { _view = value; }
		}

		public MainWindowPresenter()
		{
			_playFieldPresenter.GameStarted += Field_GameStarted;
			_playFieldPresenter.GameFinished += Field_GameFinished;
			_playFieldPresenter.RuleStateRefreshed += RuleState_Changed;
		}

		void Field_GameStarted(object sender, EventArgs e)
		{
			_gameStarted = true;
			_view.Handle_GameStarted();

			GameConfig cfg = GameConfigHelper.GetConfigSection();

			if (cfg != null && cfg.EnableMusic == true)
			{
				MusicDispatcherMCI.Instance.Start();
			}
		}

		void Field_GameFinished(object sender, GameFinishEventArgs e)
		{
			_gameStarted = false;
			_view.Handle_GameFinished(e);
			MusicDispatcherMCI.Instance.Stop();
		}

		void RuleState_Changed(object sender, RuleStateRefreshedEventArgs e)
		{
			// Hints are shown only on easy and normal levels or on custom
			// level but only when the user specified it
			bool hintsAllowed = _level == LevelType.EASY
				|| _level == LevelType.MEDIUM
				|| (_level == LevelType.CUSTOM && _settings.Hints);

			// Zero hides the hint. Otherwise the field's error number selects the rule hint to
			// show.
			_view.SetRuleHintVisibility((hintsAllowed) ? e.ErrorNumber : 0);
		}

		private void InitGameLevel()
		{
			GameConfig cfg = GameConfigHelper.GetConfigSection();

			// Without a config section, _level and _settings keep their earlier values.
			if (cfg == null)
				return;

			// An unknown level string leaves _level unchanged.
			switch (cfg.Level)
			{
				case "EASY":
					_level = LevelType.EASY;
					break;
				case "MEDIUM":
					_level = LevelType.MEDIUM;
					break;
				case "HARD":
					_level = LevelType.HARD;
					break;
				case "VERY_HARD":
					_level = LevelType.VERY_HARD;
					break;
				case "CUSTOM":
					_level = LevelType.CUSTOM;
					// _settings is only assigned here, and it is only read when the level is
					// CUSTOM.
					_settings = cfg.CustomLevelSettings;
					break;
			}
		}

		public void Handle_NewGame_OR_GiveUp()
		{
			if (_gameStarted == false)
			{
				//remove the old field
				if (_playField != null)
				{
					_view.RemoveField();
				}

				InitGameLevel();
				// The level must be read before the field is built, because the grid size and hint
				// flag depend on it.
				_playFieldPresenter.GameLevel = _level;

				// Hints are shown only on easy and normal levels or on custom
				// level but only when the user specified it
				bool hintsAllowed = _level == LevelType.EASY
					|| _level == LevelType.MEDIUM
					|| (_level == LevelType.CUSTOM && _settings.Hints);

				switch (_level)
				{
					case LevelType.EASY:
						// Create a new field control and set the properties for EASY level
						_playField = new PlayFieldControl(
							_playFieldPresenter,
							5, //field rows
							5, //field columns
							new System.Windows.Size(72.0, 72.0), //cell outer size
							new System.Windows.Size(22.0, 28.0), //cell inner size
							10, //font size
							hintsAllowed);
						break;

					case LevelType.MEDIUM:
					case LevelType.HARD:
						// Create a new field control and set the properties for MEDIUM 
						// or HARD level
						_playField = new PlayFieldControl(
							_playFieldPresenter,
							9, //field rows
							9, //field columns
							new System.Windows.Size(47.0, 47.0), //cell outer size
							new System.Windows.Size(20.0, 26.0), //cell inner size
							7, //font size
							hintsAllowed);
						break;

					case LevelType.VERY_HARD:
						// Create a new field control and set the properties for VERY_HARD level
						_playField = new PlayFieldControl(
							_playFieldPresenter,
							14, //field rows
							14, //field columns
							new System.Windows.Size(32.0, 32.0), //cell outer size
							new System.Windows.Size(11.0, 14.0), //cell inner size
							4, //font size
							hintsAllowed);
						break;

					case LevelType.CUSTOM:
						// Create a new field control and set the properties for CUSTOM level
						int cols = _settings.Width;
						int rows = _settings.Height;
						// A custom grid takes its rows from Height and its columns from Width.
						_playField = new PlayFieldControl(
							_playFieldPresenter,
							rows, //field rows
							cols, //field columns
							new System.Windows.Size(32.0, 32.0), //cell outer size
							new System.Windows.Size(18.0, 24.0), //cell inner size
							4, //font size
							hintsAllowed);
						break;
				}

				_playField.SetValue(System.Windows.Controls.Panel.ZIndexProperty, 1);
				_playField.Visibility = System.Windows.Visibility.Visible;

				// The field is prepared before it is shown and before the clock starts.
				_playFieldPresenter.PrepareField();

				_view.ShowField(_playField);
				_view.SetPlayingBackground();
				_view.StartTimer();
			}
			else
			{
				_view.StopTimer();
				_playFieldPresenter.GiveUpCommand();
			}
		}

		internal void ShowOptions()
		{
			var view = new OptionsWindow();
			view.Owner = _view as System.Windows.Window;
			bool? result = view.ShowDialog();

			// With no game running, nothing more happens here: music starts on the next
			// GameStarted, and the level is read on the next new game.
			if (_gameStarted == false)
				return;	// do nothing

			GameConfig cfg = GameConfigHelper.GetConfigSection();

			// if changes were saved then process them
			if (result.HasValue && result.Value == true)
			{
				if (cfg != null)
				{
					// if the music state was changed somehow, then update it
					if (MusicDispatcherMCI.Instance.IsPlaying != cfg.EnableMusic)
					{
						if (cfg.EnableMusic == true)
						{
							MusicDispatcherMCI.Instance.Start();
						}
						else
						{
							MusicDispatcherMCI.Instance.Stop();
						}
					}
				}
			}

			// if changes were saved and level was changed
			// start a new game
			if (result.HasValue && result.Value == true && view.IsLevelChanged)
			{
				// Cleared so that the call below builds a new field instead of giving up.
				_gameStarted = false;
				try
				{
					view.Cursor = System.Windows.Input.Cursors.Wait;
					Handle_NewGame_OR_GiveUp();
				}
				finally
				{
					view.Cursor = System.Windows.Input.Cursors.Arrow;
				}
			}
		}

		internal void ShowRules()
		{
			var view = new RulesWindow();
			view.Owner = _view as MainWindow;

			// Copies minimize and maximize of the dialog onto the main window.
			view.StateChanged += (s1, e1) =>
			{
				(_view as MainWindow).WindowState = view.WindowState;
			};

			view.ShowDialog();
		}

		internal void ShowStrategy()
		{
			var view = new StrategyWindow();
			view.Owner = _view as MainWindow;
			view.ShowDialog();
		}

		internal void ShowResults()
		{
			var view = new ResultsWindow();
			view.Owner = _view as MainWindow;
			view.ShowDialog();
		}

		internal void ShowAbout()
		{
			var view = new AboutWindow();
			view.Owner = _view as MainWindow;

			view.StateChanged += (s1, e1) =>
			{
				(_view as MainWindow).WindowState = view.WindowState;
			};

			view.ShowDialog();
		}

		internal void PlayVictorySound()
		{
			GameConfig cfg = GameConfigHelper.GetConfigSection();

			if (cfg != null && cfg.EnableSounds == true)
			{
				try
				{
					StreamResourceInfo sri = App.GetResourceStream(new Uri(@"/Sounds/victory.wav", UriKind.RelativeOrAbsolute));
					// Play has read the previous sound's stream into memory, so it is closed here.
					_sp.Stream?.Dispose();
					_sp.Stream = sri.Stream;
					_sp.Play();
				}
				catch
				{
					//
					// Don't need to track a simple problem
					// of playing finish sound if input device 
					// isn't connected
					//
				}
			}
		}

		internal void PlayDefeatSound()
		{
			GameConfig cfg = GameConfigHelper.GetConfigSection();

			if (cfg != null && cfg.EnableSounds == true)
			{
				try
				{
					StreamResourceInfo sri = App.GetResourceStream(new Uri(@"/Sounds/defeat.wav", UriKind.RelativeOrAbsolute));
					// Play has read the previous sound's stream into memory, so it is closed here.
					_sp.Stream?.Dispose();
					_sp.Stream = sri.Stream;
					_sp.Play();
				}
				catch
				{
					//
					// Don't need to track a simple problem
					// of playing finish sound if input device 
					// isn't connected
					//
				}
			}
		}

		internal void StopSound()
		{
			_sp.Stop();
		}
	}

}
