// Stand-in for Unity's UI InputField: its text, cut to characterLimit when one is set.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private int m_CharacterLimit;

		public string text
		{
			get { return m_Text; }
			set
			{
				string fullText = value ?? string.Empty;
				m_Text = m_CharacterLimit > 0 && fullText.Length > m_CharacterLimit ? fullText.Substring(0, m_CharacterLimit) : fullText;
			}
		}

		public int characterLimit
		{
			get { return m_CharacterLimit; }
			set { m_CharacterLimit = value < 0 ? 0 : value; }
		}
	}
}
