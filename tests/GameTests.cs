/*
 * Drives the game through Player's load, click, key and wait commands and checks two things: the
 * integer array saved under key through ES2, and the text of Player.Listing. Each test begins with
 * Player.Load or Engine.Reset, and both destroy every object, so only the save file and the
 * engine's static fields carry over between tests. A test that needs a given save writes it first,
 * most with Knight. Other tests index its slots directly: 0 gold, 1 passed level, 2 chosen level,
 * 3 skills, 9 the sword's level, 13 the Critic jewel's level.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads a scene through the player and plays it through its buttons, keys and waits.</summary>
public class GameTests
{
	/// <summary>
	/// The save's name: ES2 keeps it as this name plus .txt in the working folder, and the tests
	/// overwrite or delete that file.
	/// </summary>
	const string key = "ZenbezoDungeon";

	/// <summary>A Knight's save: gold, passed level, chosen level, skills, hero 1 and its stats, upgrade levels at 1.</summary>
	static int[] Knight(int gold = 0, int level = 1, int skills = 1)
	{
		return new[] { gold, level, level, skills, 1, 1500, 140, 220, 100, 1, 1, 1, 1, 1, 1, 1 };
	}

	static int[] Saved() { return ES2.LoadArray<int>(key); }

	static string Shown() { return Player.Listing(); }

	/// <summary>Loads level 1's fight with that save and waits out the second before the fight starts.</summary>
	static void StartFight(int[] prefs)
	{
		ES2.Save(prefs, key);
		Player.Load("5area0");
		// 1.1 seconds is 55 frames, past the one-second Invoke that starts the fight.
		Player.Wait(1.1f);
	}

	// The jobs

	[Fact]
	public void FirstStartCreatesTheSaveAndTheMenuWorks()
	{
		ES2.Delete(key);
		Player.Load("1Main");
		// A fresh save has no gold, level 1 passed, no chosen level or hero, zero stats and every
		// upgrade at 1.
		Assert.Equal(new[] { 0, 1, 0, 1, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 1 }, Saved());
		Assert.Contains("Continue (off)\n", Shown());
		Player.Key(KeyCode.Escape);
		// Exit lists right after ExitPanel because it was made right after it and is the panel's
		// child, now active.
		Assert.Contains("ExitPanel\nExit\n", Shown());
		Player.Key(KeyCode.Escape);
		Assert.DoesNotContain("Exit", Shown());
		Player.Click("NewGame");
		Assert.StartsWith("[Story]", Shown());
	}

	[Fact]
	public void StoryAndEndLoadTheNextScene()
	{
		ES2.Save(Knight(), key);
		Player.Load("Story");
		Player.Click("Next");
		Assert.StartsWith("[2Character]", Shown());
		Player.Load("End");
		Player.Click("Menu");
		Assert.StartsWith("[1Main]", Shown());
	}

	[Fact]
	public void SelectingTheRogueStartsAFreshSave()
	{
		ES2.Save(Knight(gold: 50, level: 9), key);
		Player.Load("2Character");
		Player.Click("Next");
		Assert.Contains("labels[0]: ROGUE\nlabels[1]: 1300\nlabels[2]: 120\nlabels[3]: 150\nlabels[4]: 180\n", Shown());
		Player.Click("Select");
		Assert.Equal(new[] { 0, 1, 0, 1, 2, 1300, 120, 150, 180, 1, 1, 1, 1, 1, 1, 1 }, Saved());
		Assert.StartsWith("[3Shop]", Shown());
	}

	[Fact]
	public void BlacksmithSellsWhileGoldCoversThePrice()
	{
		ES2.Save(Knight(gold: 20), key);
		Player.Load("3Shop");
		Player.Click("Blacksmith");
		Player.Click("Sword");
		Assert.Contains("labels[1]: + 25\nlabels[2]: \nlabels[3]: + 5\nlabels[4]: \nlabels[5]: 16\n", Shown());
		Player.Click("BuySmith");
		int[] saved = Saved();
		// Trace: 20 gold minus the sword's price of 16 leaves 4. The stat at slot 6 goes from 140
		// to 165, slot 8 from 100 to 105, and the sword's level from 1 to 2.
		Assert.Equal((4, 165, 105, 2), (saved[0], saved[6], saved[8], saved[9]));
		Assert.Contains("labels[5]: 32\n", Shown());
		Assert.Contains("labels[9]: 165\n", Shown());
		Assert.Contains("BuySmith (off)\n", Shown());
		// The next price, 32, exceeds the 4 gold left, so BuySmith is off and this click must
		// leave the save unchanged.
		Player.Click("BuySmith");
		Assert.Equal(saved, Saved());
	}

	[Fact]
	public void JewelShowsItsChanceAndStopsAtLevel11()
	{
		int[] prefs = Knight(gold: 1000);
		prefs[13] = 10;
		ES2.Save(prefs, key);
		Player.Load("3Shop");
		Player.Click("Jewels");
		Player.Click("Critic");
		Assert.Contains("labels[4]: Critic Chance %23 > %25\n", Shown());
		Assert.Contains("labels[6]: 570\n", Shown());
		Player.Click("BuyJewel");
		// 1000 gold minus the price of 570 leaves 430, and the jewel's level goes from 10 to 11.
		Assert.Equal((430, 11), (Saved()[0], Saved()[13]));
		Assert.Contains("labels[4]: Critic Chance %25\n", Shown());
		Assert.Contains("labels[6]: MAX\n", Shown());
		Assert.Contains("BuyJewel (off)\n", Shown());
	}

	[Fact]
	public void LevelMapShowsTheAreaOfProgressAndLoadsALevel()
	{
		ES2.Save(Knight(level: 15), key);
		Player.Load("4Levels");
		// Level 15 is on the second page (14 / 12 = 1), so that page sits at y 0 and the other two
		// sit at -500.
		Assert.Equal(new float[] { -500, 0, -500 }, Object.FindObjectsOfType<Levels>()[0].levels.Select(t => t.localPosition.y));
		Assert.Contains("Level14\nLevel15\nLevel16 (off)\n", Shown());
		Player.Click("Level16");
		// Level16 is beyond the passed level and off, so the click does nothing and the map stays
		// loaded.
		Assert.StartsWith("[4Levels]", Shown());
		Player.Click("Level14");
		Assert.Equal(14, Saved()[2]);
		// Levels 13 to 24 are area 1, so choosing Level14 loads 6area1.
		Assert.StartsWith("[6area1]", Shown());
	}

	[Fact]
	public void WinningLevel1GivesGoldProgressAndTheThreeSkill()
	{
		StartFight(Knight());
		// Attacks at most ten times, waiting 5.1 seconds after each, while the passed level in the
		// save is still 1.
		for (int i = 0; i < 10 && Saved()[1] == 1; i++)
		{
			Player.Click("Attack");
			Player.Wait(5.1f);
		}
		int[] saved = Saved();
		Assert.Equal((3, 2, 2), (saved[0], saved[1], saved[3]));
		Assert.Contains("labels[8]: %300 DAMAGE\n", Shown());
		Player.Click("Next");
		Assert.Equal(2, Saved()[2]);
		Assert.Contains("labels[3]: Skeleton\n", Shown());
	}

	[Fact]
	public void LosingLevel36TurnsNextOff()
	{
		ES2.Save(Knight(level: 36), key);
		Player.Load("7area2");
		// Without any clicks the hero is left alone for 20 seconds and loses.
		Player.Wait(20);
		Assert.Contains("labels[6]: YOU LOOSE\n", Shown());
		Assert.Contains("Next (off)\n", Shown());
	}

	[Fact]
	public void OneMusicObjectPlaysAreaMusicAndAdsShowEvery180Seconds()
	{
		ES2.Save(Knight(), key);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Console output is captured to count the lines the ad code prints when an interstitial is
		// shown.
		Console.SetOut(output);
		Player.Load("1Main");
		Assert.Single(Regex.Matches(output.ToString(), "interstitial"));
		Player.Wait(180);
		Console.SetOut(console);
		Assert.Equal(2, Regex.Matches(output.ToString(), "interstitial").Count);
		Player.Click("Continue");
		Player.Key(KeyCode.Escape);
		// Going back to the menu must not make a second music object beside the kept one.
		Assert.Single(Object.FindObjectsOfType<MenuAudio>());
		Player.Click("Continue");
		Player.Click("Dungeons");
		Player.Click("Level01");
		MenuAudio music = Assert.Single(Object.FindObjectsOfType<MenuAudio>());
		Assert.Equal("Area0", music.audio.clip.name);
		Assert.True(music.audio.isPlaying);
	}

	[Fact]
	public void ViewportFollowsItsCorners()
	{
		// Reset runs first because it restores the 800 by 480 screen size that the next two lines
		// change.
		Engine.Reset();
		Screen.width = 1000;
		Screen.height = 500;
		Camera source = new GameObject("source").AddComponent<Camera>();
		source.transform.localPosition = new Vector3(500, 250);
		source.orthographicSize = 250;
		GameObject view = new GameObject("view");
		Camera camera = view.AddComponent<Camera>();
		UIViewport viewport = view.AddComponent<UIViewport>();
		viewport.topLeft = new GameObject("topLeft").transform;
		viewport.topLeft.localPosition = new Vector3(100, 400);
		viewport.bottomRight = new GameObject("bottomRight").transform;
		viewport.bottomRight.localPosition = new Vector3(300, 100);
		Engine.Frame(0.02f);
		// Both cameras map one world unit to one pixel (500 / 2 / 250). The corners land at (100,
		// 400) and (300, 100), which gives x 100 / 1000 = 0.1, y 100 / 500 = 0.2, width 200 / 1000
		// = 0.2 and height 300 / 500 = 0.6.
		Assert.Equal(new Rect(0.1f, 0.2f, 0.2f, 0.6f), camera.rect);
		Assert.Equal(0.6f, camera.orthographicSize);
	}

	// The rules that the jobs rest on

	[Fact]
	public void EscapePausesTheFightAndResumesIt()
	{
		StartFight(Knight());
		Player.Key(KeyCode.Escape);
		// While paused, 14 seconds pass and the hero's health stays at 1500; after Escape resumes
		// the fight, it drops.
		Player.Wait(14);
		Assert.Contains("labels[1]: 1500\n", Shown());
		Player.Key(KeyCode.Escape);
		Player.Wait(14);
		Assert.DoesNotContain("labels[1]: 1500\n", Shown());
	}

	[Fact]
	public void NextAfterAnAreasLastLevelGoesToTheMapAndAfterTheLastToEnd()
	{
		ES2.Save(Knight(level: 12), key);
		Player.Load("5area0");
		// Level 12 is the last of area 0, so Next leads to the map; after level 36, Next leads to
		// End.
		Player.Click("Next");
		Assert.StartsWith("[4Levels]", Shown());
		ES2.Save(Knight(level: 36), key);
		Player.Load("7area2");
		Player.Click("Next");
		Assert.StartsWith("[End]", Shown());
	}

	[Fact]
	public void DamagePopupHidesAfterItsTime()
	{
		StartFight(Knight());
		Player.Click("Attack");
		// The first popup shows the damage as a number, with CRITICAL in front on a critical hit.
		Assert.Matches(@"damageObjects\[0\]: (CRITICAL )?\d+\n", Shown());
		Player.Wait(1.1f);
		Assert.DoesNotContain("damageObjects", Shown());
	}

	[Fact]
	public void BlacksmithItemAtLevel30ShowsMax()
	{
		int[] prefs = Knight(gold: 1000);
		// The sword starts at level 29, so one purchase reaches the cap of 30.
		prefs[9] = 29;
		ES2.Save(prefs, key);
		Player.Load("3Shop");
		Player.Click("Blacksmith");
		Player.Click("Sword");
		Player.Click("BuySmith");
		Assert.Equal(30, Saved()[9]);
		Assert.Contains("labels[5]: MAX\n", Shown());
		Assert.Contains("Sword (off)\n", Shown());
	}

	[Fact]
	public void StealAtFullHealthKeepsTheMaximum()
	{
		// Four skills make Steal usable, which the default of one skill does not.
		StartFight(Knight(skills: 4));
		Player.Click("Steal");
		Assert.Contains(" HP\n", Shown());
		Assert.Contains("labels[1]: 1500\n", Shown());
	}
}
