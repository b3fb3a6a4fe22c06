using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Walks the ant through the NavMeshAgent beside it and shows its cargo while it carries any.
/// </summary>
public class PathFinder : MonoBehaviour {
	public void setGoal(Vector3 goal) {
		GetComponent<NavMeshAgent>().destination = goal;
	}

	public bool hasReachedTarget() {
		NavMeshAgent agent = GetComponent<NavMeshAgent>();
		return agent.remainingDistance <= agent.stoppingDistance;
	}

	public float getSpeed() {
		return GetComponent<NavMeshAgent>().velocity.magnitude;
	}

	public void setResource(Resource resource) {
		GetComponentInChildren<CargoScript>().GetComponent<SpriteRenderer>().enabled = resource != Resource.Nothing;
	}
}
