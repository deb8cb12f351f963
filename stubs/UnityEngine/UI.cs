// Stand-in for UnityEngine.UI (and UnityEngine's Canvas, FontStyle, TextAnchor): plain Text/RawImage/Button/Slider/Shadow components, nothing drawn.
using UnityEngine.Events;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
	}

	public enum FontStyle { Normal }

	public enum TextAnchor { UpperLeft }
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public FontStyle fontStyle;
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		[System.Serializable]
		public class SliderEvent : UnityEvent<float> { }

		public float minValue = 0f;
		public float maxValue = 1f;
		public SliderEvent onValueChanged = new SliderEvent();
		float mValue;

		// Clamped to minValue..maxValue; listeners hear only real changes.
		public float value
		{
			get { return mValue; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == mValue) return;
				mValue = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Shadow : MonoBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance = new Vector2(1f, -1f);
	}

	public class Outline : Shadow { }
}
