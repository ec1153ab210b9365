// Stand-in for the Unity engine (UnityEngine): cameras, rays and colliders, renderers, materials,
// light maps and animations. No renderer or physics engine: one world unit per screen pixel, a ray
// goes from the camera's z along +z, and a collider is the box at its transform's position with its
// localScale as size.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main => Player.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		public Ray ScreenPointToRay (Vector3 position) => new Ray(new Vector3(position.x, position.y, transform.position.z), new Vector3(0, 0, 1));
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public static class Physics
	{
		/// <summary>
		/// Ignores the ray's direction and always casts along +z, unlike Unity, which follows the
		/// direction given.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (GameObject o in Player.objects)
				if (o.activeInHierarchy)
					foreach (Collider c in o.components.OfType<Collider>())
					{
						Vector3 p = c.transform.position, s = c.transform.localScale;
						float distance = p.z - s.z / 2 - ray.origin.z;
						if (c.enabled && Math.Abs(ray.origin.x - p.x) <= s.x / 2 && Math.Abs(ray.origin.y - p.y) <= s.y / 2
							&& p.z + s.z / 2 >= ray.origin.z && distance < nearest)
						{
							nearest = distance;
							hitInfo.collider = c;
						}
					}
			return hitInfo.collider != null;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];

		/// <summary>
		/// Returns the shared array itself, unlike Unity, which gives the renderer instanced
		/// copies.
		/// </summary>
		public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }

		public Material sharedMaterial
		{
			get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
			set => sharedMaterials = new[] { value };
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component { }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find (string name)
		{
			// An unknown name makes a new shader here, unlike Unity, which returns null.
			if (!shaders.ContainsKey(name))
				shaders[name] = new Shader { name = name };
			return shaders[name];
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Shader shader;

		public Material (Shader shader) { this.shader = shader; }
	}

	public class Texture2D : Object
	{
		public Texture2D (int width, int height) { }
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps;
	}

	// A clip plays for one second of frame time.
	public class Animation : Behaviour
	{
		internal string clip;
		internal float left;

		public bool Play () => Play("");

		public bool Play (string animation)
		{
			clip = animation;
			left = 1f;
			return true;
		}

		public void CrossFade (string animation) => Play(animation);

		public bool isPlaying => left > 0;

		public bool IsPlaying (string name) => isPlaying && clip == name;
	}
}
