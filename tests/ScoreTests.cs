/*
 * Tests result submission end to end: a result goes through VictoryWindowPresenter.SubmitResult to
 * a locally hosted ScoreService, is read back through the SOAP client, and submitting with no host
 * open must return false.
 */
using System;
using System.ServiceModel;
using Hitori.Common;
using HitoriWebServiceSoapClient = Hitori.HitoriWebServiceProxy.HitoriWebServiceSoapClient;
using HitoriWebService;
using Xunit;

namespace Hitori.Tests
{
	public class ScoreTests
	{
		/// <summary>
		/// Only the time of day carries the play time, so 75.5 seconds after midnight reads back as
		/// 00:01:15.500.
		/// </summary>
		static TransferingResultData Result(string player, LevelType level)
		{
			// As VictoryWindow.btSubmit_Click fills it in.
			return new TransferingResultData
			{
				PlayerName = player,
				PlayerCountry = "Country",
				GameLevel = (int)level,
				GameTime = new DateTime(1900, 1, 1).Add(TimeSpan.FromSeconds(75.5))
			};
		}

		[Fact]
		public void Submit_ThenTheResultsOfItsLevelListIt()
		{
			ServiceHost host = ScoreService.Open(Constants.WEB_SERVICE_ADDRESS);
			try
			{
				Assert.True(new VictoryWindowPresenter().SubmitResult(Result("Winner", LevelType.MEDIUM)));

				Hitori.HitoriWebServiceProxy.TransferingResultData listed =
					Assert.Single(HitoriWebServiceSoapClient.Instance.GetResults(0, (int)LevelType.MEDIUM));
				Assert.Equal("Winner", listed.PlayerName);
				Assert.Equal("Country", listed.PlayerCountry);
				Assert.Equal(new TimeSpan(0, 0, 1, 15, 500), listed.GameTime.TimeOfDay);
				// The HARD level was never submitted, so its list must be empty.
				Assert.Empty(HitoriWebServiceSoapClient.Instance.GetResults(2, (int)LevelType.HARD));
			}
			finally
			{
				// Runs even when an assertion throws, so no host stays open at the address.
				host.Close();
			}
		}

		[Fact]
		public void Submit_WithNoServer_Fails()
		{
			Assert.False(new VictoryWindowPresenter().SubmitResult(Result("Nobody", LevelType.EASY)));
		}
	}
}
