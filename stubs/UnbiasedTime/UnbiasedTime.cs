// Replacement for the UnbiasedTime plug-in (a clock that ignores device clock changes): here it is
// the system clock at the host's start plus the engine's unscaled time since, so it follows `wait`.
using System;

public class UnbiasedTime
{
	static readonly UnbiasedTime s_instance = new UnbiasedTime();

	public static UnbiasedTime Instance
	{
		get { return s_instance; }
	}

	public DateTime Now()
	{
		return UnityEngine.Time.s_started.AddSeconds(UnityEngine.Time.s_realtime);
	}
}
