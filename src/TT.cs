/*
 * Wraps text in rich-text colour tags and formats numbers for display.
 */
using System.Globalization;

public static class TT {
	
	public static string blue(string inString) {
		return colour("#3399ff", inString);
	}
	
	public static string green(string inString) {
		return colour("#33cc33", inString);
	}
	
	public static string red(string inString) {
		return colour("#ff3333", inString);
	}
	
	public static string grey(string inString) {
		return colour("#999999", inString);
	}
	
	private static string colour(string hex, string inString) {
		return "<color=" + hex + ">" + inString + "</color>";
	}
	
	/// <summary>
	/// Groups thousands with commas on any machine: 1234567 gives "1,234,567".
	/// </summary>
	public static string formatLargeCurrency(int inValue) {
		return inValue.ToString("N0", CultureInfo.InvariantCulture);
	}
}
