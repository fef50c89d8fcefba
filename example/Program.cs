// The start: does the engine's part. It builds what the game's scene holds, then runs frames at
// about 60 a second, taking at most one command a frame from standard input:
//   tap X Y   a touch at stage point X, Y (origin at the screen's centre, y up)
//   escape    the back key
//   show      prints "screen: N sprites", then each of the N sprites drawn last: element name,
//             x and y on the stage, in draw order
// At the end of input it quits as Application.Quit does.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Program {
	public static void Main() {
		GameObject scene = new GameObject("Game");
		scene.AddComponent<Futile>();
		scene.AddComponent<Game>().startPage = PageEnum.StartPage;
		scene.AddComponent<ParseInit>();
		scene.AddComponent<AdManager>().enable = true;

		BlockingCollection<string> commands = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null)
				commands.Add(line);
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();

		while (Engine.Frame()) {
			Thread.Sleep(16);
			string command;
			if (commands.TryTake(out command))
				Run(command.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			else if (commands.IsCompleted)
				Application.Quit();
		}
	}

	static void Run(string[] command) {
		if (command.Length == 3 && command[0] == "tap")
			Futile.instance.Touch(float.Parse(command[1], CultureInfo.InvariantCulture), float.Parse(command[2], CultureInfo.InvariantCulture));
		else if (command.Length == 1 && command[0] == "escape")
			Input.Press(KeyCode.Escape);
		else if (command.Length == 1 && command[0] == "show")
			Console.WriteLine(string.Join(Environment.NewLine, new[] { "screen: " + Engine.lastFrame.Length + " sprites" }.Concat(Engine.lastFrame)));
	}
}
