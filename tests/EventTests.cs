/*
 * Drives the event system through whole frames of the built scene. Each test seeds Unity's random
 * generator, then sets or keeps the event chance list. It steps frames until the cutscene object
 * is active, then checks the news text, game state, time scale and resources.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 7, in the example's scene.</summary>
public class EventTests
{
	readonly GameScene s = GameScene.Build();

	/// <summary>
	/// Seeding to 3 makes the roll repeatable between runs.
	/// </summary>
	public EventTests() => Random.InitState(3);

	void RunUntilCutscene() => WaveTests.RunUntil(() => s.events.cutscene.activeSelf);

	[Fact]
	public void ANewsCutscenePausesTheGameThenGivesPlayBack()
	{
		Host.Frame(1 / 60f);
		RunUntilCutscene();
		Host.Frame(1 / 60f);
		Assert.NotEmpty(s.events.textNews.text);
		Assert.Equal(GameStates.CUTSCENE, s.game.currentState);
		Assert.Equal(0, Time.timeScale);
		Assert.False(s.ui.pipWood.gameObject.activeInHierarchy);
		s.Run(3.1f);
		Assert.False(s.events.cutscene.activeSelf);
		Assert.Equal(GameStates.RUNNING, s.game.currentState);
		Assert.Equal(1, Time.timeScale);
		Assert.True(s.ui.pipWood.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheRollPicksTheEventOfItsBandAndACutTakesItsShare()
	{
		// Only the last two chances weigh, 40 and 60, summing to 100: a roll below 40 takes the
		// 10% cut, so 100 wood becomes 90, otherwise the 25% cut leaves 75.
		s.events.Events = new List<float> { 0, 0, 0, 0, 40, 60 };
		s.game.wood = 100;
		Host.Frame(1 / 60f);
		RunUntilCutscene();
		bool first = s.events.randomNumber < 40;
		Assert.Equal(first ? 90 : 75, s.game.wood);
		Assert.Contains(first ? "10%" : "25%", s.events.textNews.text);
	}

	[Fact]
	public void ChancesPastAHundredAreLoggedAndStartNoEvent()
	{
		// 0 + 60 + 50 makes 110, so the total is logged and no header text is set; console output
		// goes to a StringWriter and is put back before asserting.
		s.events.Events = new List<float> { 0, 60, 50 };
		var log = new StringWriter();
		var console = System.Console.Out;
		System.Console.SetOut(log);
		Host.Frame(1 / 60f);
		s.Run(30);
		System.Console.SetOut(console);
		Assert.Contains("Percentage exceeds 100%, it is </color>110", log.ToString());
		Assert.Null(s.events.textHeader.text);
	}
}
