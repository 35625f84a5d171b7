// Replacement for the NGUI kit's UISpriteAnimation: plays the frames whose names start with
// namePrefix on the UISprite of the same object, framesPerSecond frames a second; at the last frame
// it starts over when `loop` is set, else it stops there. The placeholder atlas gives every prefix
// UIAtlas.frame_count frames (see UIAtlas.frame_name).
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 10;
	public bool loop = true;

	string m_prefix = "";
	int m_index;
	bool m_playing = true;
	float m_time;

	public string namePrefix
	{
		get { return m_prefix; }
		set
		{
			if (value == m_prefix)
				return;
			// A new animation starts from its first frame.
			m_prefix = value;
			m_index = 0;
			m_time = 0f;
		}
	}

	public int frames
	{
		get { return string.IsNullOrEmpty(m_prefix) ? 0 : UIAtlas.frame_count; }
	}

	public int frameIndex
	{
		get { return m_index; }
		set { m_index = value; }
	}

	public void Play()
	{
		m_playing = true;
		if (m_index < 0 || m_index >= frames)
			m_index = 0;
		show_frame();
	}

	// Back to the first frame, playing.
	public void ResetToBeginning()
	{
		m_index = 0;
		m_time = 0f;
		m_playing = true;
		show_frame();
	}

	void Update()
	{
		if (!m_playing || frames == 0 || framesPerSecond <= 0)
			return;
		if (m_index < 0 || m_index >= frames)
			m_index = 0;
		float step = 1f / framesPerSecond;
		m_time += Time.deltaTime;
		bool changed = false;
		while (m_playing && m_time >= step)
		{
			m_time -= step;
			if (m_index + 1 < frames)
				m_index++;
			else if (loop)
				m_index = 0;
			else
				m_playing = false;
			changed = true;
		}
		if (changed)
			show_frame();
	}

	void show_frame()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null || frames == 0 || m_index < 0 || m_index >= frames)
			return;
		sprite.spriteName = UIAtlas.frame_name(m_prefix, m_index);
	}
}
