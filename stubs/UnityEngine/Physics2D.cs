// Stand-ins for UnityEngine.Rigidbody2D, Collider2D and BoxCollider2D. There is no physics: a force only changes the
// recorded velocity (mass 1, one fixed step), and no trigger messages are sent (a driver calls OnTriggerEnter2D by name).
namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
	}

	public class Collider2D : Behaviour { }

	public sealed class BoxCollider2D : Collider2D { }
}
