// Stand-in for the C runtime's FILE streams (fclose): a FILE is a native block whose first word is a GCHandle of the
// .NET stream that does the reading and writing.
using System.IO;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
    /// <summary>Flushes and closes the stream and frees the FILE; 0 on success, EOF (-1) when the flush fails.</summary>
    internal static int fclose(_iobuf* file)
    {
        GCHandle handle = GCHandle.FromIntPtr((System.IntPtr)(*(int*)file));
        var stream = (Stream)handle.Target;
        int result = 0;
        try
        {
            stream.Flush();
        }
        catch (IOException)
        {
            result = -1;
        }
        stream.Dispose();
        handle.Free();
        delete(file);
        return result;
    }
}
