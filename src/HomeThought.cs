/// <summary>
/// Sends an ant home, where what it carries goes into the anthill. Never relayed, never expires.
/// </summary>
public class HomeThought : Thought {
	private const int BASE_RATING = 10;

	public HomeThought(AntObject target) : this(target, BASE_RATING, 0) {
	}

	public HomeThought(AntObject target, int rating, float expirationTime) : base(target, rating, expirationTime) {
		cloudType = 4;
	}

	public override Thought clone() {
		return new HomeThought(target, rating, expirationTime);
	}

	public override bool isTranslateable() {
		return false;
	}

	public override void think(Ant ant, float dt) {
		ant.move(target.getPosition());
		if (!ant.hasReachedTarget()) {
			return;
		}

		if (ant.getResource() == Resource.Food) {
			ant.getAnthill().addFood(1);
		} else if (ant.getResource() == Resource.Material) {
			ant.getAnthill().addMaterial(1);
		}
		ant.setResource(Resource.Nothing);
		ant.setThought(null);
	}
}
