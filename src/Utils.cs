using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace Hitori
{
	public static class Utils
	{
		/// <summary>
		/// Name of the registry value that holds the first start, the day the trial counts from.
		/// </summary>
		public const string FIRST_START_VALUE = "FirstStart";

		private static readonly System.Random _random = new System.Random();

		/// <summary>
		/// Cuts a region out of a resource image. The position is x, y, width and height, separated
		/// by ',' or ';'; the source is a resource path such as /Images/PlayButtons/btn1.png.
		/// Returns null while either is missing, as controls may set them in any order.
		/// </summary>
		public static ImageSource GetImage(string position, string source)
		{
			if (string.IsNullOrEmpty(position) || string.IsNullOrEmpty(source))
			{
				return null;
			}

			string[] parts = position.Split(new char[] { ',', ';' });
			var region = new Int32Rect(
				int.Parse(parts[0], CultureInfo.InvariantCulture),
				int.Parse(parts[1], CultureInfo.InvariantCulture),
				int.Parse(parts[2], CultureInfo.InvariantCulture),
				int.Parse(parts[3], CultureInfo.InvariantCulture));

			var image = new BitmapImage(new Uri("pack://application:,,," + source));
			return new CroppedBitmap(image, region);
		}

		/// <summary>
		/// A random number from 0 to max, both included.
		/// </summary>
		public static uint Random(uint max)
		{
			return (uint)_random.Next((int)max + 1);
		}

		/// <summary>
		/// Reads the registration from HKCU\REGISTRY_KEY. It is registered when the stored key is the
		/// one TrialWindow checks for the stored name. The first start is recorded when absent; the
		/// dates are not ok when it lies in the future.
		/// </summary>
		public static void ProcessRegistrationInfo(out bool isRegistered, out bool isDateRangesOk, out DateTime releaseDate)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.REGISTRY_KEY))
			{
				string userName = key.GetValue("UserName") as string;
				string registrationKey = key.GetValue("RegistrationKey") as string;

				isRegistered = false;
				if (!string.IsNullOrEmpty(userName) && registrationKey != null)
				{
					byte[] checkMessage = Common.EncodingUtils.Encode(Encoding.ASCII.GetBytes(userName), Constants.MESSAGE, "Some My Key");
					isRegistered = string.Equals(Convert.ToBase64String(checkMessage), registrationKey, StringComparison.Ordinal);
				}

				string firstStart = key.GetValue(FIRST_START_VALUE) as string;
				if (firstStart == null)
				{
					releaseDate = DateTime.Now;
					key.SetValue(FIRST_START_VALUE, releaseDate.Ticks.ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					releaseDate = new DateTime(long.Parse(firstStart, CultureInfo.InvariantCulture));
				}

				isDateRangesOk = releaseDate <= DateTime.Now;
			}
		}

		/// <summary>
		/// Plays a sound file through winmm's MCI; an MCI error throws.
		/// </summary>
		public class MCIPlayer
		{
			private const string ALIAS = "hitoriMusic";

			[DllImport("winmm.dll", CharSet = CharSet.Unicode)]
			private static extern int mciSendString(string command, StringBuilder returnValue, int returnLength, IntPtr callback);

			private static void Send(string command)
			{
				int error = mciSendString(command, null, 0, IntPtr.Zero);
				if (error != 0)
				{
					throw new InvalidOperationException("MCI error " + error + ": " + command);
				}
			}

			public void Open(string file)
			{
				Send(string.Format("open \"{0}\" type mpegvideo alias {1}", file, ALIAS));
			}

			public void Play(bool loop)
			{
				Send("play " + ALIAS + (loop ? " repeat" : string.Empty));
			}

			public void Close()
			{
				Send("close " + ALIAS);
			}
		}
	}
}
