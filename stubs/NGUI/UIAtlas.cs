// Replacement for the NGUI kit's UIAtlas: a sprite sheet. The art is not here, so an atlas is a blank
// placeholder (Resources.Load makes one for any name): every sprite in it has one fixed size, and an
// animation with a name prefix has `frame_count` frames named prefix + "01", prefix + "02", ...
// (the way src/ names first frames, e.g. "char_01_run_01").
using UnityEngine;

public class UIAtlas : Object
{
	public const int placeholder_size = 100;
	public const int frame_count = 4;

	// Name of frame a_index (from 0) of the animation a_prefix.
	public static string frame_name(string a_prefix, int a_index)
	{
		return a_prefix + (a_index + 1).ToString("00");
	}
}
