/*
 * Base for ants, farm points and enemies: the owning anthill, a position and the thought ants
 * copy. The prefab constructor instantiates a sprite there with no rotation; the other leaves it
 * null, as for home targets, and scan then uses getPosition.
 */
using UnityEngine;

public class AntObject {
	protected Anthill anthill;
	protected GameObject sprite;
	protected Vector3 position;
	protected Thought thought;

	public AntObject(Anthill anthill, Vector3 position) {
		this.anthill = anthill;
		this.position = position;
	}

	public AntObject(Anthill anthill, GameObject prefab, Vector3 position) {
		this.anthill = anthill;
		this.position = position;
		sprite = GameObject.Instantiate(prefab, position, Quaternion.identity);
	}

	public Anthill getAnthill() {
		return anthill;
	}

	public GameObject getSprite() {
		return sprite;
	}

	public Vector3 getPosition() {
		return position;
	}

	public void setPosition(Vector3 position) {
		this.position = position;
	}

	public Thought getThought() {
		return thought;
	}

	public virtual void setThought(Thought thought) {
		this.thought = thought;
	}
}
