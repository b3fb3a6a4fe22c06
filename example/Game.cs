/*
 * Runs the game from a console: Main builds scene 0 through Engine.LoadScene, runs a first frame
 * and prints the GUI, then takes one command per line until input ends or Engine.quit is set. A
 * command writes the stubbed input (GUI.pressed, Input keys, mouse and scroll) and then runs
 * frames, in which the scripts read it. Engine.Frame clears that input at each frame's end, so it
 * counts for one frame. buildScene is called here, by the tests and by a scene reload; it sets up
 * the ground, the Anthill with prefabs kept out of the scene, and the camera.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The start: does the engine host's part. It builds scene 0 as the game's scene holds it, with
/// blank art and sounds, and runs the player loop on typed commands.
/// </summary>
public static class Game {
	public const float FRAME_TIME = 0.02f;

	public static void Main() {
		Engine.LoadScene(buildScene);
		Engine.Frame(FRAME_TIME);
		show();
		string line;
		// The loop ends when input runs out or Application.Quit has set Engine.quit. An unknown
		// command prints help and shows nothing else.
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			if (command(line)) {
				show();
			}
		}
	}

	/// <summary>Runs one typed command; false when it is not one.</summary>
	public static bool command(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Each word after the first becomes a number, read with the invariant culture so that a
		// dot is the decimal sign. A word that does not parse counts as 0, so "scroll x" scrolls
		// by 0.
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0).ToArray();
		switch (words.FirstOrDefault()) {
			case "press":
				// Split dropped empty entries, so the caption comes back with single spaces and
				// must match a button's text exactly, as "press Play" does.
				GUI.pressed = string.Join(" ", words.Skip(1));
				break;
			case "escape":
				Input.keysDown.Add(KeyCode.Escape);
				break;
			case "space":
				Input.keysDown.Add(KeyCode.Space);
				break;
			case "click":
				Input.mouseDown[0] = Input.mouseHeld[0] = true;
				Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
				break;
			case "drag":
				// Button 1 goes down at the start point and a frame runs, so the game sees the
				// press there. That frame's end clears Input, so the hold is set again, with the
				// end point, for the frames below.
				Input.mouseDown[1] = Input.mouseHeld[1] = true;
				Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
				Engine.Frame(FRAME_TIME);
				Input.mouseHeld[1] = true;
				Input.mousePosition = new Vector3(numbers[2], numbers[3], 0);
				break;
			case "scroll":
				Input.scrollWheel = numbers[0];
				break;
			case "wait":
				// Counting starts at one frame's time and stops early on quit. The two frames
				// after the switch come on top, so "wait 0.1" runs about four frames here and
				// about six in all.
				for (float time = FRAME_TIME; time < numbers[0] && !Engine.quit; time += FRAME_TIME) {
					Engine.Frame(FRAME_TIME);
				}
				break;
			default:
				Console.WriteLine("commands: press CAPTION, escape, space, click X Y, drag X1 Y1 X2 Y2, scroll AMOUNT, wait SECONDS");
				return false;
		}
		// A second frame, so that what is shown already answers the command.
		Engine.Frame(FRAME_TIME);
		Engine.Frame(FRAME_TIME);
		return true;
	}

	private static void show() {
		Console.WriteLine(string.Join(Environment.NewLine, GUI.drawn) + Environment.NewLine + "--");
	}

	public static void buildScene() {
		// The navigation and raycast stubs treat this object as the ground. Scale 10 makes it 100
		// units a side, from -50 to 50 on both x and z.
		new GameObject("Plane").transform.localScale = new Vector3(10, 1, 10);

		Anthill anthill = new GameObject("Anthill").AddComponent<Anthill>();
		anthill.antSprite = makeAnt();
		anthill.enemyAntSprite = makeEnemy();
		anthill.foodSprites = new List<GameObject> { makeFarmPoint("Berries"), makeFarmPoint("Seeds") };
		anthill.foodSpritesForCapacity = blankSprites(anthill.foodSprites.Count * 3).ToList();
		anthill.materialSprite = makeFarmPoint("Twigs");
		anthill.foodPointCapacities = new List<int> { 5, 10, 15 };
		anthill.materialPointCapacities = new List<int> { 5, 10, 15 };
		anthill.levels = new List<Anthill.AnthillLevelConfig> { level(20, 15), level(60, 25), level(1000, 40) };
		anthill.startAnts = 5;
		anthill.foodConsumptionPerAnt = 0.05f;
		anthill.antOrderRadius = 3;
		anthill.antScanRadius = 2;
		anthill.antTranslateRadius = 2;

		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 10, 0);
		camera.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
		camera.AddComponent<Camera>().orthographicSize = 15;
		camera.AddComponent<Blur>();
		CameraControl control = camera.AddComponent<CameraControl>();
		control.orderFX = Engine.MakePrefab(new GameObject("Order FX"));
		control.logo = control.anthillIcon = control.foodIcon = control.matIcon = control.antIcon = new Texture();
	}

	private static Anthill.AnthillLevelConfig level(float neededMaterial, float maxAnts) {
		return new Anthill.AnthillLevelConfig { neededMaterial = neededMaterial, maxAnts = maxAnts };
	}

	private static Sprite[] blankSprites(int count) {
		return Enumerable.Range(0, count).Select(i => new Sprite()).ToArray();
	}

	private static GameObject child(GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		child.AddComponent<SpriteRenderer>();
		return child;
	}

	private static GameObject makeAnt() {
		// The prefab is out of the scene roots, so its scripts get no Start or Update until it is
		// instantiated.
		GameObject ant = Engine.MakePrefab(new GameObject("Ant"));
		ant.AddComponent<PathFinder>();
		NavMeshAgent agent = ant.AddComponent<NavMeshAgent>();
		agent.speed = 2;
		agent.stoppingDistance = 0.5f;
		AntAnimator animator = child(ant, "Body").AddComponent<AntAnimator>();
		animator.loop = true;
		animator.sprites = blankSprites(2);
		GameObject cloud = child(ant, "Cloud");
		cloud.AddComponent<AudioSource>();
		CloudThought thought = cloud.AddComponent<CloudThought>();
		// This points at the prefab's own transform; Instantiate remaps such references, so each
		// cloned cloud follows its own ant.
		thought.parent = ant.transform;
		thought.cloudSprites = blankSprites(7);
		thought.farmVoices = new[] { new AudioClip() };
		thought.idleVoices = new[] { new AudioClip() };
		thought.enemyVoices = new[] { new AudioClip() };
		thought.alarmVoices = new[] { new AudioClip() };
		// PathFinder.setResource finds this child's CargoScript and turns its renderer on while
		// the ant carries anything.
		child(ant, "Cargo").AddComponent<CargoScript>();
		return ant;
	}

	private static GameObject makeEnemy() {
		GameObject enemy = Engine.MakePrefab(new GameObject("Enemy Ant"));
		enemy.AddComponent<NavMeshAgent>().speed = 1;
		enemy.AddComponent<EnemyScript>();
		AntAnimator animator = child(enemy, "Body").AddComponent<AntAnimator>();
		animator.enemy = animator.loop = true;
		animator.sprites = blankSprites(2);
		return enemy;
	}

	private static GameObject makeFarmPoint(string name) {
		GameObject point = Engine.MakePrefab(new GameObject(name));
		child(point, "Sprite");
		return point;
	}
}
