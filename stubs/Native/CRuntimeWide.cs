// Stand-in for the C runtime (see CRuntime.cs): operator new taking a 64-bit size, as the parts built for 64 bits call it.

internal static unsafe partial class Module1
{
    internal static void* @new(ulong size) => @new((uint)size);
}
