/*
 * Runs the built game under script in a 120 by 30 pseudo-terminal, writes keystrokes to its input
 * and collects its output on a background thread into a StringBuilder that every access locks.
 * Read strips escape sequences with a small state machine. WaitFor searches from the cursor seen,
 * which only moves forward, so each wait uses up the output up to its match. Dispose stops the
 * process tree and deletes the working folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace NobodyCanLeave.Tests
{
    /// <summary>
    /// The built game in a pseudo-terminal of 120x30 (script), in a fresh working directory; what it
    /// prints is kept without escape sequences, with a form feed for each screen clear.
    /// </summary>
    class Terminal : IDisposable
    {
        /// <summary>
        /// Arrow keys use the ESC O form that xterm sends in application cursor mode. Enter is the
        /// carriage return that a terminal sends.
        /// </summary>
        public const string Up = "\x1bOA", Down = "\x1bOB", Right = "\x1bOC", Enter = "\r";
        public readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly Process script;
        private readonly StringBuilder screen = new StringBuilder();
        /// <summary>
        /// This is the index in screen just past the end of the last WaitFor match.
        /// </summary>
        private int seen = 0;

        public Terminal(int save = 0)
        {
            Directory.CreateDirectory(folder);
            if (save > 0)
            {
                // The save is the int's 4 raw bytes in machine byte order, the same form Save
                // reads back.
                File.WriteAllBytes(Path.Combine(folder, "存档.txt"), BitConverter.GetBytes(save));
            }
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NobodyCanLeave.exe");
            // -q keeps script quiet, -f flushes output at once, -e passes the child's exit code
            // on, and -c runs the command; the typescript goes to /dev/null. stty sets the size
            // before exec replaces the shell with mono.
            ProcessStartInfo info = new ProcessStartInfo("script", "-qfec \"stty cols 120 rows 30; exec mono '" + exe + "'\" /dev/null");
            info.WorkingDirectory = folder;
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["TERM"] = "xterm";
            info.EnvironmentVariables["LANG"] = "C.UTF-8";
            script = Process.Start(info);
            // A background thread, so a read that blocks cannot keep the test host alive.
            new Thread(Read) { IsBackground = true }.Start();
        }

        private void Read()
        {
            StreamReader reader = new StreamReader(script.StandardOutput.BaseStream, Encoding.UTF8);
            char[] chunk = new char[4096];
            // 0 is plain text, 1 is after ESC, 2 is inside a CSI sequence, and 3 is after ESC (
            // while waiting for one more byte.
            int state = 0;
            int n;
            while ((n = reader.Read(chunk, 0, chunk.Length)) > 0)
            {
                lock (screen)
                {
                    for (int i = 0; i < n; i++)
                    {
                        char c = chunk[i];
                        if (state == 0)
                        {
                            if (c == '\x1b') state = 1; else screen.Append(c);
                        }
                        else if (state == 1)
                        {
                            // After ESC, any character other than '[' or '(' is dropped and plain
                            // text resumes.
                            state = c == '[' ? 2 : c == '(' ? 3 : 0;
                        }
                        else if (state == 2)
                        {
                            // A CSI sequence ends at its final byte; ESC [ 2 J clears the screen.
                            if (c >= '@' && c <= '~')
                            {
                                // Any CSI sequence ending in 'J' becomes a form feed, not only ESC
                                // [ 2 J.
                                if (c == 'J') screen.Append('\f');
                                state = 0;
                            }
                        }
                        else
                        {
                            // State 3 drops the one byte that follows ESC (.
                            state = 0;
                        }
                    }
                }
            }
        }

        public void Send(string keys)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(keys);
            // The UTF-8 bytes go straight to the base stream and are flushed, so the game reads
            // them at once.
            script.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
            script.StandardInput.BaseStream.Flush();
        }

        /// <summary>
        /// Waits for text printed after the last text waited for, and returns all printed up to its end.
        /// </summary>
        public string WaitFor(string text)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < end)
            {
                lock (screen)
                {
                    string rest = screen.ToString(seen, screen.Length - seen);
                    int at = rest.IndexOf(text, StringComparison.Ordinal);
                    if (at >= 0)
                    {
                        // If seen is 10 and the text "ab" is found at offset 5 of the rest, seen
                        // becomes 17.
                        seen += at + text.Length;
                        return rest.Substring(0, at + text.Length);
                    }
                }
                Thread.Sleep(50);
            }
            // Gives up after 30 seconds without a match.
            throw new TimeoutException("never printed: " + text);
        }

        /// <summary>
        /// Reads the next countdown 再撑N of the boss level.
        /// </summary>
        public int Countdown()
        {
            WaitFor("再撑");
            // WaitFor returns the digits plus the comma, and TrimEnd leaves only the number. Any
            // other text between the two would make int.Parse throw.
            return int.Parse(WaitFor("，").TrimEnd('，'));
        }

        public int Save()
        {
            return BitConverter.ToInt32(File.ReadAllBytes(Path.Combine(folder, "存档.txt")), 0);
        }

        public int ExitCode()
        {
            if (!script.WaitForExit(30000))
            {
                throw new TimeoutException("still running");
            }
            return script.ExitCode;
        }

        public void Dispose()
        {
            if (!script.HasExited)
            {
                // script ends the game it started when it gets SIGTERM.
                Process.Start("kill", script.Id.ToString()).WaitForExit();
                // If script is still running after 5 more seconds, it is killed outright.
                if (!script.WaitForExit(5000))
                {
                    script.Kill();
                }
            }
            // The folder is deleted only after the process has exited or been killed.
            Directory.Delete(folder, true);
        }
    }
}
