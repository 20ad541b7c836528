/*
 * Plays the scene by key presses and checks what the HUD, combos and barricades show. InScene
 * seeds the random generator and runs one frame before each test body. The helpers then press
 * space-separated keys one at a time and read back letters, colours and positions. Channel order
 * here is wood, stone, castorium, barricades, with e stepping forward and r stepping back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A test in the example's scene, started, with a repeatable roll.</summary>
public abstract class InScene
{
	/// <summary>
	/// Built fresh for every test, since xUnit makes a new instance per test.
	/// </summary>
	protected readonly GameScene s = GameScene.Build();

	protected InScene(int seed)
	{
		Random.InitState(seed);
		// One frame at 60 fps lets the scene's start-up logic run before the test body.
		Host.Frame(1 / 60f);
	}
}

/// <summary>Jobs 1-5, played in the example's scene.</summary>
public class GameTests : InScene
{
	public GameTests() : base(1) { }

	void Type(string keys)
	{
		// Each space-separated token is one press, so "e e j k" is four presses.
		foreach (var key in keys.Split(' '))
			s.Press(key);
	}
	/// <summary>
	/// Where(l =&gt; l) uses Unity's object truth test to skip empty or destroyed letter slots, so
	/// three shown letters give "A S D".
	/// </summary>
	string Letters() => string.Join(" ", s.ui.letterArray.Where(l => l).Select(l => l.GetComponent<tk2dTextMesh>().text));
	Color LetterColour(int i) => s.ui.letterArray[i].GetComponent<tk2dTextMesh>().color;
	float Arrow() => s.ui.arrow.transform.position.x;
	float BarricadeX(int i) => s.barricades[i].transform.position.x;

	[Fact]
	public void StartsOnWoodWithItsLettersTheArrowAndAnEmptyHud()
	{
		s.Run(0.5f);
		Assert.True(s.ui.pipWood.gameObject.activeInHierarchy);
		Assert.Equal("A S D", Letters());
		// Positions are floats, so they are compared to 3 decimal places.
		Assert.Equal(BarricadeX(0), Arrow(), 3);
		Assert.Equal(new[] { "x0", "x0", "x0", "0" }, new[] { s.ui.woodUIText, s.ui.stoneUIText, s.ui.castoriumUIText, s.ui.waveCountText }.Select(t => t.text));
	}

	[Fact]
	public void SwitchingShowsStaticThenThePipOutlineAndLettersOfTheChannel()
	{
		Type("e");
		Assert.True(s.ui.pipStatic.gameObject.activeInHierarchy);
		Assert.False(s.ui.pipStone.gameObject.activeInHierarchy);
		// 0.1 s is enough for the static to give way to the stone pip.
		s.Run(0.1f);
		Assert.True(s.ui.pipStone.gameObject.activeInHierarchy);
		Assert.Equal(s.ui.stoneUIText.transform.position.x - 0.6f, s.ui.outline.transform.position.x, 3);
		Assert.Equal(s.ui.stoneUIText.color, s.ui.outline.color);
		Assert.Equal("F G H", Letters());
	}

	[Fact]
	public void ChannelsWrapBothWays()
	{
		// r from wood wraps back to the barricade channel, and e from there wraps forward to wood.
		Type("r");
		Assert.Equal(UiStates.UI_BARRICADES, s.game.activeUi);
		Type("e");
		Assert.Equal(UiStates.UI_WOOD, s.game.activeUi);
		Assert.Equal("A S D", Letters());
	}

	[Fact]
	public void AFullComboGathersItsResource()
	{
		// Two e presses step wood, stone, castorium. j and k are correct, so letter 1 turns green,
		// and l completes the combo, adds one castorium and resets the letters to white.
		Type("e e j k");
		Assert.Equal(Color.green, LetterColour(1));
		Type("l");
		Assert.Equal(1, s.game.castorium);
		Assert.Equal("x1", s.ui.castoriumUIText.text);
		Assert.Equal(Color.white, LetterColour(0));
	}

	[Fact]
	public void AWrongKeyTurnsRedAndKeysAreIgnoredForTheCooldown()
	{
		Type("a");
		// Host.Frame with a key presses it during that frame. x is wrong after a, so letter 1
		// turns red and the next two s presses leave the position at 1.
		Host.Frame(1 / 60f, "x");
		Assert.Equal(Color.red, LetterColour(1));
		Host.Frame(1 / 60f, "s");
		Host.Frame(1 / 60f, "s");
		Assert.Equal(1, s.game.activeCombo.position);
		s.Run(0.1f);
		Host.Frame(1 / 60f, "s");
		Assert.Equal(2, s.game.activeCombo.position);
	}

	[Fact]
	public void ArrowsSelectABarricadeAndWrap()
	{
		// left raises the index and right lowers it over four barricades: 0 to 1, then 1 to 0 to
		// 3, then left wraps 3 to 0.
		Type("left");
		Assert.Equal(1, s.game.selectedBarricade);
		s.Run(0.1f);
		Assert.Equal(BarricadeX(1), Arrow(), 3);
		Type("right right");
		Assert.Equal(3, s.game.selectedBarricade);
		Type("left");
		Assert.Equal(0, s.game.selectedBarricade);
	}

	[Fact]
	public void TheBarricadeComboBuildsTheSelectedBarricade()
	{
		(s.game.wood, s.game.stone, s.game.castorium) = (2, 2, 3);
		// Level 1 costs 2 wood, 2 stone and 3 castorium, exactly what was given, so all reach 0
		// and the labels show the level 2 cost, 4x 4x 6x.
		Type("left r b n m");
		var b = s.barricades[1];
		Assert.Equal(1, b.barricadeLevel);
		Assert.True(b.barricadeSprite.gameObject.activeInHierarchy);
		Assert.True(b.lvlUp.activeSelf);
		Assert.Equal((0, 0, 0), (s.game.wood, s.game.stone, s.game.castorium));
		Assert.Equal(new[] { "4x", "4x", "6x" }, new[] { b.textWood.text, b.textStone.text, b.textCastorium.text });
	}

	[Fact]
	public void ShortResourcesShowTheAlertForASecondAndSpendNothing()
	{
		(s.game.wood, s.game.stone, s.game.castorium) = (2, 2, 2);
		// Castorium is one short of 3, so nothing is spent and the alert shows; after switching
		// away it is gone within 0.75 s.
		Type("r b n m");
		Assert.Equal(0, s.barricades[0].barricadeLevel);
		Assert.Equal(2, s.game.wood);
		Assert.True(s.ui.AlertText.gameObject.activeInHierarchy);
		Type("e");
		s.Run(0.75f);
		Assert.False(s.ui.AlertText.gameObject.activeInHierarchy);
	}

	[Fact]
	public void EachLevelCostsMoreUpToMax()
	{
		(s.game.wood, s.game.stone, s.game.castorium) = (30, 30, 40);
		Type("r");
		// Wood costs grow 2, 4, 6, 8 per level, so 30 goes 28, 24, 18, 10, and the fifth try at
		// level 4 spends nothing. Stone falls the same way to 10, and castorium costs 3, 6, 9, 12
		// take 40 to 10.
		int[] wood = { 28, 24, 18, 10, 10 };
		for (int level = 1; level <= 5; level++)
		{
			Type("b n m");
			Assert.Equal(System.Math.Min(level, 4), s.barricades[0].barricadeLevel);
			Assert.Equal(wood[level - 1], s.game.wood);
		}
		Assert.Equal("BARRICADE_4", s.barricades[0].barricadeSprite.CurrentSprite.name);
		Assert.Equal("MAX", s.barricades[0].textWood.text);
		Assert.Equal((10, 10), (s.game.stone, s.game.castorium));
	}
}
