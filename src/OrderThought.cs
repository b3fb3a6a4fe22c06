using UnityEngine;

/// <summary>
/// The player's order: ants walk to the clicked position and pass the order on as they go.
/// </summary>
public class OrderThought : Thought {
	private const int BASE_RATING = 40;
	private const float BASE_EXPIRATION_TIME = 5;

	private Vector3 position;

	public OrderThought(Vector3 position) : this(position, BASE_RATING, BASE_EXPIRATION_TIME) {
	}

	public OrderThought(Vector3 position, int rating, float expirationTime) : base(null, rating, expirationTime) {
		this.position = position;
		cloudType = 1;
	}

	public override Thought clone() {
		return new OrderThought(position, rating, expirationTime);
	}

	public override void think(Ant ant, float dt) {
		ant.move(position);
		if (ant.hasReachedTarget()) {
			ant.setThought(null);
		} else {
			checkExpiration(ant, dt);
		}
	}
}
