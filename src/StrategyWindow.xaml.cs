/*
 * Code-behind for a plain information window that closes when its OK command runs, whether from a
 * bound control, the Return key or the Escape key. It can be dragged by pressing the left mouse
 * button over the image named "imgMain".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Hitori
{
    public partial class StrategyWindow : Window
    {
        #region StrategyWindow

        public StrategyWindow()
        {
            InitializeComponent();
            // CanExecute is always true, so OK is never disabled.
            CommandBindings.Add(new CommandBinding(OKCommand, OKCommandExecute, (o, e) => e.CanExecute = true));
        }

        #endregion

        #region Public Fields

        public static RoutedCommand OKCommand = new RoutedCommand();

        #endregion

        #region Event Handlers

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Both Return and Escape close the window through the same OK command.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                OKCommand.Execute(null, null);
                e.Handled = true;
                return;
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            Image img = e.Source as Image;
            // Requires the left button to be held and to be the button that changed, so only a
            // left press over "imgMain" starts a drag.
            if (img != null && img.Name == "imgMain" && e.LeftButton == MouseButtonState.Pressed)
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    DragMove();
                }
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Only closes the window; this window keeps no settings.
        /// </summary>
        private void OKCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        #endregion
    }
}
