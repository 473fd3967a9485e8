using System.Collections.Generic;

namespace Zallaro.Serial.FingerModule.Sy
{
    public partial class SyFactory<V>
    {
        /// <summary>
        /// 创建指令对象：通过本工厂发送指令，并接收本工厂收到的应答
        /// </summary>
        public ISynoChipSerial<IAbstractFactory<KeyValuePair<SyOrderEnum, List<byte>>, SySignCode>> getSynoChipSerial()
        {
            V chipSerial = new V { syFactory = this };
            receiveCompleteEvent += chipSerial.callBack;
            return chipSerial;
        }
    }
}
