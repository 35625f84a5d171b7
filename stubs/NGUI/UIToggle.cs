// Replacement for the NGUI kit's UIToggle: a check box holding an on/off value.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value = true;
}
