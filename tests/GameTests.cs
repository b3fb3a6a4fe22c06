/*
 * Checks the game on the scene buildScene makes, and each test's constructor loads that scene
 * afresh through Engine.LoadScene. Time moves only through run, which steps Engine.Frame at
 * Game.FRAME_TIME, and the player acts through Game.command. Asserts then read the Anthill's ants
 * and objects, their thoughts and transforms, and the GUI text the last frame recorded. Tests run
 * one at a time, as the assembly attribute sets, because the stubbed engine keeps its scene, input
 * and GUI in static fields. Most tests call empty first and then place ants, farm points and
 * enemies by hand.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the player does or sees, then the rules they rest on, on the scene the start builds.
/// </summary>
public class GameTests {
	private readonly Anthill anthill;

	public GameTests() {
		Engine.LoadScene(Game.buildScene);
		anthill = GameObject.Find("Anthill").GetComponent<Anthill>();
	}

	private static void run(float seconds) {
		// Runs round(seconds / 0.02) frames, so run(1.04f) is 52 frames and run(0.02f) is one.
		for (int i = 0; i < Math.Round(seconds / Game.FRAME_TIME); i++) {
			Engine.Frame(Game.FRAME_TIME);
		}
	}

	/// <summary>Starts the colony with no ants, no farm points and no hatching; ants placed later relay over 5 units.</summary>
	private void empty() {
		// These are set before the first frame, in which the scene's Start calls run.
		anthill.startAnts = anthill.startFoodPoints = anthill.startMaterialPoints = 0;
		anthill.antSpawnInterval = 1000;
		anthill.antTranslateRadius = 5;
		run(0.02f);
	}

	private Ant antAt(float x, float z) {
		anthill.spawnAnt();
		Ant ant = anthill.getAnts().Last();
		ant.getSprite().transform.position = new Vector3(x, 0, z);
		return ant;
	}

	private FarmPoint pointAt(float x, float z, Resource resource, float capacity, int farmTypeIndex = 0) {
		anthill.createFarmPoint(anthill.foodSprites[farmTypeIndex], new Vector3(x, 0, z), resource, capacity, farmTypeIndex);
		return (FarmPoint)anthill.getObjects().Last();
	}

	private EnemyAnt enemyAt(float x, float z) {
		anthill.createEnemyAnt(new Vector3(x, 0, z));
		return anthill.getObjects().OfType<EnemyAnt>().Last();
	}

	private static bool blurred() {
		return GameObject.Find("Main Camera").GetComponent<Blur>().enabled;
	}

	[Fact]
	public void menuShowsTextsPlayHidesItAndExitQuits() {
		run(0.02f);
		Assert.Contains(GUI.drawn, text => text.StartsWith("Credits:"));
		Assert.Equal(new[] { "[Play]", "[Exit]" }, GUI.drawn.Where(text => text.StartsWith("[")));
		Game.command("press Play");
		Assert.DoesNotContain("[Play]", GUI.drawn);
		Assert.False(blurred());
		Game.command("escape");
		Game.command("press Exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void hudShowsTheColonyAndEscapeTogglesTheMenu() {
		Game.command("press Play");
		Assert.Equal(new[] { "Anthill level: 1", "Food: 100", "Material: 0", "Ants: 5" }, GUI.drawn);
		Game.command("escape");
		Assert.Contains("[Play]", GUI.drawn);
		Assert.True(blurred());
		Game.command("escape");
		Assert.Contains("Ants: 5", GUI.drawn);
		Assert.False(blurred());
	}

	[Fact]
	public void cameraZoomsWithinItsBoundsPansAndSpaceResetsIt() {
		Game.command("press Play");
		Camera camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		// This scrolls from 15 to 12. The next two scrolls would pass 10 and 30, and they are
		// asserted at those bounds.
		Game.command("scroll 0.2");
		Assert.Equal(12, camera.orthographicSize, 3);
		Game.command("scroll 0.5");
		Assert.Equal(10, camera.orthographicSize);
		Game.command("scroll -5");
		Assert.Equal(30, camera.orthographicSize);
		// At size 30 a pixel spans 60/720 world units, so this drag of -90 and +30 pixels spans
		// -7.5 and 2.5 units. The asserted (60, 10, -20) is eight times that, the other way.
		Game.command("drag 640 360 550 390");
		Assert.Equal(new Vector3(60, 10, -20), camera.transform.position);
		Game.command("space");
		Assert.Equal(new Vector3(0, 10, 0), camera.transform.position);
	}

	[Fact]
	public void clickSendsNearAntsThereAndTheyRelayTheOrder() {
		empty();
		Ant near = antAt(2.9f, 0), relaying = antAt(4.5f, 0);
		Game.command("press Play");
		// The screen centre casts straight down from (0, 10, 0) onto the ground's origin. The near
		// ant at 2.9 is inside antOrderRadius 3 and the other at 4.5 is not, but it lies 1.6 from
		// the near one, inside the relay radius 5 that empty set.
		Game.command("click 640 360");
		Assert.Equal(new Vector3(0, 4, 0), GameObject.Find("Order FX").transform.position);
		Assert.Equal(1, near.getThought().getCloudType());
		Assert.Null(relaying.getThought());
		run(1.3f);
		Assert.IsType<OrderThought>(relaying.getThought());
		Assert.InRange(near.getPosition().magnitude, 0, 0.5f);
	}

	[Fact]
	public void startPlacesAntsAndFarmPointsOnTheGroundOutsideTheAnthill() {
		anthill.startFoodPoints = anthill.startMaterialPoints = 300;
		anthill.transform.localScale = new Vector3(5, 5, 5);
		// The anthill's size is the length of (5, 5, 5), about 8.66, so the ants must stay within
		// about 26 of the origin.
		float anthillSize = anthill.transform.localScale.magnitude;
		run(0.02f);
		Assert.Equal(anthill.startAnts, anthill.getAntsCount());
		Assert.All(anthill.getAnts(), ant => Assert.InRange(ant.getPosition().magnitude, 0, 3 * anthillSize));
		FarmPoint[] points = anthill.getObjects().Cast<FarmPoint>().ToArray();
		Assert.Equal(anthill.startFoodPoints, points.Count(point => point.getResource() == Resource.Food));
		Assert.Equal(anthill.startMaterialPoints, points.Count(point => point.getResource() == Resource.Material));
		Assert.Equal(2, points.Where(point => point.getResource() == Resource.Food).Select(point => point.getSprite().name).Distinct().Count());
		Assert.All(points, point => {
			Vector3 position = point.getPosition();
			// 71 is just above 50√2, about 70.7, the corner of the 100-unit ground; each axis must
			// stay within 50.
			Assert.InRange(position.magnitude, anthillSize, 71);
			Assert.InRange(Math.Max(Math.Abs(position.x), Math.Abs(position.z)), 0, 50);
		});
	}

	[Fact]
	public void idleAntWandersAndAStrayOrLadenAntGoesHome() {
		empty();
		Ant idle = antAt(0, 0), stray = antAt(0, 30), laden = antAt(3, 0);
		laden.setResource(Resource.Material);
		run(6);
		Assert.NotEqual(new Vector3(), idle.getPosition());
		Assert.IsType<HomeThought>(stray.getThought());
		// At speed 2 the stray walks about 12 units toward home in 6 seconds, from z 30 to about
		// 18.
		Assert.InRange(stray.getPosition().z, 17, 19);
		Assert.Equal(Resource.Nothing, laden.getResource());
		Assert.Equal(1, anthill.getMaterial());
	}

	[Fact]
	public void antsFarmAPointCarryTheUnitHomeAndTheEmptyPointGoes() {
		empty();
		// The first ant is 0.4 from the point, inside its stopping distance of 0.5, so it reaches
		// the point at once. The second ant, 1.8 away, is still walking when the one unit is
		// taken.
		Ant first = antAt(8.6f, 0), second = antAt(7.2f, 0);
		FarmPoint point = pointAt(9, 0, Resource.Material, 1);
		Game.command("press Play");
		run(0.5f);
		Assert.Equal(Resource.Material, first.getResource());
		Assert.True(first.getSprite().GetComponentInChildren<CargoScript>().GetComponent<SpriteRenderer>().enabled);
		Assert.IsType<FarmThought>(second.getThought());
		run(1);
		Assert.False(anthill.hasObject(point));
		// The point is gone, so FarmThought.think clears the second ant's thought on its next
		// update.
		Assert.Null(second.getThought());
		run(5);
		Assert.Equal(Resource.Nothing, first.getResource());
		Assert.False(first.getSprite().GetComponentInChildren<CargoScript>().GetComponent<SpriteRenderer>().enabled);
		Assert.Contains("Material: 1", GUI.drawn);
	}

	[Fact]
	public void colonyEatsHatchesUpToTheCapAndStarvesWithoutFood() {
		anthill.startFoodPoints = anthill.startMaterialPoints = 0;
		run(1.04f);
		// After 52 frames the 100 food has lost 5 × 0.05 = 0.25, and a sixth ant has hatched.
		Assert.Equal(100 - 5 * anthill.foodConsumptionPerAnt, anthill.getFood(), 3);
		Assert.Equal(6, anthill.getAntsCount());
		run(20);
		// Level 1 caps the ants at 15, and the count is asserted one below that, at 14.
		Assert.Equal(anthill.levels[0].maxAnts - 1, anthill.getAntsCount());
		Assert.InRange(anthill.getFood(), 80, 95);
		Ant oldest = anthill.getAnts()[0];
		anthill.addFood(-anthill.getFood());
		run(5.1f);
		Assert.Equal(0, anthill.getFood());
		// After 5.1 starving seconds one ant, the oldest, has gone, which leaves 13.
		Assert.Equal(anthill.levels[0].maxAnts - 2, anthill.getAntsCount());
		Assert.DoesNotContain(oldest, anthill.getAnts());
	}

	[Fact]
	public void materialBroughtHomeRaisesTheLevelAndTheAntCap() {
		Game.command("press Play");
		// This adds 19 of the 20 material that level 1 needs; the laden ant at (3, 0) brings the
		// last unit home.
		anthill.addMaterial(anthill.levels[0].neededMaterial - 1);
		antAt(3, 0).setResource(Resource.Material);
		run(12);
		Assert.Contains("Anthill level: 2", GUI.drawn);
		Assert.True(anthill.getAntsCount() > anthill.levels[0].maxAnts);
		anthill.addMaterial(anthill.levels.Last().neededMaterial);
		// These calls put the stock past the last level's 1000, so the HUD shows level 3, the
		// number of levels.
		anthill.addMaterial(1);
		run(0.02f);
		Assert.Contains("Anthill level: " + anthill.levels.Count, GUI.drawn);
	}

	[Fact]
	public void wavesGrowAndAntsFallOnAnEnemyUntilItIsGone() {
		// This is set before empty's first frame. With a wave every second, the asserted count
		// goes from 10 to 30, that is 10 and then 20 more.
		anthill.enemyAntSpawnIncrease = 10;
		empty();
		anthill.enemyAntSpawnInterval = 1;
		run(1.02f);
		Assert.Equal(10, anthill.getObjects().OfType<EnemyAnt>().Count());
		EnemyAnt first = anthill.getObjects().OfType<EnemyAnt>().First();
		float distance = first.getSprite().transform.position.magnitude;
		run(1);
		EnemyAnt[] enemies = anthill.getObjects().OfType<EnemyAnt>().ToArray();
		Assert.Equal(30, enemies.Length);
		Assert.All(enemies, enemy => Assert.InRange(enemy.getSprite().transform.position.magnitude, 23, 71));
		// At speed 1 an enemy covers about 1 unit in a second, so it has closed in by more than
		// 0.9.
		Assert.True(first.getSprite().transform.position.magnitude < distance - 0.9f);

		anthill.enemyAntSpawnInterval = 1000;
		anthill.enemyAntHP = 2;
		EnemyAnt enemy = enemyAt(10, 0);
		// The seeing ant is 1.8 from the enemy, inside antScanRadius 2. The told ant is 4.5 from
		// the enemy, too far to see it, and √(1.8² + 4.5²), about 4.85, from the seeing ant,
		// inside the relay radius 5.
		Ant seeing = antAt(11.8f, 0), told = antAt(10, -4.5f);
		run(1);
		Assert.IsType<DangerThought>(told.getThought());
		run(5);
		Assert.DoesNotContain(seeing, anthill.getAnts());
		Assert.DoesNotContain(told, anthill.getAnts());
		Assert.False(anthill.hasObject(enemy));
	}

	[Fact]
	public void enemyAtTheAnthillRestartsWithAFreshWorld() {
		empty();
		enemyAt(2, 0);
		// A restart goes through SceneManager.LoadScene, which sets Engine.reload. The frame's end
		// then rebuilds the scene, so Find returns a new Anthill.
		run(1.5f);
		Anthill fresh = GameObject.Find("Anthill").GetComponent<Anthill>();
		Assert.NotSame(anthill, fresh);
		Assert.Equal(fresh.startFoodPoints + fresh.startMaterialPoints, fresh.getObjects().Count);
	}

	[Fact]
	public void cloudShowsTheThoughtFollowsTheAntAndFades() {
		empty();
		Ant ant = antAt(0, 0);
		run(0.02f);
		CloudThought cloud = ant.getCloud();
		SpriteRenderer renderer = cloud.GetComponent<SpriteRenderer>();
		ant.setThought(new OrderThought(new Vector3(20, 0, 0)));
		run(1.5f);
		Assert.Same(cloud.cloudSprites[1], renderer.sprite);
		Assert.Equal(ant.getSprite().transform.position + new Vector3(1, 0, 1), cloud.transform.position);
		Assert.Equal(0.5f, renderer.color.a, 1);
		run(1.6f);
		Assert.True(renderer.color.a <= 0);
		ant.setThought(null);
		Assert.Same(cloud.cloudSprites[5], renderer.sprite);
	}

	[Fact]
	public void spriteFramesAdvanceWhileMovingAndStopOnTheLastUnlessLooping() {
		empty();
		Ant ant = antAt(0, 0);
		AntAnimator animator = ant.getSprite().GetComponentInChildren<AntAnimator>();
		AntAnimator enemy = enemyAt(30, 0).getSprite().GetComponentInChildren<AntAnimator>();
		run(0.5f);
		Assert.Null(animator.GetComponent<SpriteRenderer>().sprite);
		Assert.Same(enemy.sprites[1], enemy.GetComponent<SpriteRenderer>().sprite);
		ant.move(new Vector3(10, 0, 0));
		run(0.04f);
		Assert.Same(animator.sprites[1], animator.GetComponent<SpriteRenderer>().sprite);
		animator.loop = false;
		run(0.4f);
		Assert.Same(animator.sprites[1], animator.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void thoughtsGiveWayOnlyToHigherRatedOnesAndFarmingSkipsAntsGoingHome() {
		empty();
		anthill.antTranslateRadius = 2;
		Ant homeward = antAt(11, 1.5f), ordered = antAt(11.5f, -1.5f), farming = antAt(9, 0.8f), relaying = antAt(12, 1.5f);
		homeward.setResource(Resource.Food);
		FarmPoint material = pointAt(10, 0, Resource.Material, 5);
		pointAt(10.5f, 0, Resource.Food, 5);
		run(0.02f);
		ordered.setThought(new OrderThought(new Vector3(30, 0, -30)));
		relaying.setThought(material.getThought().clone());
		run(0.3f);
		// Cloud type 3 marks a FarmThought for a material point.
		Assert.Equal(3, farming.getThought().getCloudType());
		// For 35 frames the homeward ant keeps its HomeThought, since FarmThought.shouldTranslate
		// skips ants going home. The ordered ant keeps its rating-40 order over the rating-20 farm
		// thought.
		for (int i = 0; i < 35; i++) {
			run(0.02f);
			Assert.IsType<HomeThought>(homeward.getThought());
			Assert.IsType<OrderThought>(ordered.getThought());
		}
	}

	[Fact]
	public void relayWaitsForItsDelayAndCopiesEndWithTheOriginal() {
		empty();
		Ant first = antAt(0, 0), second = antAt(1, 0);
		run(0.02f);
		first.setThought(new OrderThought(new Vector3(40, 0, 0)));
		run(0.24f);
		Assert.Null(second.getThought());
		run(0.7f);
		Assert.IsType<OrderThought>(second.getThought());
		// 0.24 + 0.7 + 4.26 = 5.2 seconds, past OrderThought's 5. The copy carried the time left,
		// so it ends with the original.
		run(4.26f);
		Assert.Null(first.getThought());
		Assert.Null(second.getThought());
	}

	[Fact]
	public void foodPointSpriteFollowsItsCapacityBand() {
		empty();
		FarmPoint food = pointAt(10, 0, Resource.Food, 15, 1);
		SpriteRenderer renderer = food.getSprite().GetComponentInChildren<SpriteRenderer>();
		// Type 1's sprites are indices 3 to 5: capacity 15 picks 5, 10 picks 4 and 0 picks 3.
		Assert.Same(anthill.foodSpritesForCapacity[5], renderer.sprite);
		food.setCapacity(10);
		Assert.Same(anthill.foodSpritesForCapacity[4], renderer.sprite);
		food.setCapacity(0);
		Assert.Same(anthill.foodSpritesForCapacity[3], renderer.sprite);
	}

	[Fact]
	public void atMostTenAlarmsCallAtOnce() {
		empty();
		for (int i = 0; i < 100; i++) {
			antAt(0, 0);
		}
		run(0.02f);
		anthill.antOrderRadius = 10;
		anthill.sendAntOrder(new Vector3(9, 0, 0));
		run(0.5f);
		CloudThought[] calling = anthill.getAnts().Select(ant => ant.getCloud()).Where(cloud => cloud.GetComponent<AudioSource>().clip != null).ToArray();
		Assert.Equal(10, calling.Length);
		Assert.All(calling, cloud => Assert.Same(cloud.alarmVoices[0], cloud.GetComponent<AudioSource>().clip));
	}

	[Fact]
	public void removalsWaitForTheEndOfTheFrame() {
		empty();
		Ant ant = antAt(0, 0);
		EnemyAnt enemy = enemyAt(30, 0);
		ant.sacrifice(enemy);
		enemy.takeDamage();
		enemy.takeDamage();
		Assert.Contains(ant, anthill.getAnts());
		Assert.True(anthill.hasObject(enemy));
		// One frame's end takes out both the ant and the enemy; after that the ant's sprite object
		// is no longer in the scene for Find.
		run(0.02f);
		Assert.DoesNotContain(ant, anthill.getAnts());
		Assert.False(anthill.hasObject(enemy));
		Assert.Null(GameObject.Find(ant.getSprite().name));
	}
}
