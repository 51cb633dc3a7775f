// Stand-in for the engine's UI widgets (UnityEngine.UI): data only, nothing is drawn.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public FontStyle fontStyle;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public float minValue, maxValue = 1;
		public float m_Value;
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class Toggle : Selectable
	{
		bool on;
		/// <summary>The scene's listeners, called with the new value each time isOn changes.</summary>
		public System.Action<bool> onValueChanged;
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (onValueChanged != null) onValueChanged(value);
			}
		}
		/// <summary>The player's tap: flips isOn.</summary>
		public void Click() { isOn = !isOn; }
	}

	public class ScrollRect : Behaviour
	{
		public Vector2 normalizedPosition;
	}
}
