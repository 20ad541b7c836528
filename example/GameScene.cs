// The host's part: builds the game's scene in code, as Unity would load it, runs it in frames of
// 1/60 s, and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scene and keeps handles on what it made, so Screen can read them back; Build comes
/// first, then Run and Press advance time, with Screen called between them.
/// </summary>
public class GameScene
{
	/// <summary>
	/// Ended compares the active scene's name with this, so a LoadScene to any other name counts as
	/// the end.
	/// </summary>
	public const string Name = "City";
	public MainGameController game;
	public UIController ui;
	public List<Barricade> barricades = new List<Barricade>();
	public GenerateWaves waves;
	public EventManager events;
	public List<tk2dSprite> city = new List<tk2dSprite>();
	/// <summary>
	/// Index i names HUD panel i, pip i and the combo whose state is (UiStates)i, so this order
	/// must match all three.
	/// </summary>
	static readonly string[] channels = { "wood", "stone", "castorium", "barricades" };

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to it: a text at (0, 0)
	/// under the wood panel at (-6, 12) sits at world (-6, 12).
	/// </summary>
	static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}
	static void Box(GameObject go, float width, float height) => go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
	static tk2dTextMesh Text(string name, float x, float y, GameObject parent, string text = "")
	{
		var mesh = Make(name, x, y, parent).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}
	static tk2dSprite Sprite(GameObject go, string name)
	{
		var sprite = go.AddComponent<tk2dSprite>();
		sprite.SetSprite(name);
		return sprite;
	}

	public static GameScene Build()
	{
		// Must come before any object is made, because each new GameObject joins the current
		// scene's list, which NewScene clears.
		Host.NewScene(Name);
		var s = new GameScene();
		Make("Main Camera", 0, 0, null, "MainCamera").AddComponent<Camera>().orthographicSize = 10;

		var uiGo = Make("UI", 0, 0);
		var ui = s.ui = uiGo.AddComponent<UIController>();
		var hud = new tk2dTextMesh[4];
		Color[] colours = { new Color(0.6f, 0.4f, 0.2f, 1), new Color(0.5f, 0.5f, 0.5f, 1), new Color(1, 0.5f, 0, 1), new Color(0, 0.5f, 1, 1) };
		for (int i = 0; i < 4; i++)
		{
			// Panels stand at x = -6, -3, 0 and 3, at y 12; Screen matches the outline against
			// these x values.
			hud[i] = Text(channels[i], 0, 0, Make(channels[i] + " panel", -6 + 3 * i, 12, uiGo));
			hud[i].color = colours[i];
		}
		ui.woodUIText = hud[0];
		ui.stoneUIText = hud[1];
		ui.castoriumUIText = hud[2];
		ui.buildUiText = hud[3];
		ui.waveCountText = Text("wave count", 7, 12, uiGo);
		// Starts 0.6 left of the wood panel; Screen adds the 0.6 back, giving -6, so the outline
		// reads as being over wood.
		ui.outline = Make("outline", -6.6f, 12, uiGo).AddComponent<tk2dSprite>();
		ui.AlertText = Text("alert", 0, 8, uiGo, "Not enough resources!");
		ui.AlertText.gameObject.SetActive(false);
		ui.arrow = Make("arrow", 16, 7, uiGo);
		var pips = Make("pips", 9, 12, uiGo);
		var pip = new tk2dSpriteAnimator[5];
		for (int i = 0; i < 5; i++)
		{
			// Pips 0 to 3 take the channel names and start hidden; only the static pip is active,
			// and Screen reports the first active one.
			pip[i] = Make(i < 4 ? channels[i] + " pip" : "static pip", 0, 0, pips).AddComponent<tk2dSpriteAnimator>();
			pip[i].gameObject.SetActive(i == 4);
		}
		ui.pipWood = pip[0];
		ui.pipStone = pip[1];
		ui.pipCastorium = pip[2];
		ui.pipBuilding = pip[3];
		ui.pipStatic = pip[4];
		ui.comboPos = Make("combo", -3, -8, uiGo);
		// Kept out of the scene as a prefab, so it is never started, updated or listed as live;
		// only its instances are.
		ui.comboLetterPrefab = Host.Prefab(new GameObject("letter"));
		ui.comboLetterPrefab.AddComponent<tk2dTextMesh>();

		var game = s.game = Make("GameController", 0, 0, null, "GameController").AddComponent<MainGameController>();
		string[][] keys = { new[] { "a", "s", "d" }, new[] { "f", "g", "h" }, new[] { "j", "k", "l" }, new[] { "b", "n", "m" } };
		// By array index, keys a s d get UiStates 0 (wood), f g h stone, j k l castorium and b n m
		// barricades.
		game.uiCombos = keys.Select((k, i) => new ComboSystem { keyboardStrokes = k, state = (UiStates)i }).ToArray();
		game.barricades = new List<GameObject>();
		// The first barricade stands nearest the sea, on the right.
		for (int i = 0; i < 4; i++)
		{
			// x = 16 - 4i puts them at 16, 12, 8 and 4.
			var root = Make("barricade " + (i + 1), 16 - 4 * i, 0);
			var b = root.AddComponent<Barricade>();
			b.barricadeGo = root;
			b.barricadePosition = i;
			// The sprite carries the barrier tag and a 1 by 20 box, which spans every wave stage's
			// y from -4 to 2; while it is inactive it neither shows nor collides.
			var sprite = Make("barricade sprite", 0, 0, root, "barrier");
			b.barricadeSprite = Sprite(sprite, "BARRICADE_1");
			Box(sprite, 1, 20);
			sprite.SetActive(false);
			b.resources = Make("resources", 0, -3, root);
			b.icons = Make("icons", 0, -4, root);
			b.textWood = Text("wood cost", -1, -5, root);
			b.textStone = Text("stone cost", 0, -5, root);
			b.textCastorium = Text("castorium cost", 1, -5, root);
			b.lvlUp = Text("level up", 0, 0, root, "LEVEL UP!").gameObject;
			b.lvlUp.SetActive(false);
			game.barricades.Add(root);
			s.barricades.Add(b);
		}
		// The house at x -2 and the tower at -6 get boxes 20 tall like the barricades', so they
		// overlap anything passing at any stage's y.
		foreach (var (name, x) in new[] { ("house", -2f), ("tower", -6f) })
		{
			var building = Make(name, x, 0, null, "city");
			building.AddComponent<Building>();
			s.city.Add(Sprite(building, name));
			Box(building, 1, 20);
		}

		var wavesGo = Make("Waves", 0, 0);
		var w = s.waves = wavesGo.AddComponent<GenerateWaves>();
		w.waveStages = new[] { new Vector3(20, -4, 0), new Vector3(20, -2, 0), new Vector3(20, 0, 0), new Vector3(20, 2, 0) };
		// One end marker for each of stages 0 to 2, at x -12 and at that stage's y.
		for (int i = 0; i < 3; i++)
			Box(Make("end " + (i + 1), -12, w.waveStages[i].y, null, "end_level"), 1, 1);
		w.minMaxWaitTime = new Vector2(4, 8);
		w.waveMarginx = 5;
		w.waveMarginy = 0;
		w.audioWaterRise = Host.Prefab(new GameObject("water rise audio"));
		w.wavePrefab = Host.Prefab(new GameObject("wave"));
		// Narrow enough that the waves of an event, 0.5 s apart, never touch.
		Box(w.wavePrefab, 0.4f, 1);
		var tidal = w.wavePrefab.AddComponent<TidalWave>();
		tidal.splashParticle = Host.Prefab(new GameObject("splash"));
		tidal.destroyParticle = Host.Prefab(new GameObject("debris"));
		tidal.splashAudio = Host.Prefab(new GameObject("splash audio"));

		var e = s.events = wavesGo.AddComponent<EventManager>();
		e.minTimeToStartEvents = 10;
		e.minTimeBetweenEvents = 5;
		e.Events = new List<float> { 0, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 6, 4 };
		e.pip = pips;
		e.warningAudio = Host.Prefab(new GameObject("warning audio"));
		e.cutscene = Make("cutscene", 0, 0);
		e.cutscene.SetActive(false);
		var close = e.cutscene.AddComponent<CloseCinematic>();
		close.pip = pips;
		close.waitTime = 3;
		e.textHeader = Make("header", 0, 4, e.cutscene).AddComponent<Text>();
		e.textNews = Make("news", 0, 2, e.cutscene).AddComponent<Text>();
		return s;
	}

	public bool Ended => SceneManager.GetActiveScene().name != Name;

	/// <summary>Lets that much game time pass, or less where the scene ends first.</summary>
	public void Run(float seconds)
	{
		// Ended is checked before each frame, so the loop stops early once the scene name changes;
		// 0.25 s gives 15 frames and 1.5 s gives 90.
		for (int i = 0; i < Math.Round(seconds * 60) && !Ended; i++)
			Frame();
	}

	/// <summary>The key goes down in one frame, and a quarter of a second follows.</summary>
	public void Press(string key)
	{
		// A press takes 16 frames: the one with the key down, then 15 more from Run(0.25).
		if (!Ended)
			Frame(key);
		Run(0.25f);
	}

	/// <summary>Prints the news as the cutscene comes up.</summary>
	void Frame(params string[] keys)
	{
		// Read before the frame, so the news prints once, on the frame the cutscene turns active,
		// and not again while it stays up.
		bool shown = events.cutscene.activeSelf;
		Host.Frame(1 / 60f, keys);
		if (!shown && events.cutscene.activeSelf)
			Console.Write(News());
	}
	string News() => $"NEWS: {events.textHeader.text} {events.textNews.text}\n";

	/// <summary>
	/// OrderBy is stable, so on a tie the place listed first wins; places must not be empty, since
	/// First throws on an empty sequence.
	/// </summary>
	static string Nearest(float x, IEnumerable<(string name, float x)> places) => places.OrderBy(p => Math.Abs(p.x - x)).First().name;
	/// <summary>
	/// Needs an exact match on all four components; any colour other than pure green or red reads
	/// as white.
	/// </summary>
	static string Colour(Color c) => c.Equals(Color.green) ? "green" : c.Equals(Color.red) ? "red" : "white";

	public string Screen()
	{
		var o = new StringBuilder();
		tk2dTextMesh[] hud = { ui.woodUIText, ui.stoneUIText, ui.castoriumUIText, ui.buildUiText };
		o.AppendLine($"wood {hud[0].text}  stone {hud[1].text}  castorium {hud[2].text}  waves {ui.waveCountText.text}  water stage {waves.waveState}  {game.currentState}");
		tk2dSpriteAnimator[] pips = { ui.pipWood, ui.pipStone, ui.pipCastorium, ui.pipBuilding, ui.pipStatic };
		// Gives -1 when no pip is active, which prints as "-"; index 4 is the static pip.
		int shown = Array.FindIndex(pips, p => p.gameObject.activeInHierarchy);
		// The outline's x plus 0.6 is matched to the nearest panel, and its colour to the first
		// panel colour equal to it, or "none".
		o.AppendLine($"channel: {(shown < 0 ? "-" : shown < 4 ? channels[shown] : "static")}  outline over "
			+ Nearest(ui.outline.transform.position.x + 0.6f, hud.Select((t, i) => (channels[i], t.transform.position.x)))
			+ $", in the colour of {channels.Where((c, i) => hud[i].color.Equals(ui.outline.color)).FirstOrDefault() ?? "none"}");
		// l => l uses UnityEngine.Object's implicit bool, which drops null and destroyed letters;
		// the same test drops destroyed barricades below.
		o.AppendLine("combo: " + string.Join(" ", ui.letterArray.Where(l => l).Select(l => l.GetComponent<tk2dTextMesh>()).Select(t => $"{t.text}({Colour(t.color)})")));
		var standing = barricades.Where(b => b).ToList();
		// The arrow marks whichever standing barricade has the nearest x, or none once all of them
		// are gone.
		var arrow = standing.Count == 0 ? null : Nearest(ui.arrow.transform.position.x, standing.Select(b => (b.gameObject.name, b.transform.position.x)));
		foreach (var b in standing)
			o.AppendLine($"{(b.gameObject.name == arrow ? "->" : "  ")} {b.gameObject.name}: level {b.barricadeLevel}, costs wood {b.textWood.text} stone {b.textStone.text} castorium {b.textCastorium.text}");
		o.AppendLine("city: " + string.Join(", ", city.Select(c => c.CurrentSprite.name)));
		if (ui.AlertText.gameObject.activeInHierarchy)
			o.AppendLine("ALERT: " + ui.AlertText.text);
		// Unlike Frame, which prints the news once, the screen repeats it for as long as the
		// cutscene stays up.
		if (events.cutscene.activeInHierarchy)
			o.Append(News());
		return o.ToString();
	}
}
