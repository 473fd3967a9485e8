/*
 * Device address codes; CALL_ZHUJI is an alias with the same value, 0x01.
 */
namespace Zallaro.Serial.Lcus.Ykus
{
    public enum LkusAddressEnum
    {
        defAddress = 0x01,
        CALL_ZHUJI = defAddress
    }
}
