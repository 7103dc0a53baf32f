// Console host doing Unity's part: runs frames at a fixed step and turns typed commands into what a player's
// touches and keys do (tap, key, wait, push, show). Tests drive the same code in-process through Execute.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Host
{
	public const float Step = 1f / 30f;   // seconds of one frame
	public const int Settle = 10;         // frames run after each command

	public static void Run(TextReader input, TextWriter output)
	{
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			Start();
			string line;
			while (!Engine.quitRequested && (line = input.ReadLine()) != null)
			{
				if (line.Trim().Length > 0)
					Execute(line);
			}
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	// A fresh app start (tests call it once per session): the login scene, run until it waits for the player.
	public static void Start()
	{
		Console.WriteLine("[host] login scene started");
		Scenes.Start();
		Frames(Settle);
	}

	public static void Frames(int n)
	{
		for (int k = 0; k < n && !Engine.quitRequested; k++)
		{
			try
			{
				Engine.Frame(Step);
			}
			catch (Exception e)
			{
				Report(e);
			}
		}
	}

	// One command: echoed, done, then a few frames so its results settle.
	public static void Execute(string line)
	{
		Console.WriteLine("> " + line.Trim());
		List<string> words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).ToList();   // words between blanks
		if (words.Count == 0)
			return;
		string verb = words[0].ToLowerInvariant();
		try
		{
			switch (verb)
			{
			case "show":
				Console.Write(words.Count > 1 ? Show(words[1]) : Show());
				return;
			case "tap":
				Tap(words[1], words.Skip(2).ToList());
				break;
			case "key":
				Engine.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				break;
			case "wait":
				Frames((int)Math.Ceiling(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) / Step - 0.001));
				break;
			case "push":
				GameThrive.DeliverNotification("push", new Dictionary<string, object> { { words[1], int.Parse(words[2]) } }, true);
				break;
			default:
				Console.WriteLine("unknown command; use tap <Component>.<method> [args], key escape, wait <s>, push soul|blood <n>, show [object]");
				return;
			}
		}
		catch (Exception e)
		{
			Report(e);
		}
		Frames(Settle);
	}

	static void Report(Exception e)
	{
		while (e is TargetInvocationException && e.InnerException != null)
			e = e.InnerException;
		MethodBase at = new StackTrace(e).GetFrame(0)?.GetMethod();
		Console.WriteLine("! " + e.GetType().Name + (at == null ? "" : " in " + at.DeclaringType?.Name + "." + at.Name) + ": " + e.Message);
	}

	// Every object of the scene, depth first; only active ones (and their active children) when activeOnly.
	public static IEnumerable<GameObject> Objects(bool activeOnly)
	{
		Stack<Transform> todo = new Stack<Transform>(Engine.roots.Reverse().Select(g => g.transform));
		while (todo.Count > 0)
		{
			Transform t = todo.Pop();
			if (activeOnly && !t.gameObject.activeSelf)
				continue;
			yield return t.gameObject;
			for (int k = t.childCount - 1; k >= 0; k--)
				todo.Push(t.GetChild(k));
		}
	}

	// `tap Component.method args`: the handler on the first active object carrying the component (Component#n: the
	// n-th), as an NGUI button would call it.
	static void Tap(string target, List<string> args)
	{
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
		int nth = 1;
		if (typeName.Contains('#'))
		{
			nth = int.Parse(typeName.Substring(typeName.IndexOf('#') + 1));
			typeName = typeName.Substring(0, typeName.IndexOf('#'));
		}
		Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null && t.IsSubclassOf(typeof(Component)));
		if (type == null)
		{
			Console.WriteLine("no component type " + typeName);
			return;
		}
		List<Component> found = Objects(true).Select(g => g.GetComponent(type)).Where(x => x != null).ToList();
		if (found.Count < nth)
		{
			Console.WriteLine("no active " + typeName + (nth > 1 ? " #" + nth : "") + " (" + found.Count + " active, " + (Objects(false).Count(g => g.GetComponent(type) != null) - found.Count) + " inactive)");
			return;
		}
		Component c = found[nth - 1];
		foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] values;
			if (m.Name == method && ps.Length == args.Count && Convert(c, ps, args, out values))
			{
				object result = m.Invoke(c, values);
				if (result is IEnumerator && c is MonoBehaviour)
					((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
				return;
			}
		}
		Console.WriteLine("no method " + typeName + "." + method + " that takes [" + string.Join(" ", args) + "]");
	}

	static bool Convert(Component c, ParameterInfo[] ps, List<string> args, out object[] values)
	{
		values = new object[ps.Length];
		for (int k = 0; k < ps.Length; k++)
		{
			Type t = ps[k].ParameterType;
			string a = args[k];
			try
			{
				if (t == typeof(string))
					values[k] = a;
				else if (t.IsEnum)
					values[k] = Enum.Parse(t, a, true);
				else if (t.IsPrimitive)
					values[k] = System.Convert.ChangeType(a, t, System.Globalization.CultureInfo.InvariantCulture);
				else
				{
					FieldInfo f = c.GetType().GetField(a, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					object v = f == null ? null : f.GetValue(c);
					if (v is Component && t == typeof(GameObject))
						v = ((Component)v).gameObject;
					if (v == null || !t.IsInstanceOfType(v))
						return false;
					values[k] = v;
				}
			}
			catch (FormatException)
			{
				return false;
			}
		}
		return true;
	}

	// What a player sees: the soul and blood totals, the open screens and popups, and every visible label's text.
	public static string Show()
	{
		StringBuilder text = new StringBuilder();
		DataManager data = DataManager.instance;
		text.AppendLine(data == null ? "soul: -  blood: -" : "soul: " + data.TotalSoul + "  blood: " + data.TotalBlood);
		List<string> screens = new List<string>();
		StringBuilder labels = new StringBuilder();
		foreach (GameObject g in Objects(true))
		{
			Transform parent = g.transform.parent;
			if ((parent != null && parent.parent == null && parent.name == "UI Root") || IsPopup(g.name))
				screens.Add(g.name);
			UILabel label = g.GetComponent<UILabel>();
			if (label != null && !Hidden(g) && !string.IsNullOrEmpty(label.text))
				labels.AppendLine("  " + g.name + ": " + label.text.Replace("\n", "\\n"));
		}
		text.AppendLine("screens: " + string.Join(", ", screens));
		return text.Append(labels).ToString();
	}

	// `show <object>`: that object and its active descendants, indented by depth, each with what a player sees of it.
	static string Show(string name)
	{
		GameObject root = Objects(true).FirstOrDefault(g => g.name == name);
		if (root == null)
			return "no active object " + name + "\n";
		StringBuilder text = new StringBuilder();
		void Add(GameObject g, string indent)
		{
			List<string> has = new List<string>();
			UILabel label = g.GetComponent<UILabel>();
			UISprite sprite = g.GetComponent<UISprite>();
			UITexture texture = g.GetComponent<UITexture>();
			UIProgressBar bar = g.GetComponent<UIProgressBar>();
			if (label != null && !string.IsNullOrEmpty(label.text))
				has.Add(label.text.Replace("\n", "\\n"));
			if (sprite != null && sprite.spriteName != null)
				has.Add("sprite " + sprite.spriteName);
			if (texture != null && texture.mainTexture != null)
				has.Add("texture " + texture.mainTexture.name);
			if (bar != null)
				has.Add("value " + bar.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (Hidden(g))
				has.Add("hidden");
			text.AppendLine(indent + g.name + (has.Count > 0 ? ": " + string.Join(", ", has) : ""));
			foreach (Transform child in g.transform)
			{
				if (child.gameObject.activeSelf)
					Add(child.gameObject, indent + "  ");
			}
		}
		Add(root, "");
		return text.ToString();
	}

	// What NGUI does not draw: a disabled widget, or one whose alpha, or a parent widget's, is 0.
	static bool Hidden(GameObject g)
	{
		UIWidget widget = g.GetComponent<UIWidget>();
		if (widget != null && !widget.enabled)
			return true;
		for (Transform t = g.transform; t != null; t = t.parent)
		{
			UIRect rect = t.GetComponent<UIRect>();
			if (rect != null && rect.alpha == 0)
				return true;
		}
		return false;
	}

	static readonly HashSet<string> ScreenParts = new HashSet<string> {"creditList", "loginRoot", "rankRoot", "eventNotice", "noNotice", "soulStoreRoot", "bloodStoreRoot"};

	static bool IsPopup(string name)
	{
		return name.Contains("opup") || name.EndsWith("Pannel") || name.EndsWith("Contents(Clone)") || ScreenParts.Contains(name);
	}
}
