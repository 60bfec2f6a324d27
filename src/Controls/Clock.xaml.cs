using System;
using Hitori;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Timer = System.Timers.Timer;

namespace Hitori.Controls
{
    /// <summary>
    /// Interaction logic for Clock.xaml
    /// </summary>
    public partial class Clock : UserControl
    {
		private DateTime _startTime;
		private TimeSpan _displayTime;
		private object _timerLock = new object();
		private Timer _timer = new Timer();

		public TimeSpan Time
		{
			get { return _displayTime; }
			set { _displayTime = value; }
		}

		private void DisplayTime(TimeSpan ts)
		{
			// This call ensures that only this thread will interact
			// with the WPF objects. If we didn't do this we would get
			// an unhandled exception.
			Action action = () =>
			{
				// Shows total minutes, then seconds, then hundredths. For example, 75.5 s shows as
				// "01:15:50". Because the minutes come from TotalMinutes, they keep counting past
				// 59 instead of wrapping.
				lblClock.Content = string.Format(
					"{0:D2}:{1:D2}:{2:D2}",
					(int)ts.TotalMinutes,
					ts.Seconds,
					ts.Milliseconds / 10);
			};
			// BeginInvoke queues the update and returns at once, so the timer thread never waits
			// on the UI thread.
			Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
		}

		public Clock()
		{
			InitializeComponent();
			// Set the timer's defaults
			_timer.Interval = 1;
			_timer.Elapsed += _timer_Elapsed;
		}

		public void Start()
		{
			// Update internal clock settings
			_startTime = DateTime.Now;
			_displayTime = DateTime.Now.Subtract(_startTime);
			DisplayTime(_displayTime);
			// Let the timer Start
			_timer.Start();
		}

		/// <summary>
		/// This runs on a timer thread. The time is recomputed from _startTime on every tick, so
		/// missed or late ticks never add up to drift.
		/// </summary>
		private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			lock (_timerLock)
			{
				// A tick that waited while Stop ran leaves the final time as Stop set it.
				if (!_timer.Enabled)
				{
					return;
				}
				// Update the internal time
				_displayTime = DateTime.Now.Subtract(_startTime);
				// Show the display
				DisplayTime(_displayTime);
			}
		}

		public void Stop()
		{
			// Just stop the timer, don't touch
			// anything else because the display
			// should be showing the final run time
			_timer.Stop();
		}

		public void Stop(DateTime finishDate)
		{
			// Under the tick's lock, so a tick still running ends before the final time is set.
			lock (_timerLock)
			{
				_timer.Stop();
			}

			// Uses the given finish moment rather than now, so the final time does not include any
			// delay before Stop was called.
			_displayTime = finishDate.Subtract(_startTime);
			DisplayTime(_displayTime);
		}

		public void Reset()
		{
			// If running, stop the timer
			_timer.Stop();
			// Set the clock back to zero and then update the display
			_startTime = DateTime.Now;
			_displayTime = DateTime.Now.Subtract(_startTime);
			DisplayTime(_displayTime);
			// Now start the clock over
			_timer.Start();
		}

    }

}
