/*
 * Packs arguments for a serial chip's commands into byte payloads and hands each one to an
 * injected factory's send method. Each public method builds a List<byte> or passes null, pairs it
 * with an SyOrderEnum value, and calls send, mostly tagged SySignCode.orderSign. Multi-byte values
 * are written most significant byte first by reversing BitConverter output. The factory must be
 * assigned through syFactory before any command is sent. Responses come back through callBack,
 * which raises the static callBackOfRes event that every instance shares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zallaro.Serial.FingerModule.Sy
{
    /// <summary>
    /// Stateless apart from the factory reference, so several instances with different factories
    /// can coexist. They still share one event, though.
    /// </summary>
    public class SyChipSerial : ISynoChipSerial<IAbstractFactory<KeyValuePair<SyOrderEnum, List<byte>>, SySignCode>>
    {
        /// <summary>
        /// Handler signature for responses: the command the response belongs to, plus byte lists
        /// keyed by sign code.
        /// </summary>
        public delegate void CallBackOfRes(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs);

        /// <summary>
        /// The event is static, so one subscription list serves the whole process. A handler
        /// attached once receives responses raised by every SyChipSerial instance.
        /// </summary>
        public static event CallBackOfRes callBackOfRes;

        /// <summary>
        /// Backing store for syFactory. It is null until the property is set, and every sender
        /// except setSysPara dereferences it without a check.
        /// </summary>
        private IAbstractFactory<KeyValuePair<SyOrderEnum, List<byte>>, SySignCode> subSyFactory;

        /// <summary>
        /// Plain pass-through with no validation, so null can be assigned and later sends will then
        /// fail.
        /// </summary>
        public IAbstractFactory<KeyValuePair<SyOrderEnum, List<byte>>, SySignCode> syFactory
        {
            get
            {
                return subSyFactory;
            }
            set
            {
                subSyFactory = value;
            }
        }

        /// <summary>
        /// Builds a five-byte payload of indexId high and low, num, then ctl_params high and low.
        /// For example, indexId 0x0012, num 3 and ctl_params 0x0001 give 00 12 03 00 01 on a
        /// little-endian host.
        /// </summary>
        public void controlAutoLogin(ushort indexId, byte num, ushort ctl_params)
        {
            List<byte> pars = new List<byte>();

            // BitConverter returns host byte order, which is low byte first on little-endian
            // machines, so Reverse puts the high byte first. The same pattern is used for every
            // ushort and uint below.
            pars.AddRange(BitConverter.GetBytes(indexId).Reverse());
            pars.Add(num);
            pars.AddRange(BitConverter.GetBytes(ctl_params).Reverse());
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.AutoLogin, pars), SySignCode.orderSign);
        }

        /// <summary>
        /// Alias that keeps the public name while the packing lives in controlAutoLogin.
        /// </summary>
        public void autoLogin(ushort indexId, byte num, ushort ctl_params)
        {
           controlAutoLogin(indexId,num, ctl_params);
        }

        /// <summary>
        /// Field order differs from controlAutoLogin: wait time, count, two-byte id, then the
        /// repetition flag, five bytes in all. Keep the order exactly as the chip command expects.
        /// </summary>
        public void controlAutoLoginStabLight(byte theWaitingTime, byte num, ushort indexId, byte repetitionSign)
        {
            List<byte> pars = new List<byte>();
            pars.Add(theWaitingTime);
            pars.Add(num);
            pars.AddRange(BitConverter.GetBytes(indexId).Reverse());
            pars.Add(repetitionSign);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.AutoLoginStabLight, pars), SySignCode.orderSign);
        }

        /// <summary>
        /// Sends the command with a null payload instead of a list, unlike the parameterised
        /// overload above.
        /// </summary>
        public void autoLoginStabLight()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.AutoLoginStabLight, null), SySignCode.orderSign);
        }

        /// <summary>
        /// Five bytes: security level, then indexId and ctl_params, each high byte first.
        /// </summary>
        public void controlAutoSearch(byte securitylevel, ushort indexId, ushort ctl_params)
        {
            List<byte> v = new List<byte>();
            v.Add(securitylevel);
            v.AddRange(BitConverter.GetBytes(indexId).Reverse());
            v.AddRange(BitConverter.GetBytes(ctl_params).Reverse());

            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.AutoSearch, v), SySignCode.orderSign);
        }

        /// <summary>
        /// Parameterless overload that sends a null payload; the three-argument overload below
        /// routes through controlAutoSearch.
        /// </summary>
        public void autoSearch()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.AutoSearch, null), SySignCode.orderSign);
        }

        public void autoSearch(byte grades, ushort idNum, ushort param)
        {
            controlAutoSearch(grades, idNum, param);
        }

        /// <summary>
        /// Five bytes: wait time, then the two-byte start id and the two-byte count.
        /// </summary>
        public void controlAutoSearchWithEcho(byte theWaitingTime, ushort startId, ushort num)
        {
            List<byte> v = new List<byte>();
            v.Add(theWaitingTime);
            v.AddRange(BitConverter.GetBytes(startId).Reverse());
            v.AddRange(BitConverter.GetBytes(num).Reverse());
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.AutoSearchWithEcho, v), SySignCode.orderSign);
        }

        public void autoSearchWithEcho(byte theWaitingTime, ushort startId, ushort num)
        {
            controlAutoSearchWithEcho(theWaitingTime, startId, num);
        }

        public void burnCode()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.BurnCode, null), SySignCode.orderSign);
        }

        /// <summary>
        /// All three arguments are single bytes. The reserved byte is still sent, so the payload is
        /// always three bytes long.
        /// </summary>
        public void controlCmdLedControl(byte beginColor, byte endColor, byte reserved)
        {
            List<byte> v = new List<byte>();
            v.Add(beginColor);
            v.Add(endColor);
            v.Add(reserved);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.CmdLEDControl, v), SySignCode.orderSign);
        }

        public void cmdLEDControl()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.CmdLEDControl, null), SySignCode.orderSign);
        }

        /// <summary>
        /// Four bytes: start index, then count. For example, indexId 5 and count 1 give 00 05 00 01
        /// on a little-endian host.
        /// </summary>
        public void controlDeletChar(ushort indexId, ushort count)
        {
            List<byte> v = new List<byte>();
            v.AddRange(BitConverter.GetBytes(indexId).Reverse());
            v.AddRange(BitConverter.GetBytes(count).Reverse());
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.DeletChar, v), SySignCode.orderSign);
        }

        public void deletChar(ushort indexId, ushort count)
        {
            controlDeletChar(indexId, count);
        }

        /// <summary>
        /// The sign selects what is sent. With orderSign only bufferId goes out and fingerData is
        /// ignored, so it may be null. With any other sign only the fingerData bytes go out and
        /// bufferId is ignored. In that case fingerData must not be null, because AddRange throws
        /// ArgumentNullException.
        /// </summary>
        public void controlDownChr(byte bufferId, List<byte> fingerData, SySignCode sign = SySignCode.orderSign)
        {
            List<byte> v = new List<byte>();
            if (sign == SySignCode.orderSign)
            {
                v.Add(bufferId);
            }
            else
            {
                v.AddRange(fingerData);
            }
            // The caller's sign is forwarded to send, unlike the other commands, which hard-code
            // orderSign.
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.DownChr, v), sign);
        }

        public void downChr(byte bufferId, List<byte> fingerData, SySignCode sign = SySignCode.orderSign)
        {
            controlDownChr(bufferId, fingerData, sign);
        }

        public void downImage()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.DownImage, null), SySignCode.orderSign);
        }

        public void empty()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.Empty, null), SySignCode.orderSign);
        }

        /// <summary>
        /// Four bytes: the colour enum cast to byte, so only its low byte survives, then on_off,
        /// then two zero bytes that pad the payload to a fixed length.
        /// </summary>
        public void controlFlashLED(SyColorEnum syColor, byte on_off)
        {
            List<byte> v = new List<byte>();
            v.Add((byte)syColor);
            v.Add(on_off);
            v.Add(0);
            v.Add(0);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.FlashLED, v), SySignCode.orderSign);
        }

        public void genImg()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.GenImg, null), SySignCode.orderSign);
        }

        public void getEcho()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.GetEcho, null), SySignCode.orderSign);
        }

        public void getImageFree()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.GetImageFree, null), SySignCode.orderSign);
        }

        public void getRandomCode()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.GetRandomCode, null), SySignCode.orderSign);
        }

        /// <summary>
        /// The collection initializer places bufferId first, so the payload is buffer, start page
        /// and count, five bytes in all.
        /// </summary>
        public void controlHighSpeedSearch(byte bufferId, ushort startPage, ushort count)
        {
            List<byte> v = new List<byte>() { bufferId };
            v.AddRange(BitConverter.GetBytes(startPage).Reverse());
            v.AddRange(BitConverter.GetBytes(count).Reverse());
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.HighSpeedSearch, v), SySignCode.orderSign);
        }

        public void highSpeedSearch()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.HighSpeedSearch, null), SySignCode.orderSign);
        }

        /// <summary>
        /// One-byte payload holding only the buffer id.
        /// </summary>
        public void controlImg2Tz(byte bufferId)
        {
            List<byte> v = new List<byte>();
            v.Add(bufferId);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.Img2Tz, v), SySignCode.orderSign);
        }

        public void img2Tz(byte bufferId)
        {
            controlImg2Tz(bufferId);
        }

        /// <summary>
        /// Three bytes: buffer id, then the template index high byte first.
        /// </summary>
        public void controlLoadChar(byte bufferId, ushort indexId)
        {
            List<byte> v = new List<byte>();
            v.Add(bufferId);
            v.AddRange(BitConverter.GetBytes(indexId).Reverse());
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.LoadChar, v), SySignCode.orderSign);
        }

        public void loadChar(byte bufferId, ushort indexId)
        {
            controlLoadChar(bufferId, indexId);
        }

        public void match()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.Match, null), SySignCode.orderSign);
        }

        /// <summary>
        /// Four single-byte fields sent in argument order with no conversion.
        /// </summary>
        public void pSControlBLN(byte controlCode, byte startColor, byte endColor, byte count)
        {
            List<byte> v = new List<byte>();
            v.Add(controlCode);
            v.Add(startColor);
            v.Add(endColor);
            v.Add(count);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.PSControlBLN, v), SySignCode.orderSign);
        }

        public void pSControlBLN()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.PSControlBLN, null), SySignCode.orderSign);
        }

        /// <summary>
        /// Issues four separate ReadConList commands with one-byte payloads 0, 1, 2 and 3, in that
        /// order. One list is cleared and refilled between sends.
        /// </summary>
        public void readConList()
        {
            List<byte> v = new List<byte>();
            v.Add(0);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.ReadConList, v), SySignCode.orderSign);
            v.Clear();
            v.Add(1);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.ReadConList, v), SySignCode.orderSign);
            v.Clear();
            v.Add(2);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.ReadConList, v), SySignCode.orderSign);
            v.Clear();
            v.Add(3);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.ReadConList, v), SySignCode.orderSign);
        }

        public void readINFpage()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.ReadINFpage, null), SySignCode.orderSign);
        }

        public void controlReadNotepad(byte pageIndex)
        {
            List<byte> v = new List<byte>();
            v.Add(pageIndex);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.ReadNotepad, v), SySignCode.orderSign);
        }

        public void readNotepad()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.ReadNotepad, null), SySignCode.orderSign);
        }

        /// <summary>
        /// Sends three ReadSysPara commands in a fixed order. Each payload is a ChipParamEnum value
        /// cast to short and written as two bytes, high byte first.
        /// </summary>
        public void readSysPara()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.ReadSysPara, BitConverter.GetBytes((short)ChipParamEnum.波特率).Reverse().ToList()), SySignCode.orderSign);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.ReadSysPara, BitConverter.GetBytes((short)ChipParamEnum.数据包大小).Reverse().ToList()), SySignCode.orderSign);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.ReadSysPara, BitConverter.GetBytes((short)ChipParamEnum.安全等级).Reverse().ToList()), SySignCode.orderSign);
        }

        public void regModel()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.RegModel, null), SySignCode.orderSign);
        }

        /// <summary>
        /// Same five-byte layout as controlSearch: buffer id, start id, count. Only the command
        /// enum differs.
        /// </summary>
        public void controlSearchResBack(byte bufferId, ushort startId, ushort count)
        {
            List<byte> v = new List<byte>();
            v.Add(bufferId);
            v.AddRange(BitConverter.GetBytes(startId).Reverse());
            v.AddRange(BitConverter.GetBytes(count).Reverse());
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.SearchResBack, v), SySignCode.orderSign);
        }

        public void searchResBack()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.SearchResBack, null), SySignCode.orderSign);
        }

        /// <summary>
        /// Buffer id followed by the two-byte start id and the two-byte count, for example 01 00 00
        /// 00 64 for buffer 1, start 0, count 100.
        /// </summary>
        public void controlSearch(byte bufferId, ushort startId, ushort count)
        {
            List<byte> v = new List<byte>();
            v.Add(bufferId);
            v.AddRange(BitConverter.GetBytes(startId).Reverse());
            v.AddRange(BitConverter.GetBytes(count).Reverse());
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.Search, v), SySignCode.orderSign);
        }

        public void search()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.Search, null), SySignCode.orderSign);
        }

        /// <summary>
        /// Takes no argument and always sends the fixed int constant as four bytes, most
        /// significant first on a little-endian host.
        /// </summary>
        public void setAddr()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.SetAddr, BitConverter.GetBytes(123456).Reverse().ToList()), SySignCode.orderSign);
        }

        /// <summary>
        /// The uint becomes four bytes, high first. For example, pwd 1 gives 00 00 00 01.
        /// </summary>
        public void setPwd(uint pwd)
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.SetPwd, BitConverter.GetBytes(pwd).Reverse().ToList()), SySignCode.orderSign);
        }

        /// <summary>
        /// The sysPara bytes are passed through untouched, so the caller must supply the complete
        /// parameter layout.
        /// </summary>
        public void setSysPara(List<byte> sysPara)
        {

            // This is the only sender that checks for a missing factory. It logs through
            // AlandCommon.Logger.Debug and returns without sending anything.
            if(subSyFactory == null)
            {
                AlandCommon.Logger.Debug("指令发送工厂不能是空的");
                return;
            }
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.SetSysPara, sysPara), SySignCode.orderSign);
        }

        /// <summary>
        /// Three bytes: buffer id, then the storage index high byte first.
        /// </summary>
        public void controlStore(byte bufferId, ushort indexId)
        {
            List<byte> v = new List<byte>();
            v.Add(bufferId);
            v.AddRange(BitConverter.GetBytes(indexId).Reverse());
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.Store, v), SySignCode.orderSign);
        }

        public void store(byte bufferId, ushort indexId)
        {
            controlStore(bufferId, indexId);
        }

        public void templateNum()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.TemplateNum, null), SySignCode.orderSign);
        }

        /// <summary>
        /// Uses the enum member upChar as it stands. The payload is the single buffer id byte.
        /// </summary>
        public void controlUpChar(byte bufferId)
        {
            List<byte> v = new List<byte>();
            v.Add(bufferId);
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.upChar, v), SySignCode.orderSign);
        }

        public void upChar(byte bufferId)
        {
            controlUpChar(bufferId);
        }

        public void upImage()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.UpImage, null), SySignCode.orderSign);
        }

        public void vfyPwd()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.VfyPwd, null), SySignCode.orderSign);
        }

        /// <summary>
        /// The content list is handed to send as given, with no length check or byte-order
        /// conversion.
        /// </summary>
        public void writeNotepad(List<byte> content)
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.WriteNotepad, content), SySignCode.orderSign);
        }

        /// <summary>
        /// Null-payload overload, as with the other parameterless variants.
        /// </summary>
        public void writeNotepad()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.WriteNotepad, null), SySignCode.orderSign);
        }

        public void flashLED()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.FlashLED, null), SySignCode.orderSign);
        }

        public void portControl()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.PortControl, null), SySignCode.orderSign);
        }

        public void userCommand()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.UserCommand, null), SySignCode.orderSign);
        }

        public void cancel()
        {
            subSyFactory.send(new KeyValuePair<SyOrderEnum, List<byte>>(SyOrderEnum.Cancel, null), SySignCode.orderSign);
        }

        /// <summary>
        /// Forwards a response to the static event. The null check skips raising it when no handler
        /// is attached, so responses with no subscriber are silently dropped.
        /// </summary>
        public void callBack(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            if(callBackOfRes != null)
            {
                callBackOfRes(curntComd, rs);
            }
        }
    }
}
