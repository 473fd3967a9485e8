/*
 * Minimal serial factory contract: send a command with a sign, and receive a typed value.
 */
using System.Threading.Tasks;

namespace Zallaro.Serial
{
    public interface IAbstractFactory<K,S>
    {
        Task<int> send(K t, S s);
        T receive<T>();
    }
}
