/*
 * Logging sink with lifecycle hooks, used by ScanBleManager for diagnostics.
 */
namespace ElleVex.Utils
{
    public interface LogInterface
    {
        void OnCreate();
        void OnDestroy();
        void WriteLog(string s);
        void WriteError(string s);
    }
}
