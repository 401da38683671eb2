// Stand-in for the app store's billing: every purchase answers "not paid"; only a test's own call makes it answer "paid".
using System;

namespace Store {
	public static class PlayStore {
		static bool paidForTest;

		// For tests only: the next purchases answer "paid".
		public static void AnswerPaidForTest(bool paid) { paidForTest = paid; }

		public static void Purchase(string product, Action<bool> done) {
			Console.WriteLine("Store: " + product + (paidForTest ? " paid" : " not paid"));
			done(paidForTest);
		}
	}
}
