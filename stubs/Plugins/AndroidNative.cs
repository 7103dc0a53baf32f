// Stand-in for the Android Native plugin's native dialogs and status bar (plain stand-in): they print what they would show.
using System;

public static class AndroidNative
{
	public static void ShowPreloader(string title, string message)
	{
		Console.WriteLine("[AndroidNative] preloader shown: " + title + " - " + message);
	}

	public static void HidePreloader()
	{
		Console.WriteLine("[AndroidNative] preloader hidden");
	}

	public static void showMessage(string title, string message)
	{
		Console.WriteLine("[AndroidNative] message: " + title + " - " + message);
	}
}

public static class SA_StatusBar
{
	public static string text
	{
		set { Console.WriteLine("[AndroidNative] status: " + value); }
	}
}
