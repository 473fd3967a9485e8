/*
 * Drives a fingerprint chip over a serial port and keeps only one command in flight at a time.
 * send takes a static semaphore, buildOrd frames the command, and beginSend writes it and starts a
 * one-second timer. The DataReceived handler appends bytes to globalReceived, and handleReceived
 * pulls complete frames out through PackageTesting, then raises the static receiveCompleteEvent
 * tagged with the current command. The semaphore and canSendCmd stay taken until node or Dispose
 * releases them; after ten timer ticks without that, the timer calls node and sends Cancel. These
 * flags, the semaphore and the event are static in a generic class, so all instances of one
 * constructed SyFactory<V> type share a single copy.
 */
using AlandCommon;
using Zallaro.Serial.FingerModule.Sy;
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;

namespace Zallaro.Serial.FingerModule.Sy
{
    public partial class SyFactory<V> : IFingerAbstractFactory<V, KeyValuePair<SyOrderEnum, List<byte>>, SySignCode>
            where V : ISynoChipSerial<IAbstractFactory<KeyValuePair<SyOrderEnum, List<byte>>, SySignCode>>, new()
    {

        /// <summary>
        /// One permit, held from a successful send until node or Dispose, so a second send on any
        /// instance of the same SyFactory&lt;V&gt; blocks in WaitOne. Release is called only while
        /// canSendCmd is false, because releasing a full Semaphore(1,1) throws
        /// SemaphoreFullException.
        /// </summary>
        public static Semaphore semaphore = new Semaphore(1, 1);
        /// <summary>
        /// Null when the config was not ready, or when the newly created port already reported
        /// itself open.
        /// </summary>
        public SerialPort serialPort { get; set; }

        /// <summary>
        /// Raised by handleReceived once per complete frame, with the command stamped by send;
        /// because it is static, its subscribers hear frames from every instance of this
        /// constructed type.
        /// </summary>
        public static event ReceiveInfoDelegate receiveCompleteEvent;
        /// <summary>
        /// Created only when the constructor opens the port; node and Dispose empty it.
        /// </summary>
        public Queue<KeyValuePair<SyOrderEnum, List<byte>>> ordQueue { get; set; }
        /// <summary>
        /// Cleared by send, node and Dispose; handleReceived builds and passes its own local
        /// dictionary instead of this one.
        /// </summary>
        public Dictionary<SySignCode, List<byte>> response { get; set; }
        /// <summary>
        /// Receive buffer shared by the DataReceived thread and by send; both, and PackageTesting
        /// through handleReceived, lock on this list object.
        /// </summary>
        public List<byte> globalReceived { get; set; }
        /// <summary>
        /// Command of the frame last written by send; handleReceived reports every parsed frame
        /// against it, and timerMethod compares it with Cancel.
        /// </summary>
        private static SyOrderEnum curntComds { get; set; }
        private static bool canReceived { get; set; } = true;
        /// <summary>
        /// False from a successful send until node or Dispose; while it is false, send returns 2
        /// without writing, and the semaphore is known to be held.
        /// </summary>
        private static bool canSendCmd { get; set; } = true;
        /// <summary>
        /// Created on the first beginSend and restarted by each later one; its ticks drive the
        /// timeout countdown in timerMethod.
        /// </summary>
        public Timer timer { get; set; }

        /// <summary>
        /// Bytes read since send last reset it to zero; the DataReceived handler adds each read
        /// count.
        /// </summary>
        public int packageLength
        {
            get;
            set;
        }


        /// <summary>
        /// 默认数据包设置
        /// </summary>
        public List<byte> dataHead { get; set; } = new List<byte> { 0xef, 0x01 };
        /// <summary>
        /// Four bytes written right after dataHead in every frame that buildOrd builds.
        /// </summary>
        public List<byte> address { get; set; } = new List<byte> { 0xff, 0xff, 0xff, 0xff };
        public List<byte> pwd { get; set; } = new List<byte> { 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Ticks left before timeout. resetRuntime sets it to 10 and the timer ticks every 1000 ms,
        /// so Cancel goes out about ten seconds after a send that no node call follows.
        /// </summary>
        public int second { get; set; } = 10;

        /// <summary>
        /// 标记校验是否通过
        /// </summary>
        public bool status { get; set; } = true;

        /// <summary>
        /// A port is created, configured and opened only when SerialPortConfig.instance.result is
        /// true; otherwise serialPort, ordQueue and globalReceived stay null. Any exception is
        /// logged and rethrown.
        /// </summary>
        public SyFactory() 
        {
            try
            {
                if (SerialPortConfig.instance.result)
                {
                    serialPort = new SerialPort();
                    initSerialPort(serialPort, SerialPortConfig.instance);
                    if (serialPort.IsOpen)
                    {
                        Logger.Info("SyFactory: 初始化串口时，该串口已经打开");
                        serialPort = null;
                    }
                    else
                    {
                        serialPort.Open();
                        ordQueue = new Queue<KeyValuePair<SyOrderEnum, List<byte>>>();
                        globalReceived = new List<byte>();
                        // Reads everything the port has buffered, appends it under the list lock,
                        // then parses as many whole frames as the buffer now holds.
                        serialPort.DataReceived += (send, args) =>
                        {
                            int num = serialPort.BytesToRead;
                            byte[] bytes = new byte[num];
                            serialPort.Read(bytes, 0, num);
                            packageLength += num;
                            lock (globalReceived)
                            {
                                globalReceived.AddRange(bytes);
                            }
                            handleRecv(globalReceived);
                        }; //自动接收数据
                        serialPort.ErrorReceived += (send, args) =>
                        {
                            Logger.Error("串口接收数据失败" + args.ToString());
                        };
                    }
                }
                else
                {
                    Logger.Info("SyFactory: 初始化串口时，串口设置没有初始化");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw ex;
            }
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
        /// Parity is matched by enum name text, so "Even" becomes Parity.Even, and a string
        /// matching none leaves the port's current parity. StopBits is cast from the numeric config
        /// value and compared the same way.
        /// </summary>
        public SerialPort initSerialPort(SerialPort serialPort, SerialPortConfig portConfig)
        {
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

        /// <summary>
        /// Reopens the send gate: it empties ordQueue, releases the semaphore only if a command was
        /// in flight, stops the timer, then sets canSendCmd true. Checking canSendCmd before
        /// resetting it keeps Release from running on a semaphore that is already free.
        /// </summary>
        public void node()
        {
            if (ordQueue != null && ordQueue.Count > 0)
            {
                ordQueue.Clear();
            }
            if (!canSendCmd)
            {
                semaphore.Release();
            }
            if (timer != null)
            {
                timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            canSendCmd = true;
            response = null;
        }

        public T receive<T>()
        {
            return default(T);
        }

        /// <summary>
        /// Returns 0 when the write fails, 1 when the frame was written and now awaits a reply, and
        /// 2 when another command is still in flight. Nothing is awaited, so it completes
        /// synchronously, and WaitOne blocks the calling thread.
        /// </summary>
        public async Task<int> send(KeyValuePair<SyOrderEnum, List<byte>> k, SySignCode sign = SySignCode.orderSign)
        {
            int rs = 0;
            if (!serialPort.IsOpen)
            {
                openSerialPort();
            }
            if (canSendCmd)
            {
                // Waits with no timeout until node or Dispose frees the permit; the receive state
                // is reset only after the permit is taken, so bytes left from the previous command
                // are dropped.
                semaphore.WaitOne(Timeout.Infinite);
                response = null;
                packageLength = 0;
                lock (globalReceived)
                {
                    globalReceived.Clear();
                }
                status = true;

                if (!beginSend(k, sign))
                {
                    // The permit must be returned here: canSendCmd is still true, so node would
                    // not release it.
                    semaphore.Release();
                    return rs;
                }
                canSendCmd = false;
                curntComds = k.Key;
                rs = 1;
            }
            else
            {
                buildOrd(k, sign);
                Logger.Info("无法发送指令14： " + k.Key + " 等待上一个指令应答");
                rs = 2;
            }
            return rs;
        }

        /// <summary>
        /// The timer is armed before the write, so a device that never answers still times out; if
        /// Write throws, the timer is stopped and the false result makes send return its permit.
        /// </summary>
        private bool beginSend(KeyValuePair<SyOrderEnum, List<byte>> k, SySignCode sign = SySignCode.orderSign)
        {//指令、数据包标号 本次数据包+指令包长度、数据内容（指令代码、内容）、校验和

            List<byte> ordByte = buildOrd(k, sign);
            if (sign == SySignCode.orderSign)
            {
                Logger.Info("开始发送指令： " + k.Key + "  ordByte：" + string.Join(" ", ordByte.ConvertAll(t => t.ToString("x2"))));
            }
            if (timer == null)
            {
                // Created stopped, with an Infinite due time; the Change call below arms it so the
                // first tick comes after 1000 ms.
                timer = new Timer(timerMethod, null, Timeout.Infinite, 1000);
            }
            resetRuntime();
            timer.Change(1000, 1000);
            try
            {
                serialPort.Write(ordByte.ToArray(), 0, ordByte.Count);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                return false;
            }
            return true;
        }
        private void resetRuntime()
        {
            second = 10;
        }
        /// <summary>
        /// On the tick where second drops to 0, it stops the timer, restores 10 and, unless the
        /// pending command is already Cancel, calls node to free the gate and sends Cancel through
        /// send. Without node first, send would see canSendCmd false and return 2.
        /// </summary>
        private async void timerMethod(object obj)
        {
            if (--second <= 0)
            {
                // 发送取消命令
                Console.WriteLine("命令已执行10秒 发送取消指令");
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                resetRuntime();
                // Keeps a Cancel that timed out from sending yet another Cancel.
                if (curntComds == SyOrderEnum.Cancel)
                {
                    return;
                }
                node();
                await send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.Cancel, null), SySignCode.orderSign);
            return;
            }
            Console.WriteLine("定时器：" + second);
        }


        /// <summary>
        /// Builds a command frame and writes it immediately, bypassing the semaphore, canSendCmd,
        /// the timer and curntComds.
        /// </summary>
        public void sendCancel(SyOrderEnum ord, List<byte> paramByte)
        {
            List<byte> k = buildOrd(new KeyValuePair<SyOrderEnum, List<byte>>(ord, paramByte));
            serialPort.Write(k.ToArray(), 0, k.Count);
        }


        /// <summary>
        /// Frame layout: EF 01, address, sign, big-endian length, a command byte for orderSign,
        /// payload, then checksum. Length counts the two checksum bytes plus the command byte and
        /// payload. For example, Cancel with no payload has length 0x0003 and checksum
        /// 0x01+0x00+0x03+0x30 = 0x34, giving EF 01 FF FF FF FF 01 00 03 30 00 34.
        /// </summary>
        public List<byte> buildOrd(KeyValuePair<SyOrderEnum, List<byte>> k, SySignCode sign = SySignCode.orderSign)
        {
            uint checkSum = 0;
            List<byte> ordByte = new List<byte>();
            ordByte.AddRange(dataHead);
            ordByte.AddRange(address);
            ordByte.Add((byte)sign);
            checkSum += (byte)sign;
            UInt16 length = 0x02;
            if (sign == SySignCode.orderSign)
            {
                length += 0x01;
            }
            if (k.Value != null && k.Value.Count > 0)
            {
                length += UInt16.Parse(k.Value.Count.ToString());
            }
            byte[] lengthByte = BitConverter.GetBytes(length);
            // BitConverter gives host byte order, so reversing yields big-endian on a
            // little-endian host. The Sum call below is used only for its lambda, which adds each
            // length byte to checkSum.
            ordByte.AddRange(lengthByte.Reverse());
            lengthByte.Sum(item => { checkSum += item; return checkSum; });
            if (sign == SySignCode.orderSign)
            {
                ordByte.Add((byte)k.Key);
                checkSum += (byte)k.Key;
            }
            // A command frame with no payload has a length of exactly 3, so a null or empty Value
            // is never appended.
            if (length > 0x03)
            {
                ordByte.AddRange(k.Value);
                k.Value.Sum(item => { checkSum += item; return checkSum; });
            }
            // The reversed four-byte checksum is big-endian on a little-endian host; bytes 2 and 3
            // are its low 16 bits, so anything past 0xFFFF is dropped.
            ordByte.AddRange(BitConverter.GetBytes(checkSum).Reverse().ToList().GetRange(0x02, 0x02));
            return ordByte;
        }
        public void handleRecv(List<byte> receivedParam)//消息处理
        {
            handleReceived(receivedParam);
        }
        /// <summary>
        /// Pulls one whole frame out of the buffer under its lock, then passes the event the bytes
        /// between the length field and the checksum, keyed by the sign byte at offset 6. For
        /// example, EF 01 FF FF FF FF 07 00 03 00 00 0A has length 3, so key 0x07 maps to [00]. It
        /// recurses while bytes remain and stops when PackageTesting finds no complete frame.
        /// </summary>
        private void handleReceived(List<byte> received)
        {
            List<byte> packageData;
            lock (received)
            {
                packageData = PackageTesting(received);
            }
            if (packageData != null)
            {
                byte dat = packageData[6];//确认码
                // Length is big-endian at offsets 7 and 8 and includes the two checksum bytes,
                // hence the length - 2 payload bytes taken below.
                UInt16 length = BitConverter.ToUInt16(packageData.GetRange(7, 2).ToArray().Reverse().ToArray(), 0x00);//数据包的长度
                if ((packageData.Count - 9) >= length)
                {
                    Dictionary<SySignCode, List<byte>> response = null;
                    if (response == null)
                    {
                        response = new Dictionary<SySignCode, List<byte>>();
                    }
                    if (response.ContainsKey((SySignCode)dat))
                    {
                        List<byte> rsbyte = null;
                        response.TryGetValue((SySignCode)dat, out rsbyte);
                        if (rsbyte != null)
                        {
                            response[(SySignCode)dat] = rsbyte.Concat(packageData.GetRange(9, length - 2)).ToList();
                        }
                    }
                    else
                    {
                        response.Add((SySignCode)dat, packageData.GetRange(9, length - 2));
                    }
                    // Subscribers run on the receiving thread, before any further frame is parsed.
                    receiveCompleteEvent(curntComds, response);//接收事件通知 
                    response = null;
                    if (received.Count > 0)
                    {
                        handleReceived(received);
                    }
                }
                else
                {
                    Console.WriteLine("业务执行包长度不够：" + (received.Count - 0x09) + "   ------------    " + length);
                }
            }
        }



        /// <summary>
        /// Find's lambda walks the buffer with its own position counter. A candidate start is a
        /// 0xEF or 0x01 byte followed by another such byte, with at least 12 bytes from it; the
        /// length read at offsets 7 and 8 must also be fully present, and then 9 + length bytes are
        /// copied. Find then yields that non-zero header byte, so the branch runs, and with no hit
        /// it returns 0.
        /// </summary>
        private List<byte> PackageTesting(List<byte> globalReceived)
        {
            int lastIndex = 0x00, length = 0x00, position = -1;
            List<byte> result = null;
            if (globalReceived.Find(elem =>
                {
                    position++;
                    if (dataHead.Contains(elem))
                    {
                        lastIndex = position;
                        if (((lastIndex + 0x01) < globalReceived.Count) && (dataHead.Contains(globalReceived[lastIndex + 0x01])))
                        {
                            if ((globalReceived.Count - (lastIndex + 0x01)) >= 0x0b)//是否超过指令的长度
                            {
                                length = BitConverter.ToUInt16(globalReceived.GetRange(lastIndex + 0x07, 0x02).ToArray().Reverse().ToArray(), 0x00);
                                if ((globalReceived.Count - (lastIndex + 0x09)) >= length)
                                {
                                    result = new List<byte>();
                                    result.AddRange(globalReceived.GetRange(lastIndex, 0x09 + length));
                                    return true;
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }) > 0)
            {
                if (globalReceived != null && globalReceived.Count > 0x00)
                {
                    // Removes the extracted frame from the shared buffer; any bytes before
                    // lastIndex stay in place.
                    globalReceived.RemoveRange(lastIndex, 0x09 + length);
                }
                if (result != null && result.Count > 0x00)//校验包的和是否正确
                {
                    // Sums from the sign byte up to the checksum in a UInt16 that wraps, then
                    // compares the total with the trailing big-endian pair. A mismatch only sets
                    // status false and logs; the frame is still returned.
                    UInt16 result2 = 0x00;
                    for (int i = 0x06; i < (result.Count - 0x02); i++)
                    {
                        result2 += result[i];
                    }
                    UInt16 history = BitConverter.ToUInt16(result.GetRange(result.Count - 0x02, 0x02).ToArray().Reverse().ToArray(), 0x00);
                    if (history != result2)
                    {
                        status = false;
                        Logger.Info("校验错误 计算值：" + result2 + "  实际值：" + history);
                    }
                }
            }
            return result;
        }


        #region 发送队列中的指令

        /// <summary>
        /// Sends the sendQueue code, 0xE1, with no payload through send, so it obeys the same
        /// one-in-flight gate.
        /// </summary>
        public async void sendOrdQueue()
        {
            await send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.sendQueue, null), SySignCode.orderSign);
        }

        #endregion

        #region 控制器日志控制台打印方法

        /// <summary>
        /// Prints each response entry as its key and its payload in two-digit hex.
        /// </summary>
        public void consoleLog(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            foreach (var item in rs)
            {
                Console.WriteLine("发送指令:" + curntComd + " 响应指令：" + item.Key + "  响应内容：" + string.Join(" ", item.Value.ConvertAll(t => t.ToString("x2"))));
            }
        }

        public void consoleLog(SyOrderEnum curntComd, List<byte> received)
        {
            Console.WriteLine("数据接收——指令:" + curntComd + " 接收长度：" + received.Count + " 原始数据：" + string.Join(" ", received.ConvertAll(t => t.ToString("x2"))));
        }
        #endregion

        #region 内存回收
        /// <summary>
        /// Closes the port and returns the shared state to idle: it releases the permit only when a
        /// command was in flight, reopens the gate, clears curntComds and disposes the timer.
        /// Because these fields are static, this also unblocks other instances of the same type.
        /// </summary>
        public void Dispose()
        {
            if (serialPort != null && serialPort.IsOpen)
            {
                serialPort.Close();
            }
            if (ordQueue != null && ordQueue.Count > 0)
            {
                ordQueue.Clear();
            }
            response = null;
            if (!canSendCmd)
            {
                semaphore.Release();
            }
            canSendCmd = true;
            curntComds = default(SyOrderEnum);
            timer?.Dispose();
            timer = null;
        }




        #endregion

        /// <summary>
        /// Its signature matches ISynoChipSerial.callBack, so such a method can be added to
        /// receiveCompleteEvent.
        /// </summary>
        public delegate void ReceiveInfoDelegate(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs);
    }
}
