/*
 * Plays a repeating background playlist through one MediaPlayer, reached through the lazily
 * created Instance. Start shuffles the list and plays its first entry. While the playing flag is
 * set, each MediaEnded moves to the next track and wraps to the start. Stop clears that flag and
 * halts the player.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Hitori
{
    public class MusicDispatcher
    {
		// ---------- Private members region begin
		static private MusicDispatcher _instance;

        private int curTrack = 0;
        private bool bPlay;

        private List<Uri> trackList = new List<Uri>();
        private MediaPlayer mPlayer = new MediaPlayer();
		// ---------- Private members region end
        #region Public methods and properties

		// ---------- Public members region begin
		static public MusicDispatcher Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new MusicDispatcher();
				}
				return _instance;
			}
		}

        public bool IsPlaying
        {
            get { return bPlay; }
        }
		// ---------- Public members region end

        #endregion

        public MusicDispatcher()
        {
            InitMusicSequence();
            mPlayer.MediaEnded += new EventHandler(mPlayer_MediaEnded);
        }

        private void PlayTrack(int trackNumber)
        {
            mPlayer.Open(trackList[trackNumber]);
            mPlayer.Play();
        }

        private void InitMusicSequence()
        {
            trackList.Clear();
            trackList.Add(new Uri("hitori.dat", UriKind.Relative));
        }

        private void UpdateOrder()
        {
            // Fifty times, moves the entry at the index returned by Utils.Random to the front of
            // the list.
            for (int i = 0; i < 50; i++)
            {
                int j = (int)Utils.Random((uint)(trackList.Count - 1));
                Uri u = trackList[j];
                trackList.RemoveAt(j);
                trackList.Insert(0, u);
            }
        }

        public void Start()
        {
            // Reset before shuffling so that playback begins at the new first entry.
            curTrack = 0;
            UpdateOrder();
            PlayTrack(curTrack);
            bPlay = true;
        }

        public void Stop()
        {
            // Cleared before stopping, so a MediaEnded that arrives afterwards does not start the
            // next track.
            bPlay = false;
            mPlayer.Stop();
        }

        #region Music player event handlers

        void mPlayer_MediaEnded(object sender, EventArgs e)
        {
            if (bPlay)
            {
                curTrack++;
                // Wraps to the first entry, so the list repeats without end.
                if (curTrack >= trackList.Count)
                {
                    curTrack = 0;
                }
                PlayTrack(curTrack);
            }
        }

        #endregion

    }

}
