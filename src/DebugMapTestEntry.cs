/*
 * A single row holding a label and a button, used for both list types. Initialize sets its type,
 * its label and its button text, then wires the button to the owner's callback. SetActiveObject
 * then means different things by type. A usable row is greyed out by an overlay image, while a
 * will-load row is shown or hidden as a whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMapTestEntry : MonoBehaviour
{
	[SerializeField]
	private EntryType entryType;

	[SerializeField]
	private Button button;

	[SerializeField]
	private Text sceneNameText;

	[SerializeField]
	private Image blockImage;

	private OnTapEvent onTapButton;

	/// <summary>
	/// The visible label doubles as the row's identity for lookups.
	/// </summary>
	public string EntryName {
		get { return this.sceneNameText.text; }
	}

	private void Awake ()
	{
	}

	public void Initialize (EntryType entryType, string sceneName, OnTapEvent onTapButton)
	{
		this.entryType = entryType;
		this.sceneNameText.text = sceneName;
		string arrow = (this.entryType == EntryType.UsableEntry) ? "→" : "x";
		this.button.GetComponentInChildren<Text> ().text = arrow;
		this.onTapButton = onTapButton;
		// Clearing old listeners first means calling Initialize again leaves one callback, not
		// several.
		button.onClick.RemoveAllListeners ();
		// The name and type are read when the button is clicked, not when it is wired.
		button.onClick.AddListener (() => this.onTapButton (this.EntryName, this.entryType));
		this.blockImage.enabled = false;
	}

	public void SetActiveObject (bool active)
	{
		if (this.entryType == EntryType.UsableEntry) {
			// The block image covers the row when the row is inactive.
			this.blockImage.enabled = !active;
		} else if (this.entryType == EntryType.WillLoadEntry) {
			this.gameObject.SetActive (active);
		}
	}

	public enum EntryType
	{
		UsableEntry,
		WillLoadEntry
	}

	public delegate void OnTapEvent (string sceneName, EntryType entryType);
}
