/*
 * Drives SurvivalModeManager through Program as a player would, with waves 1 and 2, and checks the
 * status line that Screen builds. xUnit makes a new instance for each test, so the constructor
 * reloads scene 1 and clears every object and pending Invoke. PlayerPrefs and Time.timeScale are
 * static and carry over between tests, so tests read a baseline first or assert the value they
 * reset to.
 */
using UnityEngine;
using Xunit;

public class SurvivalModeManagerTests {
	public SurvivalModeManagerTests() => Program.Load(new[] { 1, 2 });

	/// <summary>
	/// Each line is a step for Program.Do, either a number of seconds or a command, and only the
	/// screen after the last step is returned.
	/// </summary>
	static string Play(params string[] lines) {
		foreach (var line in lines) Program.Do(line);
		return Program.Screen();
	}

	[Fact]
	public void StartSeatsPlayerInCarAndClockCounts() {
		Assert.Contains("in car True height 0 walking True", Play("0.9"));
		Assert.Matches("clock 3 .*height 3 walking False", Play("2.1"));
		Assert.Equal("3", Program.m.TotalTime.text);
	}

	[Fact]
	public void WavesSpawnAndTheNextComesWhenAllAreKilled() {
		Assert.Contains("banner Wave  :  1 ", Play("5"));
		Assert.Contains("banner hidden | chasing 1 ", Play("2"));
		Assert.Contains("banner Wave  :  2 ", Play("kill", "1"));
		Assert.Contains("chasing 2 | kills 1 ", Play("2.5"));
		Assert.Contains("chasing 2 | kills 3 ", Play("kill", "kill", "3.5"));
		Assert.Equal("3", Program.m.Killed2.text);
	}

	[Fact]
	public void HealthFollowsHitPoints() => Assert.Contains("health 40 ", Play("hp 40"));

	[Fact]
	public void EscapeFreezesClockAndPauseButtonResumes() {
		Assert.Matches("clock 2 .*panels 100010", Play("2", "Escape", "3"));
		Assert.Matches("clock 3 .*panels 000101", Play("PausedBtnFun", "1"));
	}

	[Fact]
	public void DeathShowsRevivePanelAndFailureSavesCash() {
		// Cash is read first because an earlier test may already have saved some; the check
		// expects ten more than that.
		var cash = PlayerPrefs.GetInt("TotalCash") + 10;
		Assert.Matches("panels 000100 . revive 1 . player 0 .*timeScale 0", Play("7", "kill", "PlayerDiedFun", "Escape"));
		Assert.Matches($"panels 010010 . revive 0 . player 1 .*cash {cash} saved {cash} ", Play("LevelFailedFun"));
	}

	[Fact]
	public void CompletionShowsAnAdAndButtonsLoadScenes() {
		var level = PlayerPrefs.GetInt("SelectedLevel") + 1;
		Assert.EndsWith("ads 0", Play("2", "LevelCompletedFun", "0.4"));
		Assert.Matches("clock 2 .*panels 001010 .*ads 1$", Play("1"));
		Assert.Matches($"clock 1 .*level {level} . timeScale 1 ", Play("Escape", "NextBtnFun", "1.1"));
		Assert.Equal("scene 0", Play("Escape", "HomeBtnFun"));
		Assert.Equal(1, Time.timeScale);
	}
}
