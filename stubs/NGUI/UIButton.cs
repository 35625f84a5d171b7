// Replacement for the NGUI kit's UIButton: keeps the normal sprite name and shows it on the UISprite
// of the same object, if any. Presses come from the host's `tap` command, not from here.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	string m_normalSprite = "";

	public string normalSprite
	{
		get { return m_normalSprite; }
		set
		{
			m_normalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null)
				sprite.spriteName = value;
		}
	}
}
