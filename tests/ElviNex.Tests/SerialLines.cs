using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Aland.Device;
using Devices;
using Xunit;
using Zallaro.Serial;
using Zallaro.Serial.FingerModule.Sy;
using Zallaro.Serial.Lcus;

namespace ElviNex.Tests
{
    /// <summary>
    /// Two socat pty pairs: the SY module simulator and the relay board simulator on one end,
    /// the program's config.ini naming the other.
    /// </summary>
    public class SerialLines : IDisposable
    {
        public string dir { get; } = Path.Combine(Path.GetTempPath(), "elvinex-tests-" + Guid.NewGuid().ToString("N"));
        public string iniPath => Path.Combine(dir, "config.ini");
        public SyModule sy { get; }
        public LcusBoard board { get; }

        /// <summary>The module's replies, as the program's handlers receive them.</summary>
        public BlockingCollection<KeyValuePair<SyOrderEnum, Dictionary<SySignCode, List<byte>>>> replies { get; } =
            new BlockingCollection<KeyValuePair<SyOrderEnum, Dictionary<SySignCode, List<byte>>>>();

        private readonly List<Process> socats = new List<Process>();

        public SerialLines()
        {
            MonoHost.SerialPortPatch.Enable();
            Directory.CreateDirectory(dir);
            // Each pair() call starts its socat before the ini names the link, so the program's
            // side exists by the time the configs read it.
            File.WriteAllText(iniPath, "[SerialPortConfig]\nPortName=" + pair("sy") + "\nStopBits=2\n\n[YkusSerialPortConfig]\nPortName=" + pair("lcus") + "\n");
            sy = new SyModule(Path.Combine(dir, "sy-device"));
            board = new LcusBoard(Path.Combine(dir, "lcus-device"));
            // Background threads so the simulators do not keep the test host alive.
            new Thread(sy.run) { IsBackground = true }.Start();
            new Thread(board.run) { IsBackground = true }.Start();
            SerialPortConfig.instance.init(iniPath);
            YkusSerialPortConfig.instance.init(iniPath);
            Assert.True(DeviceCenter.Instance.createSyFingerModule(null));
            DeviceCenter.addCallBackOfRes((cmd, rs) =>
            {
                DeviceCenter.Instance.syFinger.iFingerFactory.node();
                replies.Add(new KeyValuePair<SyOrderEnum, Dictionary<SySignCode, List<byte>>>(cmd, rs));
            });
        }

        private string pair(string name)
        {
            string host = Path.Combine(dir, name + "-host"), device = Path.Combine(dir, name + "-device");
            socats.Add(Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + host + " pty,raw,echo=0,link=" + device) { UseShellExecute = false }));
            // Polls every 50 ms, up to 5 s in all, until socat has made both links; the host path
            // is returned even if they never appear.
            for (int i = 0; i < 100 && !(File.Exists(host) && File.Exists(device)); i++)
            {
                Thread.Sleep(50);
            }
            return host;
        }

        /// <summary>
        /// Opens the module's line as a user of the module may have left it closed, lets the module answer
        /// what was asked before (it waits a second for a finger), and forgets those replies.
        /// </summary>
        public void quiet()
        {
            System.IO.Ports.SerialPort port = DeviceCenter.Instance.syFinger?.iFingerFactory.serialPort;
            if (port != null && !port.IsOpen)
            {
                port.Open();
            }
            DeviceCenter.Instance.syFinger?.iFingerFactory.node();
            // Longer than the module's one-second wait for a finger, so earlier requests have
            // answered before they are drained.
            Thread.Sleep(1500);
            while (replies.TryTake(out _)) { }
        }

        /// <summary>The next reply of the module, or null after 3 s.</summary>
        public Dictionary<SySignCode, List<byte>> next(out SyOrderEnum cmd)
        {
            bool got = replies.TryTake(out var reply, 3000);
            // On timeout the reply is default, so cmd holds the enum's default value; callers must
            // check for a null return.
            cmd = reply.Key;
            return got ? reply.Value : null;
        }

        public List<byte> nextAck(SyOrderEnum expected)
        {
            Dictionary<SySignCode, List<byte>> rs = next(out SyOrderEnum cmd);
            Assert.NotNull(rs);
            Assert.Equal(expected, cmd);
            // Throws KeyNotFoundException if the reply carries no responseSign entry.
            return rs[SySignCode.responseSign];
        }

        public void Dispose()
        {
            foreach (Process p in socats)
            {
                // Kill throws InvalidOperationException when socat has already exited; that case
                // is ignored.
                try { p.Kill(); } catch (InvalidOperationException) { }
            }
        }
    }

    /// <summary>
    /// Tests in this collection share one fixture and do not run in parallel over the same lines.
    /// </summary>
    [CollectionDefinition("serial")]
    public class SerialCollection : ICollectionFixture<SerialLines> { }
}
