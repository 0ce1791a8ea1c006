using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-ins' state is global (objects, PlayerPrefs, Parse, time), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of the tests that use the Unity stand-in: each test starts from a reset host with its own data
/// folder, and leaves it reset with the folder deleted.</summary>
public abstract class HostTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "hosttest-" + Guid.NewGuid().ToString("N"));

	protected HostTest()
	{
		Host.Reset(dataPath);
		Parse.ParseServer.Reset();
		HutongGames.PlayMaker.FsmVariables.ResetGlobals();
	}

	public virtual void Dispose()
	{
		Host.Reset();
		Parse.ParseServer.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
