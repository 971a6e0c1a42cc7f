// Stand-in for the maker's AndroidToast (not served by any registry): keeps and prints each message.
using System;
using System.Collections.Generic;

public static class AndroidToast {
	public static List<string> messages = new List<string>();

	public static void Reset() {
		messages.Clear();
	}

	public static void ShowToastNotification(string message, int duration) {
		messages.Add(message);
		Console.WriteLine("Toast: " + message);
	}
}
