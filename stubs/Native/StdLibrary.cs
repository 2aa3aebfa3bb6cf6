// Stand-in for the C++ standard library pieces that the graphics, JSON and vector routines call: wide string
// append/erase/grow, vector growth (by ReserveElements, StdVector.cs) and uninitialized copies, the iterator-debug
// container base, ios_base format flags and a wide output stream. Each works in the 32-bit layout its callers read:
//   wstring: characters inline at 0 (capacity below 8) or a heap pointer at 0, size at 16, capacity at 20;
//   vector: begin at 0, end at 4, capacity end at 8;
//   ios_base: format flags at 16;
//   wostream (stand-in): a GCHandle of the TextWriter it writes to, at 0.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace std
{
    /// <summary>An iterator over a vector of pointers: the pointer it stands on.</summary>
    public unsafe partial struct TurnSectionIterator
    {
        public int _Ptr;
    }
}

internal static unsafe partial class Module1
{
    // wstring::append(right, pos, count)
    internal static void AppendString(std.StdString* s, std.StdString* right, uint pos, uint count)
    {
        uint rightSize = StdWideString.Length(right);
        if (rightSize < pos) throw new ArgumentOutOfRangeException(nameof(pos), "invalid string position");
        uint num = Math.Min(rightSize - pos, count);
        uint size = StdWideString.Length(s);
        if (uint.MaxValue - size <= num) throw new InvalidOperationException("string too long");
        if (num != 0 && GrowString(s, size + num, false))
        {
            Buffer.MemoryCopy(StdWideString.Data(right) + pos, StdWideString.Data(s) + size, num * 2, num * 2);
            StdWideString.SetLength(s, size + num);
        }
    }

    // wstring::append(count, ch)
    internal static void AppendString(std.StdString* s, uint count, char ch)
    {
        uint size = StdWideString.Length(s);
        if (uint.MaxValue - size <= count) throw new InvalidOperationException("string too long");
        if (count != 0 && GrowString(s, size + count, false))
        {
            char* data = StdWideString.Data(s);
            for (uint i = 0; i < count; i++) data[size + i] = ch;
            StdWideString.SetLength(s, size + count);
        }
    }

    // wstring::erase(pos, count)
    internal static void EraseString(std.StdString* s, uint pos, uint count)
    {
        uint size = StdWideString.Length(s);
        if (size < pos) throw new ArgumentOutOfRangeException(nameof(pos), "invalid string position");
        if (size - pos < count) count = size - pos;
        if (count != 0)
        {
            char* data = StdWideString.Data(s);
            uint tail = size - pos - count;
            Buffer.MemoryCopy(data + pos + count, data + pos, tail * 2, tail * 2);
            StdWideString.SetLength(s, size - count);
        }
    }

    /// <summary>wstring::_Grow: makes room for newSize characters; true when there is something to write.</summary>
    internal static bool GrowString(std.StdString* s, uint newSize, bool trim)
    {
        if (*(uint*)((byte*)s + 20) < newSize)
        {
            StdWideString.Reallocate(s, newSize, StdWideString.Length(s));
        }
        else if (trim && newSize < 8)
        {
            StdWideString.Tidy(s, Math.Min(newSize, StdWideString.Length(s)));
        }
        else if (newSize == 0)
        {
            StdWideString.SetLength(s, 0);
        }
        return 0 < newSize;
    }

    // wstring::c_str
    internal static char* GetStringChars(std.StdString* s) => StdWideString.Data(s);

    // The iterator-debug base of the release library holds nothing: orphaning and swapping its iterators do nothing.
    internal static void SwapAllIterators(std._Container_base0* p0, std._Container_base0* p1)
    {
    }

    internal static void OrphanContainerIterators(std._Container_base0* p0)
    {
    }

    internal static void ResetContainerBase(std.ContainerBase* p0)
    {
    }

    /// <summary>Frees the storage of the nested vector and leaves it empty.</summary>
    internal static void DestroyNestedItems(std.NestedContainer* container)
    {
        int* fields = (int*)container;
        if (fields[0] != 0) delete(fields[0]);
        fields[0] = fields[1] = fields[2] = 0;
    }

    // ios_base::setf(flags) and setf(flags, mask)
    internal static void SetFormatFlags(std.ios_base* stream, int flags)
    {
        *(int*)((byte*)stream + 16) |= flags;
    }

    internal static void SetFormatFlags(std.ios_base* stream, int flags, int mask)
    {
        int* formatFlags = (int*)((byte*)stream + 16);
        *formatFlags = (*formatFlags & ~mask) | (flags & mask);
    }

    // wostream << wstring
    internal static void WriteToStream(std.OutputStream* stream, std.StdString* text)
    {
        var writer = (TextWriter)GCHandle.FromIntPtr(new IntPtr(*(int*)stream)).Target;
        writer.Write(new string(StdWideString.Data(text), 0, (int)StdWideString.Length(text)));
    }

    // vector<IEnvelope2d*>::_Reserve
    internal static void ReserveEnvelopes(std.EnvelopePtrVector* vector, uint count) =>
        ReserveElements(vector, count, 4, (first, last, dest) => (int)CopyEnvelopeRange(vector, (Ts.Engine.IEnvelope2d**)first, (Ts.Engine.IEnvelope2d**)last, (Ts.Engine.IEnvelope2d**)dest), null);

    // vector<_tagEnvelopePathPosition2D>::_Reserve (40-byte elements)
    internal static void ReserveEnvelopePositions(std.EnvelopePathPositionVector* vector, uint count) =>
        ReserveElements(vector, count, 40, (first, last, dest) => (int)CopyPathPositionRange(vector, (_tagEnvelopePathPosition2D*)first, (_tagEnvelopePathPosition2D*)last, (_tagEnvelopePathPosition2D*)dest), null);

    // vector<_tagVehPosition2d>::_Reserve (64-byte elements)
    internal static void ReserveVehPositions(std.VehPositionVector* vector, uint count) =>
        ReserveElements(vector, count, 64, (first, last, dest) => (int)CopyVehPositionRange(vector, (Ts.Engine.Bicycle2d._tagVehPosition2d*)first, (Ts.Engine.Bicycle2d._tagVehPosition2d*)last, (Ts.Engine.Bicycle2d._tagVehPosition2d*)dest), null);

    // The uninitialized copies and moves: each element is built in place at the destination; the end is returned.
    internal static Ts.Engine.ITurnSection** CopyTurnSectionsUninitialized(std.TurnSectionIterator first, std.TurnSectionIterator last, Ts.Engine.ITurnSection** dest, std.TurnSectionPtrAllocator* al, std._Nonscalar_ptr_iterator_tag tag)
    {
        for (; first._Ptr != last._Ptr; first._Ptr += 4, dest++)
            ConstructTurnSection(al, dest, (Ts.Engine.ITurnSection**)first._Ptr);
        return dest;
    }

    internal static std.EnvelopePathPositionVector* MoveVectorBlocksUninitialized(std.EnvelopePathPositionVector* first, std.EnvelopePathPositionVector* last, std.EnvelopePathPositionVector* dest, std.EnvelopePathPositionListAllocator* al, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (std.EnvelopePathPositionVector*)ConstructElements((int)first, (int)last, (int)dest, 16, (d, s) => ConstructVectorBlock(al, (std.EnvelopePathPositionVector*)d, (std.EnvelopePathPositionVector*)s));

    internal static _tagEnvelopePathPosition2D* CopyEnvelopePositionsUninitialized(_tagEnvelopePathPosition2D* first, _tagEnvelopePathPosition2D* last, _tagEnvelopePathPosition2D* dest, std.EnvelopePathPositionAllocator* al, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (_tagEnvelopePathPosition2D*)ConstructElements((int)first, (int)last, (int)dest, 40, (d, s) => ConstructPathPosition(al, (_tagEnvelopePathPosition2D*)d, (_tagEnvelopePathPosition2D*)s));

    // The vectors of vehicle positions are moved like any 16-byte vector: the storage changes owner.
    internal static std.VehPositionVector* MoveVehPositionVectorsUninitialized(std.VehPositionVector* first, std.VehPositionVector* last, std.VehPositionVector* dest, std.VehPositionListAllocator* al, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (std.VehPositionVector*)ConstructElements((int)first, (int)last, (int)dest, 16, (d, s) => ConstructVectorBlock((std.EnvelopePathPositionListAllocator*)al, (std.EnvelopePathPositionVector*)d, (std.EnvelopePathPositionVector*)s));

    internal static Ts.Engine.Bicycle2d._tagVehPosition2d* CopyVehPositionsUninitialized(Ts.Engine.Bicycle2d._tagVehPosition2d* first, Ts.Engine.Bicycle2d._tagVehPosition2d* last, Ts.Engine.Bicycle2d._tagVehPosition2d* dest, std.VehPositionAllocator* al, int unused, std._Nonscalar_ptr_iterator_tag tag) =>
        (Ts.Engine.Bicycle2d._tagVehPosition2d*)ConstructElements((int)first, (int)last, (int)dest, 64, (d, s) => ConstructVehPosition(al, (Ts.Engine.Bicycle2d._tagVehPosition2d*)d, (Ts.Engine.Bicycle2d._tagVehPosition2d*)s));
}
