// Stand-in for the billing service (Unity IAP, UnityEngine.Purchasing.Security): the receipt
// validator refuses every receipt, and the tangles hold no keys.
using System;

namespace UnityEngine.Purchasing.Security {
	public class IAPSecurityException : Exception {
		public IAPSecurityException(string a_message) : base(a_message) {
		}
	}

	public static class GooglePlayTangle {
		public static byte[] Data() { return new byte[0]; }
	}

	public static class AppleTangle {
		public static byte[] Data() { return new byte[0]; }
	}

	public class CrossPlatformValidator {
		public CrossPlatformValidator(byte[] a_googleKey, byte[] a_appleRoot, string a_appId) {
		}

		public void Validate(string a_receipt) {
			throw new IAPSecurityException("no store keys here: receipt refused");
		}
	}
}
