// The start: plays Unity's part for one level. Builds the scene in code, runs frames, feeds the
// pointer and clicks as the UI does, and prints what the game's scripts do.
using System;
using System.Linq;
using UnityEngine;

// Build only creates objects and components. Awake, OnEnable and Start run in the first
// Engine.Frame, and GameManager sets its instance in that Awake, so the static instances are read
// only after this frame.
Level.Build();
// Half a second moves Time.time to 0.5. Each later frame adds its own seconds, and invokes and
// coroutines fire once Time.time reaches their due time.
Engine.Frame(0.5f);
var shooter = Shooter.instance;
var score = ScoreManager.instance;
Console.WriteLine($"HUD: bombs {score.txtBomb.text}, score {score.txtScore.text}, level {score.txtLevel.text}");
Console.WriteLine($"tutorial2 {Shown(GameObject.Find("tutorial2"))}, particleEffect {Shown(shooter.particleEffect)}");
// Each pointer position is held for one half-second frame with no release, so these frames only
// aim. Build puts the Shooter at x = -5, so 2 and 6 lie to its right and -8 to its left.
foreach (var x in new[] { 2f, -8f, 6f }) {
	Input.mousePosition = new Vector3(x, 0, 0);
	Engine.Frame(0.5f);
	Console.WriteLine($"pointer at {Input.mousePosition}: Shooter faces {shooter.transform.localEulerAngles}, power bar {shooter.pbSprite.ClipRect.height:0.###}");
}
foreach (var x in new[] { 6f, 2f, -8f }) {
	Input.mousePosition = new Vector3(x, 0, 0);
	// Engine.Frame clears mouseUp at the end of the frame, so each release counts for exactly one
	// frame.
	Input.mouseUp = true;
	Engine.Frame(0.5f);
	// Find returns the first active match in creation order. The previous clone is destroyed at
	// the end of each pass, so this finds the newest bomb.
	var bomb = GameObject.Find("bomb(Clone)");
	Console.WriteLine($"released at {Input.mousePosition}: {bomb.name} at {bomb.transform.position} pushed by {bomb.GetComponent<Rigidbody2D>().force}; HUD bombs {score.txtBomb.text}; sounds: {Sounds()}");
	// Where the level's bomb and enemy scripts would report the hit.
	MonoBehaviour.Destroy(bomb);
	// Removes the first remaining enemy at once. Three passes remove all three enemies that Build
	// made, and totalEnemies is lowered by hand to match.
	MonoBehaviour.Destroy(shooter.enemies.transform.GetChild(0).gameObject);
	shooter.totalEnemies--;
	Engine.Frame(1);
}
Console.WriteLine($"tutorial {Shown(GameObject.Find("tutorial"))}, tutorial2 {Shown(GameObject.Find("tutorial2"))}");
// Read from the GameManager field rather than by Find, which skips inactive objects, so the panel
// can be checked while it is still hidden.
var panel = GameManager.instance.levelComplete;
Engine.Frame(1);
Console.WriteLine($"all enemies down: complete panel {Shown(panel)}, sounds: {Sounds()}");
Engine.Frame(2);
Console.WriteLine($"2 s later: complete panel {Shown(panel)}, sounds: {Sounds()}");
// WaitForPlayMainMenuSound runs as a coroutine on SoundManager, so its later sounds appear only
// after frames move Time.time past its waits.
Engine.Frame(4);
Console.WriteLine($"4 s later: sounds: {Sounds()}");
// The test sends the same message before the first click. The click then goes through the message
// name stored on the button's tk2dUIItem.
panel.SendMessage("DeactivatateReviewButtons");
Level.Click(GameObject.Find("googleReviewMainButton"));
Console.WriteLine($"review dialogue opened: {PanelState()}");
// The path matches an object named close whose parent is SendReview, and only while SendReview is
// active.
Level.Click(GameObject.Find("SendReview/close"));
Console.WriteLine($"review dialogue closed: {PanelState()}");
// SendMessage calls the method on every behaviour of the object. Behaviours without it, such as
// TweenPosition, ignore the message.
GameObject.Find("Heli").SendMessage("resetHeliAnimation");
GameObject.Find("Heli2").SendMessage("resetHeliAnimation");
// Fifteen one-second frames cover the 14-second tween that Build gives each helicopter, plus one
// second past its end.
for (int second = 1; second <= 15; second++) {
	Engine.Frame(1);
	Console.WriteLine($"{second,2} s after the helicopters' reset: " + string.Join(", ", new[] { "Cloud", "Heli", "Heli2" }
		.Select(name => GameObject.Find(name).transform).Select(t => $"{t.gameObject.name} faces {t.localEulerAngles.y} at {t.localPosition}")));
}

// A Find that returned null, for an inactive or destroyed object, prints as hidden.
static string Shown(GameObject obj) => obj != null && obj.activeInHierarchy ? "shown" : "hidden";
// Lists SoundManager's public fields that hold a playing AudioSource. Fields of other types give
// null from the as cast and are skipped.
static string Sounds() => string.Join(" ", typeof(SoundManager).GetFields()
	.Where(f => (f.GetValue(SoundManager.instance) as AudioSource)?.isPlaying == true).Select(f => f.Name));
static string PanelState() {
	var panel = GameManager.instance.levelComplete.transform;
	// Children are reached through the transform, which includes inactive ones. The stars are
	// found by name, so they print as hidden when inactive.
	return string.Join(", ", Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).gameObject)
		.Select(child => $"{child.name} {Shown(child)}")) + $", stars {Shown(GameObject.Find("CFX4 Secret Place Loop 1"))}";
}

// Builds one level's scene with the names that the scripts look up; the tests build it here too.
public static class Level {
	/// <summary>
	/// NewScene clears the objects, jobs, PlayerPrefs, time and pointer of any earlier build. The
	/// tests pass other level names.
	/// </summary>
	public static void Build(string level = "Level1(Clone)") {
		Engine.NewScene();
		// Camera.main finds the camera by this tag.
		Make("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
		var manager = Make("GameManager").AddComponent<GameManager>();
		// levelComplete is assigned while the scene is built, because GameManager's Awake only
		// sets instance.
		var complete = manager.levelComplete = Make("LevelComplete", manager.gameObject);
		complete.AddComponent<ReviewPanelScript>();
		foreach (var name in new[] { "level_complete", "menu", "next", "replay", "ReplayBtn", "NextBtn" })
			Make(name, complete);
		Make("googleReviewMainButton", complete).AddComponent<tk2dUIItem>().SendMessageOnClickMethodName = "ActiveReviewPanel";
		Make("close", Make("SendReview", complete)).AddComponent<tk2dUIItem>().SendMessageOnClickMethodName = "DeactivatateReviewButtonsFromDialogueBox";
		manager.levelFail = Make("LevelFail", manager.gameObject);
		// Both panels are hidden after their children are made. Their behaviours then get Awake
		// and OnEnable only when SetActive shows them.
		complete.SetActive(false);
		manager.levelFail.SetActive(false);
		Make("CFX4 Secret Place Loop 1", Make("LevelCompleteStarFilled2", Make("Stars", Make("LevelCompletePanel", Make("UIParent")))));
		// Each public AudioSource field gets its own child source named after the field, which is
		// how Sounds() names them.
		Fill<AudioSource>(Make("SoundManager").AddComponent<SoundManager>());
		Make("LevelSelection").AddComponent<LevelSelection>().selectedLevel = 1;
		Fill<tk2dTextMesh>(Make("ScoreManager").AddComponent<ScoreManager>());

		var root = Make(level);
		// The bomb position is one up and one right of the Shooter, which puts it at (-4, 1) in
		// world terms.
		var shooter = Make("Shooter", root, -5).AddComponent<Shooter>();
		var pivot = Make("Player", shooter.gameObject);
		// The inner object is also named Shooter, so the path "Shooter/Player/Shooter" reaches it.
		shooter.pbSprite = Make("pbSprite", Make("Shooter", pivot), 1).AddComponent<tk2dClippedSprite>();
		shooter.bombPosObj = Make("bombPos", shooter.gameObject, 1, 1).transform;
		var prefabs = Make("Prefabs");
		// The prefab sits under an inactive parent, so Find never returns it. Instantiate's copies
		// have no parent and are active.
		prefabs.SetActive(false);
		shooter.bombPrefeb = Make("bomb", prefabs);
		shooter.bombPrefeb.AddComponent<Rigidbody2D>();
		shooter.enemies = Make("enemies", root);
		shooter.civilians = Make("civilians", root);
		for (int i = 0; i < 3; i++) {
			// Enemies at x = 5, 6, 7 and civilians at x = 2, 3, 4.
			Make("enemy", shooter.enemies, 5 + i);
			Make("civilian", shooter.civilians, 2 + i);
		}
		shooter.particleEffect = Make("particleEffect", root);
		Make("tutorial");
		Make("tutorial2");
		Make("Cloud", null, 0, 4).AddComponent<RotateCloud>();
		// Heli flies from (18, 2) to (5, 0) and Heli2 from (-18, 2) to (-5, 0), each over 14
		// seconds.
		Helicopter<RotateHeli>("Heli", 18, 5);
		Helicopter<RotateHeli2>("Heli2", -18, -5);
	}

	// What the UI does on a click: the panel gets the message that the button's tk2dUIItem names.
	public static void Click(GameObject button) =>
		GameManager.instance.levelComplete.SendMessage(button.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName);

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0) {
		var obj = new GameObject(name);
		// A null parent leaves a root object.
		obj.transform.parent = parent?.transform;
		obj.transform.localPosition = new Vector3(x, y, 0);
		return obj;
	}

	// Each public field of type T gets a child holding a new T.
	static void Fill<T>(MonoBehaviour script) where T : Component, new() {
		// The field type must match exactly, so fields of derived types are skipped.
		foreach (var field in script.GetType().GetFields().Where(f => f.FieldType == typeof(T)))
			field.SetValue(script, Make(field.Name, script.gameObject).AddComponent<T>());
	}

	static void Helicopter<T>(string name, float startX, float endX) where T : MonoBehaviour, new() {
		var heli = Make(name, null, startX, 2);
		heli.AddComponent<T>();
		var tween = heli.AddComponent<TweenPosition>();
		// from is read after Make has placed the helicopter, so the tween starts at the
		// helicopter's start position.
		tween.from = heli.transform.localPosition;
		tween.to = new Vector3(endX, 0, 0);
		tween.duration = 14;
	}
}
