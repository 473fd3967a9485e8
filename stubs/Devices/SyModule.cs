// Stand-in for the SY fingerprint module: speaks its serial frame protocol
// (EF 01, address, packet id, big-endian length, content, checksum) and keeps a template library.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Devices
{
    public class SyModule
    {
        private readonly Stream input;
        private readonly Stream output;

        /// <summary>Template library by index.</summary>
        public Dictionary<ushort, byte[]> templates { get; } = new Dictionary<ushort, byte[]>();

        /// <summary>System registers written by SetSysPara.</summary>
        public Dictionary<byte, byte> registers { get; } = new Dictionary<byte, byte>();

        /// <summary>The template of the finger on the sensor at each press, null when no finger comes.</summary>
        public Func<byte[]> press { get; set; } = () => null;

        public List<byte> commands { get; } = new List<byte>();

        /// <summary>The handshake password set by SetPwd.</summary>
        public byte[] password { get; private set; } = new byte[4];

        /// <summary>Whether the module answers commands.</summary>
        public bool answers { get; set; } = true;

        private readonly Dictionary<byte, List<byte>> buffers = new Dictionary<byte, List<byte>>();
        private byte downBuffer;

        /// <summary>
        /// Serves the serial line at path; reading and writing go through separate streams
        /// so that a buffered read is never written back.
        /// </summary>
        public SyModule(string path)
        {
            input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        }

        public void run()
        {
            while (true)
            {
                byte[] head = readExactly(9);
                if (head == null)
                {
                    return;
                }
                if (head[0] != 0xEF || head[1] != 0x01)
                {
                    continue;
                }
                int length = (head[7] << 8) | head[8];
                byte[] content = readExactly(length);
                if (content == null)
                {
                    return;
                }
                // The two checksum bytes are dropped unchecked, so a frame with a wrong sum is
                // still handled, whereas the module itself verifies the sum of every packet it
                // receives.
                handle(head[6], content.Take(length - 2).ToArray());
            }
        }

        private void handle(byte pid, byte[] content)
        {
            if (pid == 0x02 || pid == 0x08)
            {
                buffers[downBuffer].AddRange(content);
                return;
            }
            byte cmd = content[0];
            byte[] p = content.Skip(1).ToArray();
            lock (commands)
            {
                commands.Add(cmd);
            }
            Console.WriteLine("SY command " + cmd.ToString("X2") + " " + BitConverter.ToString(p));
            if (!answers)
            {
                return;
            }
            switch (cmd)
            {
                case 0x04: // Search: buffer, start index, count
                    if (p.Length < 5)
                    {
                        ack(0x01);
                        break;
                    }
                    // Matches only a template that is byte-identical to the buffer and always
                    // reports score 100 (0x64), while the module matches fingerprints by
                    // similarity and reports the score it finds.
                    List<ushort> hits = templates.Keys.Where(k => k >= id(p, 1) && k < id(p, 1) + id(p, 3)
                        && buffers.TryGetValue(p[0], out List<byte> b) && templates[k].SequenceEqual(b)).ToList();
                    if (hits.Count > 0)
                    {
                        ack(0x00, (byte)(hits[0] >> 8), (byte)hits[0], 0x00, 0x64);
                    }
                    else
                    {
                        ack(0x09);
                    }
                    break;
                case 0x12: // SetPwd
                    password = p;
                    ack(0x00);
                    break;
                case 0x0E: // SetSysPara
                    registers[p[0]] = p[1];
                    ack(0x00);
                    break;
                case 0x0D: // Empty
                    templates.Clear();
                    ack(0x00);
                    break;
                case 0x09: // DownChar: data packets follow
                    downBuffer = p[0];
                    buffers[downBuffer] = new List<byte>();
                    ack(0x00);
                    break;
                case 0x06: // Store
                    if (buffers.TryGetValue(p[0], out List<byte> stored) && stored.Count > 0)
                    {
                        templates[id(p, 1)] = stored.ToArray();
                        ack(0x00);
                    }
                    else
                    {
                        ack(0x18);
                    }
                    break;
                case 0x07: // LoadChar
                    if (templates.TryGetValue(id(p, 1), out byte[] loaded))
                    {
                        buffers[p[0]] = loaded.ToList();
                        ack(0x00);
                    }
                    else
                    {
                        ack(0x0C);
                    }
                    break;
                case 0x08: // UpChar: data packets follow the ack
                    upChar(p[0]);
                    break;
                case 0x0C: // DeletChar
                    int removed = 0;
                    for (int i = 0; i < id(p, 2); i++)
                    {
                        removed += templates.Remove((ushort)(id(p, 0) + i)) ? 1 : 0;
                    }
                    ack(removed > 0 ? (byte)0x00 : (byte)0x10);
                    break;
                case 0x1D: // TemplateNum
                    ack(0x00, (byte)(templates.Count >> 8), (byte)templates.Count);
                    break;
                case 0x31: // AutoLogin
                    autoLogin(id(p, 0), p[2]);
                    break;
                case 0x32: // AutoSearch
                    autoSearch();
                    break;
                // Every other command, the password check included, is acknowledged as successful,
                // so a password set by SetPwd is never demanded, unlike the module, which refuses
                // commands until a non-default password is verified.
                default:
                    ack(0x00);
                    break;
            }
        }

        private void autoLogin(ushort index, byte num)
        {
            if (templates.ContainsKey(index))
            {
                ack(0x22);
                return;
            }
            byte[] finger = null;
            for (byte n = 1; n <= num; n++)
            {
                finger = waitForFinger();
                if (finger == null)
                {
                    ack(0x26);
                    return;
                }
                ack(0x00, 0x01, n);
                ack(0x00, 0x02, n);
                ack(0x00, 0x03, n);
            }
            ack(0x00, 0x04, 0xF0);
            if (templates.Values.Any(t => t.SequenceEqual(finger)))
            {
                ack(0x27);
                return;
            }
            ack(0x00, 0x05, 0xF1);
            templates[index] = finger;
            ack(0x00, 0x06, 0xF2);
        }

        private void autoSearch()
        {
            byte[] finger = waitForFinger();
            if (finger == null)
            {
                ack(0x26);
                return;
            }
            ack(0x00, 0x00);
            ack(0x00, 0x01);
            foreach (KeyValuePair<ushort, byte[]> t in templates)
            {
                if (t.Value.SequenceEqual(finger))
                {
                    ack(0x00, 0x05, (byte)(t.Key >> 8), (byte)t.Key, 0x00, 0x64);
                    return;
                }
            }
            ack(0x09, 0x05);
        }

        /// <summary>The finger pressed on the sensor, or null when none comes within a second.</summary>
        private byte[] waitForFinger()
        {
            for (int i = 0; i < 10; i++)
            {
                byte[] finger = press();
                if (finger != null)
                {
                    return finger;
                }
                Thread.Sleep(100);
            }
            return null;
        }

        private void upChar(byte bufferId)
        {
            if (!buffers.TryGetValue(bufferId, out List<byte> data) || data.Count == 0)
            {
                ack(0x0D);
                return;
            }
            ack(0x00);
            // Register 6 is taken as a multiple of 64 bytes, with 0 or no value meaning 256, so
            // code 1 gives 64, 2 gives 128 and 3 gives 192; on the module, codes 0 to 3 mean 32,
            // 64, 128 and 256 bytes.
            int size = 64 * (registers.TryGetValue(6, out byte code) && code > 0 ? code : 4);
            for (int i = 0; i < data.Count; i += size)
            {
                bool last = i + size >= data.Count;
                send(last ? (byte)0x08 : (byte)0x02, data.Skip(i).Take(size).ToArray());
            }
        }

        private static ushort id(byte[] p, int offset)
        {
            return (ushort)((p[offset] << 8) | p[offset + 1]);
        }

        private void ack(params byte[] payload)
        {
            send(0x07, payload);
        }

        private void send(byte pid, byte[] payload)
        {
            int length = payload.Length + 2;
            List<byte> frame = new List<byte> { 0xEF, 0x01, 0xFF, 0xFF, 0xFF, 0xFF, pid, (byte)(length >> 8), (byte)length };
            frame.AddRange(payload);
            int sum = frame.Skip(6).Sum(b => b);
            frame.Add((byte)(sum >> 8));
            frame.Add((byte)sum);
            output.Write(frame.ToArray(), 0, frame.Count);
            output.Flush();
            Thread.Sleep(20);
        }

        private byte[] readExactly(int count)
        {
            byte[] data = new byte[count];
            for (int read = 0; read < count;)
            {
                int n;
                try
                {
                    n = input.Read(data, read, count - read);
                }
                catch (IOException)
                {
                    return null;
                }
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return data;
        }
    }
}
