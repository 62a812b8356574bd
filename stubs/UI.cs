/*
 * Stand-in for Unity's UI (not the engine itself): Graphic, Image, Text, Selectable, Button and
 * GridLayoutGroup keep the values the scripts set; nothing is drawn.
 */
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public struct ColorBlock
	{
		public Color disabledColor;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public ColorBlock colors = new ColorBlock { disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
	}

	public class Button : Selectable { }

	public class GridLayoutGroup : MonoBehaviour { }
}
