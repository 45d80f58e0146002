/*
 * Defines two message-only exception types, one for printer connection failures and one for a
 * printer that is not ready.
 */
namespace ZaldaTix.HWAgent.Printer;

public class PrinterConnectionException : Exception
{
    public PrinterConnectionException(string message) : base(message)
    {
    }
}

public class PrinterNotReadyException : Exception
{
    public PrinterNotReadyException(string message) : base(message)
    {
    }
}
