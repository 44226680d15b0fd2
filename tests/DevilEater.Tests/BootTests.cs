using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class BootTests
{
	/// <summary>
	/// Parses the named TextAsset and counts the elements of the array under the `list` key.
	/// </summary>
	static int JsonRows(string file, string list) { return JSON.Parse(Resources.Load<TextAsset>(file).text)[list].Count; }

	/// <summary>
	/// Trim drops the trailing newline so no blank last row is counted, and the minus one skips the
	/// header: "id,name\n1,a\n2,b\n" gives three lines, so two rows.
	/// </summary>
	static int CsvRows(string file) { return Resources.Load<TextAsset>(file).text.Trim().Split('\n').Length - 1; }

	/// Boots scene 0 as the host does, with its DataManager changed before the first frame (as another scene file would hold it).
	static void Boot(Action<DataManager> change)
	{
		Engine.Reset();
		// A fixed seed makes the random draws during boot repeat from run to run.
		UnityEngine.Random.InitState(1);
		Scenes.Register();
		Engine.LoadScene(0);
		// This runs after LoadScene but before the first Frame, so the loaders see the changed
		// assets.
		change(DataManager.Instance);
		Engine.Frame();
	}

	static void AssertSameTables(DataManager data)
	{
		Assert.Equal(JsonRows("StageLevelData", "StageLevelData"), data._stageData.Count);
		Assert.Equal(JsonRows("EnemyData", "Enemy"), data._enemyData.Count);
		Assert.Equal(JsonRows("SPWeaponData", "SPWeaponData"), data._weaponData.Count);
		Assert.Equal(JsonRows("PassiveSkillData", "PassiveSkillData"), data._passiveData.Count);
		Assert.Equal(CsvRows("AchieveData"), data._achieveData.Count);
		Assert.Equal(JsonRows("PlayerData", "PlayerStateData"), data._playerData._dicStateData.Count);
		// These two counts are fixed here rather than read from a resource file.
		Assert.Equal(3, data._upgradePrice.Count);
		Assert.Equal(5, data._talkData.Count);
		Assert.NotNull(data._gameSettings._finalBossID);
	}

	[Fact]
	public void BootFromSceneZeroReachesTheTitleWithEveryTableLoaded()
	{
		using (Session s = new Session(false))
		{
			// With false, the session returns while scene 0 is still loaded; Until then runs
			// frames until the title scene loads.
			Assert.Equal(0, Engine.LoadedScene);
			s.Until(() => Engine.LoadedScene == 1);
			DataManager data = DataManager.Instance;
			AssertSameTables(data);
			Assert.Equal(JsonRows("CostumeData", "CostumeData"), data._costumeData.Count);
			Assert.Equal(CsvRows("DailyAchieveData"), data._dailyAchieveData.Count);
			Assert.NotEmpty(LocalTextDataIOManager.localTextTable);
			Assert.NotNull(s.Find<TitleManager>());
			Assert.True(PassiveManager.Instance && AchievemantManager.Instance && SoundManager.Instance && PopupManager.Instance && WWWManager.Instance);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void SavedCoinAndLevelSurviveANewBoot()
	{
		using (Session s = new Session())
		{
			DataManager.Instance._coin = 1234;
			DataManager.Instance.PlayerAtkLv = 3;
			s.Restart();
			// One frame lets the restarted title fill its coin text from the reloaded data.
			s.Frames(1);
			Assert.Equal(1234, DataManager.Instance._coin);
			Assert.Equal(3, DataManager.Instance.PlayerAtkLv);
			Assert.Equal("1234", s.Find<TitleManager>()._coinText.text);
		}
	}

	[Fact]
	public void TheDeviceLanguagePicksTheText()
	{
		try
		{
			// The language is global state, so the finally block restores English for the tests
			// that run after this one.
			Application.systemLanguage = SystemLanguage.Korean;
			using (Session s = new Session())
			{
				Assert.Equal("ko_KR", DataManager.Instance._languageKey);
				Assert.Equal("설정", s.Find<OptionController>()._titleText.text);
				Assert.Equal("Options", LocalTextData.GetLocalText("TEXT_OPTION_TITLE", "en_US"));
				// An unknown key comes back as the key itself.
				Assert.Equal("TEXT_NO_SUCH_KEY", LocalTextData.GetLocalText("TEXT_NO_SUCH_KEY", "ko_KR"));
			}
		}
		finally { Application.systemLanguage = SystemLanguage.English; }
	}

	/// No checks in the loaders: a malformed file throws in its loader, a missing one (the empty asset an empty
	/// reference gets) reads as no rows; either way the boot coroutine stops and the title never comes up.
	[Theory]
	[InlineData("{\"StageLevelData\": [", "LOADING StageData", typeof(System.Text.Json.JsonException))]
	[InlineData("", "LOADING DailyAchievemantData", typeof(ArgumentOutOfRangeException))]
	public void ABadStageOrWeaponFileStopsTheBoot(string text, string progress, Type thrown)
	{
		using (Session s = new Session(false))
		{
			// Non-empty text replaces the stage asset; empty text replaces the weapon asset with
			// an empty TextAsset instead.
			Boot(d => { if (text.Length > 0) d._stageDataAsset = new TextAsset(text); else d._weaponDataAsset = new TextAsset(); });
			s.Frames(600);
			Assert.Equal(0, Engine.LoadedScene);
			Assert.Equal(progress, DataManager.Instance.ShowProgress.text);
			// Single requires that exactly one exception was thrown.
			Assert.IsAssignableFrom(thrown, Engine.Exceptions.Single());
		}
	}

	[Fact]
	public void TheServerPathLoadsTheSameDataFromALocalServerAndOpensTheTitle()
	{
		// Port 0 lets the system pick a free port, which is released again so HttpListener can
		// bind it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/");
		http.Start();
		List<string> asked = new List<string>();
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext c;
				// GetContext throws once the finally block stops the listener, and that ends the
				// loop.
				try { c = http.GetContext(); } catch (Exception) { return; }
				lock (asked) asked.Add(c.Request.Url.AbsolutePath);
				// GetFileName keeps only the last path segment, so requests are served only from
				// the data folder; a missing or empty file gets 404.
				string file = Path.Combine(Resources.DataFolder, Path.GetFileName(c.Request.Url.AbsolutePath));
				byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
				c.Response.StatusCode = body.Length > 0 ? 200 : 404;
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		});
		try
		{
			// the start's DATA_SERVER points the boot at the test's server; it goes on to the title
			Environment.SetEnvironmentVariable("DATA_SERVER", "http://127.0.0.1:" + port);
			using (Session s = new Session())
			{
				DataManager data = DataManager.Instance;
				// The lock is needed because the server task adds to `asked` on another thread.
				lock (asked) Assert.Equal(12, asked.Count(p => p.StartsWith("/Web/Devil/")));
				AssertSameTables(data);
				Assert.False(data._buildLocal);
				Assert.Equal(JsonRows("CostumeData", "CostumeData"), data._costumeData.Count);
				Assert.Equal(CsvRows("DailyAchieveData"), data._dailyAchieveData.Count);
				Assert.Empty(Engine.Exceptions);
			}
		}
		finally { Environment.SetEnvironmentVariable("DATA_SERVER", null); http.Stop(); http.Close(); }
	}
}
