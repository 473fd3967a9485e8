/*
 * Creates command objects bound to this factory and keeps only the newest one subscribed to the
 * receive-complete event. The previous receiver is unsubscribed first, so replies reach one
 * object. The receiver field is static, so it is shared by every factory of the same V.
 */
using System.Collections.Generic;

namespace Zallaro.Serial.FingerModule.Sy
{
    public partial class SyFactory<V>
    {
        /// <summary>
        /// 接收应答的指令对象（应答事件是静态的，只由最近创建的指令对象接收）
        /// </summary>
        private static V receiver;

        /// <summary>
        /// 创建指令对象：通过本工厂发送指令，并接收收到的应答
        /// </summary>
        public ISynoChipSerial<IAbstractFactory<KeyValuePair<SyOrderEnum, List<byte>>, SySignCode>> getSynoChipSerial()
        {
            V chipSerial = new V { syFactory = this };
            if (receiver != null)
            {
                receiveCompleteEvent -= receiver.callBack;
            }
            receiver = chipSerial;
            receiveCompleteEvent += chipSerial.callBack;
            return chipSerial;
        }
    }
}
