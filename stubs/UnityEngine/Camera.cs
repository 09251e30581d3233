// Stand-in for the game engine's scripting API (UnityEngine): Camera, a perspective (or orthographic) camera looking along its transform's forward.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] internal float m_FieldOfView = 60f;
		[SerializeField] internal int m_CullingMask = -1;
		[SerializeField] internal RenderTexture m_TargetTexture;
		float m_Aspect = -1f;

		/// <summary>Vertical field of view in degrees.</summary>
		public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
		public int cullingMask { get => m_CullingMask; set => m_CullingMask = value; }
		public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }

		public int pixelWidth => m_TargetTexture != null ? m_TargetTexture.width : Screen.width;
		public int pixelHeight => m_TargetTexture != null ? m_TargetTexture.height : Screen.height;

		/// <summary>Width over height of the screen (or target texture) unless set.</summary>
		public float aspect
		{
			get => m_Aspect > 0f ? m_Aspect : pixelHeight > 0 ? pixelWidth / (float)pixelHeight : 1f;
			set => m_Aspect = value;
		}

		/// <summary>No drawing in the stand-in.</summary>
		public void Render() { }

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Runtime.objects)
				{
					if (!go.IsLive || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.isActiveAndEnabled) return c;
				}
				return null;
			}
		}

		float HalfHeight(float depth) => depth * (float)Math.Tan(m_FieldOfView * Math.PI / 360.0);

		/// <summary>x, y in 0..1 across the view; z is the depth along the camera's forward.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float h = HalfHeight(local.z), w = h * aspect;
			return new Vector3(
				w == 0f ? 0.5f : 0.5f + 0.5f * local.x / w,
				h == 0f ? 0.5f : 0.5f + 0.5f * local.y / h,
				local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float h = HalfHeight(position.z), w = h * aspect;
			var local = new Vector3((position.x - 0.5f) * 2f * w, (position.y - 0.5f) * 2f * h, position.z);
			return t.position + t.rotation * local;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z);
	}
}
