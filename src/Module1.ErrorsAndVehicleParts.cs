/*
 * Low-level helpers that work on native objects through raw pointers and fixed byte offsets. They
 * close file streams, free strings and vectors, append to error and double lists, search strings,
 * read red-black tree nodes and set up 2D vehicle drawing parts. Every string here uses one
 * layout: the length is at offset 16 and the capacity at 20. When the capacity is below 8 the text
 * sits inline; otherwise the first word points to a heap buffer. The destroy helpers free that
 * buffer when needed and return the string to the empty inline state: capacity 7, length 0 and a
 * zero first char. Pointers are stored as 32-bit ints, so every layout assumes 32-bit addresses.
 */
using System;

partial class Module1
{
    /// <summary>
    /// Type codes returned by the GetVariantType overloads, one for each pointer type they accept.
    /// </summary>
    private const ushort WideStringTypeId = 130;
    private const ushort IntTypeId = 3;
    private const ushort DoubleTypeId = 5;

    /// <summary>
    /// Closes the C file handle stored at offset 84 and returns the stream on success or null on
    /// failure. When no handle is open (offset 84 is zero), the result is null and no I/O runs. In
    /// both cases it then clears the flags at 80 and 74, resets the buffer through
    /// InitStreamBuffer, zeroes the handle, restores InitialConversionState and clears offset 68,
    /// so the stream is left in its closed state.
    /// </summary>
    internal static unsafe std.StreamBase* CloseFile(std.StreamBase* stream)
    {
        std.StreamBase* result = stream;
        if (*(int*)((nint)stream + 84) == 0)
        {
            result = null;
        }
        else
        {
            // Both EndWrite and fclose always run, so a failure in the first step still closes the
            // file. The result is null if either one fails.
            if (!EndWrite(stream))
            {
                result = null;
            }
            if (fclose((_iobuf*)*(int*)((nint)stream + 84)) != 0)
            {
                result = null;
            }
        }
        *(sbyte*)((nint)stream + 80) = 0;
        *(sbyte*)((nint)stream + 74) = 0;
        InitStreamBuffer((std.StringBase*)stream);
        *(int*)((nint)stream + 84) = 0;
        *(int*)((nint)stream + 76) = (int)InitialConversionState;
        *(int*)((nint)stream + 68) = 0;
        return result;
    }

    /// <summary>
    /// Undoes SetBack. Only when the read area starts at the buffer at offset 72 does it restore
    /// the saved area, passing the start saved at 60 and then the end saved at 64 twice.
    /// </summary>
    internal static unsafe void ResetBack(std.StreamBase* stream)
    {
        if ((nint)ReadAreaStart((std.StringBase*)stream) == (nint)stream + 72)
        {
            int saved = *(int*)((nint)stream + 64);
            SetReadArea((std.StringBase*)stream, (char*)*(int*)((nint)stream + 60), (char*)saved, (char*)saved);
        }
    }

    /// <summary>
    /// Points the read area at the two-byte buffer from offset 72 to 74, which holds one wide char.
    /// The current start and end are saved at 60 and 64 first, but only when the area is not
    /// already that buffer. A second call therefore keeps the first saved area instead of
    /// overwriting it with the buffer's own pointers.
    /// </summary>
    internal static unsafe void SetBack(std.StreamBase* stream)
    {
        std.StreamBase* buffer = (std.StreamBase*)((nint)stream + 72);
        if ((nint)ReadAreaStart((std.StringBase*)stream) != (nint)buffer)
        {
            *(int*)((nint)stream + 60) = (int)ReadAreaStart((std.StringBase*)stream);
            *(int*)((nint)stream + 64) = (int)ReadAreaEnd((std.StringBase*)stream);
        }
        SetReadArea((std.StringBase*)stream, (char*)buffer, (char*)buffer, (char*)((nint)stream + 74));
    }

    /// <summary>
    /// Destroys each string in [_First, _Last), stepping 28 bytes per element. An empty range does
    /// nothing. Each string's heap buffer is freed when it has one, and the string is reset to
    /// empty.
    /// </summary>
    internal static unsafe void DestroyStrings(std.NodeAllocator* allocator, std.StdString* _First, std.StdString* _Last)
    {
        std.StdString* current = _First;
        if (_First != _Last)
        {
            do
            {
                // A capacity of 8 or more means the text is in a separate heap block. Below that
                // the text lives inside the object and needs no delete.
                if (8u <= (uint)(*(int*)((nint)current + 20)))
                {
                    delete((void*)*(int*)current);
                }
                *(int*)((nint)current + 20) = 7;
                *(int*)((nint)current + 16) = 0;
                *(short*)current = 0;
                current = (std.StdString*)((nint)current + 28);
            }
            while (current != _Last);
        }
    }

    /// <summary>
    /// Frees the whole array block with one delete, whatever the count.
    /// </summary>
    internal static unsafe void DeallocateStrings(std.StringAllocator* allocator, std.StdString* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// The message string sits 12 bytes into the error info. Only that string is released and
    /// reset; the other fields of the record are left as they are.
    /// </summary>
    internal static unsafe void DestroyErrorInfo(std.ErrorInfoAllocator* _Alval, GrJson.Reader.ErrorInfo* _Pdest)
    {
        std.StdString* message = (std.StdString*)((nint)_Pdest + 12);
        if (8u <= (uint)(*(int*)((nint)message + 20)))
        {
            delete((void*)*(int*)message);
        }
        *(int*)((nint)message + 20) = 7;
        *(int*)((nint)message + 16) = 0;
        *(short*)message = 0;
    }

    /// <summary>
    /// Same cleanup as DestroyErrorInfo, but without an allocator argument.
    /// </summary>
    internal static unsafe void DisposeErrorInfo(GrJson.Reader.ErrorInfo* info)
    {
        std.StdString* message = (std.StdString*)((nint)info + 12);
        if (8u <= (uint)(*(int*)((nint)message + 20)))
        {
            delete((void*)*(int*)message);
        }
        *(int*)((nint)message + 20) = 7;
        *(int*)((nint)message + 16) = 0;
        *(short*)message = 0;
    }

    /// <summary>
    /// Frees the heap text if the capacity is 8 or more, then leaves the string as empty inline
    /// text.
    /// </summary>
    internal static unsafe void DestroyString(std.StringAllocator* _Alval, std.StdString* _Pdest)
    {
        if (8u <= (uint)(*(int*)((nint)_Pdest + 20)))
        {
            delete((void*)*(int*)_Pdest);
        }
        *(int*)((nint)_Pdest + 20) = 7;
        *(int*)((nint)_Pdest + 16) = 0;
        *(short*)_Pdest = 0;
    }

    /// <summary>
    /// The vector holds its first, last and end pointers at offsets 0, 4 and 8. When storage
    /// exists, its iterators are orphaned before the block is deleted. All three words are then
    /// zeroed, so a second call finds a null first word and deletes nothing.
    /// </summary>
    internal static unsafe void TidyLongVector(std.LongVector* vector)
    {
        if (*(int*)vector != 0)
        {
            OrphanAllIterators((std._Container_base0*)vector);
            delete((void*)*(int*)vector);
        }
        *(int*)vector = 0;
        *(int*)((nint)vector + 4) = 0;
        *(int*)((nint)vector + 8) = 0;
    }

    /// <summary>
    /// Same teardown as TidyLongVector, for the thread-info vector.
    /// </summary>
    internal static unsafe void TidyThreadInfoVector(std.ThreadInfoVector* vector)
    {
        if (*(int*)vector != 0)
        {
            OrphanAllIterators((std._Container_base0*)vector);
            delete((void*)*(int*)vector);
        }
        *(int*)vector = 0;
        *(int*)((nint)vector + 4) = 0;
        *(int*)((nint)vector + 8) = 0;
    }

    /// <summary>
    /// Frees the long array with one delete, whatever the count.
    /// </summary>
    internal static unsafe void DeallocateLongs(std.LongAllocator* allocator, long* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void DeallocateThreadInfos(std.ThreadInfoAllocator* allocator, Ts.Thread._tagInfo* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Passes the range to MoveThreadInfoUninitialized with the vector's allocator at offset 12.
    /// </summary>
    internal static unsafe Ts.Thread._tagInfo* MoveThreadInfos(std.ThreadInfoVector* vector, Ts.Thread._tagInfo* _First, Ts.Thread._tagInfo* _Last, Ts.Thread._tagInfo* _Ptr)
    {
        return MoveThreadInfoUninitialized(_First, _Last, _Ptr, (std.ThreadInfoAllocator*)((nint)vector + 12), 0, new std._Nonscalar_ptr_iterator_tag());
    }

    /// <summary>
    /// Copies the longs in [_First, _Last) to _Ptr with memmove, so overlapping ranges are allowed,
    /// and returns the end of the destination. For example, three longs span 24 bytes, so the
    /// result is _Ptr + 24.
    /// </summary>
    internal static unsafe long* MoveLongs(std.LongVector* vector, long* _First, long* _Last, long* _Ptr)
    {
        // Shifting right by 3 and multiplying by 8 rounds the byte distance down to whole 8-byte
        // elements.
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 3) * 8);
        return (long*)((nint)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// The error list keeps first and last pointers at offsets 0 and 4, and each error takes 36
    /// bytes. Pointers 72 bytes apart mean two errors, so the result is true.
    /// </summary>
    internal static unsafe bool HasErrors(Ts.CErrHandler* handler)
    {
        return (*(int*)((nint)handler + 4) - *(int*)handler) / 36 != 0;
    }

    /// <summary>
    /// Same arithmetic as HasErrors: pointers 108 bytes apart give a count of 3.
    /// </summary>
    internal static unsafe int GetErrorCount(Ts.CErrHandler* handler)
    {
        return (*(int*)((nint)handler + 4) - *(int*)handler) / 36;
    }

    /// <summary>
    /// Copies the whole title (start 0, count uint.MaxValue) into the handler's string at offset
    /// 24.
    /// </summary>
    internal static unsafe void SetTitle(Ts.CErrHandler* handler, std.StdString* title)
    {
        SetString((std.StdString*)((nint)handler + 24), title, 0u, uint.MaxValue);
    }

    /// <summary>
    /// Appends a copy of _Val to the error list, whose first, last and end pointers are at 0, 4 and
    /// 8. ReserveErrors may move the storage, so a _Val that points into the list's own elements
    /// would be left dangling. Such a value is therefore located by index instead of by address.
    /// </summary>
    internal static unsafe void PushBackError(std.ErrorListBase* list, Ts.CError* _Val)
    {
        uint end = (uint)(*(int*)((nint)list + 4));
        int inside;
        // The value is inside when start <= _Val < last; both bounds are compared as unsigned
        // addresses.
        if (!((nuint)(nint)_Val >= end) && !((uint)(*(int*)list) > (nuint)(nint)_Val))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        if (inside != 0)
        {
            // The index is taken before the capacity step. The copy then finds the source from the
            // list start as it stands after ReserveErrors. For example, a value 72 bytes past the start is
            // error 2 (72 / 36).
            uint index = (uint)(int)(((nint)_Val - *(int*)list) / 36);
            if ((int)end == *(int*)((nint)list + 8))
            {
                ReserveErrors(list, 1u);
            }
            // Builds the new error at the current last slot, which is read again after
            // ReserveErrors, from the element at the saved index.
            ErrorAllocatorConstruct((std.ErrorAllocator*)((nint)list + 12), (Ts.CError*)*(int*)((nint)list + 4), (Ts.CError*)((int)(index * 36u) + *(int*)list));
            *(int*)((nint)list + 4) = *(int*)((nint)list + 4) + 36;
        }
        else
        {
            // A value from outside the list cannot move, so it is copied straight into the slot at
            // the end once capacity is assured.
            if ((int)end == *(int*)((nint)list + 8))
            {
                ReserveErrors(list, 1u);
            }
            CopyError((Ts.CError*)*(int*)((nint)list + 4), _Val);
            *(int*)((nint)list + 4) = *(int*)((nint)list + 4) + 36;
        }
    }

    /// <summary>
    /// Passes the range to CopyErrorsUninitialized with the list's allocator at offset 12.
    /// </summary>
    internal static unsafe Ts.CError* MoveErrors(std.ErrorListBase* list, Ts.CError* _First, Ts.CError* _Last, Ts.CError* _Ptr)
    {
        return CopyErrorsUninitialized(_First, _Last, _Ptr, (std.ErrorAllocator*)((nint)list + 12), 0, new std._Nonscalar_ptr_iterator_tag());
    }

    /// <summary>
    /// Assigns each 36-byte error in [_First, _Last) onto already-built errors at _Dest. The two
    /// leading words are copied directly and the message string at offset 8 through SetString.
    /// Returns the position after the last error written; an empty range returns _Dest unchanged.
    /// </summary>
    internal static unsafe Ts.CError* CopyErrors(Ts.CError* _First, Ts.CError* _Last, Ts.CError* _Dest, std._Nonscalar_ptr_iterator_tag tag)
    {
        if (_First != _Last)
        {
            do
            {
                *(int*)_Dest = *(int*)_First;
                Ts.CError* message = (Ts.CError*)((nint)_First + 8);
                *(int*)((nint)_Dest + 4) = *(int*)((nint)message - 4);
                SetString((std.StdString*)((nint)_Dest + 8), (std.StdString*)message, 0u, uint.MaxValue);
                _Dest = (Ts.CError*)((nint)_Dest + 36);
                _First = (Ts.CError*)((nint)_First + 36);
            }
            while (_First != _Last);
        }
        return _Dest;
    }

    /// <summary>
    /// Forwards unchanged to ConstructErrorValue.
    /// </summary>
    internal static unsafe void ConstructError(std.ErrorAllocator* _Alval, Ts.CError* _Pdest, Ts.CError* _Src)
    {
        ConstructErrorValue(_Alval, _Pdest, _Src);
    }

    /// <summary>
    /// A normal GCHandle keeps the managed CErrMsgCli alive until the handle is freed.
    /// </summary>
    internal static unsafe Ts.CErrMsg* CreateErrMsg(Ts.CErrMsg* errMsg, std.StdString* msg, std.StdString* programName, Ts.CErrMsg.ErrType type)
    {
        // The message object is kept by a GCHandle (as an int) in the first word.
        *(int*)errMsg = (int)System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(new Ts.CErrMsgCli(msg, programName, type)));
        return errMsg;
    }

    /// <summary>
    /// Reads the length word at offset 16, counted in chars rather than bytes.
    /// </summary>
    internal static unsafe uint GetStringLength(std.StdString* text)
    {
        return (uint)(*(int*)((nint)text + 16));
    }

    internal static unsafe bool IsStringEmpty(std.StdString* text)
    {
        return *(int*)((nint)text + 16) == 0;
    }

    /// <summary>
    /// Measures the zero-terminated _Ptr in chars, so "ab" gives 2. It then passes that length to
    /// the four-argument FindLast.
    /// </summary>
    internal static unsafe uint FindLast(std.StdString* text, char* _Ptr, uint _Off)
    {
        char* end = _Ptr;
        if (*(short*)_Ptr != 0)
        {
            do
            {
                end = (char*)((nint)end + 2);
            }
            while (*(short*)end != 0);
        }
        uint length = (uint)(int)((nint)end - (nint)_Ptr >> 1);
        return FindLast(text, _Ptr, _Off, length);
    }

    /// <summary>
    /// A map value holds its key word at offset 0 and its string at offset 4. Only the string is
    /// released.
    /// </summary>
    internal static unsafe void DisposeMapValue(std.MapValue* value)
    {
        std.StdString* text = (std.StdString*)((nint)value + 4);
        if (8u <= (uint)(*(int*)((nint)text + 20)))
        {
            delete((void*)*(int*)text);
        }
        *(int*)((nint)text + 20) = 7;
        *(int*)((nint)text + 16) = 0;
        *(short*)text = 0;
    }

    /// <summary>
    /// Searches backward for the last place where the _Count chars at _Ptr occur, starting no later
    /// than _Off. Returns the char index, or uint.MaxValue if there is no match. An empty pattern
    /// returns the smaller of _Off and the size. Example: in "abcab" (size 5), "ab" has lastStart
    /// 3, and a large _Off returns 3; with _Off 2 the scan starts at 'c', steps back and returns 0.
    /// </summary>
    internal static unsafe uint FindLast(std.StdString* text, char* _Ptr, uint _Off, uint _Count)
    {
        uint size;
        if (_Count == 0u)
        {
            size = (uint)(*(int*)((nint)text + 16));
            uint result;
            if (_Off < size)
            {
                result = _Off;
            }
            else
            {
                result = size;
            }
            return result;
        }
        size = (uint)(*(int*)((nint)text + 16));
        // A pattern longer than the text cannot match, so the search falls through to
        // uint.MaxValue.
        if (_Count <= size)
        {
            uint lastStart = size - _Count;
            uint start;
            if (_Off < lastStart)
            {
                start = _Off;
            }
            else
            {
                start = lastStart;
            }
            uint capacity = (uint)(*(int*)((nint)text + 20));
            char* data;
            // Picks the heap buffer or the inline text, following the capacity rule.
            if (8u <= capacity)
            {
                data = (char*)*(int*)text;
            }
            else
            {
                data = (char*)text;
            }
            char* current = (char*)((int)(start * 2u) + (nint)data);
            ushort first = *(ushort*)_Ptr;
            while (true)
            {
                if (*(ushort*)current == first)
                {
                    uint remaining = _Count;
                    char* pattern = _Ptr;
                    char* candidate = current;
                    // Compares char by char; the match holds only if all _Count chars agree.
                    while (remaining > 0u && *(ushort*)candidate == *(ushort*)pattern)
                    {
                        candidate = (char*)((nint)candidate + 2);
                        pattern = (char*)((nint)pattern + 2);
                        remaining = remaining - 1u;
                    }
                    if (remaining == 0u)
                    {
                        return (uint)(int)((nint)current - (nint)data >> 1);
                    }
                }
                // Each round moves back one char. The loop ends after the position equal to the
                // pointer GetStringPtr returns for text has been tested.
                if ((nint)current == (nint)GetStringPtr(text))
                {
                    break;
                }
                current = (char*)((nint)current - 2);
            }
        }
        return uint.MaxValue;
    }

    /// <summary>
    /// The head node pointer at offset 4 of the tree serves as the end iterator.
    /// </summary>
    internal static unsafe std.MapTreeIterator* GetEnd(std.TreeHeadBase* tree, std.MapTreeIterator* iterator)
    {
        *(int*)iterator = *(int*)((nint)tree + 4);
        return iterator;
    }

    /// <summary>
    /// Tree nodes hold left, parent and right links at 0, 4 and 8, with the stored value from
    /// offset 12.
    /// </summary>
    internal static unsafe Ts.CDirectory.eType* GetKey(std.TreeBase._Node* _Pnode)
    {
        return (Ts.CDirectory.eType*)((nint)_Pnode + 12);
    }

    /// <summary>
    /// A strict less-than on the int key, so equal keys never compare as less.
    /// </summary>
    internal static unsafe bool CompareKeys(std.MapLessCompare* comparer, Ts.CDirectory.eType* _Left, Ts.CDirectory.eType* _Right)
    {
        return *(int*)_Left < *(int*)_Right;
    }

    /// <summary>
    /// Two iterators are equal when they point to the same node.
    /// </summary>
    internal static unsafe bool IsSameIterator(std.MapIterator* iterator, std.MapIterator* _Right)
    {
        return *(int*)iterator == *(int*)_Right;
    }

    internal static unsafe std.TreeBase._Node* GetNode(std.MapIteratorBase* iterator)
    {
        return (std.TreeBase._Node*)*(int*)iterator;
    }

    internal static unsafe std.MapValue* GetValue(std.TreeBase._Node* _Pnode)
    {
        return (std.MapValue*)((nint)_Pnode + 12);
    }

    /// <summary>
    /// The root is read from the head node's parent link, at offset 4.
    /// </summary>
    internal static unsafe std.TreeBase._Node** GetRoot(std.TreeHeadBase* tree)
    {
        return (std.TreeBase._Node**)(*(int*)((nint)tree + 4) + 4);
    }

    /// <summary>
    /// Each node has a one-byte nil marker at offset 45, just after its color byte at 44.
    /// </summary>
    internal static unsafe sbyte* GetIsNil(std.TreeBase._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 45);
    }

    internal static unsafe std.TreeBase._Node** GetLeft(std.TreeBase._Node* _Pnode)
    {
        return (std.TreeBase._Node**)_Pnode;
    }

    internal static unsafe std.TreeBase._Node** GetRight(std.TreeBase._Node* _Pnode)
    {
        return (std.TreeBase._Node**)((nint)_Pnode + 8);
    }

    internal static unsafe std.TreeBase._Node** GetParent(std.TreeBase._Node* _Pnode)
    {
        return (std.TreeBase._Node**)((nint)_Pnode + 4);
    }

    /// <summary>
    /// The key is the value's first field, so the value pointer doubles as the key pointer.
    /// </summary>
    internal static unsafe Ts.CDirectory.eType* GetKeyOfValue(std.MapValue* _Val)
    {
        return (Ts.CDirectory.eType*)_Val;
    }

    /// <summary>
    /// Reads the head node's right-link slot, at offset 8, as the rightmost node.
    /// </summary>
    internal static unsafe std.TreeBase._Node** GetRightmost(std.TreeHeadBase* tree)
    {
        return (std.TreeBase._Node**)(*(int*)((nint)tree + 4) + 8);
    }

    /// <summary>
    /// Steps the iterator in place and returns the same pointer so calls can be chained.
    /// </summary>
    internal static unsafe std.MapIterator* Increment(std.MapIterator* iterator)
    {
        IncrementTreeIterator((std.MapIteratorBase*)iterator);
        return iterator;
    }

    /// <summary>
    /// Steps the iterator back in place and returns the same pointer.
    /// </summary>
    internal static unsafe std.MapIterator* Decrement(std.MapIterator* iterator)
    {
        DecrementTreeIterator((std.MapIteratorBase*)iterator);
        return iterator;
    }

    internal static unsafe sbyte* GetColor(std.TreeBase._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + 44);
    }

    /// <summary>
    /// Frees the node with one delete, whatever the count.
    /// </summary>
    internal static unsafe void DeallocateNode(std.MapNodeAllocator* allocator, std.TreeBase._Node* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe std.MapValue* PassValue(std.MapValue* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Same string release as DisposeMapValue, through the allocator-style signature.
    /// </summary>
    internal static unsafe void DestroyMapValue(std.MapValueAllocator* _Alval, std.MapValue* _Pdest)
    {
        std.StdString* text = (std.StdString*)((nint)_Pdest + 4);
        if (8u <= (uint)(*(int*)((nint)text + 20)))
        {
            delete((void*)*(int*)text);
        }
        *(int*)((nint)text + 20) = 7;
        *(int*)((nint)text + 16) = 0;
        *(short*)text = 0;
    }

    internal static unsafe void ConstructMapValue(std.MapValueAllocator* _Alval, std.MapValue* _Pdest, std.MapValue* _Src)
    {
        ConstructMapValueAt(_Alval, _Pdest, _Src);
    }

    /// <summary>
    /// Copies the key word and builds the string at offset 4 as empty inline text before SetString
    /// copies into it, so SetString starts from a valid empty string. A null _Ptr skips all writes.
    /// </summary>
    internal static unsafe void ConstructMapValueAt(std.MapValueAllocator* allocator, std.MapValue* _Ptr, std.MapValue* _Val)
    {
        std.StdString* text;
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                *(int*)_Ptr = *(int*)_Val;
                text = (std.StdString*)((nint)_Ptr + 4);
                *(int*)((nint)text + 20) = 7;
                *(int*)((nint)text + 16) = 0;
                *(short*)text = 0;
                SetString(text, (std.StdString*)((nint)_Val + 4));
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // If SetString throws, constructed stays false, and the finally block calls the
                // two-argument delete on _Ptr before the exception carries on.
                delete((void*)_Ptr, (void*)_Ptr);
            }
        }
    }

    /// <summary>
    /// Registers FirstExitCleanup through _atexit_m.
    /// </summary>
    internal static unsafe void RegisterFirstCleanup()
    {
        _atexit_m((delegate*<void>)(&FirstExitCleanup));
    }

    internal static unsafe void RegisterSecondCleanup()
    {
        // Registers SecondExitCleanup through _atexit_m.
        _atexit_m((delegate*<void>)(&SecondExitCleanup));
    }

    internal static unsafe void DestroyAssembly2d(Ts.Draw.CAssembly2d* assembly)
    {
        DestroyDrawableObj((Ts.Draw.CDrawableObj*)assembly);
    }

    /// <summary>
    /// After the drawable reset, clears the word at 72 and the flag at 12.
    /// </summary>
    internal static unsafe void ResetVehicle2d(Ts.Vehicle.Draw.CVehicle2d* vehicle)
    {
        ResetDrawableObj((Ts.Draw.CDrawableObj*)vehicle);
        *(int*)((nint)vehicle + 72) = 0;
        *(sbyte*)((nint)vehicle + 12) = 0;
    }

    /// <summary>
    /// Stores the details pointer at 64 even when the part ends up invalid. The valid flag is set
    /// only when the word at 8 is nonzero and pDetails is not null. Records the group index, copies
    /// the three center doubles to 24, and stores the move and steering angles at 48 and 56.
    /// Returns the flag.
    /// </summary>
    internal static unsafe bool InitAxle2d(Ts.Vehicle.Draw.CVehicleAxle2d* axle, CTsPoint* center, double moveAngle, double steeringAngle, int axleGroupIndex, Ts.Vehicle.CAsmUnitDrawDetails* pDetails)
    {
        *(int*)((nint)axle + 64) = (int)pDetails;
        int valid;
        if (*(int*)((nint)axle + 8) != 0 && pDetails != null)
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        *(sbyte*)((nint)axle + 12) = (sbyte)valid;
        *(int*)((nint)axle + 16) = axleGroupIndex;
        CTsPoint* position = (CTsPoint*)((nint)axle + 24);
        // The copy is skipped when center is the axle's own position field.
        if (position != center)
        {
            *(double*)position = *(double*)center;
            *(double*)((nint)position + 8) = *(double*)((nint)center + 8);
            *(double*)((nint)position + 16) = *(double*)((nint)center + 16);
        }
        *(double*)((nint)axle + 48) = moveAngle;
        *(double*)((nint)axle + 56) = steeringAngle;
        return *(byte*)((nint)axle + 12) != 0;
    }

    internal static unsafe void ResetAxle2d(Ts.Vehicle.Draw.CVehicleAxle2d* axle)
    {
        // After ResetDrawableObj the details pointer and the valid flag are cleared, so later reads see the
        // object as invalid.
        ResetDrawableObj((Ts.Draw.CDrawableObj*)axle);
        *(int*)((nint)axle + 64) = 0;
        *(sbyte*)((nint)axle + 12) = 0;
    }

    /// <summary>
    /// Same steps as InitAxle2d, applied to the axle group's identical offsets.
    /// </summary>
    internal static unsafe bool InitAxleGroup2d(Ts.Vehicle.Draw.CVehicleAxleGroup2d* axleGroup, CTsPoint* center, double moveAngle, double steeringAngle, int axleGroupIndex, Ts.Vehicle.CAsmUnitDrawDetails* pDetails)
    {
        *(int*)((nint)axleGroup + 64) = (int)pDetails;
        int valid;
        if (*(int*)((nint)axleGroup + 8) != 0 && pDetails != null)
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        *(sbyte*)((nint)axleGroup + 12) = (sbyte)valid;
        *(int*)((nint)axleGroup + 16) = axleGroupIndex;
        CTsPoint* position = (CTsPoint*)((nint)axleGroup + 24);
        if (position != center)
        {
            *(double*)position = *(double*)center;
            *(double*)((nint)position + 8) = *(double*)((nint)center + 8);
            *(double*)((nint)position + 16) = *(double*)((nint)center + 16);
        }
        *(double*)((nint)axleGroup + 48) = moveAngle;
        *(double*)((nint)axleGroup + 56) = steeringAngle;
        return *(byte*)((nint)axleGroup + 12) != 0;
    }

    internal static unsafe void ResetAxleGroup2d(Ts.Vehicle.Draw.CVehicleAxleGroup2d* axleGroup)
    {
        ResetDrawableObj((Ts.Draw.CDrawableObj*)axleGroup);
        *(int*)((nint)axleGroup + 64) = 0;
        *(sbyte*)((nint)axleGroup + 12) = 0;
    }

    /// <summary>
    /// The body keeps bodyPosition as a pointer at 16 rather than a copy, and stores the details at
    /// 20. It is valid only when the word at 8 is nonzero and pDetails is not null.
    /// </summary>
    internal static unsafe bool InitBody2d(Ts.Vehicle.Draw.CVehicleBody2d* body, Ts.Vehicle.CAsmUnitDrawDetails* pDetails, Ts.Engine.CAssemblyUnitPosition* bodyPosition)
    {
        *(int*)((nint)body + 20) = (int)pDetails;
        byte valid;
        if (*(int*)((nint)body + 8) != 0 && pDetails != null)
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        *(byte*)((nint)body + 12) = valid;
        *(int*)((nint)body + 16) = (int)bodyPosition;
        return valid != 0;
    }

    /// <summary>
    /// Clears the details pointer at 20 and the valid flag after the drawable reset.
    /// </summary>
    internal static unsafe void ResetBody2d(Ts.Vehicle.Draw.CVehicleBody2d* body)
    {
        ResetDrawableObj((Ts.Draw.CDrawableObj*)body);
        *(int*)((nint)body + 20) = 0;
        *(sbyte*)((nint)body + 12) = 0;
    }

    internal static unsafe void DestroySteeringAngle2d(Ts.Vehicle.Draw.CVehicleSteeringAngle2d* steeringAngle)
    {
        DestroyDrawableObj((Ts.Draw.CDrawableObj*)steeringAngle);
    }

    internal static unsafe bool IsEqualString(std.StdString* _Left, char* _Right)
    {
        // The right string is measured up to its zero terminator. CompareString then compares it against the
        // whole left string, and 0 means equal.
        char* end = _Right;
        if (*(short*)_Right != 0)
        {
            do
            {
                end = (char*)((nint)end + 2);
            }
            while (*(short*)end != 0);
        }
        uint length = (uint)(int)((nint)end - (nint)_Right >> 1);
        // The left string is compared over its full length, from 0 to the length word at 16.
        return CompareString(_Left, 0u, (uint)(*(int*)((nint)_Left + 16)), _Right, length) == 0;
    }

    /// <summary>
    /// The exact negation of IsEqualString, built from the same measure-and-compare steps.
    /// </summary>
    internal static unsafe bool IsNotEqualString(std.StdString* _Left, char* _Right)
    {
        char* end = _Right;
        if (*(short*)_Right != 0)
        {
            do
            {
                end = (char*)((nint)end + 2);
            }
            while (*(short*)end != 0);
        }
        uint length = (uint)(int)((nint)end - (nint)_Right >> 1);
        return CompareString(_Left, 0u, (uint)(*(int*)((nint)_Left + 16)), _Right, length) != 0;
    }

    /// <summary>
    /// Same scheme as InitBody2d: details at 20, position pointer at 16, valid flag at 12.
    /// </summary>
    internal static unsafe bool InitFrontConnector2d(Ts.Vehicle.Draw.CVehicleFrontConnector2d* connector, Ts.Vehicle.CAsmUnitDrawDetails* pDetails, Ts.Engine.CAssemblyUnitPosition* bodyPosition)
    {
        *(int*)((nint)connector + 20) = (int)pDetails;
        byte valid;
        if (*(int*)((nint)connector + 8) != 0 && pDetails != null)
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        *(byte*)((nint)connector + 12) = valid;
        *(int*)((nint)connector + 16) = (int)bodyPosition;
        return valid != 0;
    }

    internal static unsafe void ResetFrontConnector2d(Ts.Vehicle.Draw.CVehicleFrontConnector2d* connector)
    {
        ResetDrawableObj((Ts.Draw.CDrawableObj*)connector);
        *(int*)((nint)connector + 20) = 0;
        *(sbyte*)((nint)connector + 12) = 0;
    }

    /// <summary>
    /// Same scheme as InitFrontConnector2d, for the rear connector.
    /// </summary>
    internal static unsafe bool InitRearConnector2d(Ts.Vehicle.Draw.CVehicleRearConnector2d* connector, Ts.Vehicle.CAsmUnitDrawDetails* pDetails, Ts.Engine.CAssemblyUnitPosition* bodyPosition)
    {
        *(int*)((nint)connector + 20) = (int)pDetails;
        byte valid;
        if (*(int*)((nint)connector + 8) != 0 && pDetails != null)
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        *(byte*)((nint)connector + 12) = valid;
        *(int*)((nint)connector + 16) = (int)bodyPosition;
        return valid != 0;
    }

    internal static unsafe void ResetRearConnector2d(Ts.Vehicle.Draw.CVehicleRearConnector2d* connector)
    {
        ResetDrawableObj((Ts.Draw.CDrawableObj*)connector);
        *(int*)((nint)connector + 20) = 0;
        *(sbyte*)((nint)connector + 12) = 0;
    }

    /// <summary>
    /// Like InitAxle2d, but with a single angle at 48 and the details pointer at 56.
    /// </summary>
    internal static unsafe bool InitTire2d(Ts.Vehicle.Draw.CVehicleTire2d* tire, CTsPoint* center, double angle, int axleGroupIndex, Ts.Vehicle.CAsmUnitDrawDetails* pDetails)
    {
        *(int*)((nint)tire + 56) = (int)pDetails;
        int valid;
        if (*(int*)((nint)tire + 8) != 0 && pDetails != null)
        {
            valid = 1;
        }
        else
        {
            valid = 0;
        }
        *(sbyte*)((nint)tire + 12) = (sbyte)valid;
        *(int*)((nint)tire + 16) = axleGroupIndex;
        CTsPoint* position = (CTsPoint*)((nint)tire + 24);
        if (position != center)
        {
            *(double*)position = *(double*)center;
            *(double*)((nint)position + 8) = *(double*)((nint)center + 8);
            *(double*)((nint)position + 16) = *(double*)((nint)center + 16);
        }
        *(double*)((nint)tire + 48) = angle;
        return *(byte*)((nint)tire + 12) != 0;
    }

    internal static unsafe void ResetTire2d(Ts.Vehicle.Draw.CVehicleTire2d* tire)
    {
        ResetDrawableObj((Ts.Draw.CDrawableObj*)tire);
        *(int*)((nint)tire + 56) = 0;
        *(sbyte*)((nint)tire + 12) = 0;
    }

    /// <summary>
    /// The tracking line clears the word at 16 rather than a details pointer, then the flag at 12.
    /// </summary>
    internal static unsafe void ResetTrackingLine2d(Ts.Vehicle.Draw.CVehicleTrackingLine2d* trackingLine)
    {
        ResetDrawableObj((Ts.Draw.CDrawableObj*)trackingLine);
        *(int*)((nint)trackingLine + 16) = 0;
        *(sbyte*)((nint)trackingLine + 12) = 0;
    }

    /// <summary>
    /// The code depends only on the pointer's static type; the value itself is never read.
    /// </summary>
    internal static unsafe ushort GetVariantType(char* value)
    {
        return WideStringTypeId;
    }

    internal static unsafe ushort GetVariantType(int* value)
    {
        return IntTypeId;
    }

    /// <summary>
    /// Returns the same code as the int overload of GetVariantType.
    /// </summary>
    internal static unsafe ushort GetIntVariantType(int* value)
    {
        return IntTypeId;
    }

    internal static unsafe ushort GetVariantType(double* value)
    {
        return DoubleTypeId;
    }

    /// <summary>
    /// Reads the int at offset 96 of the accessor.
    /// </summary>
    internal static unsafe int GetAsmAccessorValue(Ts.Vehicle.RevitDB.CDbAsmAccessorStatic* accessor)
    {
        return *(int*)((nint)accessor + 96);
    }

    /// <summary>
    /// Appends *_Val to a list of 8-byte doubles. It follows the same inside-the-list rule as
    /// PushBackError, with first, last and end pointers at 0, 4 and 8.
    /// </summary>
    internal static unsafe void PushBackDouble(std.DoubleList* list, double* _Val)
    {
        uint end = (uint)(*(int*)((nint)list + 4));
        int inside;
        if (!((nuint)(nint)_Val >= end) && !((uint)(*(int*)list) > (nuint)(nint)_Val))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        if (inside != 0)
        {
            // Same rule as for errors, with 8-byte elements. A value 16 bytes past the start is
            // index 2, and it is read again from the list start after ReserveDoubles has run.
            nint index = (nint)_Val - *(int*)list >> 3;
            if ((int)end == *(int*)((nint)list + 8))
            {
                ReserveDoubles(list, 1u);
            }
            double* source = (double*)(index * 8 + *(int*)list);
            double* target = (double*)*(int*)((nint)list + 4);
            // If the write does not finish, the finally block calls the two-argument delete on the
            // target slot.
            bool constructed = false;
            try
            {
                if (target != null)
                {
                    *target = *source;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)target, (void*)target);
                }
            }
            *(int*)((nint)list + 4) = *(int*)((nint)list + 4) + 8;
        }
        else
        {
            if ((int)end == *(int*)((nint)list + 8))
            {
                ReserveDoubles(list, 1u);
            }
            void* slot = (void*)*(int*)((nint)list + 4);
            bool constructed = false;
            try
            {
                if (slot != null)
                {
                    *(double*)slot = *_Val;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete(slot, slot);
                }
            }
            *(int*)((nint)list + 4) = *(int*)((nint)list + 4) + 8;
        }
    }

    /// <summary>
    /// Passes the accessor embedded 2400 bytes into the data accessor to uyt and returns its int
    /// result.
    /// </summary>
    internal static unsafe int CallAccessor(Ts.Data.DataAccessor* accessor)
    {
        return uyt((ATL.AccessorBase*)((nint)accessor + 2400));
    }

    internal static unsafe int CallAccessorWithFlag(Ts.Data.DataAccessor* accessor)
    {
        // Calls uys on the embedded accessor with 0 and false.
        return uys((ATL.AccessorBase*)((nint)accessor + 2400), 0, false);
    }

    internal static unsafe int CallAccessorModule(Ts.Data.DataAccessor* accessor)
    {
        return uyu((ATL.AccessorBase*)((nint)accessor + 2400));
    }

    internal static unsafe int CallAccessorWithArgs(Ts.Data.DataAccessor* accessor)
    {
        // Calls uyv on the embedded accessor with three zero arguments.
        return uyv((ATL.AccessorBase*)((nint)accessor + 2400), 0, 0, 0);
    }

    /// <summary>
    /// Reads the int at the same offset 96 as GetAsmAccessorValue.
    /// </summary>
    internal static unsafe int GetAsmUnitAccessorValue(Ts.Vehicle.RevitDB.CDbAsmUnitAccessorStatic* accessor)
    {
        return *(int*)((nint)accessor + 96);
    }
}
