// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): the
// text and image components hold what they show; nothing draws them.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
		/// <summary>Ten units a character.</summary>
		public float preferredWidth { get { return text.Length * 10; } }
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1;
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseInputModule : MonoBehaviour { }

	public class TouchInputModule : BaseInputModule { }
}
