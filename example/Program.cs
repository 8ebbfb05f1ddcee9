// The console host: `dotnet run --project example [-- FILE] [--prefs FILE]` plays the commands in
// FILE, or typed on standard input, one a line.
using System;
using System.IO;

public static class Program {
	public static int Main(string[] args) {
		string file = null, prefs = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
			else file = args[i];
		}
		Host host = new Host(Console.Out, prefs);
		using (TextReader reader = file != null ? File.OpenText(file) : Console.In) host.RunScript(reader);
		return 0;
	}
}
