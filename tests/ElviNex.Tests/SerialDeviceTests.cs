/*
 * Exercises the SY fingerprint module and the relay board driver against the simulators of the
 * shared SerialLines fixture. The fingerprint tests call SyChipSerial commands and take the
 * module's replies in order through nextAck, which checks the command each reply belongs to and
 * returns its response bytes; where a command succeeds the tests expect 0 as the first byte.
 * Module state (templates, registers, password, the pressed finger) is set and read on the
 * simulator directly. The relay tests go through LkusBusiness.Instance and watch the board
 * simulator's relay flag and received command bytes. Switches such as answers and port names are
 * set back within the test that changed them, because the fixture is shared.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Aland.Device;
using Elremex.Browser.Common.JsEvent.Lkus;
using Xunit;
using Zallaro.Serial;
using Zallaro.Serial.FingerModule.Sy;
using Zallaro.Serial.Lcus;
using Zallaro.Serial.Lcus.Ykus;

namespace ElviNex.Tests
{
    [Collection("serial")]
    public class SyFingerModuleTests
    {
        private readonly SerialLines lines;
        /// <summary>
        /// Read on every use, so it follows whatever module DeviceCenter holds at the time.
        /// </summary>
        private SyChipSerial chip => DeviceCenter.Instance.syFinger.syChipSerial;

        public SyFingerModuleTests(SerialLines lines)
        {
            this.lines = lines;
            // quiet reopens the module's line if an earlier test closed it and drains leftover
            // replies, so this test's nextAck calls see only its own replies.
            lines.quiet();
        }

        /// <summary>
        /// Sends a download command with no data, then the bytes in packets of DataPackageLength,
        /// each flagged as continuing except the last, flagged as the end, then store(1, index).
        /// With a packet length of 128, a 600-byte template goes as 128, 128, 128, 128 and 88.
        /// Packets are not acked here, so node() is called and the loop sleeps 50 ms between them.
        /// </summary>
        private void storeTemplate(ushort index, byte[] template)
        {
            chip.downChr(1, null, SySignCode.orderSign);
            Assert.Equal(0, lines.nextAck(SyOrderEnum.CLENT_CMD_DOWN_CHAR)[0]);
            List<byte> data = template.ToList();
            while (data.Count > 0)
            {
                int n = System.Math.Min(SerialPortConfig.instance.DataPackageLength, data.Count);
                List<byte> packet = data.GetRange(0, n);
                data.RemoveRange(0, n);
                chip.downChr(1, packet, data.Count > 0 ? SySignCode.SLAVE_ACK_CONT_PACK : SySignCode.SLAVE_ACK_END_PACK);
                DeviceCenter.Instance.syFinger.iFingerFactory.node();
                Thread.Sleep(50);
            }
            chip.store(1, index);
            Assert.Equal(0, lines.nextAck(SyOrderEnum.CLENT_CMD_STORE_CHAR)[0]);
        }

        [Fact]
        public void SetsSystemParametersAndEmptiesTheLibraryAsInitSerialDoes()
        {
            // A template placed in the simulator beforehand must be gone after empty().
            lines.sy.templates[7] = new byte[] { 1, 2, 3 };
            // Each FIRST_ACK is consumed unchecked so that the empty() ack is the next reply.
            chip.setSysPara(new List<byte> { (byte)ChipParamEnum.波特率, (byte)(SerialPortConfig.instance.BaudRate / 9600) });
            lines.nextAck(SyOrderEnum.FIRST_ACK);
            chip.setSysPara(new List<byte> { (byte)ChipParamEnum.数据包大小, (byte)(SerialPortConfig.instance.DataPackageLength / 64) });
            lines.nextAck(SyOrderEnum.FIRST_ACK);
            chip.setSysPara(new List<byte> { (byte)ChipParamEnum.安全等级, (byte)SerialPortConfig.instance.SafetyLevel });
            lines.nextAck(SyOrderEnum.FIRST_ACK);
            chip.empty();
            Assert.Equal(0, lines.nextAck(SyOrderEnum.CLENT_CMD_EMPTY_CHAR)[0]);

            // The registers hold the quotients sent above, so these checks pass only for matching
            // config, such as BaudRate 57600 / 9600 = 6 and DataPackageLength 256 / 64 = 4.
            Assert.Equal(6, lines.sy.registers[4]);
            Assert.Equal(4, lines.sy.registers[6]);
            Assert.Equal(3, lines.sy.registers[5]);
            Assert.Empty(lines.sy.templates);
        }

        [Fact]
        public void DownloadsATemplateInDataPacketsAndStoresItThenDeletesIt()
        {
            // i * 7 wraps past 255, giving a varied pattern the simulator must store unchanged at
            // 12.
            byte[] template = Enumerable.Range(0, 600).Select(i => (byte)(i * 7)).ToArray();
            storeTemplate(12, template);
            Assert.Equal(template, lines.sy.templates[12]);

            chip.deletChar(12, 1);
            Assert.Equal(0, lines.nextAck(SyOrderEnum.DeletChar)[0]);
            Assert.False(lines.sy.templates.ContainsKey(12));
        }

        [Fact]
        public void EnrolsByAutoLoginWithProgressThenUploadsTheTemplate()
        {
            byte[] finger = Enumerable.Range(0, 300).Select(i => (byte)(i * 3 + 1)).ToArray();
            // Every press returns these 300 bytes, which the upload below must give back
            // unchanged.
            lines.sy.press = () => finger;
            chip.autoLogin(20, 3, 18);
            var progress = new List<List<byte>>();
            List<byte> ack;
            // Progress replies have three bytes; the loop stops at the first reply that is not
            // three bytes long or whose third byte is 0xF2, and 0,3,1 and 0,3,2 must appear on the
            // way.
            do
            {
                ack = lines.nextAck(SyOrderEnum.AutoLog);
                progress.Add(ack);
            }
            while (ack.Count == 3 && ack[2] != 0xF2);
            Assert.Contains(progress, a => a.SequenceEqual(new byte[] { 0, 3, 1 }));
            Assert.Contains(progress, a => a.SequenceEqual(new byte[] { 0, 3, 2 }));
            Assert.Equal(new byte[] { 0, 6, 0xF2 }, ack);

            // Index 20 is the first argument given to autoLogin.
            chip.loadChar(1, 20);
            Assert.Equal(0, lines.nextAck(SyOrderEnum.LoadChar)[0]);
            chip.upChar(1);
            Assert.Equal(0, lines.nextAck(SyOrderEnum.UpChar)[0]);
            var uploaded = new List<byte>();
            Dictionary<SySignCode, List<byte>> rs;
            // Data arrives as raw replies whose first value is a chunk, joined until a reply
            // carries FinalPkg; no reply within 3 s leaves rs null and fails here.
            do
            {
                rs = lines.next(out _);
                uploaded.AddRange(rs.Values.First());
            }
            while (!rs.ContainsKey(SySignCode.FinalPkg));
            Assert.Equal(finger, uploaded);
        }

        [Fact]
        public void AutoSearchGivesTheIndexOfAHitAndSaysSoOnAMiss()
        {
            byte[] known = { 9, 8, 7, 6, 5, 4 };
            // A hit on index 0x0102 is reported as the bytes 1 and 2 after the first two reply
            // bytes.
            storeTemplate(0x0102, known);
            lines.sy.press = () => known;
            chip.autoSearch(3, 0xFFFF, 5);
            List<byte> ack;
            // Replies with first byte 0 and second byte 0 or 1 are skipped as intermediate steps.
            do
            {
                ack = lines.nextAck(SyOrderEnum.AutoIdentify);
            }
            while (ack[0] == 0 && ack[1] <= 1);
            Assert.Equal(new byte[] { 0, 5, 1, 2 }, ack.Take(4));

            // An unstored pattern misses; that reply comes under SyOrderEnum.自动搜索 and is exactly
            // 9, 5, the same first byte the range miss below gives.
            lines.sy.press = () => new byte[] { 1, 1, 1 };
            chip.autoSearch(3, 0xFFFF, 5);
            do
            {
                ack = lines.nextAck(SyOrderEnum.自动搜索);
            }
            while (ack[0] == 0 && ack[1] <= 1);
            Assert.Equal(new byte[] { 9, 5 }, ack);
        }

        [Fact]
        public void SearchesTheGivenRangeAndSetsTheGivenPassword()
        {
            byte[] known = { 4, 4, 2 };
            storeTemplate(30, known);
            chip.loadChar(1, 30);
            Assert.Equal(0, lines.nextAck(SyOrderEnum.LoadChar)[0]);
            // Searching from 0 to 100 finds index 30, sent as 0, 30 after the leading 0; starting
            // at 31 leaves it out.
            chip.controlSearch(1, 0, 100);
            Assert.Equal(new byte[] { 0, 0, 30, 0, 0x64 }, lines.nextAck(SyOrderEnum.Search));
            chip.controlSearch(1, 31, 100);
            Assert.Equal(new byte[] { 9 }, lines.nextAck(SyOrderEnum.Search));

            // The password reaches the simulator high byte first: 0x0A0B0C0D becomes 10, 11, 12,
            // 13.
            chip.setPwd(0x0A0B0C0D);
            Assert.Equal(0, lines.nextAck(SyOrderEnum.SetPwd)[0]);
            Assert.Equal(new byte[] { 10, 11, 12, 13 }, lines.sy.password);
        }

        [Fact]
        public void AnUnansweredCommandIsCancelledAndAFailedWriteHoldsNoLine()
        {
            // With the simulator silent, waits up to 13 s until it has received command byte 0x30
            // after templateNum, then turns answering back on.
            lines.sy.answers = false;
            chip.templateNum();
            Page.waitUntil(() => { lock (lines.sy.commands) { return lines.sy.commands.Contains(0x30); } }, 13000);
            lines.sy.answers = true;
            DeviceCenter.Instance.syFinger.iFingerFactory.node();

            // Renamed to a node that does not exist, the closed port cannot open, so send must
            // give 0; after the name is restored a new templateNum must still get its ack.
            SerialPort port = DeviceCenter.Instance.syFinger.iFingerFactory.serialPort;
            string name = port.PortName;
            port.Close();
            port.PortName = name + "-missing";
            Assert.Equal(0, DeviceCenter.Instance.syFinger.iFingerFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.TemplateNum, null), SySignCode.orderSign).Result);
            port.PortName = name;
            chip.templateNum();
            lines.nextAck(SyOrderEnum.TemplateNum);
        }

        [Fact]
        public void ThePortTakesTheStopBitsOfConfigIni()
        {
            // SerialLines writes StopBits=2 into config.ini; both the parsed config and the port
            // must carry it.
            Assert.Equal(2, SerialPortConfig.instance.StopBits);
            Assert.Equal(StopBits.Two, DeviceCenter.Instance.syFinger.iFingerFactory.serialPort.StopBits);
        }
    }

    [Collection("serial")]
    public class RelayBoardTests
    {
        private readonly SerialLines lines;

        public RelayBoardTests(SerialLines lines)
        {
            this.lines = lines;
            // Commands recorded by earlier tests on the shared board are cleared under the list's
            // lock.
            lock (lines.board.commands)
            {
                lines.board.commands.Clear();
            }
        }

        /// <summary>
        /// Polls up to 100 times 20 ms, about 2 s, for the board to have received the byte, then
        /// asserts it.
        /// </summary>
        private void waitFor(byte command)
        {
            for (int i = 0; i < 100 && !lines.board.commands.Contains(command); i++)
            {
                Thread.Sleep(20);
            }
            Assert.Contains(command, lines.board.commands);
        }

        [Fact]
        public void OpensAndClosesTheRelay()
        {
            LkusBusiness.Instance.open();
            // The relay flag is set on the board's side, so it is polled for up to 2 s after each
            // call.
            Page.waitUntil(() => lines.board.relayOn, 2000);
            LkusBusiness.Instance.close();
            Page.waitUntil(() => !lines.board.relayOn, 2000);
        }

        [Fact]
        public void CoupleBackReturnsTheBoardsAnswerOrZeroWithoutOne()
        {
            // When the board answers, each couple-back call returns 1 and the relay state is
            // already set on return.
            lines.board.answers = true;
            Assert.Equal(1, LkusBusiness.Instance.openCoupleBack());
            Assert.True(lines.board.relayOn);
            Assert.Equal(1, LkusBusiness.Instance.closeCoupleBack());
            Assert.False(lines.board.relayOn);

            // A silent board gives 0; answering is switched back on for the following checks and
            // tests.
            lines.board.answers = false;
            Assert.Equal(0, LkusBusiness.Instance.openCoupleBack());
            lines.board.answers = true;

            // An answer the simulator splits into pieces must still yield 1.
            lines.board.splitsAnswers = true;
            Assert.Equal(1, LkusBusiness.Instance.openCoupleBack());
            lines.board.splitsAnswers = false;
        }

        [Fact]
        public void ABoardWhoseLineDoesNotOpenCanStillBeSentToAndDisposed()
        {
            // The port name is shared static config, so finally restores it even if send or
            // Dispose throws.
            string name = YkusSerialPortConfig.instance.PortName;
            YkusSerialPortConfig.instance.PortName = name + "-missing";
            try
            {
                YkusFactory<YkusSerial> factory = new YkusFactory<YkusSerial>();
                factory.send(new KeyValuePair<LkusOrderEnum, List<byte>>(LkusOrderEnum.open, null), LkusAddressEnum.defAddress).Wait();
                factory.Dispose();
            }
            finally
            {
                YkusSerialPortConfig.instance.PortName = name;
            }
        }

        [Fact]
        public void TurningOffAlertsSendsTheStopCommand()
        {
            // The board must receive command byte 0x04 within about 2 s.
            LkusBusiness.Instance.turnOffAlerts();
            waitFor(0x04);
        }
    }
}
