/*
 * Runs xUnit tests that drive the game through the stub engine. Each test's constructor builds the
 * example's level and runs one half-second frame, so Awake, OnEnable and Start have run. The test
 * then sets the pointer, touches or releases and advances time in half-second steps. Parallel runs
 * are turned off because the scene, jobs, Time and Input are static and shared by every test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the host as the example does: the example's scene, frames, pointer and clicks.
public class GameTests {
	Shooter shooter;
	SoundManager sound;

	public GameTests() {
		Level.Build();
		Frames(0.5f);
		shooter = Shooter.instance;
		sound = SoundManager.instance;
	}

	static void Frames(float seconds) {
		// Steps in half seconds, rounding up. Frames(0.5f) is one frame, Frames(2) is four, and
		// Frames(3.5f) is seven; a value that is not a multiple of 0.5 gets one extra step.
		for (float t = 0; t < seconds; t += 0.5f)
			Engine.Frame(0.5f);
	}

	static void Release(float x, float y) {
		Input.mousePosition = new Vector3(x, y, 0);
		Input.mouseUp = true;
		Engine.Frame(0.5f);
	}

	/// <summary>
	/// Returns the first active clone in creation order, so tests destroy the earlier bomb before
	/// they need the next one.
	/// </summary>
	static GameObject Bomb() => GameObject.Find("bomb(Clone)");

	static Vector3 Facing(string name) => GameObject.Find(name).transform.localEulerAngles;

	[Fact]
	public void AimFollowsThePointerOnlyInsideTheAimRegion() {
		// The point is 7 units along +x from the Shooter at x = -5. For such a point
		// Transform.LookAt gives Atan2(7, 0) = 90 degrees of yaw and no pitch.
		Input.mousePosition = new Vector3(2, 0, 0);
		Frames(0.5f);
		Assert.Equal(new Vector3(0, 90, 0), shooter.transform.localEulerAngles);
		// (-8, 5) lies behind the Shooter and (5, -4) below it, and both must leave the facing
		// unchanged.
		foreach (var outside in new[] { new Vector3(-8, 5, 0), new Vector3(5, -4, 0) }) {
			Input.mousePosition = outside;
			Frames(0.5f);
			Assert.Equal(new Vector3(0, 90, 0), shooter.transform.localEulerAngles);
		}
	}

	[Theory]
	[InlineData(6, 4f / 7)]
	[InlineData(3, 0)]
	[InlineData(12, 1)]
	public void PowerBarFillsPastDistanceNine(float x, float fill) {
		Input.mousePosition = new Vector3(x, 0, 0);
		Frames(0.5f);
		Assert.Equal(new Rect(0, 0, 1, fill), shooter.pbSprite.ClipRect);
	}

	[Fact]
	public void ReleaseShootsABombTowardThePointer() {
		Release(2, 0);
		Assert.True(sound.shootBomb.isPlaying);
		Assert.Equal(4, ScoreManager.instance.totalBombs);
		Assert.Equal("4", ScoreManager.instance.txtBomb.text);
		// The clone is placed at bombPos, which is (-4, 1).
		Assert.Equal(shooter.bombPosObj.position, Bomb().transform.position);
		Assert.Equal(new Vector2(75, 0), Bomb().GetComponent<Rigidbody2D>().force);
		// A second release while the first bomb still exists must not use another bomb.
		Release(2, 0);
		Assert.Equal(4, ScoreManager.instance.totalBombs);
	}

	[Theory]
	[InlineData(8, 0, 125, 0)]
	[InlineData(-8, 0, -7.071, 49.497)]
	public void ForceIsCappedAndBendsOutsideTheAimRegion(float x, float y, float forceX, float forceY) {
		Release(x, y);
		var force = Bomb().GetComponent<Rigidbody2D>().force;
		// Compared to three places because the bent force is not whole; (-7.071, 49.497) has
		// length 50.
		Assert.Equal(forceX, force.x, 3);
		Assert.Equal(forceY, force.y, 3);
	}

	[Fact]
	public void TutorialShowsOnFirstAimAndHidesOnShot() {
		var tutorial2 = GameObject.Find("tutorial2");
		Assert.True(tutorial2.activeSelf && shooter.particleEffect.activeSelf);
		Assert.NotNull(GameObject.Find("tutorial"));
		Frames(2);
		Assert.Null(GameObject.Find("tutorial"));
		Release(2, 0);
		Assert.False(tutorial2.activeSelf || shooter.particleEffect.activeSelf);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ClearedLevelShowsCompletePanelThenMenuMusicUnlessRestarting(bool restart) {
		sound.isRestart = restart;
		// The count is zeroed with no hit. The panel must still be hidden after two seconds and
		// shown after three.
		shooter.totalEnemies = 0;
		Frames(2);
		Assert.False(GameManager.instance.levelComplete.activeSelf);
		Frames(1);
		Assert.True(GameManager.instance.levelComplete.activeSelf);
		Assert.True(sound.complete.isPlaying);
		Frames(4);
		Assert.Equal(!restart, sound.mainMenuBG.isPlaying);
	}

	[Fact]
	public void LostCivilianFailsOnceEvenWithEnemiesDown() {
		// Destroy removes the civilian at once, so the next frame already sees the loss.
		MonoBehaviour.Destroy(shooter.civilians.transform.GetChild(0).gameObject);
		shooter.totalEnemies = 0;
		Frames(3);
		Assert.True(GameManager.instance.levelFail.activeSelf);
		Assert.False(GameManager.instance.levelComplete.activeSelf);
		Assert.True(sound.fail.isPlaying);
		Frames(8);
		Assert.True(sound.mainMenuBG.isPlaying);
		Assert.False(sound.fail.isPlaying);
	}

	[Fact]
	public void OutOfBombsFailsOnlyOnceTheLastBombIsGone() {
		// Five releases use five bombs. The first four are destroyed at once, and the fifth stays
		// in flight until its destroy, which is the only point where fail may show.
		for (int i = 0; i < 5; i++) {
			Release(2, 0);
			if (i < 4)
				MonoBehaviour.Destroy(Bomb());
		}
		Frames(3);
		Assert.False(GameManager.instance.levelFail.activeSelf);
		MonoBehaviour.Destroy(Bomb());
		Frames(3);
		Assert.True(GameManager.instance.levelFail.activeSelf);
	}

	[Fact]
	public void RestartLevelDestroysTheBombInFlight() {
		Release(2, 0);
		shooter.RestartLevel();
		Assert.Null(Bomb());
		Release(2, 0);
		Assert.Equal(3, ScoreManager.instance.totalBombs);
	}

	[Theory]
	[InlineData("Level1(Clone)", "Shooter/Player/Shooter", 0, 270, 260)]
	[InlineData("Level2(Clone)", "Shooter/Player", 3, 90, 0)]
	[InlineData("Level3(Clone)", "Shooter/Player", 3, 90, 0)]
	public void PlayerFacingAndTutorialAtStart(string level, string player, float x, float y, float z) {
		Level.Build(level);
		var tutorial2 = GameObject.Find("tutorial2");
		new GameObject("bomb(Clone)");
		Frames(0.5f);
		Assert.Equal(new Vector3(x, y, z), Facing(player));
		Assert.False(tutorial2.activeSelf || Shooter.instance.particleEffect.activeSelf);
	}

	[Fact]
	public void HudResetsOnEachEnable() {
		var score = ScoreManager.instance;
		Assert.Equal(("5", "0", "1"), (score.txtBomb.text, score.txtScore.text, score.txtLevel.text));
		Release(2, 0);
		// SetActive(true) calls OnEnable again, which is where the HUD must reset to 5 bombs.
		score.gameObject.SetActive(false);
		score.gameObject.SetActive(true);
		Assert.Equal((5, "5"), (score.totalBombs, score.txtBomb.text));
	}

	[Fact]
	public void SoundSettingIsSavedAndGatesEveryPlay() {
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		sound.playGameBGSound();
		sound.SetSound(false);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		// Each public method whose name starts with play is invoked with no arguments, so each
		// such method must take none.
		foreach (var play in typeof(SoundManager).GetMethods().Where(m => m.Name.StartsWith("play")))
			play.Invoke(sound, null);
		Assert.DoesNotContain(typeof(SoundManager).GetFields().Select(f => f.GetValue(sound)), s => (s as AudioSource)?.isPlaying == true);
		sound.SetSound(true);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.True(sound.mainMenuBG.isPlaying);
		sound.playCompleteSound();
		Assert.True(sound.mainMenuBG.isPlaying);
		sound.playLevelFailBGSound();
		Assert.False(sound.mainMenuBG.isPlaying);
		sound.stopSound();
		Assert.False(sound.fail.isPlaying);
		// The new build clears PlayerPrefs. Sound is set to 0 before the first frame, so the
		// manager must start with sound off.
		Level.Build();
		PlayerPrefs.SetInt("Sound", 0);
		Frames(0.5f);
		Assert.False(SoundManager.instance.isSoundOn);
	}

	[Fact]
	public void ReviewDialogueOpensAndClosesAsMirrorImages() {
		shooter.totalEnemies = 0;
		Frames(3.5f);
		var panel = GameManager.instance.levelComplete;
		// Children are listed through the transform because Find skips inactive ones.
		var children = Enumerable.Range(0, panel.transform.childCount).Select(i => panel.transform.GetChild(i).gameObject).ToList();
		var sendReview = children.Single(c => c.name == "SendReview");
		var button = GameObject.Find("googleReviewMainButton");
		var stars = GameObject.Find("CFX4 Secret Place Loop 1");
		Assert.False(sendReview.activeSelf);
		panel.SendMessage("DeactivatateReviewButtons");
		Level.Click(button);
		Assert.Equal(new[] { sendReview }, children.Where(c => c.activeSelf));
		Assert.False(stars.activeSelf);
		Assert.Equal("DeactivatateReviewButtonsFromDialogueBox", button.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName);
		Level.Click(GameObject.Find("SendReview/close"));
		Assert.Equal(new[] { sendReview }, children.Where(c => !c.activeSelf));
		Assert.True(stars.activeSelf);
		Assert.Equal("ActiveReviewPanel", button.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName);
		panel.SendMessage("reactiveReviewDialogue");
		Assert.True(sendReview.activeSelf);
	}

	[Fact]
	public void CloudTurnsEveryFiveSeconds() {
		// Counting the constructor's frame, Time.time is 5.0 after these frames and 5.5 after the
		// next half second; the turn must fall between the two.
		Frames(4.5f);
		Assert.Equal(0, Facing("Cloud").y);
		Frames(0.5f);
		Assert.Equal(180, Facing("Cloud").y);
		Frames(5);
		Assert.Equal(0, Facing("Cloud").y);
	}

	[Fact]
	public void HeliTurnsAfterSevenSecondsAndFacesForwardAtTheTweenEnd() {
		var heli = GameObject.Find("Heli").transform;
		Frames(6.5f);
		Assert.Equal(0, heli.localEulerAngles.y);
		Frames(0.5f);
		Assert.Equal(180, heli.localEulerAngles.y);
		// Time.time reaches 18 here, past the tween's 14 seconds, so the helicopter sits exactly
		// on its end point.
		Frames(10.5f);
		Assert.Equal((new Vector3(5, 0, 0), 0f), (heli.localPosition, heli.localEulerAngles.y));
		Frames(4.5f);
		heli.gameObject.SendMessage("resetHeliAnimation");
		Assert.Equal((new Vector3(18, 2, 0), 0f), (heli.localPosition, heli.localEulerAngles.y));
		Frames(7);
		Assert.Equal(180, heli.localEulerAngles.y);
		// A tween from 18 to 5 over 14 seconds is halfway after 7 seconds, at x = 11.5.
		Assert.InRange(heli.localPosition.x, 11, 12);
	}

	[Fact]
	public void Heli2MirrorsHeliAndKeepsOneTurnAfterShownAgain() {
		var heli = GameObject.Find("Heli2").transform;
		Frames(5);
		heli.gameObject.SetActive(false);
		// Hiding and showing again runs OnEnable, yet only one turn is expected: none at Time.time
		// 8.0 and one by 12.5.
		heli.gameObject.SetActive(true);
		Frames(2.5f);
		Assert.Equal(0, heli.localEulerAngles.y);
		Frames(4.5f);
		Assert.Equal(180, heli.localEulerAngles.y);
		Frames(5.5f);
		Assert.Equal((new Vector3(-5, 0, 0), 180f), (heli.localPosition, heli.localEulerAngles.y));
		Frames(4.5f);
		heli.gameObject.SendMessage("resetHeliAnimation");
		Assert.Equal((new Vector3(-18, 2, 0), 180f), (heli.localPosition, heli.localEulerAngles.y));
		Frames(7);
		Assert.Equal(0, heli.localEulerAngles.y);
		Assert.InRange(heli.localPosition.x, -12, -11);
	}

	[Fact]
	public void TouchWinsOverTheMouse() {
		// The touch stays in Input.touches through the release frame. The expected force is the
		// capped 125 also seen for x = 8.
		Input.touches = new[] { new Touch { position = new Vector2(6, 0) } };
		Release(3, 0);
		Assert.Equal(new Vector2(125, 0), Bomb().GetComponent<Rigidbody2D>().force);
	}
}
