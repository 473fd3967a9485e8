// Stand-in for the LCUS relay board: 4-byte frames A0, address, command, sum.
// The couple-back commands are answered with A0, address, relay state, sum.
using System;
using System.Collections.Generic;
using System.IO;

namespace Devices
{
    public class LcusBoard
    {
        private readonly Stream input;
        private readonly Stream output;

        public bool relayOn { get; private set; }

        /// <summary>Whether the board answers the couple-back commands.</summary>
        public bool answers { get; set; } = true;

        /// <summary>Whether an answer comes in two parts, as a slow line may deliver it.</summary>
        public bool splitsAnswers { get; set; }

        public List<byte> commands { get; } = new List<byte>();

        /// <summary>
        /// Serves the serial line at path; reading and writing go through separate streams
        /// so that a buffered read is never written back.
        /// </summary>
        public LcusBoard(string path)
        {
            input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        }

        public void run()
        {
            try
            {
                serve();
            }
            catch (IOException)
            {
            }
        }

        private void serve()
        {
            byte[] frame = new byte[4];
            while (true)
            {
                for (int read = 0; read < 4;)
                {
                    int n = input.Read(frame, read, 4 - read);
                    if (n <= 0)
                    {
                        return;
                    }
                    read += n;
                    if (frame[0] != 0xA0)
                    {
                        read = 0;
                    }
                }
                if ((byte)(frame[0] + frame[1] + frame[2]) != frame[3])
                {
                    continue;
                }
                byte cmd = frame[2];
                lock (commands)
                {
                    commands.Add(cmd);
                }
                Console.WriteLine("LCUS command " + cmd.ToString("X2"));
                if (cmd == 0x00 || cmd == 0x01)
                {
                    relayOn = cmd == 0x01;
                }
                else if (cmd == 0x02 || cmd == 0x03)
                {
                    relayOn = cmd == 0x03;
                    if (answers)
                    {
                        byte state = relayOn ? (byte)0x01 : (byte)0x00;
                        byte[] answer = { 0xA0, frame[1], state, (byte)(0xA0 + frame[1] + state) };
                        int size = splitsAnswers ? 2 : 4;
                        for (int part = 0; part < 4; part += size)
                        {
                            output.Write(answer, part, size);
                            output.Flush();
                            System.Threading.Thread.Sleep(splitsAnswers ? 200 : 0);
                        }
                    }
                }
            }
        }
    }
}
