/*
 * Checks camera following, zoom, bobbing, sprite cycling and the character's state machine, each
 * in a fresh scene run by Host.Frame at 1/60 s a frame. Each test builds bare objects, attaches
 * the component under check and runs whole frames, then compares positions, sizes, sprite names or
 * a recorded order of calls. The expected numbers follow from that fixed frame length, so changing
 * it shifts them.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Jobs 8-12, each in a small scene of its own.</summary>
public class ComponentTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each one starts with an empty scene, time 0 and
	/// timeScale 1, which also undoes the timeScale of 0 that the sprite test leaves behind.
	/// </summary>
	public ComponentTests() => Host.NewScene("Test");

	static GameObject Make(string name, float x, float y)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}
	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			Host.Frame(1 / 60f);
	}

	CameraFollow Follow(float targetX)
	{
		var follow = Make("camera", 0, 1).AddComponent<CameraFollow>();
		follow.target = Make("target", targetX, 0).transform;
		follow.minBound = Make("min", -5, 0).transform;
		follow.maxBound = Make("max", 5, 0).transform;
		// One frame lets Start and the first Update run before the caller looks.
		Run(1);
		return follow;
	}

	[Fact]
	public void CameraFollowTakesItsTargetsX()
	{
		var follow = Follow(2);
		Assert.Equal(2, follow.transform.position.x);
		follow.target.position = new Vector3(3, 4, 0);
		Run(1);
		// The x follows the target to 3 within one frame, while y keeps the camera's own 1 and not
		// the target's 4.
		Assert.Equal(new Vector3(3, 1, 0), follow.transform.position);
	}

	[Fact]
	public void CameraFollowIsClampedAtBothMarkers()
	{
		Assert.Equal(5, Follow(9).transform.position.x);
		Host.NewScene("Test");
		Assert.Equal(-5, Follow(-9).transform.position.x);
	}

	CameraSmoothFolowWithZoom Smooth(float targetX, out Camera camera)
	{
		var go = Make("camera", 0, 0);
		go.tag = "MainCamera";
		camera = go.AddComponent<Camera>();
		camera.orthographicSize = 10;
		var smooth = go.AddComponent<CameraSmoothFolowWithZoom>();
		smooth.whoToFollow = Make("target", targetX, 2);
		// The markers stand as the script reads them: min caps x from above, y from below.
		smooth.cameraBoundMin = Make("min", 8, -3).transform;
		smooth.cameraBoundMax = Make("max", -8, 3).transform;
		return smooth;
	}

	[Fact]
	public void SmoothFollowClosesInOnTheTargetWithinTheBounds()
	{
		var smooth = Smooth(3, out var camera);
		// Five frames, 0.083 s, leave x strictly between the start at 0 and the target at 3, so
		// the move is smoothed, not instant.
		Run(5);
		float x = camera.transform.position.x;
		Assert.InRange(x, 0.1f, 2.9f);
		Run(600);
		Assert.Equal(3, camera.transform.position.x, 2);
		Assert.Equal(2, camera.transform.position.y, 2);
		smooth.whoToFollow.transform.position = new Vector3(20, 2, 0);
		Run(120);
		// The target at x 20 lies past the min marker at 8, so x stops at 8.
		Assert.Equal(8, camera.transform.position.x);
	}

	[Fact]
	public void ZoomBlendsToItsSizeAndBack()
	{
		var smooth = Smooth(0, out var camera);
		Run(20);
		Assert.Equal(10, camera.orthographicSize);
		smooth.ZoomIn(2);
		Run(3);
		Assert.InRange(camera.orthographicSize, 5.01f, 9.99f);
		Run(10);
		Assert.Equal(5, camera.orthographicSize);
		smooth.ZoomOut();
		Run(11);
		Assert.Equal(10, camera.orthographicSize);
	}

	[Fact]
	public void SinewaveBobsAroundItsStartingHeight()
	{
		var wave = Make("buoy", 0, 3).AddComponent<Sinewave>();
		wave.max = 2;
		// 94 frames are 1.567 s, near π/2, where the expected height is 3 + 2 = 5; 282 frames, 4.7
		// s, near 3π/2, give 3 - 2 = 1.
		Run(94);
		Assert.Equal(5, wave.transform.position.y, 2);
		Run(188);
		Assert.Equal(1, wave.transform.position.y, 2);
	}

	[Fact]
	public void SpriteAnimationCyclesWrapsAndGoesOnWhilePaused()
	{
		var go = Make("anim", 0, 0);
		var renderer = go.AddComponent<SpriteRenderer>();
		var anim = go.AddComponent<SpriteAnimation>();
		anim.sprites = new[] { new Sprite { name = "a" }, new Sprite { name = "b" } };
		anim.changeSpriteDelay = 0.1f;
		// With timeScale 0, deltaTime is 0, yet the sprite is expected to change: each 6 frames of
		// 1/60 s make up the 0.1 s delay, giving b, a, b.
		Time.timeScale = 0;
		var seen = new List<string>();
		for (int i = 0; i < 3; i++)
		{
			Run(6);
			seen.Add(renderer.sprite.name);
		}
		Assert.Equal(new[] { "b", "a", "b" }, seen);
	}

	class Recorder : AiState<AiControllableChar>
	{
		public static List<string> calls = new List<string>();
		readonly string name;
		public Recorder(string name) { this.name = name; }
		public void Init(AiControllableChar c) => calls.Add(name + " Init");
		public void Execute(AiControllableChar c) => calls.Add(name + " Execute");
		public void ExecuteFixed(AiControllableChar c) => calls.Add(name + " ExecuteFixed");
		public void End(AiControllableChar c) => calls.Add(name + " End");
	}
	class GlobalAI : BaseAI<AiControllableChar>
	{
		public GlobalAI(AiState<AiControllableChar> global) { globalState = global; }
	}

	[Fact]
	public void TheCharacterRunsItsStatesGlobalFirstAndEndsTheOldBeforeInitingTheNew()
	{
		var character = Make("character", 0, 0).AddComponent<AiControllableChar>();
		Run(1);
		Assert.Equal("StateExample", character.AI.GetCurrentState());
		Recorder.calls.Clear();
		character.ChangeState(new Recorder("first"));
		Run(1);
		character.AI = new GlobalAI(new Recorder("global"));
		character.ChangeState(new Recorder("second"));
		Run(1);
		character.ChangeState(new Recorder("third"));
		// Init runs inside ChangeState itself; ExecuteFixed comes before Execute because
		// FixedUpdate precedes Update in a frame; the global state runs before the current one;
		// and "first End" never appears, because the machine that held "first" was replaced by the
		// new GlobalAI.
		Assert.Equal(new[] { "first Init", "first ExecuteFixed", "first Execute", "second Init", "global ExecuteFixed", "second ExecuteFixed",
			"global Execute", "second Execute", "second End", "third Init" }, Recorder.calls);
	}
}
