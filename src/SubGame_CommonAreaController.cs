using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar that the lesson set-up pages share, with the button that goes on to the next page.
/// </summary>
public class SubGame_CommonAreaController : MonoBehaviour
{
	[Serializable]
	public class ButtonArea
	{
		public Button nextButton;
	}

	public ButtonArea buttonArea;
}
