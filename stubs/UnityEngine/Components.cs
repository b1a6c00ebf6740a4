// Stand-in for the Unity 4 engine's components and assets: plain holders of what the scripts set
// and read. Nothing is simulated: a body moves only when a script or the host moves it, and a
// wheel's rpm and ground hit are what the host sets, as the physics engine would report them.
namespace UnityEngine {

	public enum RigidbodyConstraints {
		None = 0,
		FreezePositionY = 4,
	}

	public class Rigidbody : Component {
		public Vector3 centerOfMass;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		public bool isKinematic;
	}

	public class Collider : Component {
	}

	public struct WheelFrictionCurve {
		public float stiffness;
		public override string ToString() { return "stiffness " + Mathf.Text(stiffness); }
	}

	public struct WheelHit {
		public Collider collider;
		public float sidewaysSlip;
	}

	public class WheelCollider : Collider {
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float rpm;
		public float radius = 0.5f;
		public float suspensionDistance = 0.1f;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
		/// <summary>Set by the host: whether the wheel touches the ground, and how much it slips sideways.</summary>
		public bool isGrounded;
		public float sidewaysSlip;

		/// <summary>The stand-in has no ground colliders: a grounded wheel reports its own collider as the one it touches.</summary>
		public bool GetGroundHit(out WheelHit hit) {
			hit = new WheelHit { collider = isGrounded ? this : null, sidewaysSlip = isGrounded ? sidewaysSlip : 0 };
			return isGrounded;
		}
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public GameObject gameObject;
		public Transform transform;
		public ContactPoint[] contacts;
	}

	public class AudioSource : Behaviour {
		public float pitch = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour {
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Texture : Object {
	}

	/// <summary>A blank placeholder for the art.</summary>
	public class Texture2D : Texture {
	}

	public class Material : Object {
		public Texture mainTexture;
	}
}
