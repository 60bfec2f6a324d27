/*
 * Shows the result of a finished game and lets the player submit it. The caller sets Time and
 * Level before the window loads. The Loaded handler then fills the time and level labels and
 * pre-fills name and country from the saved game config. Submitting packs these into a
 * TransferingResultData and hands it to the presenter. On success it disables the submit button,
 * and in either case it writes the name and country back to the config.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Hitori.Common;
using System.Windows.Controls;

namespace Hitori
{
    public partial class VictoryWindow
    {
        public static RoutedCommand OKCommand = new RoutedCommand();
        /// <summary>
        /// Receives the result in btSubmit_Click, which reads its boolean return value.
        /// </summary>
        VictoryWindowPresenter _presenter;
        /// <summary>
        /// Set by the caller before the window is shown, because the Loaded handler formats it into
        /// the time label.
        /// </summary>
        TimeSpan _timeSpan;
        /// <summary>
        /// Also set before showing; it picks the level label and is checked first on submit, so
        /// custom levels are never sent.
        /// </summary>
        LevelType _levelType;

        #region Constructors
        public VictoryWindow()
        {
            InitializeComponent();

            // A fresh presenter per window; callers may replace it through Presenter before
            // submitting.
            Presenter = new VictoryWindowPresenter();

            CommandBindings.Add(new CommandBinding(OKCommand, OKCommandExecute, (o, e) => 
            {
                e.CanExecute = true;
            }));

            // Label setup waits for Loaded so that Time and Level, assigned after construction,
            // are already in place.
            Loaded += VictoryWindow_Loaded;
        }
        #endregion

        #region Properties
        public VictoryWindowPresenter Presenter
        {
            get { return _presenter; }
            set { _presenter = value; }
        }

        public TimeSpan Time
        {
            get { return _timeSpan; }
            set { _timeSpan = value; }
        }

        public LevelType Level
        {
            get { return _levelType; }
            set { _levelType = value; }
        }

        /// <summary>
        /// Backed directly by the text boxes, so values set here before Loaded can be overwritten
        /// by the saved config.
        /// </summary>
        public string PlayerName
        {
            get { return tbName.Text; }
            set { tbName.Text = value; }
        }

        public string Country
        {
            get { return tbCountry.Text; }
            set { tbCountry.Text = value; }
        }
        #endregion

        /// <summary>
        /// Swaps the button's sprite positions along with IsEnabled; the disabled set differs only
        /// in its second value, so the button also looks disabled.
        /// </summary>
        void SetSubmitEnabled(bool isEnabled)
        {
            this.btSubmit.IsEnabled = isEnabled;

            if (isEnabled)
            {
                this.btSubmit._BasePosition = "53; 339; 122; 37";
                this.btSubmit._OverPosition = "186; 339; 122; 37";
                this.btSubmit._ClickPosition = "321; 339; 122; 37";
            }
            else
            {
                this.btSubmit._BasePosition = "53; 91; 122; 37";
                this.btSubmit._OverPosition = "186; 91; 122; 37";
                this.btSubmit._ClickPosition = "321; 91; 122; 37";
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                OKCommand.Execute(null, null);
                e.Handled = true;
            }
        }

        private void OKCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }

        private void btSubmit_Click(object sender, MouseButtonEventArgs e)
        {
            // Checked before the name, so a custom-level game shows the custom-level message even
            // if the name is empty.
            if (Level == LevelType.CUSTOM)
            {
                // Custom level is not a built-in level
                MessageBox.Show(Constants.SUBMIT_CUSTOM_LEVEL, Constants.WINDOW_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (String.IsNullOrEmpty(this.tbName.Text))
            {
                // Name is null or empty
                MessageBox.Show("Name must be entered", Constants.WINDOW_HEADER);
                return;
            }

            bool submitResult;
             // The wait cursor is restored in finally, so an exception from SubmitResult still
             // resets it before propagating.
             this.Cursor = Cursors.Wait;
            try
            {
            // Let's send the Result!
            TransferingResultData result = new TransferingResultData
            {
                PlayerName = this.PlayerName,
                PlayerCountry = this.Country,
                GameLevel = (int)this.Level,
                GameTime = new DateTime(1900, 1, 1).Add(this.Time)
            };

            // GameTime is the elapsed TimeSpan added to 1 January 1900. For example, 2 minutes 5
            // seconds becomes 1900-01-01 00:02:05.
            submitResult = Presenter.SubmitResult(result);
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }
            if (submitResult)
            {
                // Disabling after success stops the same result from being sent twice; a failure
                // leaves the button enabled for a retry.
                SetSubmitEnabled(false);
                lblSubmitted.Visibility = Visibility.Visible;
            }
            else
            {
                // Submit was unsuccessful
                MessageBox.Show(Constants.SUBMIT_ERROR_TEXT, Constants.WINDOW_HEADER, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
                // Runs whether or not the submit succeeded, but not after the early returns, so
                // the entered name and country pre-fill the next victory window.
                GameConfig config = GameConfigHelper.GetConfigSection();
                if (config != null)
                {
                    config.CurrentPlayer = this.PlayerName;
                    config.CurrentCountry = this.Country;
                    GameConfigHelper.SaveConfigSection(config);
                }
        }

        /// <summary>
        /// The time label uses whole minutes, seconds and hundredths. For example, 1 min 5.237 s
        /// gives 01:05:23, and minutes are not wrapped at 60.
        /// </summary>
        private void VictoryWindow_Loaded(object sender, RoutedEventArgs e)
        {
            SetSubmitEnabled(true);
            lblSubmitted.Visibility = Visibility.Collapsed;

            // Setting TIME
            lblTime.Content = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)this.Time.TotalMinutes, this.Time.Seconds, this.Time.Milliseconds / 10);

            // Setting Level
            switch (Level)
            {
                // A level value outside these five cases leaves the label's previous content
                // unchanged.
                case LevelType.EASY:
                    lblLevel.Content = "Easy";
                    break;
                case LevelType.MEDIUM:
                    lblLevel.Content = "Medium";
                    break;
                case LevelType.HARD:
                    lblLevel.Content = "Hard";
                    break;
                case LevelType.VERY_HARD:
                    lblLevel.Content = "Very Hard";
                    break;
                case LevelType.CUSTOM:
                    lblLevel.Content = "Custom";
                    break;
            }

            // Setting NAME
            GameConfig config = GameConfigHelper.GetConfigSection();
            if (config != null)
            {
                // Replaces any name or country set before showing, whenever a config section
                // exists.
                this.PlayerName = config.CurrentPlayer;
                this.Country = config.CurrentCountry;
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Only a left-button press on the image named imgMain starts a window drag.
            if (e.Source is Image && ((Image)(e.Source)).Name == "imgMain" && e.LeftButton == MouseButtonState.Pressed && e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }

            base.OnMouseDown(e);
        }
    }
}
