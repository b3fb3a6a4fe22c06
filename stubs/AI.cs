// Stands in for the Unity engine's navigation, scene loading and the Standard Assets blur. The
// walkable ground is the square of the object named "Plane": 10 units a side at scale 1.
using System;

namespace UnityEngine.AI {
	public struct NavMeshHit {
		public Vector3 position;
	}

	public static class NavMesh {
		public const int AllAreas = -1;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
			hit = new NavMeshHit { position = nearest(sourcePosition) };
			return (hit.position - sourcePosition).magnitude <= maxDistance;
		}

		internal static Vector3 nearest(Vector3 point) {
			Transform ground = GameObject.Find("Plane").transform;
			float halfX = ground.localScale.x * 5, halfZ = ground.localScale.z * 5;
			Vector3 centre = ground.position;
			return new Vector3(Math.Clamp(point.x, centre.x - halfX, centre.x + halfX), centre.y, Math.Clamp(point.z, centre.z - halfZ, centre.z + halfZ));
		}
	}

	/// <summary>Walks its object in a straight line toward the destination, kept on the ground.</summary>
	public class NavMeshAgent : MonoBehaviour {
		public float speed = 3.5f;
		public float stoppingDistance;
		public Vector3 velocity;
		private Vector3 target;
		private bool hasPath;

		public Vector3 destination {
			get => target;
			set {
				target = NavMesh.nearest(value);
				hasPath = true;
			}
		}

		public float remainingDistance => hasPath ? (target - NavMesh.nearest(transform.position)).magnitude : 0;

		private void Update() {
			float distance = remainingDistance;
			Vector3 step = (target - NavMesh.nearest(transform.position)).normalized * (distance > stoppingDistance ? Math.Min(speed * Time.deltaTime, distance) : 0);
			velocity = step * (1 / Time.deltaTime);
			transform.position = NavMesh.nearest(transform.position + step);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>Takes effect after the frame; the host builds the scene afresh.</summary>
		public static void LoadScene(int sceneBuildIndex) {
			Engine.reload = true;
		}
	}
}

namespace UnityStandardAssets.ImageEffects {
	public class Blur : UnityEngine.MonoBehaviour {
	}
}
