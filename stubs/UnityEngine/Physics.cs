// Stand-in for the game engine (UnityEngine): colliders (BoxCollider triggers are checked by the
// frame loop each fixed step), Rigidbody2D gravity, CharacterController and Camera.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_enabled = true;

		public bool isTrigger;

		public bool enabled
		{
			get { return m_enabled; }
		}
	}

	/// <summary>A box of size (times the world scale) around center; overlapping boxes get
	/// OnTriggerEnter/OnTriggerExit.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;
	}

	/// <summary>Falls under gravity (-9.81 times gravityScale) each fixed step while simulated.</summary>
	public class Rigidbody2D : Component
	{
		public bool simulated = true;
		public float gravityScale = 1f;
		public Vector2 velocity;

		internal void fixed_step(float a_dt)
		{
			if (!simulated)
				return;
			velocity = velocity + new Vector2(0f, -9.81f) * gravityScale * a_dt;
			transform.position = transform.position + (Vector3)(velocity * a_dt);
		}

	}

	/// <summary>Moves its transform by what it is told; there is no ground to collide with.</summary>
	public class CharacterController : Collider
	{
	}

	public class Camera : Behaviour
	{

		/// <summary>The first enabled camera on an active object tagged MainCamera (else any active camera).</summary>
		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (Object o in Engine.find_objects(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled)
						continue;
					if (c.gameObject.CompareTag("MainCamera"))
						return c;
					if (ReferenceEquals(any, null))
						any = c;
				}
				return any;
			}
		}

	}
}
