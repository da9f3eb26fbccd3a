// Stand-in for Unity's EventSystem, IPointerClickHandler and PointerEventData: the UI event target of a tap.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

		public static EventSystem current
		{
			get
			{
				enabledSystems.RemoveAll(system => system == null);
				return enabledSystems.Count > 0 ? enabledSystems[0] : null;
			}
		}

		protected virtual void OnEnable() { enabledSystems.Add(this); }

		protected virtual void OnDisable() { enabledSystems.Remove(this); }
	}

	public class PointerEventData
	{
		/// <summary>
		/// The event system argument is dropped and no pointer data is kept, unlike Unity.
		/// </summary>
		public PointerEventData(EventSystem eventSystem) { }
	}

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
