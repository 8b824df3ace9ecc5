// Stand-in for the Unity engine's physics, plain and box-shaped: every collider is an axis-aligned
// box in the world, rays are tested against those boxes, and a CharacterController slides along
// them axis by axis. Leaves out rigidbodies, slopes, steps and exact capsule and mesh shapes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore }

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
	}

	public class ControllerColliderHit
	{
		public GameObject gameObject;
		public Vector3 normal;
	}

	struct Box
	{
		const float epsilon = 1e-4f;
		public Vector3 min, max;

		// Boxes that only touch do not overlap.
		public bool overlaps(Box other)
		{
			for (int i = 0; i < 3; i++) if (min[i] >= other.max[i] - epsilon || max[i] <= other.min[i] + epsilon) return false;
			return true;
		}

		// A ray that starts inside the box does not hit it, as in Unity.
		public bool ray(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
		{
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (direction[i] == 0)
				{
					if (origin[i] < min[i] || origin[i] > max[i]) exit = float.NegativeInfinity;
					continue;
				}
				float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
				if (a > b) (a, b) = (b, a);
				if (a > enter) { enter = a; normal = Vector3.zero; normal[i] = direction[i] > 0 ? -1 : 1; }
				exit = Math.Min(exit, b);
			}
			distance = enter;
			return enter >= 0 && enter <= exit;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true, isTrigger;

		// The collider's size, centred on its transform.
		internal abstract Vector3 boxSize();

		internal Box box()
		{
			Vector3 size = boxSize();
			Matrix4x4 m = transform.localToWorldMatrix;
			Box box = new Box { min = Vector3.one * float.PositiveInfinity, max = Vector3.one * float.NegativeInfinity };
			for (int corner = 0; corner < 8; corner++)
			{
				Vector3 p = m.MultiplyPoint3x4(new Vector3(((corner & 1) - 0.5f) * size.x, ((corner >> 1 & 1) - 0.5f) * size.y, ((corner >> 2 & 1) - 0.5f) * size.z));
				for (int i = 0; i < 3; i++)
				{
					box.min[i] = Math.Min(box.min[i], p[i]);
					box.max[i] = Math.Max(box.max[i], p[i]);
				}
			}
			return box;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 boxSize() { return size; }
	}

	public class CapsuleCollider : Collider
	{
		// Unity's default capsule: radius 0.5, height 2.
		internal static readonly Vector3 size = new Vector3(1, 2, 1);

		internal override Vector3 boxSize() { return size; }
	}

	/// <summary>
	/// Taken as the unit cube under its transform.
	/// </summary>
	public class MeshCollider : Collider
	{
		internal override Vector3 boxSize() { return Vector3.one; }
	}

	public class CharacterController : Collider
	{
		HashSet<Collider> triggers = new HashSet<Collider>();

		public bool isGrounded { get; private set; }

		internal override Vector3 boxSize() { return CapsuleCollider.size; }

		/// <summary>
		/// Moves along y, then x, then z, stopping at the face of each solid collider it runs into and
		/// sending OnControllerColliderHit for it; then sends OnTriggerEnter and OnTriggerExit for the
		/// triggers it came into or left, to both objects.
		/// </summary>
		public void Move(Vector3 motion)
		{
			isGrounded = false;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			foreach (int axis in new[] { 1, 0, 2 })
			{
				if (motion[axis] == 0) continue;
				Box before = box();
				Vector3 step = Vector3.zero;
				step[axis] = motion[axis];
				transform.position += step;
				foreach (Collider other in Physics.colliders().Where(c => c != this && !c.isTrigger))
				{
					Box me = box(), solid = other.box();
					if (!me.overlaps(solid) || before.overlaps(solid)) continue;
					Vector3 normal = Vector3.zero;
					normal[axis] = motion[axis] > 0 ? -1 : 1;
					transform.position += normal * Math.Abs(motion[axis] > 0 ? solid.min[axis] - me.max[axis] : solid.max[axis] - me.min[axis]);
					isGrounded |= normal.y > 0;
					hits.Add(new ControllerColliderHit { gameObject = other.gameObject, normal = normal });
				}
			}
			foreach (ControllerColliderHit hit in hits) gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			HashSet<Collider> inside = new HashSet<Collider>(Physics.colliders().Where(c => c.isTrigger && box().overlaps(c.box())));
			foreach (Collider c in inside.Except(triggers)) trigger("OnTriggerEnter", c);
			foreach (Collider c in triggers.Except(inside).Where(c => c)) trigger("OnTriggerExit", c);
			triggers = inside;
		}

		void trigger(string message, Collider other)
		{
			gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			other.gameObject.SendMessage(message, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static class Physics
	{
		internal static List<Collider> colliders() { return Engine.Live().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList(); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, float.PositiveInfinity);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		/// <summary>
		/// Every hit along the ray, nearest first; triggers count unless they are ignored.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = -1, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			direction = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in colliders())
			{
				if ((layerMask & 1 << c.gameObject.layer) == 0 || c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
				if (c.box().ray(origin, direction, out float distance, out Vector3 normal) && distance <= maxDistance)
					hits.Add(new RaycastHit { collider = c, point = origin + direction * distance, normal = normal, distance = distance });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
