namespace Hitori
{
	/// <summary>
	/// Texts, registry path and addresses shared by the windows.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// The registration key's password. App appends the about text, and MainWindow puts the
		/// OnlineScoreData resource in front of it before any key is checked.
		/// </summary>
		public static string MESSAGE = "Hitori";

		public const string WINDOW_HEADER = "Hitori";
		public const string GET_RESULTS_ERROR_TEXT = "Can't get the results from the server. Please try again later";
		public const string SUBMIT_ERROR_TEXT = "Can't submit the result to the server. Please try again later";
		public const string SUBMIT_CUSTOM_LEVEL = "Results of the custom level can't be submitted";
		public const string REGISTRY_KEY = @"Software\Hitori";
		public const string PURCHASE_URL = "http://www.gamevendor.example/purchase/";

		public static readonly string WEB_SERVICE_ADDRESS = Properties.Settings.Default.WebServiceAddress;
		public static readonly string PAD_URL = Properties.Settings.Default.PadUrl;
	}
}
