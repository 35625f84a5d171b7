// Stand-in helper for the Android plug-in (Stan's Assets): raises a plug-in event, leaving out
// handlers whose component was destroyed (the static events outlive a scene).
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

static class PluginEvents {
	public static void Raise(Delegate a_event, params object[] a_args) {
		if (a_event == null) {
			return;
		}
		foreach (Delegate handler in a_event.GetInvocationList()) {
			UnityEngine.Object target = handler.Target as UnityEngine.Object;
			if (!ReferenceEquals(target, null) && target == null) {
				continue;
			}
			try {
				handler.DynamicInvoke(a_args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}
}
