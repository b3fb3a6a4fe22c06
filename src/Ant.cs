/*
 * Each ant, stepped by Anthill.Update, syncs its position from its sprite, adopts better thoughts
 * from nearby farm points and enemies, then heads home, wanders or runs its thought. Translateable
 * thoughts are copied on to nearby ants, so they spread outward ant by ant; movement goes through
 * the sprite's PathFinder.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ant : AntObject {
	private const float WANDER_INTERVAL = 1.5f;
	private const float WANDER_INTERVAL_RANDOM = 0.5f;
	private const float WANDER_MIN_DISTANCE = 2;
	private const float WANDER_MAX_DISTANCE = 4;
	private const float SCAN_INTERVAL = 0.1f;
	private const float THOUGHT_TRANSLATE_INTERVAL = 0.1f;
	private const float THOUGHT_TRANSLATE_DELAY = 0.5f;
	private const float THOUGHT_TRANSLATE_DELAY_RANDOM = 0.25f;

	protected Resource resource;
	protected float scanRadius;
	protected float translateRadius;
	protected PathFinder pathFinder;
	protected CloudThought cloud;

	private float wanderInterval = 0;
	private float wanderTime = 0;
	private float scanTime = 0;
	private float thoughtTranslateTime = 0;
	private float thoughtTranslateDelay = 0;

	public Ant(Anthill anthill, GameObject antSprite, Vector3 position, float scanRadius, float translateRadius) : base(anthill, antSprite, position) {
		this.scanRadius = scanRadius;
		this.translateRadius = translateRadius;
        pathFinder = sprite.GetComponent<PathFinder>();
        cloud = sprite.GetComponentInChildren<CloudThought>();
	}

	public override void setThought(Thought thought) {
		base.setThought(thought);
		if (thought != null) {
			cloud.setSprite(thought.getCloudType());
			// The delay before relaying is 0.5 ± 0.25 seconds and is re-rolled on every new
			// thought, so each receiving ant pauses before passing it on.
			thoughtTranslateDelay = THOUGHT_TRANSLATE_DELAY + Random.value * THOUGHT_TRANSLATE_DELAY_RANDOM * 2 - THOUGHT_TRANSLATE_DELAY_RANDOM;
		} else {
			cloud.setSprite(5);
		}
	}

	public void update(float dt) {
		if (sprite != null)
        	position = sprite.transform.position;
        pathFinder.setResource(resource);

		scan(dt);

		if (thought == null) {
			// An ant with no thought that carries a resource or is beyond the anthill's distance
			// limit gets a HomeThought to a point near the anthill on its side.
			if (anthill.isAntTooFarAway(this) || resource != Resource.Nothing) {
				setThought(new HomeThought(anthill.makeHomeObject(sprite.transform.position)));
			} else {
				wander(dt);
			}
		} else {
			// Relaying runs before think, which may set the thought to null; translateThought uses
			// the thought without a null check.
			if (thought.isTranslateable()) {
				translateThought(dt);
			}
			thought.think(this, dt);
		}
	}

	public void wander(float dt) {
		if (wanderInterval == 0) {
			wanderInterval = WANDER_INTERVAL + Random.value * WANDER_INTERVAL_RANDOM * 2 - WANDER_INTERVAL_RANDOM;
		}

		wanderTime += dt;
		if (wanderTime >= wanderInterval) {
			Vector3 curPos = getSprite().transform.position;
			// Step length is 2 × (1 to 3), so up to 6 units; setting y to 0 afterwards shortens
			// steps whose direction pointed up or down.
			Vector3 targetPos = curPos + Random.insideUnitSphere.normalized * WANDER_MIN_DISTANCE * (1 + Random.value * 2);
			targetPos.y = 0;
			move(targetPos);

			wanderTime %= wanderInterval;
			wanderTime = wanderInterval = 0;
		}
	}

	public void move(Vector3 targetPos) {
		pathFinder.setGoal(targetPos);
	}

	public void sacrifice(EnemyAnt target) {
		target.takeDamage();
		die();
	}

	/// <summary>
	/// Every 0.1 s, checks farm points and enemies within scanRadius and takes a clone of any
	/// thought rated strictly above its own; a later, higher-rated object in the same pass replaces
	/// an earlier pick.
	/// </summary>
	public void scan(float dt) {
		scanTime += dt;

		if (scanTime < SCAN_INTERVAL) {
			return;
		}

		List<AntObject> objects = anthill.getObjects();
		if (objects.Count == 0) {
			return;
		}

		foreach (AntObject obj in objects) {
			if (obj == this) {
				continue;
			}

			Vector3 curPos = getSprite().transform.position;
			Vector3 objPos = obj.getSprite() != null ? obj.getSprite().transform.position : obj.getPosition();
			float dist = (curPos - objPos).magnitude;
			if (dist <= scanRadius) {
				if (thought is HomeThought && obj is FarmPoint) { //farm point thoughts are useless for home thought
					continue;
				}

				if (obj.getThought() != null) {
					if (thought == null ||
						thought.getRating() < obj.getThought().getRating()) {
						setThought(obj.getThought().clone());
					}
				}
			}
		}

		scanTime %= SCAN_INTERVAL;
	}

	/// <summary>
	/// Every 0.1 s after the delay, offers a clone to each ant within translateRadius; ants with no
	/// thought always take it, others only if shouldTranslate agrees given their rating.
	/// </summary>
	public void translateThought(float dt) {
		thoughtTranslateDelay -= dt;
		if (thoughtTranslateDelay > 0) {
			return;
		}

		thoughtTranslateTime += dt;
		if (thoughtTranslateTime < THOUGHT_TRANSLATE_INTERVAL) {
			return;
		}

		List<Ant> ants = anthill.getAnts();
		foreach (Ant a in ants) {
			if (a == this) {
				continue;
			}

			Vector3 curPos = getSprite().transform.position;
			Vector3 antPos = a.getSprite().transform.position;
			float dist = (curPos - antPos).magnitude;
			if (dist <= translateRadius) {
				if (a.getThought() == null ||
					thought.shouldTranslate(a, a.getThought().getRating())) {
					a.setThought(thought.clone());
				}
			}
		}

		thoughtTranslateTime %= THOUGHT_TRANSLATE_INTERVAL;
	}

	/// <summary>
	/// Removal is queued until the end of Anthill.Update, but the sprite is destroyed now.
	/// </summary>
	public void die() {
		anthill.removeAnt(this);
		GameObject.Destroy(sprite);
	}

	public bool hasReachedTarget() {
		return pathFinder.hasReachedTarget();
	}

	public Resource getResource() {
		return resource;
	}

	public void setResource(Resource resource) {
		this.resource = resource;
	}

	public CloudThought getCloud() {
		return cloud;
	}
}
