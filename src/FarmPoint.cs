/*
 * Serves as a depletable resource point: each farm call yields one unit while capacity remains,
 * then unregisters the point from the anthill and destroys its sprite once empty, while food
 * points swap their sprite to match what is left.
 */
using UnityEngine;

public class FarmPoint : AntObject
{
	Resource resource;
	float curCapacity;
	int farmTypeIndex;

	public FarmPoint(Anthill anthill, GameObject prefab, Vector3 position, int farmTypeIndex = 0) : base(anthill, prefab, position) {
		this.farmTypeIndex = farmTypeIndex;
		thought = new FarmThought(this);
	}

	public float farm()
	{
		// Any positive capacity yields a whole unit, so 0.5 returns 1 and leaves -0.5.
		if (curCapacity > 0)
		{
			setCapacity(curCapacity - 1);
			return 1;
		}
		else
		{
			anthill.removeObject(this);
			GameObject.Destroy(sprite);
			return 0;
		}
	}

	public Resource getResource()
	{
		return resource;
	}

	public void setResource(Resource resource)
	{
		this.resource = resource;
	}

	public float getCapacity()
	{
		return curCapacity;
	}
	public void setCapacity(float capacity)
	{
		curCapacity = capacity;

		// Only food sprites track capacity.
		if (resource == Resource.Food)
		{
			var renderer = sprite.GetComponentInChildren<SpriteRenderer>();
			renderer.sprite = anthill.getFoodSpriteForCapacity(farmTypeIndex, curCapacity);
		}
	}
}
