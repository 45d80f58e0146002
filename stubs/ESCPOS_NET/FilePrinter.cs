// Stand-in for the ESC/POS library's file printer: the bytes are written to a path, a device node
// (such as /dev/usb/lp0 or /dev/ttyS0) or a file, through one stream kept open.
namespace ESCPOS_NET;

public class FilePrinter : BasePrinter
{
    private readonly string _filePath;
    private readonly bool _createIfNotExists;
    private FileStream? _stream;

    public FilePrinter(string? filePath, bool createIfNotExists)
    {
        _filePath = filePath ?? "";
        _createIfNotExists = createIfNotExists;
    }

    public override async Task WriteAsync(byte[] bytes)
    {
        _stream ??= new FileStream(_filePath, _createIfNotExists ? FileMode.OpenOrCreate : FileMode.Open, FileAccess.Write);
        await _stream.WriteAsync(bytes);
        await _stream.FlushAsync();
    }

    public override void Dispose()
    {
        _stream?.Dispose();
    }
}
