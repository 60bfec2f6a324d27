/*
 * Tests registration and trial handling against the real HKCU key, along with the two trial
 * converters. The constructor saves the key's values and their kinds, then deletes the key, so
 * each test starts from no key. Dispose deletes whatever the test wrote and puts the saved values
 * back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Hitori.Tests
{
	public class RegistrationTests : IDisposable
	{
		// As TrialWindow hands them to its converters.
		static readonly object[] UsageDatesOk = { 15, true };

		// What the player's key held when the test began, or null when it was absent.
		readonly Dictionary<string, KeyValuePair<object, RegistryValueKind>> _stored;

		public RegistrationTests()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Constants.REGISTRY_KEY))
			{
				if (key != null)
				{
					// Unexpanded reads let expandable strings be written back exactly as stored,
					// kind included.
					_stored = key.GetValueNames().ToDictionary(name => name, name => new KeyValuePair<object, RegistryValueKind>(
						key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames), key.GetValueKind(name)));
				}
			}
			Registry.CurrentUser.DeleteSubKeyTree(Constants.REGISTRY_KEY, false);
		}

		public void Dispose()
		{
			Registry.CurrentUser.DeleteSubKeyTree(Constants.REGISTRY_KEY, false);
			if (_stored == null)
				return;
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.REGISTRY_KEY))
			{
				foreach (var value in _stored)
				{
					key.SetValue(value.Key, value.Value.Key, value.Value.Value);
				}
			}
		}

		static void Store(string name, object value)
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Constants.REGISTRY_KEY))
			{
				key.SetValue(name, value);
			}
		}

		[Fact]
		public void FirstStart_IsUnregisteredAndRecordsTheTrialStart()
		{
			bool isRegistered, isDateRangesOk;
			DateTime releaseDate;
			// Without a stored name the result is unregistered; with no first start, now is
			// recorded.
			Utils.ProcessRegistrationInfo(out isRegistered, out isDateRangesOk, out releaseDate);

			Assert.False(isRegistered);
			Assert.True(isDateRangesOk);
			Assert.InRange(releaseDate, DateTime.Now.AddMinutes(-1), DateTime.Now);

			DateTime secondStart;
			Utils.ProcessRegistrationInfo(out isRegistered, out isDateRangesOk, out secondStart);
			// The second call reads the stored ticks instead of writing, and ticks round-trip
			// exactly.
			Assert.Equal(releaseDate, secondStart);
		}

		[Fact]
		public void WrongKey_IsNotRegistered()
		{
			Store("UserName", "Player");
			Store("RegistrationKey", Convert.ToBase64String(new byte[16]));

			bool isRegistered, isDateRangesOk;
			DateTime releaseDate;
			Utils.ProcessRegistrationInfo(out isRegistered, out isDateRangesOk, out releaseDate);

			Assert.False(isRegistered);
		}

		[Fact]
		public void FirstStartInTheFuture_DatesAreNotOk()
		{
			Store(Utils.FIRST_START_VALUE, DateTime.Now.AddDays(3).Ticks.ToString(CultureInfo.InvariantCulture));

			bool isRegistered, isDateRangesOk;
			DateTime releaseDate;
			Utils.ProcessRegistrationInfo(out isRegistered, out isDateRangesOk, out releaseDate);

			Assert.False(isDateRangesOk);
			// The day count rounds to -3, which passes the limit of 15, so only the false dates
			// flag blocks use.
			Assert.False((bool)new UsageAllowedConverter().Convert(
				Convert.ToInt32(DateTime.Now.Subtract(releaseDate).TotalDays), typeof(bool), new object[] { 15, isDateRangesOk }, null));
		}

		[Fact]
		public void UsageAllowed_OnlyWithinTheTrial()
		{
			var converter = new UsageAllowedConverter();

			// 15 is still allowed because the check is at most the trial days, not below them.
			Assert.True((bool)converter.Convert(15, typeof(bool), UsageDatesOk, null));
			Assert.False((bool)converter.Convert(16, typeof(bool), UsageDatesOk, null));
		}

		[Fact]
		public void TrialMessage_TellsTheDaysUsed()
		{
			// The format takes the days used (3) as {0} and the trial days (15) as {1}.
			object message = new TrialMessageConverter().Convert(3, typeof(string),
				new object[] { 15, "{0} days from {1} have been expired" }, null);

			Assert.Equal("3 days from 15 have been expired", message);
		}
	}
}
