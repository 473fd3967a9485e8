/*
 * Lcus-side command interface: holds its factory, sends orders with an address, takes replies
 * through callBack, and opens or closes.
 */
using System.Collections.Generic;

namespace Zallaro.Serial.Lcus
{
    public interface IYkusSerial<K>
    {
        K ykusFactory { get; set; }
        void callBack(Lcus.Ykus.LkusOrderEnum curntComd, List<byte> rs);
        void send(KeyValuePair<Lcus.Ykus.LkusOrderEnum, List<byte>> order, Lcus.Ykus.LkusAddressEnum sign);
        void open();

        void close();
    }
}
