using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps one scene for the process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host program's scene afresh, types commands and reads what it prints.
/// </summary>
public abstract class HostTest : IDisposable
{
	private readonly TextWriter mConsole = Console.Out;
	private readonly StringWriter mOutput = new StringWriter();
	protected readonly Host mHost;
	protected readonly string mStrOpening;

	protected HostTest()
	{
		Console.SetOut(mOutput);
		mHost = new Host();
		mStrOpening = mOutput.ToString();
	}

	protected GameManager Game { get { return mHost.GameManager; } }

	protected static Ball BallInPlay { get { return Object.FindObjectOfType<Ball>(); } }

	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	protected string Run(params string[] pCommands)
	{
		mOutput.GetStringBuilder().Clear();
		foreach (string strCommand in pCommands)
		{
			mHost.Run(strCommand);
		}
		return mOutput.ToString();
	}

	protected static int Count(string pStrOutput, string pStrLine)
	{
		return Regex.Matches(pStrOutput, "^" + Regex.Escape(pStrLine) + "\r?$", RegexOptions.Multiline).Count;
	}

	protected static int Stored(string pStrKey)
	{
		return PlayerPrefs.GetInt(pStrKey, -1);
	}

	public void Dispose()
	{
		Console.SetOut(mConsole);
		ExternalInterfaceHandler.Instance.mbPurchasePaid = false;
	}
}
