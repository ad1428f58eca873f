// Stand-in for UnityEngine.EventSystems (Unity UI): UIBehaviour, EventSystem, the pointer handler interface,
// event data and BaseRaycaster. No input is routed to UI here: the pointer is never over a UI object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	// As in Unity, the messages are protected virtual; EngineLoop calls the most derived one once.
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_listSystems = new List<EventSystem>();

		GameObject m_pCurrentSelected;

		// Every UI scene has an EventSystem; where none was made, one is made on first use.
		public static EventSystem current
		{
			get
			{
				if (s_listSystems.Count == 0)
				{
					new GameObject("EventSystem").AddComponent<EventSystem>();
				}
				return s_listSystems.Count > 0 ? s_listSystems[0] : null;
			}
			set
			{
				s_listSystems.Remove(value);
				s_listSystems.Insert(0, value);
			}
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_pCurrentSelected; }
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return false;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (!s_listSystems.Contains(this))
			{
				s_listSystems.Add(this);
			}
		}

		protected override void OnDisable()
		{
			s_listSystems.Remove(this);
			base.OnDisable();
		}
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public abstract class AbstractEventData
	{
	}

	public class BaseEventData : AbstractEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get; set; }
		public Camera pressEventCamera { get; set; }
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
	}
}
