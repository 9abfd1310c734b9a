using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Game.Tests
{
    // Runs the console host (stubs/Player) as a user runs it: a fresh process, commands on its input,
    // the save in a folder of the test's own.
    public sealed class GameRun : IDisposable
    {
        public readonly string Folder = Directory.CreateTempSubdirectory("game-test-").FullName;

        public string PrefsPath => Path.Combine(Folder, "PlayerPrefs.txt");

        // A save with the tutorial done, so that the start opens the hub.
        public static GameRun AtHub(params string[] keyValues)
        {
            var run = new GameRun();
            run.Save("TeachStep", "18");
            run.Save("PlayerName", "Tester");
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
                run.Save(keyValues[i], keyValues[i + 1]);
            return run;
        }

        public void Save(string key, string value)
        {
            File.AppendAllText(PrefsPath, key + "=" + value + "\n");
        }

        public string Saved(string key)
        {
            foreach (string line in File.ReadAllLines(PrefsPath))
                if (line.StartsWith(key + "="))
                    return line.Substring(key.Length + 1);
            return null;
        }

        public string Play(string commands, string server = null)
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                WorkingDirectory = Folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.Environment["GAME_PREFS"] = PrefsPath;
            info.Environment.Remove("GAME_SERVER");
            if (server != null)
                info.Environment["GAME_SERVER"] = server;
            using var process = Process.Start(info);
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            process.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            if (!process.WaitForExit(120000))
                process.Kill(true);
            return output;
        }

        public void Dispose()
        {
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    // The game server's stand-in on a free loopback port, for the online jobs.
    public sealed class ServerRun : IDisposable
    {
        private readonly Process mProcess;

        public readonly string Address;

        public ServerRun()
        {
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + " 0")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            mProcess = Process.Start(info);
            mProcess.ErrorDataReceived += (s, e) => { };
            mProcess.BeginErrorReadLine();
            string line = mProcess.StandardOutput.ReadLine();
            Address = "127.0.0.1:" + line.Substring("listening on ".Length).Trim();
        }

        public void Dispose()
        {
            mProcess.Kill(true);
            mProcess.Dispose();
        }
    }

    // Reading what the host's show printed.
    public static class Shown
    {
        // The lines of window NAME in a screen, where it is first shown ("" when it is not shown).
        public static string Window(string screen, string name)
        {
            int at = screen.IndexOf("== " + name + "\n");
            if (at < 0) return "";
            int end = screen.IndexOf("\n== ", at + 1);
            return end < 0 ? screen.Substring(at) : screen.Substring(at, end + 1 - at);
        }

        // The lines of window NAME where it is last shown ("" when it is not shown).
        public static string LastWindow(string screen, string name)
        {
            int at = screen.LastIndexOf("== " + name + "\n", StringComparison.Ordinal);
            if (at < 0) return "";
            int end = screen.IndexOf("\n== ", at + 3, StringComparison.Ordinal);
            return end < 0 ? screen.Substring(at) : screen.Substring(at, end - at);
        }

        // The screens of an output cut at each "no such widget" (a mark set by clicking a name nothing has).
        public static string[] Screens(string output)
        {
            return output.Split("no such widget: |\n");
        }

        public static string Taps(int count)
        {
            return string.Concat(Enumerable.Repeat("click Button_Attack\nframes 10\n", count));
        }
    }
}
