using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    // Runs the console host (stubs/Player) as a user runs it: a fresh process, commands on its input,
    // the save in a folder of the test's own.
    public sealed class GameRun : IDisposable
    {
        public readonly string Folder = Directory.CreateTempSubdirectory("game-test-").FullName;

        public string PrefsPath => Path.Combine(Folder, "PlayerPrefs.txt");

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
}
