// Base of the tests: each test gets a fresh data folder, captured console output and a fresh app start through the
// host (the login scene). At the end no game exception, host error line or engine error may be left.
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine and the game's singletons are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string dir = Directory.CreateTempSubdirectory("runner-test").FullName;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Application.persistentDataPath = dir;
		Application.systemLanguage = SystemLanguage.English;
		Environment.SetEnvironmentVariable("GAME_GOOGLE_PLAY_RESULT", null);
		Environment.SetEnvironmentVariable("GAME_FACEBOOK_FRIENDS", null);
		Console.SetOut(output);
		Host.Start();
	}

	protected static DataManager Data => DataManager.instance;
	protected static MenuControl Menu => MenuControl.i;
	protected static DataControl Game => DataControl.i;
	protected string Printed => output.ToString();

	// Typed commands; each tap must reach its handler (the host answers "no ..." when it cannot).
	protected void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			int from = output.GetStringBuilder().Length;
			Host.Execute(command);
			Assert.DoesNotContain("\nno ", output.ToString().Substring(from));
		}
	}

	// A new app start in the same data folder.
	protected void Restart()
	{
		Host.Start();
	}

	protected void ToMenu()
	{
		Run("tap LoginControl.requestGuestLogin");
	}

	// The bare title screen of a new player, the first daily reward (200 souls) taken.
	protected void ToTitle()
	{
		ToMenu();
		Run("tap PopupLink.open");
	}

	public void Dispose()
	{
		Console.SetOut(console);
		StoreBilling.AnswerPaidForTest(false);
		Application.systemLanguage = SystemLanguage.English;
		try
		{
			Assert.Empty(Engine.exceptions);
			Assert.DoesNotContain("\n! ", Printed);
			Assert.DoesNotContain("[Error]", Printed);
		}
		finally
		{
			Directory.Delete(dir, true);
		}
	}
}
