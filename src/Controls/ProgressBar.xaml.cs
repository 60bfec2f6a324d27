/*
 * Busy indicator whose rotation storyboard runs only while the control is visible. The constructor
 * collapses the control, loads the storyboard from its resources and binds the control's own
 * Visibility to VisibilityMonitor. Each Visibility change therefore reaches the static callback,
 * which stops the storyboard and restarts it only for Visible.
 */
namespace Hitori.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for ProgressBar.xaml
    /// </summary>
    public partial class ProgressBar : UserControl
    {
        internal Storyboard _rotationStoryboard;

        // Using a DependencyProperty as the backing store for VisibilityMonitor.  This enables animation, styling, binding, etc...
        public static DependencyProperty VisibilityMonitorProperty =
            DependencyProperty.Register("VisibilityMonitor", typeof(Visibility), typeof(ProgressBar),
                          new PropertyMetadata(VisibilityMonitorPropertyChanged));

        public ProgressBar()
        {
            this.InitializeComponent();
            this.Visibility = Visibility.Collapsed;
            this.SetBinding(VisibilityMonitorProperty, new Binding("Visibility") { Source = this });
            _rotationStoryboard = (Storyboard)this.Resources["RotationStoryboard"];
            _rotationStoryboard.Completed += new System.EventHandler(RotationStoryboard_Completed);
            // With Forever repeat, the storyboard runs until a Visibility change stops it.
            _rotationStoryboard.RepeatBehavior = RepeatBehavior.Forever;
        }

        void RotationStoryboard_Completed(object sender, System.EventArgs e)
        {
            _rotationStoryboard.Stop(this);
        }

        private static void VisibilityMonitorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // stop/start storyboard on Visibility
            var progressBar = (ProgressBar)d;
            var storyBoard = progressBar._rotationStoryboard;
            // The binding can fire this callback inside SetBinding, before the constructor has
            // assigned the storyboard.
            if (storyBoard != null)
            {
                storyBoard.Stop(progressBar);

                if (progressBar.Visibility == Visibility.Visible)
                {
                    storyBoard.Begin(progressBar);
                }
            }
        }
    }
}
