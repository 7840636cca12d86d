/*
 * Creates loggers that write each error as one line to standard error, tagged with the logger's
 * name. In verbose mode the line holds the whole exception text with its stack trace. Otherwise it
 * holds only the exception's message.
 */
namespace DaldeDor.Common.Logging;

public interface IInternalLogger
{
    void Error(string message, Exception cause);
}

public static class InternalLoggerFactory
{
    public static IInternalLogger GetInstance(string name, bool verbose)
    {
        return new ConsoleLogger(name, verbose);
    }

    /// <summary>
    /// Writes each error as one line to standard error.
    /// </summary>
    private class ConsoleLogger : IInternalLogger
    {
        private readonly string name;
        private readonly bool verbose;

        public ConsoleLogger(string name, bool verbose)
        {
            this.name = name;
            this.verbose = verbose;
        }

        public void Error(string message, Exception cause)
        {
            Console.Error.WriteLine($"[{name}] {message} {(verbose ? cause.ToString() : cause.Message)}");
        }
    }
}
