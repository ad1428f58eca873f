// Stand-in for UnityEngine.UI.Selectable, Button, Slider, Scrollbar, Toggle, ToggleGroup and InputField
// (Unity UI): controls keep their values; Slider clamps its value to [minValue, maxValue] like Unity.
// Buttons are wired in the editor, so no events are raised.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		Graphic m_pTargetGraphic;

		// In the editor a new control targets the Graphic on its own object; the same is done here.
		public Image image
		{
			get
			{
				if (m_pTargetGraphic == null)
				{
					m_pTargetGraphic = GetComponent<Graphic>();
				}
				return m_pTargetGraphic as Image;
			}
			set { m_pTargetGraphic = value; }
		}
	}

	public class Button : Selectable
	{
	}

	public class Scrollbar : Selectable
	{
	}

	public class Slider : Selectable
	{
		float m_fMinValue = 0f;
		float m_fMaxValue = 1f;
		float m_fValue = 0f;

		public virtual float value
		{
			get { return m_fValue; }
			set { m_fValue = Mathf.Clamp(value, m_fMinValue, m_fMaxValue); }
		}

		public float minValue
		{
			get { return m_fMinValue; }
			set { m_fMinValue = value; this.value = m_fValue; }
		}

		public float maxValue
		{
			get { return m_fMaxValue; }
			set { m_fMaxValue = value; this.value = m_fValue; }
		}
	}

	public class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}

	public class ToggleGroup : UIBehaviour
	{
	}

	public class InputField : Selectable
	{
		string m_strText = string.Empty;
		// Serialized as in Unity, so EngineLoop.FillFields gives them blank objects. The placeholder is
		// held as a Text (Unity: any Graphic), the kind the game reads it as.
		[SerializeField] Text m_TextComponent;
		[SerializeField] Text m_Placeholder;

		public Text textComponent
		{
			get { return m_TextComponent; }
			set { m_TextComponent = value; }
		}

		public Graphic placeholder
		{
			get { return m_Placeholder; }
			set { m_Placeholder = value as Text; }
		}

		public int characterLimit { get; set; }

		// Like Unity, a text set from code is cut to characterLimit (0 = no limit) and shown.
		public string text
		{
			get { return m_strText; }
			set
			{
				string strValue = value ?? string.Empty;
				if (characterLimit > 0 && strValue.Length > characterLimit)
				{
					strValue = strValue.Substring(0, characterLimit);
				}
				m_strText = strValue;
				if (m_TextComponent != null)
				{
					m_TextComponent.text = strValue;
				}
			}
		}
	}
}
