/// <summary>
/// Base of what an ant thinks: it steers the ant each update until it ends or a higher rated one
/// replaces it. Copies carry the time left, so a relayed thought fades out along the wave.
/// </summary>
public abstract class Thought {
	protected AntObject target;
	protected int rating;
	protected float expirationTime;
	protected int cloudType;

	public Thought(AntObject target) {
		this.target = target;
	}

	public Thought(AntObject target, int rating, float expirationTime) {
		this.target = target;
		this.rating = rating;
		this.expirationTime = expirationTime;
	}

	public int getRating() {
		return rating;
	}

	public int getCloudType() {
		return cloudType;
	}

	public abstract Thought clone();

	public abstract void think(Ant ant, float dt);

	public virtual bool isTranslateable() {
		return true;
	}

	public virtual bool shouldTranslate(Ant ant, int rating) {
		return this.rating > rating;
	}

	protected void checkExpiration(Ant ant, float dt) {
		expirationTime -= dt;
		if (expirationTime <= 0) {
			ant.setThought(null);
		}
	}
}
