/*
 * Combines serial send and receive with disposal, a node reset and access to a chip command
 * object.
 */
using Zallaro.Serial.FingerModule;
using System;

namespace Zallaro.Serial.FingerModule
{
    public interface IFingerAbstractFactory<V,K,S> : IAbstractFactory<K,S>, IDisposable
    {
        ISynoChipSerial<IAbstractFactory<K, S>> getSynoChipSerial();
        void node();
    }
}
