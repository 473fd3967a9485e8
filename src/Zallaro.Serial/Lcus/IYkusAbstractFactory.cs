/*
 * Serial factory contract that can also create an IYkusSerial over itself.
 */
namespace Zallaro.Serial.Lcus
{
    public interface IYkusAbstractFactory<V,K,S>:IAbstractFactory<K,S>
    {
        IYkusSerial<IAbstractFactory<K, S>> createIYkusSerial();
    }
}
