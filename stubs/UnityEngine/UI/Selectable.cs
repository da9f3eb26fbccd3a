// Stand-in for Unity's UI Selectable and Button: a tap on an interactable, active and enabled button invokes onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Graphic m_TargetGraphic;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public Image image
		{
			get { return m_TargetGraphic as Image; }
			set { m_TargetGraphic = value; }
		}

		protected virtual void Awake()
		{
			if (m_TargetGraphic == null)
			{
				m_TargetGraphic = GetComponent<Graphic>();
			}
		}

		// Not interactable when a CanvasGroup above it blocks interaction.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable)
			{
				return false;
			}
			// Unlike Unity, a group whose ignoreParentGroups is set doesn't stop this walk up the
			// ancestors.
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (group.enabled && !group.interactable)
					{
						return false;
					}
				}
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Unity's Button also requires the left pointer button, but any button counts here.
			if (isActiveAndEnabled && IsInteractable())
			{
				m_OnClick.Invoke();
			}
		}
	}
}
