/*
 * Writes text to a full-path file, creating or replacing it.
 */
using System.IO;

public static class FileIO
{
	public static void WriteStringToFileFullPath(string contents, string fullPath)
	{
		File.WriteAllText(fullPath, contents);
	}
}
