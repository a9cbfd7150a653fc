/*
 * Severities in ascending order; a None threshold lets no FrameworkLogger call through.
 */
namespace BelsaNex.ClientFramework.Log {
    public enum LogLevel : int {
        All, Debug, Message, Warning, Error, Exception, None,
        ERROR = Error
    }
}
