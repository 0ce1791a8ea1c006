// Shared by the analytics, achievements and video-capture stand-ins: a call is logged as one line, never sent.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace StandIns
{
	internal static class ServiceLog
	{
		public static void Call(string name, params object[] args)
		{
			var line = new StringBuilder(name);
			foreach (object arg in args)
				line.Append(' ').Append(arg is string || arg is Enum ? arg : arg is IDictionary || arg is bool ? JsonText.Write(arg) : Convert.ToString(arg, CultureInfo.InvariantCulture));
			UnityEngine.Debug.Log(line.ToString());
		}
	}
}
