using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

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

    // The host run inside the test process, for what only a test's own call may do: set a stand-in's test switch or
    // read the engine's state. Each run loads the engine, the game and the host afresh (a load context of its own),
    // so no two runs share their statics; the save is the run's own (GAME_PREFS, read once as the run starts).
    public sealed class HostInProcess : AssemblyLoadContext
    {
        private readonly dynamic mHost;

        public HostInProcess(GameRun run) : base(true)
        {
            Environment.SetEnvironmentVariable("GAME_PREFS", run.PrefsPath);
            mHost = Activator.CreateInstance(Loaded("Player.Host"));
        }

        // Sets a stand-in's test switch: the static bool FIELD of TYPE, e.g. ("BeldeVia.Store", "PaidForTest").
        public void Switch(string type, string field)
        {
            Loaded(type).GetField(field).SetValue(null, true);
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name is "Engine" or "Game" or "Player" ? LoadFromAssemblyPath(path) : null;
        }

        // The type NAME (namespace included) of the engine, the game or the host, as this run loaded it.
        public Type Loaded(string name)
        {
            return new[] { "Engine", "Game", "Player" }.Select(a => LoadFromAssemblyName(new AssemblyName(a)).GetType(name)).First(t => t != null);
        }

        // The game's manager NAME (Singleton<NAME>.Instance).
        public dynamic Manager(string name)
        {
            return Loaded("BeldeVia.Singleton`1").MakeGenericType(Loaded(name)).GetProperty("Instance").GetValue(null);
        }

        // Runs the commands (one a line, as the host reads them); returns what they print.
        public string Play(string commands)
        {
            return string.Concat(commands.Split('\n').Select(line => (string)mHost.Execute(line)));
        }
    }
}
