/*
 * Supplies low-level helpers that work on native objects through fixed byte offsets. Event objects
 * keep a state word at offset 404 that AttachEvent, SetEventReady, SetEventCompleted and
 * ProcessEvent overwrite. Handlers link one event at offset 20 and move it into an event vector on
 * detach. Pointer vectors (first, last and capacity words) and trees whose head node's links hold
 * the root and rightmost node get push-back, reset, copy, node-field and erase helpers for
 * elements, events, commands, handler maps and JSON member maps. JSON values are typed by the byte
 * at offset 8 and read through string-key lookups, and element blocks store position, rotation and
 * scale with change flags that UpdateElementDisplay consumes.
 */
using StdString = std.StdString;
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Sets the state word at offset 404 from the word at offset 248: nonzero stores 3 and returns
    /// 0, zero stores 5 and returns 1.
    /// </summary>
    internal static unsafe int SetEventReady(CTsEvent* self)
    {
        if (*(int*)((long)self + 248L) != 0)
        {
            *(int*)((long)self + 404L) = 3;
            return 0;
        }
        *(int*)((long)self + 404L) = 5;
        return 1;
    }
    /// <summary>
    /// Same pattern as SetEventReady, keyed on the word at offset 280: nonzero stores 5 and returns
    /// 0, zero stores 6 and returns 1.
    /// </summary>
    internal static unsafe int SetEventCompleted(CTsEvent* self)
    {
        if (*(int*)((long)self + 280L) != 0)
        {
            *(int*)((long)self + 404L) = 5;
            return 0;
        }
        *(int*)((long)self + 404L) = 6;
        return 1;
    }
    /// <summary>
    /// Runs the function object embedded at offset 312 only when its first word is nonzero, then
    /// stores 6 in the state word whether or not a handler ran.
    /// </summary>
    internal static unsafe int ProcessEvent(CTsEvent* self)
    {
        int result = 0;
        CTsEvent* handler = (CTsEvent*)((long)self + 312L);
        if (*(int*)handler != 0)
        {
            result = CallEventFunction((boost.function1*)handler, self);
        }
        *(int*)((long)self + 404L) = 6;
        // When the byte at offset 389 is set, the handler's result is discarded and 3 is returned;
        // otherwise the handler result, or 0 with no handler, passes through.
        if (*(byte*)((long)self + 389L) == 0)
        {
            return result;
        }
        return 3;
    }
    /// <summary>
    /// Appends a copy of *_Val to a pointer vector whose words are first (offset 0), last (offset
    /// 4) and end of capacity (offset 8). The source may itself be an element of the same vector,
    /// so that case is handled on its own path.
    /// </summary>
    internal static unsafe void InsertElementPointer(ElementList* self, CGrElement** _Val)
    {
        uint last = *(uint*)((long)self + 4L);
        // The unsigned compares test whether _Val lies in [first, last); for example first 0x1000
        // and last 0x100C cover three slots, and 0x1008 is inside.
        bool insideList = (uint)_Val < last && (uint)(*(int*)self) <= (uint)_Val;
        if (insideList)
        {
            // The index is taken before growing, because ReserveGrElements may move the buffer and
            // leave _Val pointing at freed memory; with the example above 0x1008 gives index 2.
            long index = (long)_Val - (long)(*(int*)self) >> 2;
            // A full vector, where last equals the capacity end, is grown by at least one slot
            // first.
            if (last == *(uint*)((long)self + 8L))
            {
                ReserveGrElements(self, 1u);
            }
            // Rebuilds the source address from the saved index against the possibly new buffer.
            CGrElement** source = (CGrElement**)(index * 4L + *(int*)self);
            CGrElement** slot = (CGrElement**)(*(int*)((long)self + 4L));
            // The flag tells the finally block whether the slot write completed, so its cleanup
            // runs only when that write threw.
            bool constructed = false;
            try
            {
                if (slot != null)
                {
                    *(int*)slot = *(int*)source;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)slot, (void*)slot);
                }
            }
            *(int*)((long)self + 4L) += 4;
        }
        else
        {
            // A source outside the buffer stays valid across a reallocation, so it is read
            // directly after growing.
            if (last == *(uint*)((long)self + 8L))
            {
                ReserveGrElements(self, 1u);
            }
            CGrElement** slot = (CGrElement**)(*(int*)((long)self + 4L));
            bool constructed = false;
            try
            {
                if (slot != null)
                {
                    *(int*)slot = *(int*)_Val;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)slot, (void*)slot);
                }
            }
            *(int*)((long)self + 4L) += 4;
        }
    }
    /// <summary>
    /// Invalidates iterators and releases the buffer only when the first pointer is non-null, then
    /// zeroes all three words so the vector reads as empty with no capacity.
    /// </summary>
    internal static unsafe void ResetElementVector(ElementList* self)
    {
        if (*(int*)self != 0)
        {
            OrphanAllIterators((std._Container_base0*)self);
            delete((void*)(*(int*)self));
        }
        *(int*)self = 0;
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 8L) = 0;
    }
    /// <summary>
    /// Frees the block pointed to by the word at offset 4; the object itself is not released.
    /// </summary>
    internal static unsafe void FreeElementBuffer(std.uc* self)
    {
        delete((void*)(*(int*)((long)self + 4L)));
    }
    internal static unsafe void DeallocateElementPointer(std.ElementPtrAllocator* self, CGrElement** _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe void DeallocateTreeNode(std.ud* self, std.ue._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    /// <summary>
    /// Tree node layout used by these accessors: left link at 0, parent at 4, right at 8, color
    /// byte at 24 and nil flag byte at 25.
    /// </summary>
    internal static unsafe sbyte* GetNodeColorPtr(std.ue._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 24;
    }
    internal static unsafe sbyte* GetNodeIsNilPtr(std.ue._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 25;
    }
    internal static unsafe std.ue._Node** GetNodeLeftLinkPtr(std.ue._Node* _Pnode)
    {
        return (std.ue._Node**)_Pnode;
    }
    internal static unsafe std.ue._Node** GetNodeParentLinkPtr(std.ue._Node* _Pnode)
    {
        return (std.ue._Node**)((long)_Pnode + 4L);
    }
    internal static unsafe std.ue._Node** GetNodeRightChildPtr(std.ue._Node* _Pnode)
    {
        return (std.ue._Node**)((long)_Pnode + 8L);
    }
    /// <summary>
    /// Frees a subtree by recursing into each right child and looping down the left links, deleting
    /// each node after reading its left link, until it reaches a node whose nil flag at offset 25
    /// is set.
    /// </summary>
    internal static unsafe void EraseTreeNodes(std.tw* self, std.ue._Node* _Rootnode)
    {
        std.ue._Node* node = _Rootnode;
        // A nil root means an empty subtree, so nothing is freed.
        if (*(byte*)((long)_Rootnode + 25L) == 0)
        {
            do
            {
                EraseTreeNodes(self, (std.ue._Node*)(*(int*)((long)node + 8L)));
                // The left link is read before the delete, since the node's memory is gone
                // afterwards.
                node = (std.ue._Node*)(*(int*)node);
                delete((void*)_Rootnode);
                _Rootnode = node;
            }
            while (*(byte*)((long)node + 25L) == 0);
        }
    }
    internal static unsafe std.ue._Node** GetTreeRootPtr(std.tw* self)
    {
        // The root pointer is the head node's parent link, 4 bytes into the head node that offset 4
        // of the tree points to.
        return (std.ue._Node**)(*(int*)((long)self + 4L) + 4);
    }
    /// <summary>
    /// Copies the pointers in [_First, _Last) to _Ptr with memmove, so overlapping ranges are
    /// allowed, and returns the address just past the last copied slot.
    /// </summary>
    internal static unsafe CGrElement** CopyElementRange(ElementList* self, CGrElement** _First, CGrElement** _Last, CGrElement** _Ptr)
    {
        // The byte count is rounded to whole 4-byte pointers: _First 0x2000 and _Last 0x200C give
        // 3 pointers, 12 bytes, and a return of _Ptr plus 12.
        uint byteCount = (uint)((int)((long)_Last - (long)_First >> 2) * 4);
        return (CGrElement**)((long)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
    }
    /// <summary>
    /// Multiplies the x, y and z doubles at offsets 0, 8 and 16 in place and returns the same
    /// point; rhs 2 turns (1, 2, 3) into (2, 4, 6).
    /// </summary>
    internal static unsafe CTsPoint* ScalePoint(CTsPoint* lhs, double rhs)
    {
        *(double*)lhs *= rhs;
        *(double*)((long)lhs + 8L) *= rhs;
        *(double*)((long)lhs + 16L) *= rhs;
        return lhs;
    }
    /// <summary>
    /// Only DestroyTsEvent runs, on the event viewed as its base type.
    /// </summary>
    internal static unsafe void ResetRevitEvent(CTsRevitEvent* self)
    {
        DestroyTsEvent((CTsEvent*)self);
    }
    internal static unsafe int ProcessRevitEvent(CTsRevitEvent* self)
    {
        int result = 0;
        CTsRevitEvent* handler = (CTsRevitEvent*)((long)self + 344L);
        // Unlike ProcessEvent, this leaves the state word untouched and returns only the
        // handler's result, 0 when no handler is set at offset 344.
        if (*(int*)handler != 0)
        {
            result = CallEventFunction((boost.function1*)handler, (CTsEvent*)self);
        }
        return result;
    }
    /// <summary>
    /// Performs the same push-back as InsertElementPointer, including the in-buffer source case and
    /// growth through ReserveGrElements.
    /// </summary>
    internal static unsafe void AppendElement(ElementList* self, CGrElement** _Val)
    {
        uint last = *(uint*)((long)self + 4L);
        bool insideList = (uint)_Val < last && (uint)(*(int*)self) <= (uint)_Val;
        if (insideList)
        {
            long index = (long)_Val - (long)(*(int*)self) >> 2;
            if (last == *(uint*)((long)self + 8L))
            {
                ReserveGrElements(self, 1u);
            }
            CGrElement** source = (CGrElement**)(index * 4L + *(int*)self);
            CGrElement** slot = (CGrElement**)(*(int*)((long)self + 4L));
            bool constructed = false;
            try
            {
                if (slot != null)
                {
                    *(int*)slot = *(int*)source;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)slot, (void*)slot);
                }
            }
            *(int*)((long)self + 4L) += 4;
        }
        else
        {
            if (last == *(uint*)((long)self + 8L))
            {
                ReserveGrElements(self, 1u);
            }
            void* slot = (void*)(*(int*)((long)self + 4L));
            CGrElement** target = (CGrElement**)slot;
            bool constructed = false;
            try
            {
                if (slot != null)
                {
                    *(int*)slot = *(int*)_Val;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)target, slot);
                }
            }
            *(int*)((long)self + 4L) += 4;
        }
    }
    /// <summary>
    /// The first word holds an IntPtr from a GCHandle; FromIntPtr recovers the handle and its
    /// Target is cast to UIDocument. A zero word makes FromIntPtr throw InvalidOperationException,
    /// and a Target of another type fails the cast.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Autodesk.Revit.UI.UIDocument GetUiDocumentFromHandle(UIDocumentHandle* self)
    {
        IntPtr target = new IntPtr(*(int*)self);
        return (Autodesk.Revit.UI.UIDocument)GCHandle.FromIntPtr(target).Target;
    }
    /// <summary>
    /// Only the base command platform cleanup runs.
    /// </summary>
    internal static unsafe void CleanUpCommandPlatform(CTsRevitCommandPlatform* self)
    {
        DestroyTsCommandPlatform((CTsCommandPlatform*)self);
    }
    /// <summary>
    /// Startup, command table registration and shutdown do nothing for this platform, and the
    /// command, status and abbreviation queries below return 0 without reading their arguments.
    /// </summary>
    internal static unsafe void OnPlatformStartup(CTsRevitCommandPlatform* self)
    {
    }
    internal static unsafe void RegisterCommandTable(CTsRevitCommandPlatform* self, int* pCommandTable)
    {
    }
    internal static unsafe void OnPlatformShutdown(CTsRevitCommandPlatform* self)
    {
    }
    internal static unsafe int RunPlatformCommand(CTsRevitCommandPlatform* self, CTsDirectorBase* pCommand)
    {
        return 0;
    }
    internal static unsafe int GetPlatformStatus(CTsRevitCommandPlatform* self)
    {
        return 0;
    }
    internal static unsafe int GetAbbreviationStatus(CTsRevitCommandPlatform* self, CStringW* abbrev)
    {
        return 0;
    }
    /// <summary>
    /// Registers DestroyCommandPlatform with the managed atexit list so it runs at process
    /// teardown.
    /// </summary>
    internal static unsafe void RegisterCommandPlatformCleanup()
    {
        _atexit_m((delegate*<void>)(&DestroyCommandPlatform));
    }
    /// <summary>
    /// Links the handler to the event through the word at offset 20 and stores 1 in the event's
    /// state word at offset 404.
    /// </summary>
    internal static unsafe void AttachEvent(CTsEventHandler* self, CTsEvent* pEvent)
    {
        *(int*)((long)self + 20L) = (int)pEvent;
        *(int*)((long)pEvent + 404L) = 1;
    }
    /// <summary>
    /// When an event is attached, its pointer is appended to the vector at offset 4 before the link
    /// is cleared; with none attached only the clear happens, so no null pointer is appended.
    /// </summary>
    internal static unsafe void DetachEvent(CTsEventHandler* self)
    {
        CTsEventHandler* current = (CTsEventHandler*)((long)self + 20L);
        if (*(int*)current != 0)
        {
            InsertEventPointer((std.EventPtrVector*)((long)self + 4L), (CTsEvent**)current);
        }
        *(int*)current = 0;
    }
    /// <summary>
    /// Same reset as ResetElementVector, for the event pointer vector.
    /// </summary>
    internal static unsafe void ClearEventList(std.EventPtrVector* self)
    {
        if (*(int*)self != 0)
        {
            OrphanAllIterators((std._Container_base0*)self);
            delete((void*)(*(int*)self));
        }
        *(int*)self = 0;
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 8L) = 0;
    }
    /// <summary>
    /// Push-back for event pointers following InsertElementPointer: the index of an in-buffer
    /// source is saved before ReserveEvents can move the buffer.
    /// </summary>
    internal static unsafe void InsertEventPointer(std.EventPtrVector* self, CTsEvent** _Val)
    {
        uint last = *(uint*)((long)self + 4L);
        bool insideList = (uint)_Val < last && (uint)(*(int*)self) <= (uint)_Val;
        if (insideList)
        {
            long index = (long)_Val - (long)(*(int*)self) >> 2;
            if (last == *(uint*)((long)self + 8L))
            {
                ReserveEvents(self, 1u);
            }
            CTsEvent** source = (CTsEvent**)(index * 4L + *(int*)self);
            CTsEvent** slot = (CTsEvent**)(*(int*)((long)self + 4L));
            bool constructed = false;
            try
            {
                if (slot != null)
                {
                    *(int*)slot = *(int*)source;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)slot, (void*)slot);
                }
            }
            *(int*)((long)self + 4L) += 4;
        }
        else
        {
            if (last == *(uint*)((long)self + 8L))
            {
                ReserveEvents(self, 1u);
            }
            void* slot = (void*)(*(int*)((long)self + 4L));
            CTsEvent** target = (CTsEvent**)slot;
            bool constructed = false;
            try
            {
                if (slot != null)
                {
                    *(int*)slot = *(int*)_Val;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)target, slot);
                }
            }
            *(int*)((long)self + 4L) += 4;
        }
    }
    internal static unsafe void DeallocateEventPointer(std.EventPtrAllocator* self, CTsEvent** _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    /// <summary>
    /// Event-pointer counterpart of CopyElementRange, with the same 4-byte rounding and
    /// past-the-end return.
    /// </summary>
    internal static unsafe CTsEvent** CopyEventRange(std.EventPtrVector* self, CTsEvent** _First, CTsEvent** _Last, CTsEvent** _Ptr)
    {
        uint byteCount = (uint)((int)((long)_Last - (long)_First >> 2) * 4);
        return (CTsEvent**)((long)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
    }
    /// <summary>
    /// Registers DestroyEventHandlers to run at managed process exit.
    /// </summary>
    internal static unsafe void RegisterEventHandlersCleanup()
    {
        _atexit_m((delegate*<void>)(&DestroyEventHandlers));
    }
    /// <summary>
    /// Each map destructor hands the map to the tree teardown for its own tree type.
    /// </summary>
    internal static unsafe void DestroyEventHandlerMap(std.EventHandlerMap* self)
    {
        DestroyTree((std.EventHandlerTree*)self);
    }
    internal static unsafe void DestroyCommandMap(std.CommandMap* self)
    {
        DestroyTree((std.CommandTree*)self);
    }
    internal static unsafe void SetCommandNumber(CTsCommandManager* self, int cmdNum)
    {
        *(int*)((long)self + 24L) = cmdNum;
        // The command number is stored first; ClearCommandNumber runs only when the word at offset 20 of GetCommandPlatform's
        // result is zero.
        if (*(int*)((long)GetCommandPlatform() + 20L) == 0)
        {
            ClearCommandNumber(self);
        }
    }
    /// <summary>
    /// The command tree root is the parent link at offset 4 of the head node that the tree's word
    /// at offset 4 points to.
    /// </summary>
    internal static unsafe std.CommandTreeBase._Node** GetCommandTreeRootPtr(std.CommandTree* self)
    {
        return (std.CommandTreeBase._Node**)(*(int*)((long)self + 4L) + 4);
    }
    internal static unsafe void FreeCommandBuffer(std.ve* self)
    {
        delete((void*)(*(int*)((long)self + 4L)));
    }
    internal static unsafe void FreeCommandList(std.vj* self)
    {
        delete((void*)(*(int*)((long)self + 4L)));
    }
    /// <summary>
    /// Command nodes are larger than the plain tree nodes: links stay at 0, 4 and 8, the entry
    /// starts at 16, and the nil flag and color bytes sit at 56 and 57.
    /// </summary>
    internal static unsafe sbyte* GetCommandNodeColorPtr(std.CommandTreeBase._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 57;
    }
    internal static unsafe std.CommandTreeBase._Node** GetCommandNodeLeftLinkPtr(std.CommandTreeBase._Node* _Pnode)
    {
        return (std.CommandTreeBase._Node**)_Pnode;
    }
    internal static unsafe std.CommandTreeBase._Node** GetCommandNodeParentLinkPtr(std.CommandTreeBase._Node* _Pnode)
    {
        return (std.CommandTreeBase._Node**)((long)_Pnode + 4L);
    }
    internal static unsafe std.CommandTreeBase._Node** GetCommandNodeRightPtr(std.CommandTreeBase._Node* _Pnode)
    {
        return (std.CommandTreeBase._Node**)((long)_Pnode + 8L);
    }
    internal static unsafe std.CommandEntry* GetCommandNodeValuePtr(std.CommandTreeBase._Node* _Pnode)
    {
        return (std.CommandEntry*)((long)_Pnode + 16L);
    }
    internal static unsafe void DeallocateCommandNode(std.CommandNodeAllocator* self, std.CommandTreeBase._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    /// <summary>
    /// Handler map nodes keep the entry at 12, with color and nil flag bytes at 24 and 25 as in the
    /// plain tree nodes.
    /// </summary>
    internal static unsafe std.EventHandlerEntry* GetMapNodeValuePtr(std.EventHandlerTreeBase._Node* _Pnode)
    {
        return (std.EventHandlerEntry*)((long)_Pnode + 12L);
    }
    internal static unsafe void DeallocateMapNode(std.EventHandlerNodeAllocator* self, std.EventHandlerTreeBase._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe sbyte* GetCommandNodeIsNilPtr(std.CommandTreeBase._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 56;
    }
    /// <summary>
    /// Same walk as EraseTreeNodes, but each node's function object, 4 bytes into its entry at
    /// offset 12, is destroyed before the node memory is freed.
    /// </summary>
    internal static unsafe void EraseMapNodes(std.EventHandlerTree* self, std.EventHandlerTreeBase._Node* _Rootnode)
    {
        std.EventHandlerTreeBase._Node* node = _Rootnode;
        if (*(byte*)((long)_Rootnode + 25L) == 0)
        {
            do
            {
                EraseMapNodes(self, (std.EventHandlerTreeBase._Node*)(*(int*)((long)node + 8L)));
                node = (std.EventHandlerTreeBase._Node*)(*(int*)node);
                std.EventHandlerEntry* value = (std.EventHandlerEntry*)((long)_Rootnode + 12L);
                DestroyFunction((boost.function*)((long)value + 4L));
                delete((void*)_Rootnode);
                _Rootnode = node;
            }
            while (*(byte*)((long)node + 25L) == 0);
        }
    }
    internal static unsafe std.EventHandlerTreeBase._Node** GetMapTreeRootPtr(std.EventHandlerTree* self)
    {
        return (std.EventHandlerTreeBase._Node**)(*(int*)((long)self + 4L) + 4);
    }
    internal static unsafe sbyte* GetMapNodeColorPtr(std.EventHandlerTreeBase._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 24;
    }
    internal static unsafe sbyte* GetMapNodeIsNilPtr(std.EventHandlerTreeBase._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 25;
    }
    internal static unsafe std.EventHandlerTreeBase._Node** GetMapNodeLeftLinkPtr(std.EventHandlerTreeBase._Node* _Pnode)
    {
        return (std.EventHandlerTreeBase._Node**)_Pnode;
    }
    internal static unsafe std.EventHandlerTreeBase._Node** GetMapNodeParentLinkPtr(std.EventHandlerTreeBase._Node* _Pnode)
    {
        return (std.EventHandlerTreeBase._Node**)((long)_Pnode + 4L);
    }
    internal static unsafe std.EventHandlerTreeBase._Node** GetMapNodeRightPtr(std.EventHandlerTreeBase._Node* _Pnode)
    {
        return (std.EventHandlerTreeBase._Node**)((long)_Pnode + 8L);
    }
    /// <summary>
    /// Key extraction for this tree returns the whole entry unchanged.
    /// </summary>
    internal static unsafe std.CommandEntry* IdentityValue(std.CommandEntry* _Val)
    {
        return _Val;
    }
    /// <summary>
    /// Runs only the command entry's destructor; no memory is freed here.
    /// </summary>
    internal static unsafe void DestroyValueAt(std.CommandEntryAllocator* _Alval, std.CommandEntry* _Pdest)
    {
        DestroyCommandValue(_Pdest);
    }
    internal static unsafe std.EventHandlerEntry* IdentityMapValue(std.EventHandlerEntry* _Val)
    {
        return _Val;
    }
    /// <summary>
    /// Destroys the function object 4 bytes into the entry; the first word is left as is and no
    /// memory is freed.
    /// </summary>
    internal static unsafe void DestroyMapValueAt(std.EventHandlerEntryAllocator* _Alval, std.EventHandlerEntry* _Pdest)
    {
        DestroyFunction((boost.function*)((long)_Pdest + 4L));
    }
    /// <summary>
    /// The base command platform hooks below are empty as well.
    /// </summary>
    internal static unsafe void OnCommandPlatformStartup(CTsCommandPlatform* self)
    {
    }
    internal static unsafe void OnCommandPlatformShutdown(CTsCommandPlatform* self)
    {
    }
    internal static unsafe void RegisterCommands(CTsCommandPlatform* self, int* cmds)
    {
    }
    internal static unsafe void RegisterCommandTable(CTsCommandPlatform* self, int* pCommandTable)
    {
    }
    /// <summary>
    /// Looks up key with FindMemberValue and converts the found value with JsonAsInt; the three
    /// readers below use the same lookup with the unsigned, double and bool conversions.
    /// </summary>
    internal static unsafe void ReadIntMember(GrJson.Value* root, StdString* key, int* val)
    {
        *val = JsonAsInt(FindMemberValue(root, key));
    }
    internal static unsafe void ReadUIntMember(GrJson.Value* root, StdString* key, uint* val)
    {
        *val = (uint)JsonAsUInt(FindMemberValue(root, key));
    }
    internal static unsafe void ReadDoubleMember(GrJson.Value* root, StdString* key, double* val)
    {
        *val = JsonAsDouble(FindMemberValue(root, key));
    }
    internal static unsafe void ReadBoolMember(GrJson.Value* root, StdString* key, bool* val)
    {
        *val = JsonAsBool(FindMemberValue(root, key));
    }
    /// <summary>
    /// Frees the string only when it is non-null; null is a no-op.
    /// </summary>
    internal static unsafe void ReleaseStringValue(GrJson.DefaultValueAllocator* self, char* value)
    {
        if (value != null)
        {
            free(value);
        }
    }
    /// <summary>
    /// The iterator's first word is the current node; the entry starts at node offset 16 with the
    /// key first, and the value follows 8 bytes later at 24.
    /// </summary>
    internal static unsafe GrJson.Value* GetIteratorValuePtr(GrJson.ValueIteratorBase* self)
    {
        return (GrJson.Value*)(*(int*)self + 24);
    }
    internal static unsafe void IncrementIteratorBase(GrJson.ValueIteratorBase* self)
    {
        // Advances the underlying tree iterator in place.
        IncrementTreeIterator((std.MemberIteratorBase*)self);
    }
    /// <summary>
    /// The byte at offset 4 marks a null iterator. When self has it set, the result depends only on
    /// other's flag; otherwise only the node words are compared and other's flag is not read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsIteratorEqual(GrJson.ValueIteratorBase* self, GrJson.ValueIteratorBase* other)
    {
        if (*(byte*)((long)self + 4L) != 0)
        {
            return *(byte*)((long)other + 4L) != 0;
        }
        return *(int*)self == *(int*)other;
    }
    /// <summary>
    /// Zeroes the first word and returns the same pointer.
    /// </summary>
    internal static unsafe GrJson.Value.CommentInfo* ResetCommentInfo(GrJson.Value.CommentInfo* self)
    {
        *(int*)self = 0;
        return self;
    }
    /// <summary>
    /// Resets the value in place to the default payload for type: the type byte at offset 8 is
    /// written, bit 8 (256) of that word is cleared and the word at offset 12 is zeroed before the
    /// payload at offset 0 is set.
    /// </summary>
    internal static unsafe GrJson.Value* SetValueType(GrJson.Value* self, GrJson.ValueType type)
    {
        *(sbyte*)((long)self + 8L) = (sbyte)(int)type;
        *(int*)((long)self + 8L) &= -257;
        *(int*)((long)self + 12L) = 0;
        // Types not listed, such as nullValue, leave the payload untouched.
        switch (type)
        {
            // Real values clear the full 8-byte payload, while int, uint and string clear only its
            // first 4 bytes and boolean only its first byte.
            case GrJson.ValueType.intValue:
            case GrJson.ValueType.uintValue:
                *(int*)self = 0;
                break;
            case GrJson.ValueType.realValue:
                *(double*)self = 0.0;
                break;
            case GrJson.ValueType.stringValue:
                *(int*)self = 0;
                break;
            case GrJson.ValueType.booleanValue:
                *(sbyte*)self = 0;
                break;
            // Arrays and objects get a newly allocated 16-byte member map, and the value keeps its
            // pointer in the payload.
            case GrJson.ValueType.arrayValue:
            case GrJson.ValueType.objectValue:
                {
                    // If @new returns null, ConstructMemberMap is skipped and the stored pointer
                    // is null.
                    std.MemberMap* memory = (std.MemberMap*)@new(16U);
                    std.MemberMap* members = null;
                    // The flag makes the finally block free the raw allocation only when
                    // ConstructMemberMap throws.
                    bool constructed = false;
                    try
                    {
                        if (memory != null)
                        {
                            members = ConstructMemberMap(memory);
                        }
                        constructed = true;
                    }
                    finally
                    {
                        if (!constructed)
                        {
                            delete((void*)memory);
                        }
                    }
                    *(int*)self = (int)members;
                    break;
                }
        }
        return self;
    }
    /// <summary>
    /// Writes the type byte, zeroes the word at offset 12 and stores value in the payload;
    /// SetUIntValue, SetDoubleValue and SetBoolValue below do the same with their own type and
    /// payload width.
    /// </summary>
    internal static unsafe GrJson.Value* SetIntValue(GrJson.Value* self, int value)
    {
        *(byte*)((long)self + 8L) = (byte)GrJson.ValueType.intValue;
        *(int*)((long)self + 12L) = 0;
        *(int*)self = value;
        return self;
    }
    internal static unsafe GrJson.Value* SetUIntValue(GrJson.Value* self, uint value)
    {
        *(byte*)((long)self + 8L) = (byte)GrJson.ValueType.uintValue;
        *(int*)((long)self + 12L) = 0;
        *(int*)self = (int)value;
        return self;
    }
    internal static unsafe GrJson.Value* SetDoubleValue(GrJson.Value* self, double value)
    {
        *(byte*)((long)self + 8L) = (byte)GrJson.ValueType.realValue;
        *(int*)((long)self + 12L) = 0;
        *(double*)self = value;
        return self;
    }
    internal static unsafe GrJson.Value* SetBoolValue(GrJson.Value* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(byte*)((long)self + 8L) = (byte)GrJson.ValueType.booleanValue;
        *(int*)((long)self + 12L) = 0;
        *(bool*)self = value;
        return self;
    }
    /// <summary>
    /// Reads the whole word at offset 8 but keeps only its low byte, sign-extended, so bits above
    /// it do not change the type.
    /// </summary>
    internal static unsafe GrJson.ValueType GetValueType(GrJson.Value* self)
    {
        return (GrJson.ValueType)(sbyte)(*(int*)((long)self + 8L));
    }
    /// <summary>
    /// Returns the payload word as a char pointer without reading the type byte.
    /// </summary>
    internal static unsafe char* GetStringValue(GrJson.Value* self)
    {
        return (char*)(*(int*)self);
    }
    /// <summary>
    /// Delegates to JsonResolveReference with its flag argument false.
    /// </summary>
    internal static unsafe GrJson.Value* GetMemberByKey(GrJson.Value* self, char* key)
    {
        return JsonResolveReference(self, key, false);
    }
    /// <summary>
    /// Short text is kept inside the string object: when the capacity word at offset 20 is 8 or
    /// more, the characters are on the heap at the pointer in the first word, otherwise they start
    /// at the string itself. Capacity 7 reads inline; 15 reads the pointer.
    /// </summary>
    internal static unsafe GrJson.Value* GetMemberByStringKey(GrJson.Value* self, StdString* key)
    {
        char* keyText;
        if (8U <= *(uint*)((long)key + 20L))
        {
            keyText = (char*)(*(int*)key);
        }
        else
        {
            keyText = (char*)key;
        }
        return JsonResolveReference(self, keyText, false);
    }
    /// <summary>
    /// Same key extraction as GetMemberByStringKey, but the lookup goes through JsonFindMember.
    /// </summary>
    internal static unsafe GrJson.Value* FindMemberValue(GrJson.Value* self, StdString* key)
    {
        char* keyText;
        if (8U <= *(uint*)((long)key + 20L))
        {
            keyText = (char*)(*(int*)key);
        }
        else
        {
            keyText = (char*)key;
        }
        return JsonFindMember(self, keyText);
    }
    /// <summary>
    /// Appends by assigning to the element at index JsonSize(self): a value with 3 elements gets
    /// the new one at index 3.
    /// </summary>
    internal static unsafe GrJson.Value* AppendMemberValue(GrJson.Value* self, GrJson.Value* value)
    {
        return JsonAssignValue(JsonElementAt(self, JsonSize(self)), value);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsArrayValue(GrJson.Value* self)
    {
        byte type = *(byte*)((long)self + 8L);
        // A null value is accepted alongside an array, so it counts as both an array and an object.
        return type == (byte)GrJson.ValueType.arrayValue || type == (byte)GrJson.ValueType.nullValue;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsObjectValue(GrJson.Value* self)
    {
        byte type = *(byte*)((long)self + 8L);
        return type == (byte)GrJson.ValueType.objectValue || type == (byte)GrJson.ValueType.nullValue;
    }
    /// <summary>
    /// Extracts the comment text with the inline-or-heap rule used for keys, then stores it at
    /// placement through JsonSetComment.
    /// </summary>
    internal static unsafe void SetCommentText(GrJson.Value* self, StdString* comment, GrJson.CommentPlacement placement)
    {
        char* commentText;
        if (8U <= *(uint*)((long)comment + 20L))
        {
            commentText = (char*)(*(int*)comment);
        }
        else
        {
            commentText = (char*)comment;
        }
        JsonSetComment(self, commentText, placement);
    }
    internal static unsafe std.MemberTreeIterator* GetMemberMapEnd(std.MemberTree* self, std.MemberTreeIterator* result)
    {
        // The iterator is the head node at offset 4, which is end().
        *(int*)result = *(int*)((long)self + 4L);
        return result;
    }
    /// <summary>
    /// Steps in place and returns self, so the call behaves like a prefix increment;
    /// DecrementValueIterator mirrors it backwards.
    /// </summary>
    internal static unsafe std.MemberIterator* IncrementValueIterator(std.MemberIterator* self)
    {
        IncrementTreeIterator((std.MemberIteratorBase*)self);
        return self;
    }
    internal static unsafe std.MemberIterator* DecrementValueIterator(std.MemberIterator* self)
    {
        DecrementTreeIterator((std.MemberIteratorBase*)self);
        return self;
    }
    /// <summary>
    /// Two iterators are equal only when they hold the same node pointer.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsValueIteratorEqual(std.MemberIterator* self, std.MemberIterator* _Right)
    {
        return *(int*)self == *(int*)_Right;
    }
    /// <summary>
    /// The rightmost node is held in the head node's right link at offset 8, as the root is held in
    /// its parent link at offset 4.
    /// </summary>
    internal static unsafe std.MemberTreeBase._Node** GetMemberTreeRightmostPtr(std.MemberTree* self)
    {
        return (std.MemberTreeBase._Node**)(*(int*)((long)self + 4L) + 8);
    }
    internal static unsafe std.MemberTreeBase._Node** GetMemberTreeRootPtr(std.MemberTree* self)
    {
        return (std.MemberTreeBase._Node**)(*(int*)((long)self + 4L) + 4);
    }
    internal static unsafe void FreeMemberBuffer(std.wg* self)
    {
        delete((void*)(*(int*)((long)self + 4L)));
    }
    /// <summary>
    /// Member nodes put the color and nil flag bytes at 40 and 41, after the key-value entry that
    /// starts at 16; links are at 0, 4 and 8.
    /// </summary>
    internal static unsafe sbyte* GetMemberNodeColorPtr(std.MemberTreeBase._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 40;
    }
    internal static unsafe sbyte* GetMemberNodeIsNilPtr(std.MemberTreeBase._Node* _Pnode)
    {
        return (sbyte*)_Pnode + 41;
    }
    /// <summary>
    /// Key and entry share offset 16 because the key is the first member of the entry;
    /// CastToCZString uses the same layout.
    /// </summary>
    internal static unsafe GrJson.Value.CZString* GetMemberNodeKeyPtr(std.MemberTreeBase._Node* _Pnode)
    {
        return (GrJson.Value.CZString*)((long)_Pnode + 16L);
    }
    internal static unsafe std.MemberTreeBase._Node** GetMemberNodeLeftLinkPtr(std.MemberTreeBase._Node* _Pnode)
    {
        return (std.MemberTreeBase._Node**)_Pnode;
    }
    internal static unsafe std.MemberTreeBase._Node** GetMemberNodeParentLinkPtr(std.MemberTreeBase._Node* _Pnode)
    {
        return (std.MemberTreeBase._Node**)((long)_Pnode + 4L);
    }
    internal static unsafe std.MemberTreeBase._Node** GetMemberNodeRightPtr(std.MemberTreeBase._Node* _Pnode)
    {
        return (std.MemberTreeBase._Node**)((long)_Pnode + 8L);
    }
    internal static unsafe std.MemberEntry* GetMemberNodeValuePtr(std.MemberTreeBase._Node* _Pnode)
    {
        return (std.MemberEntry*)((long)_Pnode + 16L);
    }
    /// <summary>
    /// Key ordering is delegated to JsonKeyLess.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsKeyLess(std.MemberLessCompare* self, GrJson.Value.CZString* _Left, GrJson.Value.CZString* _Right)
    {
        return JsonKeyLess(_Left, _Right);
    }
    internal static unsafe void DeallocateMemberNode(std.MemberNodeAllocator* self, std.MemberTreeBase._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe std.MemberTreeBase._Node* GetIteratorNodePtr(std.MemberIteratorBase* self)
    {
        return (std.MemberTreeBase._Node*)(*(int*)self);
    }
    internal static unsafe std.MemberEntry* IdentityMemberValue(std.MemberEntry* _Val)
    {
        return _Val;
    }
    internal static unsafe GrJson.Value.CZString* CastToCZString(std.MemberEntry* _Val)
    {
        return (GrJson.Value.CZString*)_Val;
    }
    /// <summary>
    /// Compares x, y and z with an absolute tolerance of 1E-06, stopping at the first component
    /// outside it: (1, 2, 3) equals (1.0000005, 2, 3) but not (1.00001, 2, 3).
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsVectorEqual(CTsVector* self, CTsVector* vec)
    {
        bool sameX = Math.Abs(*(double*)self - *(double*)vec) <= 1E-06;
        if (sameX)
        {
            bool sameY = Math.Abs(*(double*)((long)self + 8L) - *(double*)((long)vec + 8L)) <= 1E-06;
            if (sameY)
            {
                bool sameZ = Math.Abs(*(double*)((long)self + 16L) - *(double*)((long)vec + 16L)) <= 1E-06;
                if (sameZ)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Exact negation of IsVectorEqual with the same per-component tolerance.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsVectorNotEqual(CTsVector* self, CTsVector* vec)
    {
        bool sameX = Math.Abs(*(double*)self - *(double*)vec) <= 1E-06;
        if (sameX)
        {
            bool sameY = Math.Abs(*(double*)((long)self + 8L) - *(double*)((long)vec + 8L)) <= 1E-06;
            if (sameY)
            {
                bool sameZ = Math.Abs(*(double*)((long)self + 16L) - *(double*)((long)vec + 16L)) <= 1E-06;
                if (sameZ)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Visibility is read from the byte at offset 96.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsElementVisible(CGrElement* self)
    {
        return *(byte*)((long)self + 96L) != 0;
    }
    /// <summary>
    /// Returns Block for every instance without reading self.
    /// </summary>
    internal static unsafe CGrElement.ElementType GetElementBlockType(CGrElementBlock* self)
    {
        return CGrElement.ElementType.Block;
    }
    /// <summary>
    /// Copy-constructs a 216-byte block from self, then passes self, copyId and the clone to
    /// CopyElementId. If the constructor throws, the flag frees the raw allocation before the
    /// exception propagates.
    /// </summary>
    internal static unsafe CGrElement* CloneElementBlock(CGrElementBlock* self, [MarshalAs(UnmanagedType.U1)] bool copyId)
    {
        CGrElementBlock* memory = (CGrElementBlock*)@new(216U);
        CGrElementBlock* clone = null;
        bool constructed = false;
        try
        {
            if (memory != null)
            {
                clone = ConstructElementBlock(memory, self);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)memory);
            }
        }
        CopyElementId((CGrElement*)self, copyId, (CGrElement*)clone);
        return (CGrElement*)clone;
    }
    internal static unsafe CTsElement* GetElementAsTsElement(CGrElementBlock* self)
    {
        // Returns the result of GetBlockPart, cast to CTsElement.
        return (CTsElement*)GetBlockPart(self);
    }
    /// <summary>
    /// Copies label's characters into the CStringW at offset 212 and sets the byte at offset 16,
    /// the same byte UpdateElementDisplay sets.
    /// </summary>
    internal static unsafe void SetElementLabel(CGrElementBlock* self, CStringW* label)
    {
        AssignCString((CStringW*)((long)self + 212L), GetCStringChars((NativeCString*)label));
        *(byte*)((long)self + 16L) = 1;
    }
    /// <summary>
    /// Same as SetElementLabel, taking the text from the string with the inline-or-heap rule.
    /// </summary>
    internal static unsafe void SetElementLabelText(CGrElementBlock* self, StdString* label)
    {
        char* labelText;
        if (8U <= *(uint*)((long)label + 20L))
        {
            labelText = (char*)(*(int*)label);
        }
        else
        {
            labelText = (char*)label;
        }
        AssignCString((CStringW*)((long)self + 212L), labelText);
        *(byte*)((long)self + 16L) = 1;
    }
    /// <summary>
    /// Position doubles live at 120, 128 and 136; each transform setter here also sets the bytes at
    /// 80 and 208, ApplyUniformScale only when it changes anything.
    /// </summary>
    internal static unsafe void SetElementPosition(CGrElementBlock* self, double x, double y, double z)
    {
        *(double*)((long)self + 120L) = x;
        *(double*)((long)self + 128L) = y;
        *(double*)((long)self + 136L) = z;
        *(byte*)((long)self + 80L) = 1;
        *(byte*)((long)self + 208L) = 1;
    }
    internal static unsafe void SetElementPositionPoint(CGrElementBlock* self, CTsPoint* position)
    {
        CTsPoint* current = (CTsPoint*)((long)self + 120L);
        // The copy is skipped when position is the stored point itself; the flags are set either
        // way.
        if (current != position)
        {
            *(double*)current = *(double*)position;
            *(double*)((long)current + 8L) = *(double*)((long)position + 8L);
            *(double*)((long)current + 16L) = *(double*)((long)position + 16L);
        }
        *(byte*)((long)self + 80L) = 1;
        *(byte*)((long)self + 208L) = 1;
    }
    /// <summary>
    /// The value stored at offset 144 is rotation passed through Angle360.
    /// </summary>
    internal static unsafe void SetElementRotation(CGrElementBlock* self, double rotation)
    {
        *(double*)((long)self + 144L) = Angle360(rotation);
        *(byte*)((long)self + 80L) = 1;
        *(byte*)((long)self + 208L) = 1;
    }
    /// <summary>
    /// The scale vector occupies offsets 152 to 168 and is copied unless scale is the stored vector
    /// itself.
    /// </summary>
    internal static unsafe void SetElementScale(CGrElementBlock* self, CTsVector* scale)
    {
        CTsVector* current = (CTsVector*)((long)self + 152L);
        if (current != scale)
        {
            *(double*)current = *(double*)scale;
            *(double*)((long)current + 8L) = *(double*)((long)scale + 8L);
            *(double*)((long)current + 16L) = *(double*)((long)scale + 16L);
        }
        *(byte*)((long)self + 80L) = 1;
        *(byte*)((long)self + 208L) = 1;
    }
    /// <summary>
    /// Multiplies both the position and the scale vector by scale, leaving rotation at 144 alone;
    /// scale 2 turns position (1, 2, 3) into (2, 4, 6) and scale (1, 1, 1) into (2, 2, 2).
    /// </summary>
    internal static unsafe void ApplyUniformScale(CGrElementBlock* self, double scale)
    {
        // Factors within 1E-06 of 1 count as no change: nothing is written and the flags stay as
        // they were.
        bool isUnit = Math.Abs(scale - 1.0) <= 1E-06;
        if (!isUnit)
        {
            *(double*)((long)self + 120L) *= scale;
            *(double*)((long)self + 128L) *= scale;
            *(double*)((long)self + 136L) *= scale;
            *(double*)((long)self + 152L) *= scale;
            *(double*)((long)self + 160L) *= scale;
            *(double*)((long)self + 168L) *= scale;
            *(byte*)((long)self + 80L) = 1;
            *(byte*)((long)self + 208L) = 1;
        }
    }
    /// <summary>
    /// A pending change at byte 208 is carried into the byte at 16 before the base display update
    /// runs with its flag true; byte 208 itself is not cleared here.
    /// </summary>
    internal static unsafe int UpdateElementDisplay(CGrElementBlock* self, CGrDcParams* pDcParams)
    {
        if (*(byte*)((long)self + 208L) != 0)
        {
            *(byte*)((long)self + 16L) = 1;
        }
        return UpdateGrElementDisplay((CGrElement*)self, true, pDcParams);
    }
    /// <summary>
    /// Registers DestroyGraphicsFactory to run at managed process exit.
    /// </summary>
    internal static unsafe void RegisterFactoryCleanup()
    {
        _atexit_m((delegate*<void>)(&DestroyGraphicsFactory));
    }
    /// <summary>
    /// Only the base factory cleanup runs, on the factory viewed as its base type.
    /// </summary>
    internal static unsafe void ReleaseFactory(CGrRevitFactory* self)
    {
        DestroyGrFactory((CGrFactory*)self);
    }
}
