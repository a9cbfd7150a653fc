// Part of the stand-in for the Unity engine: cameras. Nothing is drawn; the projection between world,
// viewport and screen is worked out from the camera's transform, size and the screen.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;
		public int pixelWidth => (int)(Screen.width * rect.width);
		public int pixelHeight => (int)(Screen.height * rect.height);
		public Rect pixelRect => new Rect(Screen.width * rect.x, Screen.height * rect.y, pixelWidth, pixelHeight);

		// the main camera of the scene; the scene files are not written, so a placeholder one is made
		// when none is there, as each scene of the game has one
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled)
						return c;
				}
				GameObject made = new GameObject("Main Camera");
				made.tag = "MainCamera";
				made.transform.position = new Vector3(0f, 0f, -10f);
				return made.AddComponent<Camera>();
			}
		}

		float HalfHeight(float distance) => orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(v.z);
			if (h == 0f)
				return new Vector3(0.5f, 0.5f, v.z);
			return new Vector3(v.x / (2f * h * aspect) + 0.5f, v.y / (2f * h) + 0.5f, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 v = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * v;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
		public Vector3 ScreenToViewportPoint(Vector3 position) =>
			new Vector3(pixelWidth == 0 ? 0f : (position.x - pixelRect.x) / pixelWidth, pixelHeight == 0 ? 0f : (position.y - pixelRect.y) / pixelHeight, position.z);

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

		public void Render() { }
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
	}
}
