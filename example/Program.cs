// The start: does Unity's part and no more. It builds the scene that the scripts expect, then plays
// the moves read from standard input (see README.md) and prints a line of state after each.
using System;
using System.Linq;
using EZCameraShake;
using TMPro;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

Main main = Program.Load();
for (string line; (line = Console.ReadLine()) != null;) {
	string[] move = (line + " 0 0").Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (!"mouse touch wait die".Split().Contains(move[0])) {
		Console.WriteLine("moves: mouse N X, touch N DX, wait N, die");
		continue;
	}
	Input.mouseHeld = move[0] == "mouse";
	Input.touchCount = move[0] == "touch" ? 1 : 0;
	Input.touch.deltaPosition = new Vector2(float.Parse(move[2]), 0);
	if (Input.mouseHeld) Input.mousePosition = new Vector3(float.Parse(move[2]), 0, 0);
	if (move[0] == "die") main.OnPlayerDeath(main.Player.transform.position);
	for (int i = int.Parse(move[1]); i > 0; i--) Engine.Frame();
	Console.WriteLine($"score {main.scoreText.text} level {main.currentLevel} x {main.Player.transform.position.x:0.00}"
		+ $" shield {PlayerController.instance._shield} timeScale {Time.timeScale} boxes {Program.Active("Cube")} clouds {Program.Active("Cloud")}"
		+ $" powerups {Engine.scene.Count(g => g.GetComponent<Powerup>() != null)} crown {Program.Active("Crown") > 0} gameover {main.GameOverScreen.activeSelf}");
}
// As Unity does when the application quits.
PlayerPrefs.Save();

public partial class Program {
	// Loads the scene and returns its Main.
	public static Main Load() {
		Engine.Load();
		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<VignetteAndChromaticAberration>().enabled = false;
		camera.AddComponent<CameraShaker>();

		GameObject player = new GameObject("Player") { tag = "Player" };
		player.transform.position = new Vector3(0, 3, 0);
		player.AddComponent<Collider>();
		player.AddComponent<PlayerController>();
		Transform body = Child("body", Child("GFX", player.transform));
		Child("Crown", body).gameObject.SetActive(false);
		Child("glow", body).gameObject.SetActive(false);

		new GameObject("ObjectPooler").AddComponent<ObjectPooler>().pools = new[] {
			new ObjectPooler.Pool { tag = "Cloud", prefab = Prefab("Cloud"), size = 10 },
			new ObjectPooler.Pool { tag = "Cube", prefab = Prefab("Cube"), size = 20 } };

		Main main = new GameObject("Main").AddComponent<Main>();
		main.Player = player;
		main.death = Prefab("Death");
		main.powerups = new[] { Powerup("shield"), Powerup("slowmotion") };
		main.scoreText = new GameObject("Score").AddComponent<TextMeshProUGUI>();
		main.GameOverScreen = new GameObject("GameOverScreen");
		main.GameOverScreen.SetActive(false);
		return main;
	}

	// How many active objects of the scene have this name.
	public static int Active(string name) => Engine.scene.Count(g => g.activeSelf && g.name == name);

	static Transform Child(string name, Transform parent) {
		Transform child = new GameObject(name).transform;
		child.parent = parent;
		return child;
	}

	// Prefabs are kept out of the scene.
	static GameObject Prefab(string name) {
		GameObject prefab = new GameObject(name);
		Engine.scene.Remove(prefab);
		return prefab;
	}

	static GameObject Powerup(string type) {
		GameObject prefab = Prefab(type);
		prefab.AddComponent<Powerup>().type = type;
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<Collider>();
		return prefab;
	}
}
