using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Runs the device server stand-in (stubs/DeviceServer) for one test, and reads what it
    /// prints.
    /// </summary>
    public sealed class CDeviceServer : IDisposable
    {
        /// <summary>
        /// Incremented before use, so the first server gets port 11001. It is static, so servers
        /// started in one run never share a port.
        /// </summary>
        private static int nNextPort = 11000;

        private readonly Process prServer;
        private readonly List<string> lOutput = new List<string>();
        public readonly ushort usPort;

        public CDeviceServer(params string[] sDevices)
        {
            usPort = (ushort)Interlocked.Increment(ref nNextPort);
            ProcessStartInfo _ProcessStartInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceServer.exe") + "\" " + usPort + " " + string.Join(" ", sDevices));
            _ProcessStartInfo.UseShellExecute = false;
            _ProcessStartInfo.RedirectStandardInput = true;
            _ProcessStartInfo.RedirectStandardOutput = true;
            _ProcessStartInfo.RedirectStandardError = true;
            prServer = Process.Start(_ProcessStartInfo);
            // Both handlers run on reader threads and add to lOutput under its lock. They are
            // attached before the reads begin, so no early line is missed.
            prServer.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (lOutput) lOutput.Add(e.Data); };
            prServer.ErrorDataReceived += (sender, e) => { if (e.Data != null) lock (lOutput) lOutput.Add(e.Data); };
            prServer.BeginOutputReadLine();
            prServer.BeginErrorReadLine();
            WaitFor("Listening on");
        }

        public void Swipe(int iDevice, long lCard, string sInOut)
        {
            prServer.StandardInput.WriteLine("swipe " + iDevice + " " + lCard + " " + sInOut);
            prServer.StandardInput.Flush();
            WaitFor("Device " + iDevice + " saw card " + lCard);
        }

        /// <summary>
        /// Waits for a printed line that holds sText, and fails the test when none comes.
        /// </summary>
        public void WaitFor(string sText, int nCount = 1, int nTimeout = 20000)
        {
            Stopwatch swWait = Stopwatch.StartNew();
            // Counts every line printed so far, earlier ones too, so a text already seen ends the
            // wait at once; nCount asks for its nth occurrence instead.
            while (Count(sText) < nCount)
            {
                if (swWait.ElapsedMilliseconds > nTimeout)
                    throw new TimeoutException("The device server did not print '" + sText + "':\n" + string.Join("\n", Lines()));
                Thread.Sleep(50);
            }
        }

        public int Count(string sText)
        {
            return Lines().Count(s => s.Contains(sText));
        }

        private List<string> Lines()
        {
            lock (lOutput)
            {
                // The copy is taken under the lock, so callers can enumerate it while the handlers
                // keep adding.
                return new List<string>(lOutput);
            }
        }

        public void Dispose()
        {
            try
            {
                // Kill throws InvalidOperationException when the server has already exited, and
                // that case is ignored.
                prServer.Kill();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
