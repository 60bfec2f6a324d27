using System.Configuration;

namespace Hitori
{
	/// <summary>
	/// The game's options, kept in the program's configuration file as the gameConfig section.
	/// </summary>
	public class GameConfig : ConfigurationSection
	{
		/// <summary>
		/// The configuration file the section was read from, to be saved back to.
		/// </summary>
		internal Configuration File { get; set; }

		[ConfigurationProperty("level", DefaultValue = "EASY")]
		public string Level
		{
			get { return (string)this["level"]; }
			set { this["level"] = value; }
		}

		[ConfigurationProperty("customLevelSettings")]
		public LevelSettings CustomLevelSettings
		{
			get { return (LevelSettings)this["customLevelSettings"]; }
		}

		[ConfigurationProperty("enableSounds", DefaultValue = true)]
		public bool EnableSounds
		{
			get { return (bool)this["enableSounds"]; }
			set { this["enableSounds"] = value; }
		}

		[ConfigurationProperty("enableMusic", DefaultValue = true)]
		public bool EnableMusic
		{
			get { return (bool)this["enableMusic"]; }
			set { this["enableMusic"] = value; }
		}

		[ConfigurationProperty("currentPlayer", DefaultValue = "")]
		public string CurrentPlayer
		{
			get { return (string)this["currentPlayer"]; }
			set { this["currentPlayer"] = value; }
		}

		[ConfigurationProperty("currentCountry", DefaultValue = "")]
		public string CurrentCountry
		{
			get { return (string)this["currentCountry"]; }
			set { this["currentCountry"] = value; }
		}
	}

	/// <summary>
	/// Size (5 to 14) and hints of the custom level.
	/// </summary>
	public class LevelSettings : ConfigurationElement
	{
		[ConfigurationProperty("width", DefaultValue = 5)]
		public int Width
		{
			get { return (int)this["width"]; }
			set { this["width"] = value; }
		}

		[ConfigurationProperty("height", DefaultValue = 5)]
		public int Height
		{
			get { return (int)this["height"]; }
			set { this["height"] = value; }
		}

		[ConfigurationProperty("hints", DefaultValue = true)]
		public bool Hints
		{
			get { return (bool)this["hints"]; }
			set { this["hints"] = value; }
		}
	}

	public static class GameConfigHelper
	{
		private const string SECTION_NAME = "gameConfig";

		/// <summary>
		/// The section as the configuration file holds it now, or null when it can't be read.
		/// </summary>
		public static GameConfig GetConfigSection()
		{
			try
			{
				Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
				GameConfig section = config.GetSection(SECTION_NAME) as GameConfig;
				if (section != null)
				{
					section.File = config;
				}
				return section;
			}
			catch (ConfigurationException)
			{
				return null;
			}
		}

		/// <summary>
		/// Writes the section to the configuration file, so the options outlive a restart.
		/// </summary>
		public static void SaveConfigSection(GameConfig section)
		{
			Configuration config = section.File;
			if (config == null)
			{
				config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
				config.Sections.Remove(SECTION_NAME);
				config.Sections.Add(SECTION_NAME, section);
				section.File = config;
			}
			section.SectionInformation.ForceSave = true;
			config.Save(ConfigurationSaveMode.Modified);
		}
	}
}
