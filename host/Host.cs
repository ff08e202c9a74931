// The engine's part: builds the scenes in code, runs the frames and takes a player's taps as
// typed commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Holds the value of every settable static field in the scanned assemblies, taken on the first
	/// Start and written back on every Start.
	/// </summary>
	static Dictionary<FieldInfo, object> initialStatics;

	public static void Main(string[] args)
	{
		// "--prefs FILE" picks the prefs file. Any other argument becomes the command script, and
		// a later one replaces an earlier one. Without a script, commands are read from standard
		// input.
		string prefs = "host.prefs", script = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs") prefs = args[++i];
			else script = args[i];
		}
		Start(prefs);
		TextReader input = script == null ? Console.In : new StreamReader(script);
		for (string line; (line = input.ReadLine()) != null;) Do(line);
		// Preferences are saved only once the input runs out, at the end of the script or of
		// standard input.
		PlayerPrefs.Save();
	}

	// Starts the game afresh: the statics of the game and the stand-ins as at launch, saved
	// progress from the file, the persistent objects and the first scene.
	public static void Start(string prefsFile)
	{
		// Gathers static fields from every type that isn't an open generic, and skips const and
		// readonly fields because they can't be set back.
		FieldInfo[] statics = new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly }.SelectMany(a => a.GetTypes())
			.Where(t => !t.ContainsGenericParameters).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
		// The snapshot is taken only the first time. A later Start therefore goes back to the
		// launch values, not to whatever the previous run left behind.
		if (initialStatics == null) initialStatics = statics.ToDictionary(f => f, f => f.GetValue(null));
		// Statics are restored before Engine.Reset and before the prefs load, so both of those
		// start from the launch state.
		foreach (var f in initialStatics) f.Key.SetValue(null, f.Value);
		Engine.Reset();
		PlayerPrefs.Load(prefsFile);
		Engine.sceneBuilder = Scenes.Build;
		// The counter is raised around Persistent and lowered after it, which leaves it as it was.
		// Being an int, it can nest.
		Engine.building++;
		Scenes.Persistent();
		Engine.building--;
		// The first scene is loaded only after sceneBuilder is set and the persistent objects
		// exist.
		Engine.LoadScene("MainScene");
	}

	public static void Do(string line)
	{
		// A null separator array splits on any whitespace. Blank lines and lines starting with #
		// are skipped without being echoed.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		Console.WriteLine("> " + line.Trim());
		// Bad arguments print their message and the run goes on. A missing word indexes past w and
		// is reported as a missing argument. Any other exception propagates out of Do.
		try { Command(w); }
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException) { Console.WriteLine(e.Message); }
		catch (IndexOutOfRangeException) { Console.WriteLine("missing argument to " + w[0]); }
	}

	static void Command(string[] w)
	{
		switch (w[0])
		{
			case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
			case "tap": Tap(w[1], w[2], w.Skip(3).ToArray()); break;
			case "show": Console.Write(Show()); break;
			case "place":
				// "place NAME X Y [ANGLE]" sets x and y and keeps z. The optional angle is in
				// degrees about the z axis.
				Transform t = Find(w[1]).transform;
				t.position = new Vector3(Num(w[2]), Num(w[3]), t.position.z);
				if (w.Length > 4) t.rotation = Quaternion.Euler(0, 0, Num(w[4]));
				break;
			case "break":
				// Only the first Joint2D on the object is found and broken.
				Joint2D joint = Find(w[1]).GetComponent<Joint2D>();
				if (joint == null) throw new ArgumentException("no joint on " + w[1]);
				Physics2D.Break(joint);
				break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static GameObject Find(string name)
	{
		// When several active objects share a name, the first one Engine.Live yields wins.
		GameObject g = Engine.Live().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		if (g == null) throw new ArgumentException("no active object named " + name);
		return g;
	}

	// A tap reaches a public method of a script on the object, unless the button or a
	// CanvasGroup above it takes no taps.
	public static void Tap(string objectName, string method, params string[] args)
	{
		GameObject g = Find(objectName);
		Button button = g.GetComponent<Button>();
		// A non-interactable Button blocks the tap. So does any CanvasGroup on the object or any
		// of its ancestors that is not interactable or doesn't block raycasts.
		bool blocked = button != null && !button.interactable;
		for (Transform t = g.transform; t != null; t = t.parent)
		{
			CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
			if (group != null && (!group.interactable || !group.blocksRaycasts)) blocked = true;
		}
		if (blocked)
		{
			Console.WriteLine("(" + objectName + " takes no taps)");
			return;
		}
		// The includeInactive flag is true, but the filter keeps only components on g itself, so
		// scripts on its children are never tapped.
		foreach (MonoBehaviour m in g.GetComponentsInChildren<MonoBehaviour>(true).Where(c => c.gameObject == g))
		{
			// Picks the first public instance method with that name and exactly as many parameters
			// as there are arguments. Among overloads with the same count, the first one listed
			// wins.
			MethodInfo mi = m.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (mi == null) continue;
			// Enum parameters are parsed by name. Others go through Convert.ChangeType with the
			// invariant culture, e.g. "3" becomes int 3 and "0.5" becomes float 0.5.
			object[] values = mi.GetParameters().Select((p, i) => p.ParameterType.IsEnum
				? Enum.Parse(p.ParameterType, args[i])
				: Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
			Engine.Call(m, mi, values);
			return;
		}
		// Reached only when no script on the object has a method with that name and argument
		// count.
		throw new ArgumentException("no script on " + objectName + " has " + method);
	}

	// The screen as text: the scene's name, then each visible Text.
	public static string Show()
	{
		var s = new System.Text.StringBuilder("scene: " + Engine.activeScene + "\n");
		// Starts from each root object; the recursive Show walks down through the children.
		foreach (GameObject g in Engine.Live().Where(o => o.transform.parent == null)) Show(g.transform, s);
		return s.ToString();
	}

	static void Show(Transform t, System.Text.StringBuilder s)
	{
		CanvasGroup group = t.gameObject.GetComponent<CanvasGroup>();
		// An inactive object, or a CanvasGroup with alpha 0, hides itself and its whole subtree.
		// activeSelf is enough here because the ancestors were already checked on the way down.
		if (!t.gameObject.activeSelf || group != null && group.alpha == 0) return;
		Text text = t.gameObject.GetComponent<Text>();
		if (text != null) s.Append(t.name + ": " + text.text + "\n");
		foreach (Transform c in t) Show(c, s);
	}
}
