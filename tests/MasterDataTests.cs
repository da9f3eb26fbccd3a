/*
 * Tests master-data updates: downloading every table of the server's version, reusing the cached
 * tables on a second boot, leaving rows of the wrong length blank, and the error dialog whose
 * reset boots again. BootAndUpdate resets the engine, asks the server for the version, loads the
 * answer into the version info and runs UpdateTables until done. server comes from ServerTest and
 * records each requested path, which the tests count.
 */
using System;
using System.Collections;
using System.IO;
using Models;
using UnityEngine;
using Xunit;

[Collection("World")]
public class MasterDataTests : ServerTest
{
	/// <summary>
	/// Shortcut to the master data held by the WebModelData singleton.
	/// </summary>
	static MasterDataContainer MasterData { get { return WebModelData.GetInstance.MasterData; } }

	// A fresh world on this device's data folder checks the version and brings the tables up to it.
	void BootAndUpdate()
	{
		EngineLoop.Reset();
		var versionCheck = new WWW(GameConfig.APIURL + "version");
		Run(() => versionCheck.isDone, 30000);
		// The decoded version answer decides which table versions UpdateTables asks for.
		WebModelData.GetInstance.CurrentVersionInfo.LoadData(HTTP.JsonSerializer.Decode<Hashtable>(versionCheck.text));
		bool done = false;
		// Then runs the callback after the update coroutine ends, which ends the wait.
		ApiManager.GetInstance.StartCoroutine(GameHost.Then(MasterData.UpdateTables(), () => done = true));
		Run(() => done, 30000);
	}


	[Fact]
	public void UpdateDownloadsEveryTableOfTheServersVersion()
	{
		BootAndUpdate();

		Assert.Equal(server.MasterVersion, MasterData.MasterVersion);
		Assert.True(MasterData.Tables.TrueForAll(x => x.IsLoaded));
		// Tables come from the version folder in the path, here version 1.
		Assert.Contains("master/1/cards.json", server.Requests);
		MasterData_Card card = MasterData.Cards.GetCardForCardId(1);
		Assert.Equal("Akane", card.card_name);
		Assert.Equal(1, card.Rarity.star_num);
		Assert.Equal("Flame Slash", card.ActiveSkill.name);
		Assert.Equal(1, MasterData.Cards.version);
		Assert.Equal(1, MasterData.Configs.GetInt(MasterData_Configs.ConfigKeys.TutorialCardID, 0));
	}

	[Fact]
	public void SecondBootReadsTheCachedTablesOfTheCurrentVersion()
	{
		BootAndUpdate();
		BootAndUpdate();

		// Each boot fetches the version list, but the cards table is downloaded once; the second
		// boot reads the cached copy.
		Assert.Equal(2, server.Requests.FindAll(x => x == "master/1/versions.json").Count);
		Assert.Single(server.Requests.FindAll(x => x == "master/1/cards.json"));
		Assert.True(MasterData.Cards.IsLoaded);
		Assert.Equal("Akane", MasterData.Cards.GetCardForCardId(1).card_name);
	}

	[Fact]
	public void RowOfTheWrongLengthIsLeftBlank()
	{
		server.DataFolder = Path.Combine(DataPath, "server");
		Directory.CreateDirectory(server.DataFolder);
		// The server's version list has the cards table alone, at version 1.
		File.WriteAllText(Path.Combine(server.DataFolder, "versions.json"), "[[\"cards\",1]]");
		// The first row is a full card; the second has only three values.
		File.WriteAllText(Path.Combine(server.DataFolder, "cards.json"), "[[7,1,1,101,1,\"Dana\",\"\",1,1,5,1,1,50,100,20,10,1000,200,100,50,100,5,10,3,10,1,1,2,0,100,10,100,0,1,1,1],[8,2,\"Eve\"]]");

		BootAndUpdate();

		Assert.Equal(2, MasterData.Cards.Cards.Count);
		Assert.Equal("Dana", MasterData.Cards.GetCardForCardId(7).card_name);
		// The short row stays in the table as an entry with no fields, so no card is found for id
		// 8.
		Assert.Null(MasterData.Cards.GetCardForCardId(8));
		Assert.Null(MasterData.Cards.Cards[1].card_name);
	}

	[Fact]
	public void FailedDownloadOpensTheDialogWhoseResetBootsAgainAndLogsInOnce()
	{
		// The server's tables, the last one missing until the player has seen the dialog.
		server.DataFolder = Path.Combine(DataPath, "server");
		Directory.CreateDirectory(server.DataFolder);
		// Copies every shipped server table, then moves drop_groups aside so its download fails.
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "GameServer", "Data")))
			File.Copy(file, Path.Combine(server.DataFolder, Path.GetFileName(file)));
		string dropGroups = Path.Combine(server.DataFolder, "drop_groups.json");
		File.Move(dropGroups, dropGroups + ".later");
		GameHost.Boot();
		Run(() => DialogManager.GetInstance.OKController.IsOpen, 30000);

		Assert.Equal("Could not download the game data.", DialogManager.GetInstance.OKController.ContentText.text);
		Assert.False(MasterData.DropGroups.IsLoaded);
		// The file is restored before the dialog's reset is played, so the second boot can load
		// it.
		File.Move(dropGroups + ".later", dropGroups);
		DataHost.Play(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == MenuTutorialHost.MainSceneName, "boot again");
		Assert.True(MasterData.DropGroups.IsLoaded);
		// Across both boots the login request is sent once.
		Assert.Single(server.Requests.FindAll(x => x == "user/login"));
	}
}
