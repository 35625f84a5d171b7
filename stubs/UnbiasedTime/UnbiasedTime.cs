// Replacement for the UnbiasedTime plug-in (a clock that ignores device clock changes): here it is
// the system clock.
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
		return DateTime.Now;
	}
}
