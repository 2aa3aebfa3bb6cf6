// Stand-in for the C runtime pieces that the native routines call (operator new/delete, free, memmove, atexit).
// Every native block comes from one region mapped below 2 GiB, so that each address fits the 32-bit ints in which
// the native layouts keep their pointers; a pointer is therefore read as its low 32 bits.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
    private const long RegionSize = 512L << 20;
    private const int Header = 16;
    private static byte* s_region, s_top, s_end;
    private static readonly Dictionary<int, Stack<int>> s_freeBlocks = new Dictionary<int, Stack<int>>();
    private static readonly List<IntPtr> s_exitFunctions = new List<IntPtr>();
    private static bool s_exitHooked;
    private static readonly object s_heapLock = new object();

    [DllImport("libc", EntryPoint = "mmap", SetLastError = true)]
    private static extern IntPtr MapMemory(IntPtr address, UIntPtr length, int protection, int flags, int fd, IntPtr offset);

    /// <summary>Maps the region with a low address hint; a region the system placed higher is given back.</summary>
    private static void MapRegion()
    {
        const int readWrite = 3, privateAnonymous = 0x22;
        for (long hint = 0x10000000; hint < 0x70000000; hint += 0x10000000)
        {
            IntPtr p = MapMemory(new IntPtr(hint), new UIntPtr((ulong)RegionSize), readWrite, privateAnonymous, -1, IntPtr.Zero);
            if (p != new IntPtr(-1) && (long)p + RegionSize <= int.MaxValue)
            {
                s_region = s_top = (byte*)p;
                s_end = s_region + RegionSize;
                return;
            }
        }
        throw new OutOfMemoryException("No native region below 2 GiB could be mapped.");
    }

    /// <summary>The block's address as the native layouts keep it: its low 32 bits.</summary>
    private static byte* Block(void* p) => (byte*)(uint)(ulong)p;

    internal static void* @new(uint size)
    {
        lock (s_heapLock)
        {
            if (s_region == null) MapRegion();
            int rounded = (int)((size + 15) & ~15u);
            byte* block;
            if (s_freeBlocks.TryGetValue(rounded, out var stack) && stack.Count > 0)
            {
                block = (byte*)stack.Pop();
            }
            else
            {
                if (s_top + Header + rounded > s_end) throw new OutOfMemoryException("The native region is full.");
                block = s_top + Header;
                s_top += Header + rounded;
            }
            *(int*)(block - Header) = rounded;
            // Blocks come zeroed, so a new object starts from a known state.
            for (int i = 0; i < rounded; i += 8) *(long*)(block + i) = 0;
            return block;
        }
    }

    internal static void* @new(int size) => @new((uint)size);

    internal static void delete(void* p)
    {
        byte* block = Block(p);
        if (block == null) return;
        lock (s_heapLock)
        {
            int rounded = *(int*)(block - Header);
            if (!s_freeBlocks.TryGetValue(rounded, out var stack)) s_freeBlocks[rounded] = stack = new Stack<int>();
            stack.Push((int)block);
        }
    }

    internal static void delete(int p) => delete((void*)(uint)p);

    internal static void delete(void* p, void* size) => delete(p);

    internal static void free(char* p) => delete(p);

    internal static nint memmove(void* destination, void* source, uint count)
    {
        Buffer.MemoryCopy(source, destination, count, count);
        return (nint)destination;
    }

    /// <summary>Registers a function to run when the plug-in unloads, as the process ends (see RunExitFunctions).</summary>
    internal static void _atexit_m(delegate*<void> function)
    {
        lock (s_exitFunctions)
        {
            if (!s_exitHooked) AppDomain.CurrentDomain.ProcessExit += (sender, e) => RunExitFunctions();
            s_exitHooked = true;
            s_exitFunctions.Add((IntPtr)function);
        }
    }

    /// <summary>Runs the registered exit functions, last registered first.</summary>
    internal static void RunExitFunctions()
    {
        IntPtr[] functions;
        lock (s_exitFunctions) { functions = s_exitFunctions.ToArray(); s_exitFunctions.Clear(); }
        for (int i = functions.Length - 1; i >= 0; i--) ((delegate*<void>)functions[i])();
    }
}
