/*
 * Shows an online results table of players, filtered by a period (day, week or month) and a
 * difficulty level. The window owns a presenter that it links back to itself, turns the selected
 * radio buttons into numeric indexes and asks the presenter to load data for them. The presenter
 * reports back through SetWaitingState and SetData, which marshal onto the UI thread, so they can
 * be called from a background thread. Each new selection clears the list and starts another load.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Hitori.Controls;

namespace Hitori
{
    public partial class ResultsWindow : Window
    {
        public ResultsWindowPresenter Presenter
        {
            get { return _presenter; }
            set { _presenter = value; }
        }

        public ResultsWindow()
        {
            InitializeComponent();

            Presenter = new ResultsWindowPresenter();
            // Gives the presenter a reference to this window so it can call SetWaitingState and
            // SetData when loading starts and ends.
            Presenter.Form = this;

            this.CommandBindings.Add(new CommandBinding(OKCommand, OKCommandExecute, (o, e) => { e.CanExecute = true; }));
            // Detaching before attaching keeps each button with a single handler, so one selection
            // triggers one load.
            rbCurrMonth.Selected -= new EventHandler(SelectedRadioButton_Changed);
            rbCurrWeek.Selected -= new EventHandler(SelectedRadioButton_Changed);
            rbCurrDay.Selected -= new EventHandler(SelectedRadioButton_Changed);
            rbLevelEasy.Selected -= new EventHandler(SelectedRadioButton_Changed);
            rbLevelMedium.Selected -= new EventHandler(SelectedRadioButton_Changed);
            rbLevelHard.Selected -= new EventHandler(SelectedRadioButton_Changed);
            rbLevelVeryHard.Selected -= new EventHandler(SelectedRadioButton_Changed);
            rbCurrMonth.Selected += new EventHandler(SelectedRadioButton_Changed);
            rbCurrWeek.Selected += new EventHandler(SelectedRadioButton_Changed);
            rbCurrDay.Selected += new EventHandler(SelectedRadioButton_Changed);
            rbLevelEasy.Selected += new EventHandler(SelectedRadioButton_Changed);
            rbLevelMedium.Selected += new EventHandler(SelectedRadioButton_Changed);
            rbLevelHard.Selected += new EventHandler(SelectedRadioButton_Changed);
            rbLevelVeryHard.Selected += new EventHandler(SelectedRadioButton_Changed);

            // Loads the initial results for whatever buttons are selected when the window opens.
            Presenter.LoadData(GetSelectedPeriod(), GetSelectedLevel());
        }

        public static RoutedCommand OKCommand = new RoutedCommand();
        private ResultsWindowPresenter _presenter;

        private int GetSelectedPeriod()
        {
            if (rbCurrDay.IsSelected) return 0;
            if (rbCurrWeek.IsSelected) return 1;
            if (rbCurrMonth.IsSelected) return 2;
            // With no button selected, the period falls back to 0, the same index as the current
            // day.
            return 0;
        }

        private int GetSelectedLevel()
        {
            if (rbLevelEasy.IsSelected) return 0;
            if (rbLevelMedium.IsSelected) return 1;
            if (rbLevelHard.IsSelected) return 2;
            if (rbLevelVeryHard.IsSelected) return 3;
            // With no level selected, the level falls back to 0, the same index as easy.
            return 0;
        }

        internal void SetWaitingState(bool wait)
        {
            // BeginInvoke queues the update on the window's dispatcher and returns at once, so
            // callers on other threads don't block.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                pbLoading.Visibility = wait ? Visibility.Visible : Visibility.Collapsed;
            }));
        }

        internal void SetData(HitoriWebServiceProxy.TransferingResultData[] transferingResultData)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        lbPlayers.ItemsSource = transferingResultData;
                    }));
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Escape)
            {
                // Enter and Escape both route to the OK command, which closes the window.
                OKCommand.Execute(null, null);
                e.Handled = true;
            }
        }

        private void OKCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void SelectedRadioButton_Changed(object sender, EventArgs e)
        {
            // Emptying the list first keeps old results from staying on screen while the new
            // request is pending.
            lbPlayers.ItemsSource = null;//to clear previous results
            Presenter.LoadData(GetSelectedPeriod(), GetSelectedLevel());
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            Image source = e.Source as Image;
            // Only a left-button press on the image named imgMain drags the window, and the base
            // handler always runs afterwards.
            if (source != null && source.Name == "imgMain" && e.LeftButton == MouseButtonState.Pressed && e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
            base.OnMouseDown(e);
        }
    }
}
