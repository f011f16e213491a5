using System.IO;
using AddinRibbon.BrewerSettings;
using App.Strings;
using SimpleJSON;
using Xunit;

namespace AddinRibbon.Tests
{
	/// <summary>
	/// The settings files as the library reads and writes them. Their key and file names come from
	/// the hidden pool, so the tests name them through the same accessors (placeholders here).
	/// </summary>
	[Collection("AppData")]
	public class SettingsTests
	{
		public SettingsTests()
		{
			TestEnvironment.Ensure();
		}

		private static string UserSettingsFile => Path.Combine(TestEnvironment.AppData, StringTable.Text276(), StringTable.GetString438(), StringTable.GetString477());
		private static string PrivateSettingsFile => Path.Combine(TestEnvironment.SpoolDir, StringTable.GetString854());

		[Fact]
		public void QuickReaderReadsPrivateThenUserFileAndProtectedKeysKeepTheFirstValue()
		{
			// The name check after parsing looks for the two presence keys as they are recorded
			// (lower case); the pool holds them so, which the placeholders must be told.
			StringTable.Cache[855] = StringTable.GetString858().ToLower();
			StringTable.Cache[856] = StringTable.GetString859().ToLower();

			JSONObject Private = new JSONObject();
			Private.Add(StringTable.GetString858(), 1);
			Private.Add(StringTable.GetString859(), 1);
			Private.Add(StringTable.GetString862(), "PrivateName");
			Private.Add(StringTable.GetString861(), "");
			JSONObject PrivateAddin = new JSONObject();
			PrivateAddin.Add(StringTable.GetString469(), new JSONBool(true));
			Private.Add(StringTable.GetString441(), PrivateAddin);

			JSONObject User = new JSONObject();
			// Keys match without regard to case.
			User.Add(StringTable.GetString862().ToUpper(), "UserName");
			User.Add(StringTable.GetString861(), "trace");
			JSONObject UserAddin = new JSONObject();
			UserAddin.Add(StringTable.GetString863(), "UserTab");
			UserAddin.Add(StringTable.GetString469(), new JSONBool(false));
			User.Add(StringTable.GetString441(), UserAddin);

			Directory.CreateDirectory(Path.GetDirectoryName(UserSettingsFile));
			File.WriteAllText(PrivateSettingsFile, Private.ToString());
			File.WriteAllText(UserSettingsFile, User.ToString());
			try
			{
				SettingsReaderQuick Settings = new SettingsReaderQuick();

				Assert.Equal("PrivateName", Settings.ApplicationName); // first file wins
				Assert.Equal("UserTab", Settings.TabName);             // only the user file has it
				Assert.True(Settings.TracesEnabled);                    // later file wins
				Assert.False(Settings.ShowNews);                        // later file wins
			}
			finally
			{
				File.Delete(PrivateSettingsFile);
				File.Delete(UserSettingsFile);
			}
		}

		[Fact]
		public void QuickReaderWithoutTheNameKeysFallsBackToTheDefaultNames()
		{
			JSONObject User = new JSONObject();
			User.Add(StringTable.GetString862(), "UserName");
			Directory.CreateDirectory(Path.GetDirectoryName(UserSettingsFile));
			File.WriteAllText(UserSettingsFile, User.ToString());
			try
			{
				SettingsReaderQuick Settings = new SettingsReaderQuick();

				Assert.Equal(StringTable.GetString438(), Settings.ApplicationName);
				Assert.Equal(StringTable.GetString439(), Settings.TabName);
			}
			finally
			{
				File.Delete(UserSettingsFile);
			}
		}

		[Fact]
		public void WriterSavesTheHostSectionAndKeepsOtherKeys()
		{
			string ConfigFile = Path.Combine(TestEnvironment.AppData, StringTable.Text276(), StringTable.EL(), StringTable.ee());
			Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
			JSONObject Existing = new JSONObject();
			Existing.Add("other", "kept");
			File.WriteAllText(ConfigFile, Existing.ToString());
			try
			{
				TestSettings Settings = new TestSettings();
				Settings.AddinDetectFormulas = true;
				Settings.AddinPresentationMode = true;
				Settings.ShowNews = false;

				// Excel wins over PowerPoint; the section is created.
				SettingsWriter.SaveAllSettings(Settings, isExcel: true, isPpt: true);
				JSONNode Saved = ReadWritten(ConfigFile);
				Assert.Equal("kept", Saved["other"].Value);
				JSONNode Section = Saved[StringTable.Em()];
				Assert.True(Section[StringTable.En()].AsBool);
				Assert.False(Section[StringTable.ea()].AsBool);
				Assert.True(Section[StringTable.Ey()] == null);

				// An existing section is updated in place: PowerPoint alone now writes its key.
				File.WriteAllText(ConfigFile, ReadWritten(ConfigFile).ToString());
				SettingsWriter.SaveAllSettings(Settings, isPpt: true);
				Section = ReadWritten(ConfigFile)[StringTable.Em()];
				Assert.True(Section[StringTable.Ey()].AsBool);
				Assert.True(Section[StringTable.En()].AsBool);
			}
			finally
			{
				File.Delete(ConfigFile);
			}
		}

		/// <summary>
		/// The writer indents with a pool text; with the placeholder as indentation the file is no
		/// JSON until the indentation is taken out again.
		/// </summary>
		private static JSONNode ReadWritten(string ConfigFile)
		{
			string Text = File.ReadAllText(ConfigFile).Replace(StringTable.ed(), "");
			return JSON.Parse(Text);
		}
	}
}
