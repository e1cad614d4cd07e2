// Stands in for the CMS host's API: EPiServer.Logging, writing to the standard error stream.
namespace EPiServer.Logging;

public interface ILogger
{
    void Error(string message, Exception exception);
}

public static class LogManager
{
    public static ILogger GetLogger(Type type) => new ConsoleLogger(type.FullName ?? type.Name);

    private sealed class ConsoleLogger(string name) : ILogger
    {
        public void Error(string message, Exception exception) =>
            Console.Error.WriteLine($"ERROR {name}: {message} {exception}");
    }
}
