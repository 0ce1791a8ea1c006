// Stands in for the i_disk native disk-space plugin: sizes in MB of the drive holding a folder.
using System.IO;
using UnityEngine;

public class i_disk
{
	public const string API_VERSION = "1.0";

	// mode 0: available to this user, 1: free, 2: total
	public static int info(string path, int mode)
	{
		string dir = Path.GetFullPath(path);
		while (!Directory.Exists(dir)) dir = Path.GetDirectoryName(dir);
		var drive = new DriveInfo(dir);
		long bytes = mode == 0 ? drive.AvailableFreeSpace : mode == 1 ? drive.TotalFreeSpace : drive.TotalSize;
		return (int)(bytes / (1024 * 1024));
	}

	public static long freeSpace()
	{
		return info(Application.persistentDataPath, 1);
	}
}
