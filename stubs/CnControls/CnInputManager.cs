// Replacement for the CnControls on-screen joystick's CnInputManager: GetAxis reads the axis values
// that the host sets with set_axis (its `axis` command); an axis never set reads 0.
using System.Collections.Generic;

namespace CnControls
{
	public static class CnInputManager
	{
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

		public static float GetAxis(string a_name)
		{
			float value;
			return s_axes.TryGetValue(a_name, out value) ? value : 0f;
		}

		// Host hook: sets an axis (e.g. "Horizontal", "Vertical") until set again.
		public static void set_axis(string a_name, float a_value)
		{
			s_axes[a_name] = a_value;
		}
	}
}
