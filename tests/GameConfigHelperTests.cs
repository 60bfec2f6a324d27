/*
 * Checks that the game options survive a save and a fresh read through the executable's
 * configuration file. The test overwrites that file with nothing but the gameConfig declaration,
 * reads the defaults, changes every option, saves and reads again. GetConfigSection opens the file
 * anew on each call, so the second read shows only what was written to disk.
 */
using System.Configuration;
using System.IO;
using Xunit;

namespace Hitori.Tests
{
	public class GameConfigHelperTests
	{
		[Fact]
		public void Options_SavedAndReadBack()
		{
			// A first start: the section is declared, as the program's App.config does, and holds nothing.
			File.WriteAllText(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath,
				"<configuration><configSections><section name=\"gameConfig\" type=\"Hitori.GameConfig, Hitori\" /></configSections></configuration>");

			// The file has no gameConfig element, so every property reads its DefaultValue.
			GameConfig config = GameConfigHelper.GetConfigSection();
			Assert.Equal("EASY", config.Level);
			Assert.Equal(5, config.CustomLevelSettings.Width);
			Assert.Equal(5, config.CustomLevelSettings.Height);
			Assert.True(config.CustomLevelSettings.Hints);
			Assert.True(config.EnableSounds);
			Assert.True(config.EnableMusic);
			Assert.Equal("", config.CurrentPlayer);

			// As OptionsWindow and VictoryWindow save them.
			config.Level = "CUSTOM";
			config.CustomLevelSettings.Width = 14;
			config.CustomLevelSettings.Height = 7;
			config.CustomLevelSettings.Hints = false;
			config.EnableSounds = false;
			config.EnableMusic = false;
			config.CurrentPlayer = "Player";
			config.CurrentCountry = "Country";
			// GetConfigSection set config.File, so the save writes back to the same Configuration
			// it was read from.
			GameConfigHelper.SaveConfigSection(config);

			GameConfig saved = GameConfigHelper.GetConfigSection();
			Assert.Equal("CUSTOM", saved.Level);
			Assert.Equal(14, saved.CustomLevelSettings.Width);
			Assert.Equal(7, saved.CustomLevelSettings.Height);
			Assert.False(saved.CustomLevelSettings.Hints);
			Assert.False(saved.EnableSounds);
			Assert.False(saved.EnableMusic);
			Assert.Equal("Player", saved.CurrentPlayer);
			Assert.Equal("Country", saved.CurrentCountry);
		}
	}
}
