// Stand-in for the Android plug-in (Stan's Assets): SA.Common.Models, the result of a plug-in call.
namespace SA.Common.Models {
	public class Result {
		public bool IsSucceeded;
		public string Message;

		public Result(bool a_succeeded, string a_message) {
			IsSucceeded = a_succeeded;
			Message = a_message;
		}
	}
}
