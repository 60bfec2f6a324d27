/*
 * Shows the trial and registration dialog that MainWindow opens. ExpiredDaysCount feeds two
 * bindings: UsageAllowedConverter, given the trial length and IsDateRangesOk, sets IsUsageAllowed,
 * which chooses the Try button's sprite row, and TrialMessageConverter sets TrialMessage. To
 * register, the entered name is encoded with Constants.MESSAGE and the Base64 result is compared
 * with the entered key; on a match both are stored in the current user's registry and the dialog
 * returns true. Try also returns true, while Exit and closing the dialog return false.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Text;
using System.Windows.Data;
using Microsoft.Win32;

namespace Hitori
{
	/// <summary>
	/// Interaction logic for TrialWindow.xaml
	/// </summary>
	public partial class TrialWindow : Window
	{
		#region Fields

		private const int TRIAL_DAYS_COUNT = 15;
		private const string TRIAL_MESSAGE = "{0} days from {1} have been expired";
		/// <summary>
		/// This is a plain field, so changing it does not refresh any binding; its value is copied
		/// into the converter parameter only when a binding is created.
		/// </summary>
		private bool _isDateRangesOk;

		public static DependencyProperty ExpiredDaysCountProperty = DependencyProperty.Register(
			"ExpiredDaysCount", typeof(int), typeof(TrialWindow));
		public static DependencyProperty IsUsageAllowedProperty = DependencyProperty.Register(
			"IsUsageAllowed", typeof(bool), typeof(TrialWindow));
		public static DependencyProperty TrialMessageProperty = DependencyProperty.Register(
			"TrialMessage", typeof(string), typeof(TrialWindow));

		#endregion

		#region Constructors

		public TrialWindow()
		{
			InitializeComponent();
			// At this point DataContext is not set yet, so the binding has no source and
			// IsUsageAllowed reads as its default of false. The Loaded handler binds again.
			BindIsUsageAllowedProperty();
            BindTrialMessageProperty();
            IsDateRangesOk = true;
			DataContext = this;
			Loaded += new RoutedEventHandler(TrialWindow_Loaded);
		}

		/// <summary>
		/// By the time Loaded fires, MainWindow has set ExpiredDaysCount and IsDateRangesOk, so
		/// binding again picks up the real values.
		/// </summary>
		void TrialWindow_Loaded(object sender, RoutedEventArgs e)
		{
			BindIsUsageAllowedProperty();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Count of days which have been expired from the current date
		/// </summary>
		public int ExpiredDaysCount
		{
			get { return (int)GetValue(ExpiredDaysCountProperty); }
			set { SetValue(ExpiredDaysCountProperty, value); }
		}

		public bool IsDateRangesOk
		{
			get { return _isDateRangesOk; }
			set { _isDateRangesOk = value; }
		} 

		#endregion

		#region Methods

		private void BindIsUsageAllowedProperty()
		{
			Binding binding = new Binding("ExpiredDaysCount") { Converter = new UsageAllowedConverter() };
			binding.ConverterParameter = new object[]{ TRIAL_DAYS_COUNT, IsDateRangesOk };
			SetBinding(IsUsageAllowedProperty, binding);

            // The value is read right after SetBinding: row 255 is used when usage is allowed and
            // row 214 when it is not.
            if ((bool)GetValue(IsUsageAllowedProperty))
            {
                btnTry._BasePosition = "53; 255; 122; 37";
                btnTry._OverPosition = "186; 255; 122; 37";
                btnTry._ClickPosition = "321; 255; 122; 37";
            }
            else
            {
                btnTry._BasePosition = "53; 214; 122; 37";
                btnTry._OverPosition = "186; 214; 122; 37";
                btnTry._ClickPosition = "321; 214; 122; 37";
            }
		}

        private void BindTrialMessageProperty()
        {
            Binding binding = new Binding("ExpiredDaysCount") { Converter = new TrialMessageConverter() };
            binding.ConverterParameter = new object[] { TRIAL_DAYS_COUNT, TRIAL_MESSAGE };
            SetBinding(TrialMessageProperty, binding);
        }

        #endregion

        #region Event handlers

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            var img = e.Source as System.Windows.Controls.Image;
            if (img != null && img.Name == "imgMain")
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        DragMove();
                    }
                }
            }

            base.OnMouseDown(e);
        }

        private void btnRegister_Click(object sender, MouseButtonEventArgs e)
        {
            var userName = tbName.Text;
            // ASCII encoding turns any non-ASCII character into '?', so the name is encoded from
            // those bytes.
            var userNameArray = Encoding.ASCII.GetBytes(userName);
            var checkMessageArray = Common.EncodingUtils.Encode(userNameArray, Constants.MESSAGE, "Some My Key");
            var checkMessage = Convert.ToBase64String(checkMessageArray);
            var registeredRserNameAndCheckMessage = tbKey.Text;

            // The match is exact and ordinal, so any difference in case or spacing fails.
            if (String.Equals(checkMessage, registeredRserNameAndCheckMessage, StringComparison.Ordinal))
            {
                RegistryKey key = Registry.CurrentUser;
                // The key is opened for writing, and created if it does not exist.
                RegistryKey userKey = key.OpenSubKey(Constants.REGISTRY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree);

                if (userKey == null)
                {
                    userKey = key.CreateSubKey(Constants.REGISTRY_KEY);
                }

                userKey.SetValue("UserName", userName);
				userKey.SetValue("RegistrationKey", registeredRserNameAndCheckMessage);

                MessageBox.Show("Thank you for product registration", Constants.WINDOW_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
                // A true result tells MainWindow to stay open.
                this.DialogResult = true;
                this.Close();
                return;
            }

            // On failure the dialog stays open so the user can try again.
            MessageBox.Show("Incorrect name or registration key entered", Constants.WINDOW_HEADER, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        private void btnExit_Click(object sender, MouseButtonEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false, so MainWindow
            // closes too.
            Close();
        }

        private void btnTry_Click(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = true;
            Close();
        }

        private void btnPurchase_Click(object sender, MouseButtonEventArgs e)
        {
            // Opens the purchase address with the system's default handler.
            System.Diagnostics.Process.Start(Constants.PURCHASE_URL);
        }

        #endregion

    }
}
