// Stand-in for UnityEngine.Camera (Unity engine): camera settings plus real perspective/orthographic projection over the full screen; drawing is inert.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float m_FieldOfView = 60f;
		float m_Near = 0.3f;
		float m_Far = 1000f;
		float m_Aspect;
		bool m_AspectSet;
		float[] m_LayerCullDistances = new float[32];

		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float fov { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
		public float near { get { return m_Near; } set { m_Near = value; } }
		public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
		public float far { get { return m_Far; } set { m_Far = value; } }

		public float aspect
		{
			get { return m_AspectSet ? m_Aspect : (float)Screen.width / Screen.height; }
			set { m_Aspect = value; m_AspectSet = true; }
		}

		public float[] layerCullDistances
		{
			get { return (float[])m_LayerCullDistances.Clone(); }
			set { m_LayerCullDistances = new float[32]; if (value != null) Array.Copy(value, m_LayerCullDistances, Math.Min(32, value.Length)); }
		}

		/// <summary>
		/// Draws nothing: Unity's Render draws the camera's view into its target at once, but in
		/// this stub the call has no effect.
		/// </summary>
		public void Render() { }

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		float TanHalfFov() { return (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); }

		// Screen point (pixels, z = distance along the camera's forward axis) to camera-space point (scale ignored, like Unity's view matrix).
		Vector3 ScreenToCamera(Vector3 p)
		{
			float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
			if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, p.z);
			float t = TanHalfFov();
			return new Vector3(nx * t * aspect * p.z, ny * t * p.z, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform tr = transform;
			Vector3 l = Quaternion.Inverse(tr.rotation) * (position - tr.position);
			float nx, ny;
			if (orthographic)
			{
				nx = l.x / (orthographicSize * aspect);
				ny = l.y / orthographicSize;
			}
			else
			{
				if (Math.Abs(l.z) < 1e-7f) return new Vector3(0f, 0f, l.z);
				float t = TanHalfFov();
				nx = l.x / (l.z * t * aspect);
				ny = l.y / (l.z * t);
			}
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform tr = transform;
			return tr.position + tr.rotation * ScreenToCamera(position);
		}

		// The ray starts on the near plane; perspective rays leave the camera's position, orthographic ones run along forward.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Transform tr = transform;
			Quaternion rot = tr.rotation;
			Vector3 origin = tr.position + rot * ScreenToCamera(new Vector3(position.x, position.y, m_Near));
			Vector3 dir = orthographic ? rot * Vector3.forward : origin - tr.position;
			return new Ray(origin, dir);
		}
	}
}
