// Stand-in for the ESC/POS library's printer base class: a transport that bytes are written to.
namespace ESCPOS_NET;

public abstract class BasePrinter : IDisposable
{
    public abstract Task WriteAsync(byte[] bytes);

    public virtual void Dispose()
    {
    }
}
