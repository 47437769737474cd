/*
 * Reads and writes a stored connection-time integer asynchronously; the write returns a bool.
 */
using System.Threading.Tasks;

namespace PridaVan.AndroidController.Abstractions
{
    internal interface IStorage
    {
        Task<int> GetConnectionTimeValue();

        Task<bool> SetConnectionTimeValue(int value);
    }
}
