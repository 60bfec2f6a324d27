using System.IO;
using System.Reflection;
using static Hitori.Utils;

namespace Hitori
{
	/// <summary>
	/// Implements the access to MCI services which allow
	/// executing loop music type.
	/// </summary>
	public class MusicDispatcherMCI
	{
		/// <summary>
		/// Created on first access to Instance. All callers share one player and one playing flag.
		/// </summary>
		private static MusicDispatcherMCI _instance;
		private MCIPlayer _player = new MCIPlayer();
		private bool _playing = false;

		/// <summary>
		/// Provides access to instance of class 
		/// implementing Singleton patterns
		/// </summary>
		public static MusicDispatcherMCI Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new MusicDispatcherMCI();
				}

				return _instance;
			}
		}

		/// <summary>
		/// Shows if the music is ongoing or not
		/// </summary>
		public bool IsPlaying
		{
			get { return _playing; }
		}

		/// <summary>
		/// Starts to play background music.
		/// 
		/// Unlimited loop play
		/// </summary>
		public void Start()
		{
			try
			{
				string assemblyFolder = Path.GetDirectoryName(
						Assembly.GetExecutingAssembly().Location);

				// The music file is looked up in the folder of the executing assembly.
				string soundFile = Path.Combine(assemblyFolder, "hitori.dat");

				_player.Open(soundFile);
				_player.Play(true);

				// Set only after Open and Play succeed. After a failure IsPlaying stays false, so
				// a later saved options change tries again.
				_playing = true;
			}
			catch
			{ 
				//really do nothing because it is a sound feature, may be broken
				//on platform which don't support it or misses drivers
			}
		}

		/// <summary>
		/// Stops the background music which was started
		/// via Start
		/// </summary>
		public void Stop()
		{
            try
            {
                _player.Close();
                // Stays true if Close throws.
                _playing = false;                
            }
            catch
            {
                // Not produce exception in game.
            }
		}
	}
}
