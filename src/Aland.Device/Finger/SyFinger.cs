/*
 * Builds a SyFactory for SyChipSerial and keeps the serial object that the factory returns; close
 * calls the factory's node and then Dispose, in that order.
 */
using Zallaro.Serial.FingerModule.Sy;

namespace Aland.Device.Finger
{
    /// <summary>
    /// SY 指纹模块：串口工厂与指令对象
    /// </summary>
    public class SyFinger
    {
        public SyFactory<SyChipSerial> iFingerFactory { get; }

        public SyChipSerial syChipSerial { get; }

        public SyFinger()
        {
            iFingerFactory = new SyFactory<SyChipSerial>();
            syChipSerial = (SyChipSerial)iFingerFactory.getSynoChipSerial();
        }

        public void close()
        {
            iFingerFactory.node();
            iFingerFactory.Dispose();
        }
    }
}
