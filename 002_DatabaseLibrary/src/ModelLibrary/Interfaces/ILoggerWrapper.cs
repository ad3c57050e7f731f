/*
 * Exposes an ILoggerModule together with Reload and Update operations on it.
 */
using ModelLibrary.Interfaces;

namespace DatabaseLibrary.ModelLibrary.Interfaces
{
    public interface ILoggerWrapper
    {
        ILoggerModule Logger { get; }
        void Reload();
        void Update();
    }
}
