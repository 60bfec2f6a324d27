/*
 * Code-behind for the rules window. Return or Escape runs the shared OK command, which closes the
 * window; dragging the main image moves it, and the read-more text opens the how-to page and
 * minimises the window.
 */
using System.Windows;
using System.Diagnostics;
using System.Windows.Input;
using Hitori.Common;
using System.Windows.Controls;

namespace Hitori
{
    public partial class RulesWindow
    {
        /// <summary>
        /// Static, so all instances share one command object; each window's own binding decides
        /// which instance handles it.
        /// </summary>
        public static RoutedCommand OKCommand = new RoutedCommand();

        public RulesWindow()
        {
            InitializeComponent();

            // Always executable, so Return, Escape and any button bound to the command always
            // close the window.
            CommandBindings.Add(new CommandBinding(OKCommand, OKCommandExecute, (o, e) =>
            {
                e.CanExecute = true;
            }));
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                // With a null target the routed command starts at the keyboard-focused element and
                // bubbles up, reaching this window's binding when focus is inside it.
                OKCommand.Execute(null, null);
                e.Handled = true;
            }
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Only a left-button press on the image named imgMain starts a drag, so clicks on
            // other controls behave normally.
            if (e.Source is Image && ((Image)(e.Source)).Name == "imgMain" && e.LeftButton == MouseButtonState.Pressed && e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }

            base.OnMouseDown(e);
        }

        private void tBoxReadMore_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://www.logicgrid.example/HitoriHowTo/");
            // Minimised so the opened browser page is not hidden behind this window.
            this.WindowState = WindowState.Minimized;
        }

        private void OKCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }
    }
}
