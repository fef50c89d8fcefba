using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start, example/, in a folder of its own as a player would, and reads what it prints.
/// </summary>
static class Start {
	public const string PlayButton = "tap -105 -328", MoreGames = "tap 105 -328";

	/// <summary>
	/// A new working folder with the backend's rows: the given JSON, else the sample that ships.
	/// </summary>
	public static string Folder(string parseData = null) {
		string dir = Directory.CreateTempSubdirectory("game").FullName;
		File.WriteAllText(Path.Combine(dir, "parse-data.json"), parseData ?? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "parse-data.json")));
		return dir;
	}

	/// <summary>
	/// Sends the commands (strings, or arrays of them) a frame apart, "wait TEXT" holding back the
	/// rest until TEXT is printed, then ends the input and returns what was printed once the game
	/// has quit.
	/// </summary>
	public static string Play(string dir, params object[] commands) {
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll")) {
			WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true
		};
		info.Environment["PARSE_DATA"] = Path.Combine(dir, "parse-data.json");
		StringBuilder output = new StringBuilder();
		using (Process game = Process.Start(info)) {
			game.OutputDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
			game.BeginOutputReadLine();
			foreach (string command in commands.SelectMany(c => c as string[] ?? new[] { (string)c })) {
				for (int waited = 0; command.StartsWith("wait ") && !Printed(output).Contains(command.Substring(5)); waited += 10) {
					if (waited > 20000)
						throw new TimeoutException(command + "\n" + Printed(output));
					Thread.Sleep(10);
				}
				game.StandardInput.WriteLine(command.StartsWith("wait ") ? "" : command);
			}
			game.StandardInput.Close();
			if (!game.WaitForExit(30000))
				game.Kill();
			game.WaitForExit();
		}
		return Printed(output);
	}

	static string Printed(StringBuilder output) {
		lock (output)
			return output.ToString().Replace("\r", "");
	}

	/// <summary>
	/// Each screen that "show" printed, as its sprite lines.
	/// </summary>
	public static List<string[]> Screens(string output) {
		string[] lines = output.Split('\n');
		List<string[]> screens = new List<string[]>();
		for (int i = 0; i < lines.Length; i++)
			if (lines[i].StartsWith("screen: "))
				screens.Add(lines.Skip(i + 1).Take(int.Parse(lines[i].Split(' ')[1])).ToArray());
		return screens;
	}

	public static string[] Repeat(string command, int times) {
		return Enumerable.Repeat(command, times).ToArray();
	}

	public static int Count(string output, string text) {
		return output.Split('\n').Count(line => line == text);
	}
}
