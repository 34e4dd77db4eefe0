// Stand-in for Easy Save 2 (ES2): each key is one plain-text file in the working folder, a value a
// line. Loading a key that was never saved throws, as ES2 does.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

public static class ES2
{
	public static bool Exists(string key) { return File.Exists(key + ".txt"); }
	public static void Delete(string key) { File.Delete(key + ".txt"); }

	public static void Save<T>(T[] data, string key)
	{
		File.WriteAllLines(key + ".txt", data.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));
	}

	public static T[] LoadArray<T>(string key)
	{
		return File.ReadAllLines(key + ".txt").Select(v => (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture)).ToArray();
	}
}
