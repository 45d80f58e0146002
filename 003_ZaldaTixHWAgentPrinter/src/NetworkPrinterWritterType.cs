namespace ZaldaTix.HWAgent.Printer;

public enum NetworkPrinterWritterType
{
    // A missing or unknown writer type reads as 0 through GetValueOrDefault: connect, write, close.
    Immediate = 0,
    Buffer,
    StatusCheck
}
