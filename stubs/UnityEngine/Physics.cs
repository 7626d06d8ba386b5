// Stand-in for Unity's Physics, Ray, RaycastHit and colliders (UnityEngine): no physics engine, raycasts hit nothing.
namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = default(RaycastHit); return false; }
	}

	public struct Ray { }

	public struct RaycastHit
	{
		public Transform transform { get { return null; } }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		internal override void CopyFrom(Component src) { enabled = ((Collider)src).enabled; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		internal override void CopyFrom(Component src) { base.CopyFrom(src); size = ((BoxCollider)src).size; }
	}
}
