/*
 * Wraps a factory so that callers can send open, close or arbitrary commands, and relays reply
 * notifications from the factory to listeners of its own static event. The factory must be
 * assigned, as createIYkusSerial does, before any command is sent.
 */
using AlandCommon;
using System.Collections.Generic;
using System.IO.Ports;

namespace Zallaro.Serial.Lcus.Ykus
{
    
    public class YkusSerial :IYkusSerial<IAbstractFactory<KeyValuePair<LkusOrderEnum, List<byte>>, LkusAddressEnum>>
    {

        public delegate void ReceiveInfoDelegate(LkusOrderEnum curntComd, List<byte> rs);
        /// <summary>
        /// Static, so listeners hear the replies passed to callBack on any instance.
        /// </summary>
        public static event ReceiveInfoDelegate receiveCompleteEvent;
        public IAbstractFactory<KeyValuePair<LkusOrderEnum, List<byte>>, LkusAddressEnum> _ykusFactory;
        public IAbstractFactory<KeyValuePair<LkusOrderEnum, List<byte>>, LkusAddressEnum> ykusFactory
        {
            get 
            {
                return _ykusFactory;
            }
            set 
            {
                _ykusFactory = value;
            } 
        }

        public void close()
        {
            // Sends with a null payload at the default address. The returned task is not awaited,
            // so the write result is not observed here.
            _ykusFactory.send(new KeyValuePair<LkusOrderEnum, List<byte>>(LkusOrderEnum.close, null), LkusAddressEnum.defAddress);
        }

        public void open()
        {
            _ykusFactory.send(new KeyValuePair<LkusOrderEnum, List<byte>>(LkusOrderEnum.open, null),LkusAddressEnum.defAddress);
        }

        public void send(KeyValuePair<LkusOrderEnum, List<byte>> order, LkusAddressEnum sign)
        {
           _ykusFactory.send(order, sign);
        }

        /// <summary>
        /// 回调
        /// </summary>
        /// <param name="curntComd"></param>
        /// <param name="rs"></param>
        public void callBack(LkusOrderEnum curntComd, List<byte> rs)
        {
            // Forwards the command and the reply buffer unchanged; when there are no listeners,
            // the reply is dropped.
            if (receiveCompleteEvent != null)
            {
                receiveCompleteEvent(curntComd, rs);
            }
        }    

    }
}
