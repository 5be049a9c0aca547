/*
 * Gives each test its own copy of the built game folder, found by walking up from the test output
 * directory. A test can rewrite a key in the copied ini with With, then Play runs the host under
 * mono inside that copy, types the given lines followed by quit, and returns all it printed. Last
 * picks out one line of that output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BackpackInventory.Tests
{
    /// <summary>
    /// A fresh copy of the built game folder, where the host is started as the player starts it
    /// and fed the lines a player types.
    /// </summary>
    sealed class GameSession
    {
        static readonly string Sessions = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sessions");
        public readonly string Folder = Path.Combine(Sessions, Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs once, before the first session is built, so copies left by earlier runs are deleted
        /// while copies from this run are kept.
        /// </summary>
        static GameSession()
        {
            if (Directory.Exists(Sessions))
            {
                Directory.Delete(Sessions, true);
            }
        }

        public GameSession()
        {
            string game = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs one parent directory per step until a sibling "game" folder with GameHost.exe
            // is found.
            while (!File.Exists(Path.Combine(game, "game", "GameHost.exe")))
            {
                game = Path.GetDirectoryName(game);
            }
            Copy(Path.Combine(game, "game"), Folder);
        }

        public string IniPath
        {
            get { return Path.Combine(Folder, "scripts", "BackpackInventory", "BackpackInventory.ini"); }
        }

        public string Ini
        {
            get { return File.ReadAllText(IniPath); }
        }

        /// <summary>
        /// Sets the first KEY= line of the shipped ini.
        /// </summary>
        public GameSession With(string key, string value)
        {
            // The key goes into the pattern unescaped. Multiline lets ^ and $ match at each line,
            // and the count of 1 replaces only the first match; with no match the file is written
            // back unchanged.
            File.WriteAllText(IniPath, new Regex("^" + key + "=.*$", RegexOptions.Multiline).Replace(Ini, key + "=" + value, 1));
            return this;
        }

        public string Play(params string[] lines)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "GameHost.exe")
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process host = Process.Start(start))
            {
                // Appending quit and closing stdin ends the host after the last typed line.
                host.StandardInput.Write(string.Join("\n", lines) + "\nquit\n");
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// The last line of the output that starts with the given word, as `state` prints it.
        /// </summary>
        public static string Last(string output, string start)
        {
            // Throws InvalidOperationException when no line starts with the word. Trim drops any
            // trailing carriage return.
            return output.Split('\n').Last(line => line.StartsWith(start)).Trim();
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            // Files are copied first, then each subfolder recursively, so the whole tree is
            // duplicated.
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string folder in Directory.GetDirectories(from))
            {
                Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
            }
        }
    }
}
