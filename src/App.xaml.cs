/*
 * Appends the about-text resource to the shared message constant at startup.
 */
using System.Windows;

namespace Hitori
{
	public partial class App : Application
	{

		public App()
		{
            Constants.MESSAGE = Constants.MESSAGE + "_" + Hitori.Resource.HitoriAbout;
		}
	}
}
