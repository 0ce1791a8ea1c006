using System;
using UnityEngine;

/// <summary>
/// BoardMenuManager's tamper check decodes a hidden assembly through these two calls. No decoder is
/// written: both throw NotSupportedException. The check stays as it is; it is reached only where a
/// scene gives BoardMenuManager its asset, and then it throws.
/// </summary>
public static class LoadLevelInstantly
{
	public static byte[] toByteArray(string s)
	{
		throw new NotSupportedException("LoadLevelInstantly.toByteArray: the hidden assembly is not decoded");
	}

	public static byte[] updateCamera(TextAsset asset, byte[] a, byte[] b)
	{
		throw new NotSupportedException("LoadLevelInstantly.updateCamera: the hidden assembly is not decoded");
	}
}
