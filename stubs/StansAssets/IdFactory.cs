// Stand-in for the Android plug-in (Stan's Assets): SA.Common.Util.IdFactory, ids counted up from 1.
namespace SA.Common.Util {
	public static class IdFactory {
		static int _last;

		public static int NextId {
			get { return ++_last; }
		}
	}
}
