/*
 * Runs the scene until tidal waves act and checks their effects: waves moving, buildings and
 * barricades hit, water rising in stages and the Game Over scene. RunUntil steps frames against a
 * condition and is shared with the event tests. A probe component on the wave prefab counts
 * spawned waves, showing that pauses and cutscenes leave a single spawning chain.
 */
using System.Collections.Generic;
using Func = System.Func<bool>;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 6, in the example's scene.</summary>
public class WaveTests : InScene
{
	public WaveTests() : base(2) { }

	/// <summary>
	/// Steps at most 6000 frames of 1/60 s, 100 simulated seconds, and stops once done is true; the
	/// final assert fails the test if it never became true.
	/// </summary>
	internal static void RunUntil(Func done)
	{
		for (int i = 0; i < 6000 && !done(); i++)
			Host.Frame(1 / 60f);
		Assert.True(done());
	}

	[Fact]
	public void WavesMoveLeftReachTheCityAndTheEndAndTheThirdRiseEndsTheGame()
	{
		RunUntil(() => GameObject.FindObjectOfType(typeof(TidalWave)));
		var wave = (TidalWave)GameObject.FindObjectOfType(typeof(TidalWave));
		float x = wave.transform.position.x;
		s.Run(1);
		Assert.True(wave.transform.position.x < x);
		RunUntil(() => s.city[0].CurrentSprite.name == "DESTROYED_house");
		RunUntil(() => s.waves.waveState == 1);
		// Unity's null check shows the first barricade was destroyed, leaving 3 in the game's
		// list.
		Assert.False(s.barricades[0]);
		Assert.Equal(3, s.game.barricades.Count);
		Assert.Equal(1, s.game.waveCount);
		RunUntil(() => s.Ended);
		Assert.Equal("Game Over", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ABarricadeLosesALevelAtEachHitAndIsHiddenAtZero()
	{
		(s.game.wood, s.game.stone, s.game.castorium) = (6, 6, 9);
		var b = s.barricades[0];
		b.BuildBarricade();
		b.BuildBarricade();
		RunUntil(() => b.barricadeLevel == 1);
		Assert.Equal("BARRICADE_1", b.barricadeSprite.CurrentSprite.name);
		Assert.NotEqual(0, Camera.main.transform.position.x);
		RunUntil(() => b.barricadeLevel == 0);
		// The hidden sprite is checked one frame after the level reaches 0.
		Host.Frame(1 / 60f);
		Assert.False(b.barricadeSprite.gameObject.activeSelf);
		Assert.True(b.isDestroyed);
		(s.game.wood, s.game.stone, s.game.castorium) = (2, 2, 3);
		b.BuildBarricade();
		b.DamageBarricade(2);
		Assert.Equal(0, b.barricadeLevel);
	}

	/// <summary>
	/// Start runs once for each instantiated wave carrying it, so count tallies spawns.
	/// </summary>
	class Spawned : MonoBehaviour { internal static int count; void Start() => count++; }

	int SpawnedIn(float seconds)
	{
		Spawned.count = 0;
		s.Run(seconds);
		return Spawned.count;
	}

	[Fact]
	public void APauseOrAWaveEventLeavesOneWaveChain()
	{
		s.events.Events = new List<float> { 0 };
		// One event chance of 0 and a fixed 4 s wait make spawns regular: 20 s gives 4, and a
		// second chain left over from the pause or cutscene would raise the counts.
		s.waves.minMaxWaitTime = new Vector2(4, 4);
		s.waves.wavePrefab.AddComponent<Spawned>();
		s.Run(1);
		s.game.ChangeMonoState(GameStates.PAUSED);
		s.Run(1);
		s.game.ChangeMonoState(GameStates.RUNNING);
		Assert.Equal(4, SpawnedIn(20));
		s.events.StartCoroutine(s.waves.WaveEvent(2));
		s.game.ChangeMonoState(GameStates.CUTSCENE);
		s.Run(1);
		s.game.ChangeMonoState(GameStates.RUNNING);
		Assert.Equal(7, SpawnedIn(25));
	}

	[Fact]
	public void ARiseLiftsTheWaterAStageAndOnlyTheThirdEndsTheGame()
	{
		// The first rise moves the water to y = -2 and takes a barricade; the second keeps the
		// game running and the third loads Game Over.
		s.waves.changeWaveState();
		s.Run(1);
		Assert.Equal(-2, s.waves.transform.position.y, 3);
		Assert.Equal(3, s.game.barricades.Count);
		s.waves.changeWaveState();
		Host.Frame(1 / 60f);
		Assert.Equal(GameStates.RUNNING, s.game.currentState);
		s.waves.changeWaveState();
		Host.Frame(1 / 60f);
		Assert.Equal("Game Over", SceneManager.GetActiveScene().name);
	}
}
