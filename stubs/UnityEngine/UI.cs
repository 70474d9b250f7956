// Stand-in for the Unity engine: the UI components that src/ uses.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		public Transform rectTransform => transform;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = new Color(1f, 1f, 1f);
	}
}
