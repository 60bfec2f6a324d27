/*
 * Code-behind for an options dialog that loads game settings from the config section into its
 * controls on load and writes them back only when OK runs. Pressing a width or height button
 * starts a 50 ms timer whose ticks step the matching label through the dispatcher, once at once
 * and then repeatedly after a short pause, until the mouse is released or the value reaches a
 * bound. The `_isLevelChanged` flag records level, hint or custom-size edits so the caller can
 * read `IsLevelChanged` after the dialog closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;
using Hitori.Controls;
using System.Timers;

namespace Hitori
{
    public partial class OptionsWindow : Window
    {
        #region Fields

        public static RoutedCommand OKCommand = new RoutedCommand();
        public static RoutedCommand CancelCommand = new RoutedCommand();

        /// <summary>
        /// Custom width and height are clamped to the inclusive range 5..14 by
        /// `ChangeLabelValueThreadSafe`.
        /// </summary>
        private const int MIN_LEVEL_SIZE = 5;
        private const int MAX_LEVEL_SIZE = 14;

        private bool _isLevelChanged;

        private string _lblWLabel = string.Empty;
        private System.Timers.Timer _sizeTimer = new System.Timers.Timer(50);

        private Label _currentLabel;
        private int _currentState;                                                               // 0 - stop, 1 - inc, 2 - dec
        private int _currentTicksCount;                                                          // ticks counter
        /// <summary>
        /// Last value returned by `ChangeLabelValueThreadSafe`, used by the timer to decide whether
        /// to keep repeating.
        /// </summary>
        private int _currentValue;

        #endregion

        #region OptionsWindow

        public OptionsWindow()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(OptionsWindow_Loaded);

            // `System.Timers.Timer` raises `Elapsed` on a thread-pool thread, not the UI thread,
            // so label changes go through the dispatcher.
            _sizeTimer.Interval = 50;
            _sizeTimer.Elapsed += new ElapsedEventHandler(_sizeTimer_Elapsed);

            //bind command handlers
            CommandBindings.Add(new CommandBinding(OKCommand, OKCommandExecute, (o, e) => e.CanExecute = true));
            CommandBindings.Add(new CommandBinding(CancelCommand, CancelCommandExecute, (o, e) => e.CanExecute = true));
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// True after a level selection change, a hints click while Custom is selected, or a size
        /// step while Custom is selected; cleared only when the window loads.
        /// </summary>
        public bool IsLevelChanged
        {
            get { return _isLevelChanged; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Steps `_currentLabel` one unit in the direction of `_currentState`, clamped to 5..14,
        /// and returns the resulting value; with content "14" and state 1 the label stays "14" and
        /// 14 is returned.
        /// </summary>
        private int ChangeLabelValueThreadSafe()
        {
            DispatcherOperation o = null;
            int value = 0;

            //perform label value change on UI thread
            o = Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    value = Convert.ToInt32(_currentLabel.Content);

                    if (_currentState == 1 && value < MAX_LEVEL_SIZE)
                    {
                        value++;
                    }
                    if (_currentState == 2 && value > MIN_LEVEL_SIZE)
                    {
                        value--;
                    }

                    _currentLabel.Content = value.ToString();
                }));

            //wait UI thread
            o.Wait();

            //if custom level, then level was changed
            if (rbLevelCustom.IsSelected)
            {
                _isLevelChanged = true;
            }

            return value;
        }

        /// <summary>
        /// Dragging the window only starts on a left-button press over the image named "imgMain";
        /// the base handler runs in every case.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            Image img = e.Source as Image;
            if (img != null && img.Name == "imgMain")
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    DragMove();
                }
            }

            base.OnMouseDown(e);
        }

        private void LoadControlsDataFromConfig()
        {
            GameConfig gc = GameConfigHelper.GetConfigSection();
            if (gc == null)
            {
                return;
            }

            // An unrecognised level string leaves the level selection as the XAML set it.
            switch (gc.Level)
            {
                case "EASY": rbLevelEasy.IsSelected = true; break;
                case "MEDIUM": rbLevelMedium.IsSelected = true; break;
                case "HARD": rbLevelHard.IsSelected = true; break;
                case "VERY_HARD": rbLevelVeryHard.IsSelected = true; break;
                case "CUSTOM": rbLevelCustom.IsSelected = true; break;
            }

            lblWidth.Content = gc.CustomLevelSettings.Width.ToString();
            lblHeight.Content = gc.CustomLevelSettings.Height.ToString();
            chBoxHints.IsChecked = gc.CustomLevelSettings.Hints;

            chBoxSounds.IsChecked = gc.EnableSounds;
            chBoxMusic.IsChecked = gc.EnableMusic;
        }

        private void SaveControlsDataToConfig()
        {
            GameConfig gc = GameConfigHelper.GetConfigSection();
            if (gc == null)
            {
                // With no existing section a new `GameConfig` is built and saved.
                gc = new GameConfig();
            }

            //save level
            if (rbLevelEasy.IsSelected)
            {
                gc.Level = "EASY";
            }
            if (rbLevelMedium.IsSelected)
            {
                gc.Level = "MEDIUM";
            }
            if (rbLevelHard.IsSelected)
            {
                gc.Level = "HARD";
            }
            if (rbLevelVeryHard.IsSelected)
            {
                gc.Level = "VERY_HARD";
            }
            if (rbLevelCustom.IsSelected)
            {
                gc.Level = "CUSTOM";
            }

            // The labels hold only numbers written by this window, so they convert back to
            // integers.
            gc.CustomLevelSettings.Width = Convert.ToInt32(this.lblWidth.Content);
            gc.CustomLevelSettings.Height = Convert.ToInt32(this.lblHeight.Content);
            gc.CustomLevelSettings.Hints = chBoxHints.IsChecked;

            //sounds and music
            gc.EnableSounds = chBoxSounds.IsChecked;
            gc.EnableMusic = chBoxMusic.IsChecked;

            GameConfigHelper.SaveConfigSection(gc);
        }

        #endregion

        #region Event Handlers

        private void OptionsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            LoadControlsDataFromConfig();

            // Cleared after loading so that flags raised while the controls are filled from config
            // are not counted as user edits.
            _isLevelChanged = false;
        }

        /// <summary>
        /// Trace: tick 1 (count 0) steps the label at once; ticks 2 to 6 only count; from tick 7
        /// (about 350 ms) each tick steps again while the last value is strictly between 5 and 14,
        /// otherwise the timer stops.
        /// </summary>
        private void _sizeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            //edge condition
            if (_currentTicksCount == 0)
            {
                _currentValue = ChangeLabelValueThreadSafe();
            }

            if (++_currentTicksCount > 6)
            {
                // At 14 while increasing, the next tick sees 14 not below the maximum and stops
                // the timer, so it does not keep running at a bound.
                if (_currentValue > MIN_LEVEL_SIZE && _currentValue < MAX_LEVEL_SIZE)
                {
                    _currentValue = ChangeLabelValueThreadSafe();
                }
                else
                {
                    _sizeTimer.Stop();
                }
            }
        }

        /// <summary>
        /// The button's Tag chooses both the label (width or height) and the direction; a Tag
        /// matching none of the four keeps the previous label and state.
        /// </summary>
        private void pmbIncDec_MouseDown(object sender, MouseButtonEventArgs e)
        {
            PNGButton pmb = (PNGButton)sender;

            if ((string)pmb.Tag == "WidthInc" || (string)pmb.Tag == "WidthDec")
            {
                _currentLabel = lblWidth;
            }

            if ((string)pmb.Tag == "HeightInc" || (string)pmb.Tag == "HeightDec")
            {
                _currentLabel = lblHeight;
            }

            if ((string)pmb.Tag == "WidthInc" || (string)pmb.Tag == "HeightInc")
            {
                _currentState = 1;
            }

            if ((string)pmb.Tag == "WidthDec" || (string)pmb.Tag == "HeightDec")
            {
                _currentState = 2;
            }

            // Resetting the count makes the first tick of each press apply one step immediately.
            _currentTicksCount = 0;
            _sizeTimer.Start();

            return;
        }

        /// <summary>
        /// Releasing the button ends the auto-repeat started in `pmbIncDec_MouseDown`.
        /// </summary>
        private void pmbIncDec_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _sizeTimer.Stop();
        }

        private void rbLevel_SelectionChanged(object sender, EventArgs e)
        {
            _isLevelChanged = true;
        }

        private void chBoxHints_Click(object sender, MouseButtonEventArgs e)
        {
            if (rbLevelCustom.IsSelected)
            {
                _isLevelChanged = true;
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return acts as OK and Escape as Cancel; marking the event handled stops the key from
            // reaching the focused control.
            if (e.Key == Key.Return)
            {
                OKCommand.Execute(null, null);
                e.Handled = true;
                return;
            }
            if (e.Key == Key.Escape)
            {
                CancelCommand.Execute(null, null);
                e.Handled = true;
            }
        }
        
        private void OKCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Settings are written before closing, and `DialogResult` is set true only on this
            // path.
            SaveControlsDataToConfig();
            DialogResult = true;
            Close();
        }

        private void CancelCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Closes without saving, so config keeps its previous values.
            Close();
        }

        #endregion
    }
}
