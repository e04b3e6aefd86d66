// Stand-in for Unity: the engine's components that the scripts use. Nothing is drawn or heard:
// meshes, materials and texts stay as data, and sounds are written to the log.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fov = 60f;
		public bool isOrthoGraphic;
		public float orthographicSize = 5f;

		static float Aspect { get { return (float)Screen.width / Screen.height; } }

		// The point at depth z through the screen position, in the camera's own space.
		Vector3 ViewPoint(Vector3 screen, float z)
		{
			float nx = 2f * screen.x / Screen.width - 1f, ny = 2f * screen.y / Screen.height - 1f;
			float halfHeight = isOrthoGraphic ? orthographicSize : Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector3(nx * halfHeight * Aspect, ny * halfHeight, z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = isOrthoGraphic ? ViewPoint(position, 0) : Vector3.zero;
			Vector3 direction = isOrthoGraphic ? Vector3.forward : ViewPoint(position, 1);
			return new Ray(transform.position + transform.rotation * origin, transform.rotation * direction);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ViewPoint(position, position.z);
		}

		// For the host: where a world point stands on screen, with its depth in z.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = isOrthoGraphic ? orthographicSize : Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad) * v.z;
			return new Vector3((v.x / (halfHeight * Aspect) + 1f) * 0.5f * Screen.width, (v.y / halfHeight + 1f) * 0.5f * Screen.height, v.z);
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		// A blank material, as the host's placeholder art.
		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}

		/// <summary>
		/// Answers true for "_Color" and "_MainTex" only, on every material. Unity instead asks the
		/// material's shader, which may have neither of these or many other properties.
		/// </summary>
		public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex"; }
	}

	public class Renderer : Component
	{
		[SerializeField] Material m_SharedMaterial;
		Material m_Instance;

		public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; } }

		// The renderer's own copy of its shared material, made the first time it is asked for.
		public Material material
		{
			get
			{
				if (m_Instance == null || m_Instance != m_SharedMaterial)
				{
					m_Instance = m_SharedMaterial == null ? new Material() : new Material(m_SharedMaterial);
					m_SharedMaterial = m_Instance;
				}
				return m_Instance;
			}
			set { m_SharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		public Vector3[] normals;
		public Vector2[] uv;
		public int[] triangles;
		public Bounds bounds;

		public Vector3[] vertices
		{
			get { return m_Vertices; }
			set
			{
				m_Vertices = value;
				bounds = new Bounds(value.Length > 0 ? value[0] : Vector3.zero, Vector3.zero);
				foreach (Vector3 v in value)
				{
					bounds.Encapsulate(new Bounds(v, Vector3.zero));
				}
			}
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		Material m_Material;

		// Each text has its own material.
		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	// A clip plays for its length; nothing moves.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		float m_PlayingUntil = -1;

		public void AddClip(AnimationClip clip, string newName) { m_Clips[newName] = clip; }

		public bool Play(string animation)
		{
			AnimationClip clip;
			if (!m_Clips.TryGetValue(animation, out clip))
			{
				return false;
			}
			m_PlayingUntil = Time.time + clip.length;
			return true;
		}

		public bool isPlaying { get { return Time.time < m_PlayingUntil; } }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log("Sound: " + clip.name); }

		public void Stop() { Debug.Log("Sound stopped: " + (clip != null ? clip.name : name)); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

		/// <summary>
		/// Only logs the clip's name and leaves position and volume unused. Unity makes a temporary
		/// game object with its own audio source to play the clip, but this stub adds no object to
		/// the scene.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { Debug.Log("Sound: " + clip.name); }
	}

	public class Collider : Component
	{
		/// <summary>
		/// A bare collider in this stub has zero size at its object's position, whereas Unity gives
		/// the box around the collider's actual shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// The box's corners in the world, enclosed.
		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
					b.Encapsulate(new Bounds(transform.TransformPoint(center + Vector3.Scale(corner, size)), Vector3.zero));
				}
				return b;
			}
		}

		// Distance along the ray to where it enters the box, or -1.
		internal float Hit(Ray ray)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ds[i]) < 1e-9f)
				{
					if (Mathf.Abs(os[i]) > half[i])
					{
						return -1;
					}
					continue;
				}
				float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
				near = System.Math.Max(near, System.Math.Min(t1, t2));
				far = System.Math.Min(far, System.Math.Max(t1, t2));
			}
			return near <= far && far >= 0 ? System.Math.Max(near, 0) : -1;
		}
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
			{
				velocity += Change(force, mode);
			}
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (!isKinematic)
			{
				angularVelocity += Change(torque, mode);
			}
		}

		// Forces act over one fixed step, on a mass of 1.
		static Vector3 Change(Vector3 v, ForceMode mode)
		{
			return mode == ForceMode.Force || mode == ForceMode.Acceleration ? v * Scene.FixedDeltaTime : v;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public Collider collider;
	}

	// No contacts are computed: bodies move under gravity and their own velocities.
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float nearest = distance;
			// Only box colliders are tested here. Unity also hits spheres, capsules, meshes and
			// every other kind of collider.
			foreach (GameObject go in Scene.s_Objects)
			{
				BoxCollider box = go.m_Active && !go.m_Asset ? go.GetComponent<BoxCollider>() : null;
				float d = box != null ? box.Hit(ray) : -1;
				if (d >= 0 && d <= nearest)
				{
					nearest = d;
					hitInfo = new RaycastHit { collider = box };
				}
			}
			return hitInfo.collider != null;
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Scene.s_Objects.ToArray())
			{
				Rigidbody body = go.m_Active && !go.m_Asset ? go.GetComponent<Rigidbody>() : null;
				if (body == null || body.isKinematic)
				{
					continue;
				}
				if (body.useGravity)
				{
					body.velocity += gravity * dt;
				}
				body.position += body.velocity * dt;
				float speed = body.angularVelocity.magnitude;
				if (speed > 0)
				{
					body.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, body.angularVelocity) * body.rotation;
				}
			}
		}
	}
}
