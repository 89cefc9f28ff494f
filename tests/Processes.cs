using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>
/// A program of this repository run as a user would: from the repository root, with MASTER_SERVER
/// and BIND_ADDRESS on loopback, typed at, its output read line by line.
/// </summary>
public sealed class Program : IDisposable {
  public static readonly string root = findRoot();

  private readonly Process process;
  private readonly List<string> lines = new List<string>();

  public Program(string name, string bindAddress) {
    ProcessStartInfo info = new ProcessStartInfo("dotnet", System.IO.Path.Combine(AppContext.BaseDirectory, name + ".dll")) {
      WorkingDirectory = root, RedirectStandardInput = true, RedirectStandardOutput = true
    };
    info.Environment["MASTER_SERVER"] = "127.0.0.1";
    info.Environment["BIND_ADDRESS"] = bindAddress;
    process = Process.Start(info);
    process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
    process.BeginOutputReadLine();
  }

  /// <summary>
  /// Runs the player on the typed lines up to the end of input and returns all it printed.
  /// </summary>
  public static List<string> play(params string[] commands) {
    using (Program player = new Program("Player", "127.0.0.2")) {
      foreach (string command in commands)
        player.type(command);
      player.process.StandardInput.Close();
      Assert.True(player.process.WaitForExit(60000), "the player did not stop");
      player.process.WaitForExit();
      return player.output();
    }
  }

  public void type(string line) {
    process.StandardInput.WriteLine(line);
  }

  public List<string> output() {
    lock (lines) return new List<string>(lines);
  }

  /// <summary>
  /// Waits until the text has been printed the given number of times.
  /// </summary>
  public void waitFor(string text, int times = 1) {
    for (int i = 0; i < 3000 && output().Count(line => line.Contains(text)) < times; ++i)
      Thread.Sleep(10);
    Assert.True(output().Count(line => line.Contains(text)) >= times,
      "no \"" + text + "\" in:\n" + string.Join("\n", output()));
  }

  public void Dispose() {
    if (!process.HasExited)
      process.Kill();
    process.WaitForExit();
  }

  private static string findRoot() {
    string folder = AppContext.BaseDirectory;
    while (!File.Exists(System.IO.Path.Combine(folder, "Game.csproj")))
      folder = System.IO.Path.GetDirectoryName(folder);
    return folder;
  }
}
