/*
 * Enemy-held thought, cloud 6 and rating 60, that sends ants to attack. Each frame the ant chases
 * the enemy's sprite; on arrival it sacrifices itself for one point of damage and drops the
 * thought, which is also dropped once the target leaves the anthill's objects.
 */
using UnityEngine;

public class DangerThought : Thought {
	private const int BASE_RATING = 60;
	private const float BASE_EXPIRATION_TIME = 5;

	private const float RUNAWAY_DISTANCE = 5;

	public DangerThought(AntObject target) : base(target) {
		rating = BASE_RATING;
		expirationTime = BASE_EXPIRATION_TIME;
		this.target = target;
		cloudType = 6;
	}

	public DangerThought(AntObject target, int rating, float expirationTime) : base(target, rating, expirationTime) {
		this.rating = rating;
		this.expirationTime = expirationTime;
		this.target = target;
		cloudType = 6;
	}

	public override Thought clone() {
		return new DangerThought(target, rating, expirationTime);
	}

	public override void think(Ant ant, float dt) {
		if (!ant.getAnthill().hasObject(target)) {
			ant.setThought(null);
			return;
		}

		ant.move(target.getSprite().transform.position);

		if (ant.hasReachedTarget()) {
			ant.sacrifice((EnemyAnt)target);
			ant.setThought(null);
		} else {
            checkExpiration(ant, dt);
        }
	}
}
