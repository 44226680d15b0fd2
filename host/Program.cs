// The start: does Unity's part and no more. Registers the scenes, loads scene 0 and runs frames,
// reading a person's input from standard input, one command a line:
//   <KeyName>             press that key for one frame (Escape is Android's back key)
//   Class.Method [arg]    call that public method on the scene's component of that class (a button, an animation event)
//   NAME/Class.Method [arg]  the same on the component of that class on the object named NAME or under it (a row, an enemy)
//   click NAME            tap the Button on the object named NAME (its onClick listeners)
//   pause / resume        send the app to the background and bring it back (OnApplicationPause)
//   wait N                run N frames (60 a second)
//   show                  print the Text values a person would see (active, not faded out)
// End of input or Application.Quit ends the run.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		Start();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Run(line);
		return 0;
	}

	/// Registers the scenes, loads scene 0 and runs its first frame.
	public static void Start()
	{
		Scenes.Register();
		Engine.LoadScene(0);
		Engine.Frame();
	}

	/// Carries out one line of input.
	public static void Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return;
		string[] words = line.Split(new[] { ' ' }, 2);
		KeyCode key;
		int frames;
		if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out frames))
			Engine.RunFrames(frames);
		else if (words[0] == "show")
			Show();
		else if (words[0] == "click" && words.Length == 2)
		{
			Button button = (Button)Engine.FindComponent("Button", words[1]);
			if (button == null) { Console.WriteLine("no button " + words[1] + " in the scene"); return; }
			if (button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
			Engine.Frame();
		}
		else if (words[0] == "pause")
			Engine.ApplicationPause(true);
		else if (words[0] == "resume")
		{
			Engine.ApplicationPause(false);
			Engine.Frame();
		}
		else if (words[0].Contains("."))
		{
			string[] path = words[0].Split('/');
			string[] name = path[path.Length - 1].Split('.');
			Component target = Engine.FindComponent(name[0], path.Length > 1 ? path[0] : null);
			if (target == null) { Console.WriteLine("no " + words[0].Split('.')[0] + " in the scene"); return; }
			try { Engine.Call(target, name[1], words.Length > 1 ? words[1] : null); }
			catch (MissingMethodException) { Console.WriteLine("no " + words[0]); return; }
			Engine.Frame();
		}
		else if (Enum.TryParse(words[0], true, out key))
		{
			Input.PressKey(key);
			Engine.Frame();
		}
		else Console.WriteLine("unknown command: " + line);
	}

	static void Show()
	{
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
			if (!string.IsNullOrEmpty(text.text) && text.color.a > 0 && Engine.Visible(text.gameObject)) Console.WriteLine(text.name + ": " + text.text);
	}
}
