// Console host doing Unity's part: the login scene, then the menu scene, driven by commands read from standard input.
public static class Program
{
	public static void Main()
	{
		Host.Run(System.Console.In, System.Console.Out);
	}
}
