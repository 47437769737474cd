/*
 * Controls a sink server's lifetime: start, stop, running state and disposal.
 */
namespace PridaVan.Ipc.Base.Abstraction
{
    public interface IIpcSinkServerProxy
    {
        bool IsRunning { get; }

        void Dispose();

        void StartServerAsync();

        void StopServer();
    }
}
