using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// One class, as the engine's state is static; each test plays a fresh scene with no saved prefs.
public class GameTests {
	Main main;
	Transform player;

	public GameTests() {
		// Engine.Load drops the prefs held in memory, so the next read loads this file; deleting
		// it makes every GetInt return its default.
		File.Delete("PlayerPrefs.txt");
		Input.mouseHeld = false;
		Input.touchCount = 0;
		Input.mousePosition = Vector3.zero;
		main = Program.Load();
		player = main.Player.transform;
		Play(1);
	}

	static void Play(int frames) {
		for (; frames > 0; frames--) Engine.Frame();
	}

	static Powerup[] Powerups() => Engine.scene.Select(g => g.GetComponent<Powerup>()).OfType<Powerup>().ToArray();

	[Fact]
	public void ScoreFillsLevelsThatTheNextStartReads() {
		Play(59);
		Assert.InRange(main.score, 99, 100);
		while (main.score <= Config.main.ScorePerLevel + 50) Engine.Frame();
		Assert.Equal(main.score.ToString(), main.scoreText.text);
		Assert.Equal(2, main.currentLevel);
		Assert.Equal(main.score - Config.main.ScorePerLevel, main.hscore);
		Assert.Equal(1, Program.Active("Crown"));
		// Reloading drops the prefs held in memory, so the level seen after the next frame has to
		// come from the file.
		main = Program.Load();
		Play(1);
		Assert.Equal(2, main.currentLevel);
	}

	[Fact]
	public void BoxesAndCloudsComeFromThePoolsFasterAsTheScoreGrows() {
		Play(300);
		Assert.Equal(-6, Engine.scene.First(g => g.activeSelf && g.name == "Cube").transform.position.y);
		Assert.Equal(-6, Engine.scene.First(g => g.activeSelf && g.name == "Cloud").transform.position.y);
		Play(2400);
		// timer keeps the previous frame's boxTimer, so the loop stops on the first frame where
		// boxTimer grew, which is right after it was reset.
		for (float timer = float.MaxValue; main.boxTimer <= timer; Engine.Frame()) timer = main.boxTimer;
		Assert.Equal(700 - main.score / 20, main.boxTimer);
		// The pool holds 10 clouds and SpawnFromPool puts each one back at the tail, so the 11th
		// spawn returns the first cloud again: 10 distinct objects, and clouds[0] equals
		// clouds[10].
		GameObject[] clouds = Enumerable.Range(0, 11).Select(i => ObjectPooler.instance.SpawnFromPool("Cloud", Vector3.zero, Quaternion.identity)).ToArray();
		Assert.Equal(10, clouds.Distinct().Count());
		Assert.Same(clouds[0], clouds[10]);
	}

	[Fact]
	public void PowerupsRiseFromBelowAndTakeEffectWhenTheyReachThePlayer() {
		// Both copies are placed on the player, inside the one-unit trigger distance, so the first
		// fixed step fires their triggers.
		UnityEngine.Object.Instantiate(main.powerups[0], player.position, Quaternion.identity);
		UnityEngine.Object.Instantiate(main.powerups[1], player.position, Quaternion.identity);
		Play(1);
		Assert.Empty(Powerups());
		Assert.True(PlayerController.instance._shield && Program.Active("glow") == 1);
		Assert.Equal(1 / Config.main.SLOWNESS, Time.timeScale);
		while (Powerups().Length == 0) Engine.Frame();
		Transform powerup = Powerups()[0].transform;
		Assert.Equal(-6, powerup.position.y);
		// The powerup is set 2 to the left of the player and 9 below it, away from the trigger
		// distance.
		powerup.position = player.position - new Vector3(2, 9, 0);
		Play(600);
		Assert.DoesNotContain(powerup.gameObject, Engine.scene);
	}

	[Fact]
	public void SlowMotionEndsAfterFiveSecondsOrOnceAtDeath() {
		main.SlowMotion();
		main.SlowMotion();
		Play(295);
		Assert.Equal(0.01f, Time.fixedDeltaTime);
		Play(10);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		main.SlowMotion();
		Play(10);
		main.OnPlayerDeath(player.position);
		Assert.Equal(1, Time.timeScale);
		Play(400);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
	}

	[Fact]
	public void MouseAndTouchDragMoveThePlayerFacingItsWayWithinTheScreen() {
		Input.mouseHeld = true;
		Input.mousePosition = new Vector3(100, 0, 0);
		Play(10);
		Assert.InRange(player.position.x, 1, 2);
		Assert.Equal(1, player.localScale.x);
		Input.mouseHeld = false;
		Input.touchCount = 1;
		Input.touch.deltaPosition = new Vector2(-20, 0);
		Play(60);
		Assert.Equal(-2.3125f, player.position.x);
		Assert.Equal(-1, player.localScale.x);
	}

	[Fact]
	public void DeathShakesBlursStopsTheScoreShowsGameOverAndAnAdTheSecondTime() {
		// Console is redirected, and Debug.Log writes to it, so the output can be searched for the
		// ad line.
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Play(60);
		int score = main.score;
		main.OnPlayerDeath(player.position);
		Assert.Equal(3, Engine.scene.Single(g => g.name == "Death").transform.position.y);
		Play(10);
		Assert.NotEqual(0, Camera.main.transform.position.x);
		Assert.False(main.GameOverScreen.activeSelf);
		Play(30);
		VignetteAndChromaticAberration vignette = Camera.main.GetComponent<VignetteAndChromaticAberration>();
		Assert.True(vignette.enabled && vignette.blur > 0 && main.GameOverScreen.activeSelf);
		Assert.Equal(score, main.score);
		Assert.DoesNotContain("show ad", output.ToString());
		main.OnPlayerDeath(player.position);
		Assert.Contains("show ad", output.ToString());
		main.UnBlur();
		Assert.False(vignette.enabled || vignette.blur > 0);
	}

	[Fact]
	public void NoShieldPowerupWhileShieldedAndNoneWhileSlowed() {
		for (int i = 0; i < 20; i++)
			for (main.SlowMotion(); Time.timeScale < 1; Engine.Frame()) Assert.Empty(Powerups());
		PlayerController.instance.Shield(true);
		// The check runs after every one of 6000 frames, so a shield powerup that shows up even
		// once fails the test.
		for (int i = 0; i < 6000; i++, Engine.Frame()) Assert.DoesNotContain(Powerups(), p => p.type == "shield");
	}
}
