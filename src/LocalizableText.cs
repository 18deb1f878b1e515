/*
 * Looks up display text by key in a fixed two-entry table; a key that is not in the table is
 * returned unchanged as its own text.
 */
using System.Collections.Generic;

public static class LocalizableText
{
	private static Dictionary<string, string> _texts = new Dictionary<string, string> {
		{ "gpgs_header", "Google Play Games" },
		{ "gpgs_signout", "Sign out of Google Play Games?" }
	};

	public static string getLocalTextAt(string key) {
		string text;
		return _texts.TryGetValue(key, out text) ? text : key;
	}
}
