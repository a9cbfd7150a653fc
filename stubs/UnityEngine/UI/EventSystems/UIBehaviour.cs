// Part of the stand-in for the Unity engine: the base of the UI components.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnRectTransformDimensionsChange() { }

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}

		public bool IsDestroyed()
		{
			return this == null;
		}
	}
}
