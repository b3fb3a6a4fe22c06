/*
 * Runs the colony. Start creates the lists, spawns the first ants and scatters food and material
 * points on the NavMesh; Update then steps each ant, reloads the scene if an enemy reaches the
 * anthill, consumes food, spawns or kills ants, spawns enemy waves and finally applies queued
 * removals. objects holds farm points and enemies, the things ants scan; ants holds ants;
 * allObjects holds all three.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class Anthill : MonoBehaviour {
	private const float WORLD_SIZE_SCALE_FACTOR = 5;

    [System.Serializable]
	public class AnthillLevelConfig {
		public float neededMaterial;
		public float maxAnts;
	}

	public GameObject antSprite;
	public GameObject enemyAntSprite;
	public List<GameObject> foodSprites;
	public List<Sprite> foodSpritesForCapacity;
	public GameObject materialSprite;
	public List<int> foodPointCapacities;
	public List<int> materialPointCapacities;
	public List<AnthillLevelConfig> levels;

	public int startAnts = 1;
	public float antOrderRadius = 1;
	public float antScanRadius = 1;
	public float antTranslateRadius = 1;
	public int startFood = 100;
	public float antMaxDistanceFactor = 10;
	public float antSpawnInterval = 1;
	public float antDeathInterval = 5;
	public int enemyAntHP = 3;
	public float enemyAntSpawnInterval = 30;
	public int enemyAntSpawnIncrease = 1;
	public float foodConsumptionInterval = 1;
	public float foodConsumptionPerAnt = 0.01f;
	public int startFoodPoints = 30;
	public int startMaterialPoints = 30;

	private int level;
	private float food;
	private float material;
	private float worldSize;
	private float anthillSize;
	private List<Ant> ants;
	/// <summary>
	/// Each list has a ToRemove partner; removals are queued and applied at the end of Update, so
	/// no list changes while being iterated, as when an ant dies inside its own update.
	/// </summary>
	private List<Ant> antsToRemove;
	private List<AntObject> objects;
	private List<AntObject> objectsToRemove;
	private List<EnemyAnt> enemyAnts;
	private List<EnemyAnt> enemyAntsToRemove;
	private List<AntObject> allObjects;
	private float antSpawnTime = 0;
	private float antDeathTime = 0;
	private int enemyAntSpawnCount;
	private float enemyAntSpawnTime = 0;
	private float foodConsumptionTime = 0;

	private int voiceCount = 0;


	private void Start() {
		worldSize = GameObject.Find("Plane").transform.localScale.x * WORLD_SIZE_SCALE_FACTOR;
		// Length of the scale vector, used as the anthill's radius for spawn rings, home points,
		// the ant distance limit and the enemy check.
		anthillSize = transform.localScale.magnitude;
        food = startFood;
        enemyAntSpawnCount = enemyAntSpawnIncrease;

		ants = new List<Ant>();
		antsToRemove = new List<Ant>();
		objects = new List<AntObject>();
		objectsToRemove = new List<AntObject>();
		enemyAnts = new List<EnemyAnt>();
		enemyAntsToRemove = new List<EnemyAnt>();
		allObjects = new List<AntObject>();

		for (int i = 0; i < startAnts; i++) {
			spawnAnt();
		}
		NavMeshHit hit;
		for (int i = 0; i < startFoodPoints; i++) {
			int foodPointCapacity = foodPointCapacities[Random.Range(0, foodPointCapacities.Count)];
			Vector3 position = new Vector3();
			while (true) {
				// The radius bound widens with i, worldSize × (0.3 + 2i/N): with 30 points, point
				// 0 lands within 0.3 worldSize and point 15 within 1.3. Candidates inside the
				// anthill or without a NavMesh point within 1 unit are rerolled.
				position = Random.insideUnitSphere * worldSize * (0.3f + i * 2.0f / startFoodPoints);
				position.y = 0;
				if (position.magnitude < anthillSize) {
					continue;
				}

				if (NavMesh.SamplePosition(position, out hit, 1, NavMesh.AllAreas)) {
					position = hit.position;
					break;
				}
			}
			// One random index picks the prefab and is also passed on as farmTypeIndex.
			int randomFarmTypeIndex = Random.Range(0, foodSprites.Count);
			createFarmPoint(foodSprites[randomFarmTypeIndex], position, Resource.Food, foodPointCapacity, randomFarmTypeIndex);
		}
		for (int i = 0; i < startMaterialPoints; i++) {
			int materialPointCapacity = materialPointCapacities[Random.Range(0, materialPointCapacities.Count)];
			Vector3 position = new Vector3();
			while (true) {
				position = Random.insideUnitSphere * worldSize * (0.3f + i * 2.0f / startMaterialPoints);
				position.y = 0;
				if (position.magnitude < anthillSize) {
					continue;
				}
				if (NavMesh.SamplePosition(position, out hit, 1, NavMesh.AllAreas)) {
					position = hit.position;
					break;
				}
			}
			createFarmPoint(materialSprite, position, Resource.Material, materialPointCapacity);
		}
	}

	private void Update() {
		float dt = Time.deltaTime;

		foreach (Ant ant in ants) {
				ant.update(dt);
		}

		foreach (EnemyAnt enemyAnt in enemyAnts) {
			Vector3 enemyPos = enemyAnt.getSprite().transform.position;
			float enemyToAnthillDistance = (transform.position - enemyPos).magnitude;
			// An enemy within half the anthill size of its centre ends the run by reloading scene
			// 0.
			if (enemyToAnthillDistance < anthillSize * 0.5f)
			{
				restartGame();
			}
			
		}

		foodConsumptionTime += dt;
		// The loop catches up when a frame spans several intervals; each interval costs
		// foodConsumptionPerAnt per ant, e.g. 0.01 × 50 ants = 0.5 food.
		while (foodConsumptionTime > foodConsumptionInterval) {
			food -= foodConsumptionPerAnt * ants.Count;
			foodConsumptionTime -= foodConsumptionInterval;
		}

		// Ants spawn only while food is positive and the colony is below the level's ant cap;
		// otherwise food is set to zero and the oldest ants die one per death interval.
		if (food > 0 && ants.Count < levels[level].maxAnts) {
				antSpawnTime += dt;
				while (antSpawnTime > antSpawnInterval) {
						// This break stops spawning at maxAnts - 1 ants, e.g. 9 when the cap is
						// 10, and leaves the unspent time in antSpawnTime.
						if (ants.Count >= levels[level].maxAnts - 1) {
								break;
						}

						spawnAnt();
						antSpawnTime -= antSpawnInterval;
				}
		} else {
				food = 0;
				antDeathTime += dt;
				while (antDeathTime > antDeathInterval) {
						destroyOldestAnt();
						antDeathTime -= antDeathInterval;
				}
		}

		enemyAntSpawnTime += dt;
		NavMeshHit hit;
		// Wave size starts at enemyAntSpawnIncrease and grows by it after each wave, so with an
		// increase of 1 the waves bring 1, 2, 3 enemies.
		if (enemyAntSpawnTime > enemyAntSpawnInterval) {
			for (int i = 0; i < enemyAntSpawnCount; i++) {
					Vector3 position = new Vector3();
					while (true) {
							position = Random.insideUnitSphere * worldSize;
							position.y = 0;
							// Rejection keeps enemies between half the world size and worldSize
							// from the origin before snapping them to the NavMesh.
							if (position.magnitude < worldSize * 0.5f) {
									continue;
							}
							if (NavMesh.SamplePosition(position, out hit, 1, NavMesh.AllAreas)) {
								position = hit.position;
								break;
							}
					}

					createEnemyAnt(position);
			}

			enemyAntSpawnTime %= enemyAntSpawnInterval;
			enemyAntSpawnCount += enemyAntSpawnIncrease;
		}
		
		foreach (Ant ant in antsToRemove) {
				ants.Remove(ant);
				allObjects.Remove(ant);
		}
		antsToRemove.Clear();

		foreach (AntObject obj in objectsToRemove) {
				objects.Remove(obj);
				allObjects.Remove(obj);
		}
		objectsToRemove.Clear();

		foreach (EnemyAnt enemy in enemyAntsToRemove) {
				enemyAnts.Remove(enemy);
				// Dropping enemies from objects stops ants scanning them and makes hasObject
				// false, which clears DangerThoughts aimed at them.
				objects.Remove(enemy);
				allObjects.Remove(enemy);
		}
		enemyAntsToRemove.Clear();
	}

	public void spawnAnt() {
		Vector3 position = Random.insideUnitSphere * anthillSize * 3;
		position.y = 0;
		Ant ant = new Ant(this, antSprite, position, antScanRadius, antTranslateRadius);
		ants.Add(ant);
		allObjects.Add(ant);
	}

	public void destroyOldestAnt() {
		if (ants.Count > 0) {
			ants[0].die();
		}
	}

	public void createFarmPoint(GameObject prefab, Vector3 position, Resource resource, float capacity, int farmTypeIndex = 0) {
		FarmPoint point = new FarmPoint(this, prefab, position, farmTypeIndex);
		point.setResource(resource);
		point.setCapacity(capacity);
		objects.Add(point);
		allObjects.Add(point);
	}

	public void createEnemyAnt(Vector3 position) {
		EnemyAnt enemy = new EnemyAnt(this, enemyAntSprite, position, enemyAntHP);
		objects.Add(enemy);
		enemyAnts.Add(enemy);
		allObjects.Add(enemy);
	}

	/// <summary>
	/// Each ant within antOrderRadius of the point gets a new OrderThought and cloud 1, whatever
	/// thought it had.
	/// </summary>
	public void sendAntOrder(Vector3 position) {
		foreach (Ant ant in ants) {
			Vector3 curPos = ant.getSprite().transform.position;
			float dist = (position - curPos).magnitude;
			if (dist <= antOrderRadius) {
				ant.setThought(new OrderThought(position));
				ant.getCloud().setSprite(1);
			}
		}
	}

	/// <summary>
	/// Gives a sprite-less target on the anthill's side facing relativePos, 0.5 to 1 anthill size
	/// from its centre; with size 2 and an ant due east, that is 1 to 2 units east.
	/// </summary>
	public AntObject makeHomeObject(Vector3 relativePos) {
		Vector3 dir = (relativePos - transform.position).normalized;
		Vector3 pos = transform.position + dir * anthillSize * (0.5f + Random.value * 0.5f);
		return new AntObject(this, pos);
	}

	public bool isAntTooFarAway(Ant ant) {
		Vector3 antPos = ant.getSprite().transform.position;
		float antToAnthillDistance = (antPos - transform.position).magnitude;
		return antToAnthillDistance > anthillSize * antMaxDistanceFactor;
	}

	public int getLevel() {
		return level;
	}

	public float getFood() {
		return food;
	}

	public void addFood(float food) {
		this.food += food;
	}

	public float getMaterial() {
		return material;
	}

	/// <summary>
	/// Material is cumulative, never spent, and each call raises the level by at most one against
	/// the current level's neededMaterial: with thresholds 10 and 30 and a third level, one gain of
	/// 35 from 0 reaches level 1, and the next call reaches level 2.
	/// </summary>
	public void addMaterial(float material) {
		this.material += material;
		if (level < levels.Count - 1 && this.material >= levels[level].neededMaterial) {
			level++;
		}
	}

	/// <summary>
	/// Picks the last i whose bound foodPointCapacities[i-1] is exceeded, with 3 sprites per farm
	/// type: capacities 10, 20, 40 and a capacity of 25 give 2, so farm type 1 selects sprite 5.
	/// </summary>
	public Sprite getFoodSpriteForCapacity(int farmTypeIndex, float capacity) {
		int capacityTypeIndex = 0;
		for (int i = 1; i < foodPointCapacities.Count; i++) {
			if (capacity > foodPointCapacities[i - 1]) {
				capacityTypeIndex = i;
			}
		}
		return foodSpritesForCapacity[farmTypeIndex * 3 + capacityTypeIndex];
	}

	public List<Ant> getAnts() {
		return ants;
	}

	public int getAntsCount() {
		return ants.Count;
	}

	public List<AntObject> getObjects() {
		return objects;
	}

	public List<AntObject> getAllObjects() {
		return allObjects;
	}

	public bool hasObject(AntObject obj) {
		return objects.Contains(obj);
	}

	public void removeAnt(Ant ant) {
		antsToRemove.Add(ant);
	}

	public void removeEnemyAnt(EnemyAnt enemyAnt) {
		enemyAntsToRemove.Add(enemyAnt);
	}

	public void removeObject(AntObject obj) {
		objectsToRemove.Add(obj);
	}

	/// <summary>
	/// Allows at most 10 sounds counted by addSound and removeSound; CloudThought checks this
	/// before each roar.
	/// </summary>
	public bool checkVoice()
	{
		return voiceCount < 10;
	}

	public void addSound()
	{
		voiceCount += 1;
	}

	public void removeSound()
	{
		voiceCount -= 1;
	}

	public void restartGame()
	{
		SceneManager.LoadScene(0);
	}


}
