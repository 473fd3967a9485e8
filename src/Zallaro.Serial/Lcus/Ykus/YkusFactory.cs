/*
 * Drives a serial device by writing four-byte command frames and collecting its replies. The
 * constructor opens a port configured from YkusSerialPortConfig.instance and hooks DataReceived.
 * send clears the shared receive buffer and records the pending command, then writes the frame
 * that buildOrd produces. Incoming bytes accumulate in globalReceived under a lock. Once at least
 * four bytes are held, the static receiveCompleteEvent is raised with the command and the buffer,
 * and it reaches every YkusSerial created through createIYkusSerial. The configuration must be
 * initialised before construction, or no port is created.
 */
using AlandCommon;
using Zallaro.Serial.Utils;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Zallaro.Serial.Lcus.Ykus
{
    /// <summary>
    /// V needs a parameterless constructor so that createIYkusSerial can build it and attach this
    /// factory to it.
    /// </summary>
    public class YkusFactory<V> :IYkusAbstractFactory<V, KeyValuePair<LkusOrderEnum, List<byte>>, LkusAddressEnum> where V: IYkusSerial<IAbstractFactory<KeyValuePair<LkusOrderEnum, List<byte>>, LkusAddressEnum>>, new()
    {
        private delegate void ReceiveInfoDelegate(LkusOrderEnum curntComd, List<byte> rs);


        /// <summary>
        /// Static, so every factory instance with the same V shares one subscriber list, and each
        /// createIYkusSerial call adds a subscriber to it.
        /// </summary>
        private static event ReceiveInfoDelegate receiveCompleteEvent;


        public SerialPort serialPort { get; set; }

        /// <summary>
        /// The command awaiting a reply. send sets it, and it returns to close once a reply of four
        /// or more bytes has arrived, which stops later chunks from raising the event.
        /// </summary>
        private LkusOrderEnum curntComd { get; set; }

        /// <summary>
        /// The first byte of every frame, and part of the frame's checksum.
        /// </summary>
        public byte dataHead { get; set; } = 0xA0;

        public List<byte> globalReceived { get; set; }

        /// <summary>
        /// Counts the bytes received since the last send, which is the same count as
        /// globalReceived.Count.
        /// </summary>
        public int packageLength { get; set; }

        public YkusFactory()
        {

            try
            {
                // A port is created only when the configuration's init has succeeded; otherwise
                // serialPort and globalReceived stay null.
                if (YkusSerialPortConfig.instance.result)
                {
                    serialPort = new SerialPort();
                    initSerialPort(serialPort, YkusSerialPortConfig.instance);
                    // If the port already reports open, it is discarded and no handlers are
                    // attached.
                    if (serialPort.IsOpen)
                    {
                        Logger.Info("YkusFactory: 初始化串口时，该串口已经打开");
                        serialPort = null;
                    }
                    else
                    {
                        globalReceived = new List<byte>();
                        serialPort.Open();
                        // Runs on a serial-port thread and reads every available byte. The buffer
                        // is guarded by the same lock that send uses to reset it.
                        serialPort.DataReceived += new SerialDataReceivedEventHandler((object send, SerialDataReceivedEventArgs args) =>
                        {
                            int num = serialPort.BytesToRead;
                            byte[] rs = new byte[num];
                            serialPort.Read(rs, 0, num);
                            lock (globalReceived)
                            {
                                packageLength += num;
                                globalReceived.AddRange(rs);
                                // The event is raised only while the pending command's enum value
                                // is greater than close, so a close command, or a reply already
                                // marked complete, does not fire it.
                                if (curntComd > LkusOrderEnum.close)
                                {
                                    handleReceived(globalReceived);
                                }
                                // Once four bytes are held, the pending command is reset so that
                                // later chunks do not raise the event again. Because
                                // handleReceived runs first, the event still sees the original
                                // command.
                                if (PackageTesting(globalReceived) != null)
                                {
                                    curntComd = LkusOrderEnum.close;
                                }
                            }


                        });
                        serialPort.ErrorReceived += new SerialErrorReceivedEventHandler((object send, SerialErrorReceivedEventArgs args) =>
                        {
                            AlandCommon.Logger.Error("串口接收数据失败" + args.ToString());
                        });
                    }
                }
                else
                {
                    AlandCommon.Logger.Info("SyFactory: 初始化串口时，串口设置没有初始化");
                }
            }
            catch (Exception ex)
            {
                AlandCommon.Logger.Error(ex);
            }
        }


        /// <summary>
        /// Passes the live buffer rather than a copy, so subscribers hold a list that this class
        /// keeps appending to and clears on the next send.
        /// </summary>
        private void handleReceived(List<byte> received)
        {
            if (PackageTesting(received) != null)
            {
                YkusFactory<V>.receiveCompleteEvent?.Invoke(curntComd, received);
            }
        }

        /// <summary>
        /// 包完整性验证
        /// </summary>
        /// <param name="globalReceived"></param>
        /// <returns></returns>
        private List<byte> PackageTesting(List<byte> globalReceived)
        {
            // Treats four bytes, the length of a frame from buildOrd, as a complete reply; the
            // content is not checked.
            return globalReceived.Count >= 4 ? globalReceived : null;
        }


        /// <summary>
        /// Expects the constructor to have created the port and the buffer. It reopens the port if
        /// it is closed, then clears the buffer and records the command under the receive lock
        /// before writing, so the reply is matched to this command. Returns 1 if the write
        /// succeeded and 0 if it threw.
        /// </summary>
        public async Task<int> send(KeyValuePair<LkusOrderEnum, List<byte>> t, LkusAddressEnum sign)
        {
            if (!serialPort.IsOpen)
            {
                openSerialPort();
            }
            lock (globalReceived)
            {
                packageLength = 0;
                globalReceived.Clear();
                curntComd = t.Key;
            }

            return beginSend(t, sign) ? 1 : 0;
        }

        /// <summary>
        /// Logs the frame as two-digit hex bytes, such as a0 01 01 a2, and then writes it. A write
        /// exception is logged and reported as false.
        /// </summary>
        private bool beginSend(KeyValuePair<LkusOrderEnum, List<byte>> k, LkusAddressEnum sign = LkusAddressEnum.defAddress)
        {
            List<byte> ordJoint = buildOrd(k, sign);
            try
            {
                AlandCommon.Logger.Info(
                    "开始发送指令： " + k.Key + "  ordByte：" + string.Join(
                        " ", ordJoint.ConvertAll<string>(delegate (byte t) { return t.ToString("x2"); })
                       )

                    );
                serialPort.Write(ordJoint.ToArray(), 0, ordJoint.Count);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the header, address and command bytes, followed by a checksum equal to the low
        /// byte of their sum. The list in k.Value is never read, so a null payload is accepted.
        /// With address 1 and command 1 the sum is 0xA0+1+1 = 0xA2, giving a0 01 01 a2. A sum past
        /// 0xFF, such as 0xA0+0xFF+0xFF = 0x29E, keeps only 0x9E.
        /// </summary>
        public List<byte> buildOrd(KeyValuePair<LkusOrderEnum, List<byte>> k, LkusAddressEnum sign = LkusAddressEnum.defAddress)
        {
            List<byte> ordJoint = new List<byte>();
            uint bccByte = 0;
            ordJoint.Add(this.dataHead);
            bccByte += dataHead;
            ordJoint.Add((byte)sign);
            bccByte += (byte)sign;
            ordJoint.Add((byte)k.Key);
            bccByte += (byte)k.Key;
            // BitConverter puts the least significant byte first on little-endian hosts, so
            // First() is the low byte of the sum.
            ordJoint.Add(BitConverter.GetBytes(bccByte).First());
            return ordJoint;
        }




        private void openSerialPort()
        {
            try
            {
                if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }


        /// <summary>
        /// Copies the configuration onto the port. The stop-bits integer is cast to the StopBits
        /// enum, where 0 is None, 1 is One, 2 is Two and 3 is OnePointFive. Parity and stop bits
        /// keep their current values when the configured value matches no case.
        /// </summary>
        public SerialPort initSerialPort(SerialPort serialPort, YkusSerialPortConfig portConfig)
        {
            // The parity text must match an enum name exactly, including case, such as None or
            // Even.
            if (Parity.None.ToString().Equals(portConfig.Parity))
            {
                serialPort.Parity = Parity.None;
            }
            else if (Parity.Odd.ToString().Equals(portConfig.Parity))
            {
                serialPort.Parity = Parity.Odd;
            }
            else if (Parity.Even.ToString().Equals(portConfig.Parity))
            {
                serialPort.Parity = Parity.Even;
            }
            else if (Parity.Mark.ToString().Equals(portConfig.Parity))
            {
                serialPort.Parity = Parity.Mark;
            }
            else if (Parity.Space.ToString().Equals(portConfig.Parity))
            {
                serialPort.Parity = Parity.Space;
            }

            //上面的写法是为了 设置值发生改变处发异常
            //初始化 StopBits
            if (StopBits.None.Equals((StopBits)portConfig.StopBits))
            {
                serialPort.StopBits = StopBits.None;
            }
            else if (StopBits.One.Equals((StopBits)portConfig.StopBits))
            {
                serialPort.StopBits = StopBits.One;
            }
            else if (StopBits.OnePointFive.Equals((StopBits)portConfig.StopBits))
            {
                serialPort.StopBits = StopBits.OnePointFive;
            }
            else if (StopBits.Two.Equals((StopBits)portConfig.StopBits))
            {
                serialPort.StopBits = StopBits.Two;
            }
            serialPort.PortName = portConfig.PortName;
            serialPort.BaudRate = portConfig.BaudRate;
            serialPort.DataBits = portConfig.DataBits;
            serialPort.WriteTimeout = portConfig.WriteTimeout;
            serialPort.ReadTimeout = portConfig.ReadTimeout;
            serialPort.ReadBufferSize = portConfig.ReadBufferSize;
            return serialPort;
        }

        public IYkusSerial<IAbstractFactory<KeyValuePair<LkusOrderEnum, List<byte>>, LkusAddressEnum>> createIYkusSerial()
        {
            // Links the new wrapper to this factory and subscribes its callBack to the static
            // completion event, so the wrapper receives every reply.
            V ykusSerial = new V { ykusFactory = this };
            receiveCompleteEvent += ykusSerial.callBack;
            return ykusSerial;
        }

        public T receive<T>()
        {
            // Always returns the default value; replies are delivered through the completion event
            // instead.
            return default(T);
        }

        public void Dispose()
        {
            // Clears buffered data and closes the port if it is open. globalReceived must be
            // non-null, which holds only when the constructor opened the port.
            globalReceived.Clear();
            packageLength = 0;
            if (serialPort != null && serialPort.IsOpen)
            {
                serialPort.Close();
            }
        }
    }
}
