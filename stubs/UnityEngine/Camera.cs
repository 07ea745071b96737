// Stand-in for the Unity engine: Camera (orthographic projection only, no rendering).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] float m_OrthographicSize = 5f;
		[SerializeField] Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera camera in Object.FindObjectsOfType<Camera>())
				{
					if (camera.enabled && camera.gameObject.tag == "MainCamera")
						return camera;
				}
				return null;
			}
		}

		// The projection is orthographic whatever is set.
		public bool orthographic
		{
			set { }
		}

		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		public Color backgroundColor
		{
			get { return m_BackgroundColor; }
			set { m_BackgroundColor = value; }
		}

		public float aspect
		{
			get { return Screen.width / (float)Screen.height; }
		}

		// Screen (0, 0) is the bottom left corner; the screen spans the camera's orthographic view.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 origin = transform.position;
			float halfHeight = m_OrthographicSize;
			float halfWidth = m_OrthographicSize * aspect;
			return new Vector3(
				origin.x + (position.x / Screen.width * 2f - 1f) * halfWidth,
				origin.y + (position.y / Screen.height * 2f - 1f) * halfHeight,
				origin.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 origin = transform.position;
			float halfHeight = m_OrthographicSize;
			float halfWidth = m_OrthographicSize * aspect;
			return new Vector3(
				((position.x - origin.x) / halfWidth + 1f) * 0.5f * Screen.width,
				((position.y - origin.y) / halfHeight + 1f) * 0.5f * Screen.height,
				position.z - origin.z);
		}
	}
}
