/*
 * Cycles sprites every frameSeconds, looping or holding the last one. Non-enemy ants freeze while
 * their PathFinder speed is at most 0.1, but time still accumulates, so several frames may advance
 * at once on resuming.
 */
using UnityEngine;

public class AntAnimator : MonoBehaviour
{
	public float frameSeconds = 0.4f;
	public bool loop;

	public string location;

	private SpriteRenderer spriteRenderer;

	public Sprite[] sprites;

	private int frame;

	private float deltaTime;

	private PathFinder pathFinder;

	public bool enemy;

	private void Start()
	{
		pathFinder = GetComponentInParent<PathFinder>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		deltaTime += Time.deltaTime;
		if (!this.enemy && this.pathFinder.getSpeed() <= 0.1f)
		{
			return;
		}
		while (this.deltaTime >= this.frameSeconds)
		{
			this.deltaTime -= this.frameSeconds;
			this.frame++;
			if (this.loop)
			{
				this.frame %= this.sprites.Length;
			}
			else if (this.frame >= this.sprites.Length)
			{
				this.frame = this.sprites.Length - 1;
			}
		}
		this.spriteRenderer.sprite = this.sprites[this.frame];
	}
}
