/*
 * Shows the about box: who the game is registered to, the running version, a link to the website
 * and a button that checks online for a newer release. The constructor wires the OK command and
 * captures the assembly version, and the Loaded handler later fills the labels from the current
 * user's registry key and that version. Enter, Escape and the OK command all close the window, and
 * the main image lets the user drag the window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Reflection;
using Hitori.Controls;
using Microsoft.Win32;
using System.Xml;
using System.Diagnostics;
using System.IO;

namespace Hitori
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            // The CanExecute handler always allows OK, so Close is always reachable through the
            // command.
            this.CommandBindings.Add(new CommandBinding(OKCommand, OKCommandExecute, (o, e) => { e.CanExecute = true; }));
            this.Loaded += AboutWindow_Loaded;

            // Captured once here; both the version label and the online comparison read this
            // value.
            _version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        }

        private Version _version;

        private void AboutWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Stays empty when the registry key or the UserName value is missing, which selects
            // the unregistered layout below.
            string userName = string.Empty;
            RegistryKey key = Registry.CurrentUser;
            using (RegistryKey subKey = key.OpenSubKey(Constants.REGISTRY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (subKey != null)
                {
                    userName = subKey.GetValue("UserName") as string;
                }
            }

            // An empty or missing name shows "Unregistered" and collapses the name box.
            bool named = !string.IsNullOrEmpty(userName);
            tbRegisteredTo.Text = named ? "Registered to:" : "Unregistered";
            tbxUserName.Visibility = named ? Visibility.Visible : Visibility.Collapsed;
            tbxUserName.Text = userName;

            tbVersionValue.Text = string.Format("{0}.{1}", _version.Major, _version.Minor);
        }

        public static RoutedCommand OKCommand = new RoutedCommand();

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Escape)
            {
                // With no target, routing starts at the focused element and bubbles up to this
                // window's binding, which closes the window.
                OKCommand.Execute(null, null);
                e.Handled = true;
            }
        }

        private void WebSiteLink_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the page through the shell's default handler, then minimizes the about box so
            // the browser is in view.
            Process.Start("http://www.gamevendor.example/");
            this.WindowState = WindowState.Minimized;
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            Image source = e.Source as Image;
            // Dragging starts only on a left press over the image named imgMain; clicks elsewhere
            // fall through to normal handling.
            if (source != null && source.Name == "imgMain" && e.LeftButton == MouseButtonState.Pressed && e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
            base.OnMouseDown(e);
        }

        private void OKCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        private void btnVersionCheck_Click(object sender, RoutedEventArgs e)
        {
            Cursor = Cursors.Wait;
            try
            {
                Version rv = null;
                // Streams the remote XML and stops at the first Program_Version element, matched
                // without regard to case.
                using (XmlReader reader = XmlReader.Create(Constants.PAD_URL))
                {
                    while (reader.Read())
                    {
                        if (string.Equals(reader.LocalName, "Program_Version", StringComparison.OrdinalIgnoreCase))
                        {
                            string ver = reader.ReadString();
                            ver += ".0.0";
                            rv = new Version(ver);
                            break;
                        }
                    }
                }

                tbNewVersion.Visibility = Visibility.Visible;
                tbNewVersion.Text = _version < rv ? "New version is available" : "You have the latest version installed";
            }
            catch
            {
                MessageBox.Show("Can't connect to the server. Please try again later", Constants.WINDOW_HEADER);
            }
            finally
            {
                // Runs in every case, so the wait cursor never stays after the check.
                Cursor = Cursors.Arrow;
            }
        }

    }
}
