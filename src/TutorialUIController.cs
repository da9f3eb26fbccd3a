using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The tutorial's overlay: the hint frame with the guide figure beside it, the answer buttons, the
/// finger that points at a control, and the input cache that keeps taps from the menus beneath.
/// </summary>
public class TutorialUIController : SimpleSingleton<TutorialUIController>
{
	/// <summary>
	/// Put on the control the finger points at, to hear the player's tap beside the control's own
	/// handlers.
	/// </summary>
	public class TapListener : MonoBehaviour, IPointerClickHandler
	{
		public bool IsTapped;

		public void OnPointerClick(PointerEventData eventData)
		{
			IsTapped = true;
		}
	}

	/// <summary>
	/// The hint's window; a tap on it moves on to the next hint.
	/// </summary>
	public RectTransform Frame;
	public Text ContentText;
	public RectTransform Navi;
	public GameObject Icon;
	public Button YESButton;
	public Button NOButton;
	public Text YESText;
	public Text NOText;
	public GameObject InputCache;
	public RectTransform TapCursor;

	private Action onYES;
	private Action onNO;
	private TapListener tapListener;
	private Canvas targetCanvas;

	public bool IsDialogTapped { get; private set; }

	/// <summary>
	/// The control the finger points at; null while it points at none.
	/// </summary>
	public Transform TapTarget { get; private set; }

	public bool IsTargetTapped
	{
		get { return tapListener != null && tapListener.IsTapped; }
	}

	protected override void Awake()
	{
		base.Awake();
		gameObject.AddMissingComponent<Canvas>().SetCanvasLayer(CanvasExtensions.SortingLayerTypes.Tutorial);
		Frame.GetComponent<Button>().onClick.AddListener(() => IsDialogTapped = true);
		YESButton.onClick.AddListener(() => Answer(onYES));
		NOButton.onClick.AddListener(() => Answer(onNO));
		HideTap();
		HideDialog();
	}

	/// <summary>
	/// The frame goes to the top, middle or bottom of the screen and the guide to its left or right.
	/// </summary>
	public void DisplayDialog(TutorialDialog dialog)
	{
		float height = dialog.FrameAnchor == TutorialDialog.FrameAnchors.Top ? 1f : (dialog.FrameAnchor == TutorialDialog.FrameAnchors.Center ? 0.5f : 0f);
		Place(Frame, new Vector2(0.5f, height));
		Place(Navi, new Vector2(dialog.NaviAnchor == TutorialDialog.NaviAnchors.Left ? 0f : 1f, height));
		ContentText.text = Localization.Get(dialog.ContentKey);
		Icon.SetActive(dialog.DisplayIcon);
		InputCache.SetActive(dialog.LockInput);
		Frame.gameObject.SetActive(true);
		Navi.gameObject.SetActive(true);
		IsDialogTapped = false;
	}

	public void HideDialog()
	{
		Frame.gameObject.SetActive(false);
		Navi.gameObject.SetActive(false);
		Icon.SetActive(false);
		YESButton.gameObject.SetActive(false);
		NOButton.gameObject.SetActive(false);
		InputCache.SetActive(false);
	}

	public void DisplayAnswerButtons(string yes, string no, Action onYES, Action onNO)
	{
		YESText.text = yes;
		NOText.text = no;
		this.onYES = onYES;
		this.onNO = onNO;
		YESButton.gameObject.SetActive(true);
		NOButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Lifts the target above the overlay and puts the finger on it.
	/// </summary>
	public void DisplayTap(Transform target)
	{
		TapTarget = target;
		tapListener = target.gameObject.AddMissingComponent<TapListener>();
		tapListener.IsTapped = false;
		targetCanvas = target.gameObject.AddMissingComponent<Canvas>();
		targetCanvas.SetCanvasLayer(CanvasExtensions.SortingLayerTypes.Tutorial);
		targetCanvas.sortingOrder++;
		TapCursor.position = target.position;
		TapCursor.gameObject.SetActive(true);
		InputCache.SetActive(true);
	}

	public void HideTap()
	{
		if (targetCanvas != null)
		{
			targetCanvas.overrideSorting = false;
		}
		TapTarget = null;
		tapListener = null;
		targetCanvas = null;
		TapCursor.gameObject.SetActive(false);
		InputCache.SetActive(false);
	}

	public void DisplayInputCache()
	{
		InputCache.SetActive(true);
	}

	public void HideInputCache()
	{
		InputCache.SetActive(false);
	}

	private static void Place(RectTransform rect, Vector2 anchor)
	{
		rect.anchorMin = anchor;
		rect.anchorMax = anchor;
		rect.pivot = anchor;
		rect.anchoredPosition = Vector2.zero;
	}

	private void Answer(Action action)
	{
		YESButton.gameObject.SetActive(false);
		NOButton.gameObject.SetActive(false);
		onYES = null;
		onNO = null;
		if (action != null)
		{
			action();
		}
	}
}
