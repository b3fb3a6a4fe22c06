/// <summary>
/// Thought carried by a farm point; ants that take it farm one unit there and carry it home.
/// </summary>
public class FarmThought : Thought {
	private const int BASE_RATING = 20;
	private const float BASE_EXPIRATION_TIME = 10;

	private FarmPoint point;

	public FarmThought(FarmPoint point) : this(point, BASE_RATING, BASE_EXPIRATION_TIME) {
	}

	public FarmThought(FarmPoint point, int rating, float expirationTime) : base(point, rating, expirationTime) {
		this.point = point;
		cloudType = point.getResource() == Resource.Material ? 3 : 2;
	}

	public override Thought clone() {
		return new FarmThought(point, rating, expirationTime);
	}

	public override bool shouldTranslate(Ant ant, int rating) {
		return !(ant.getThought() is HomeThought) && base.shouldTranslate(ant, rating);
	}

	public override void think(Ant ant, float dt) {
		if (!ant.getAnthill().hasObject(point)) {
			ant.setThought(null);
			return;
		}

		ant.move(point.getPosition());
		if (!ant.hasReachedTarget()) {
			checkExpiration(ant, dt);
		} else if (point.farm() > 0) {
			// Sent home at once, so that the point's own thought cannot catch the ant again.
			ant.setResource(point.getResource());
			ant.setThought(new HomeThought(ant.getAnthill().makeHomeObject(ant.getSprite().transform.position)));
		} else {
			ant.setThought(null);
		}
	}
}
