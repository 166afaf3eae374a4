// Stand-in for the Unity engine API: UnityEngine.UI Text and Image.

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;

		private Sprite m_OverrideSprite;

		public Sprite overrideSprite
		{
			get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
			set { m_OverrideSprite = value; }
		}
	}
}
