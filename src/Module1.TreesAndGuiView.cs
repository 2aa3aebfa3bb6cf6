/*
 * Helpers that reach into native objects through fixed byte offsets. They reset wide-string
 * buffers, read and tear down the nodes of three kinds of linked trees, copy vehicle unit records,
 * and forward view calls to a presenter and then to a model. They also link native objects to
 * managed ones through GCHandle slots. Calls rely on shared layout: a view keeps its presenter
 * pointer at byte 4 and a handle slot at byte 8, and a presenter's first 4 bytes hold its model
 * pointer. A handle slot must be allocated before its target is set or read, and it must not be
 * read again once freed.
 */
using TStringVector = std.TStringVector;
using System;
using System.Runtime.InteropServices;
using System.Security;

using std;
using boost;
using ATL;
using Ts;
using Ts.Math;
using Ts.Vehicle;
using Ts.Engine;
using AtRevitGuiNative;

internal partial class Module1
{
	/// <summary>
	/// The count argument is not used; the whole block at _Ptr goes to delete in one call, so _Ptr
	/// must be the start of an allocated block.
	/// </summary>
	internal static unsafe void FreeUnitData([In] AsmUnitDataAllocator* _Alval, [In] CAsmUnitData* _Ptr, [In] uint count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// The int at byte 4 of the tree is read as the head node's address, and 4 is added to it. The
	/// result is the head's parent-link slot (see GetNodeParentLink), which holds the root.
	/// </summary>
	internal static unsafe NameValueTreeBase._Node** GetRootNodePointer([In] NameValueTree* _Tree)
	{
		return (NameValueTreeBase._Node**)(*(int*)((byte*)(_Tree) + 4) + 4 * 1);
	}

	internal static unsafe sbyte* GetNodeColorFlag([In] NameValueTreeBase._Node* _Pnode)
	{
		return (sbyte*)_Pnode + 56;
	}

	/// <summary>
	/// ClearTreeNodes stops descending when this byte, at 57, is nonzero. That marks a node as the
	/// head or sentinel rather than one holding data.
	/// </summary>
	internal static unsafe sbyte* GetNodeIsNilFlag([In] NameValueTreeBase._Node* _Pnode)
	{
		return (sbyte*)_Pnode + 57;
	}

	/// <summary>
	/// A node's first three pointer slots are its links: left at slot 0, parent at slot 1 and right
	/// at slot 2. ClearTreeNodes reads the same slots as ints 0 and 2.
	/// </summary>
	internal static unsafe NameValueTreeBase._Node** GetNodeLeftLink([In] NameValueTreeBase._Node* _Pnode)
	{
		return (NameValueTreeBase._Node**)_Pnode;
	}

	internal static unsafe NameValueTreeBase._Node** GetNodeParentLink([In] NameValueTreeBase._Node* _Pnode)
	{
		return (NameValueTreeBase._Node**)_Pnode + 1;
	}

	internal static unsafe NameValueTreeBase._Node** GetNodeRightLink([In] NameValueTreeBase._Node* _Pnode)
	{
		return (NameValueTreeBase._Node**)_Pnode + 2;
	}

	/// <summary>
	/// Frees every node in the subtree under _Rootnode. It recurses only into each right child and
	/// walks the left spine in a loop, so recursion depth follows right-hand nesting rather than
	/// the subtree's full height.
	/// </summary>
	internal static unsafe void ClearTreeNodes([In] NameValueTree* _Tree, [In] NameValueTreeBase._Node* _Rootnode)
	{
		NameValueTreeBase._Node* _Pnode;
		// If the starting node is already marked nil, nothing is freed; this covers an empty tree,
		// whose root link points back at the head.
		if (*(sbyte*)((byte*)_Rootnode + 57) == 0)
		{
			do
			{
				// The right subtree is freed first, while the current node, which still holds the
				// link to it, stays valid.
				ClearTreeNodes(_Tree, (NameValueTreeBase._Node*)*((int*)_Rootnode + 2));
				// The left link is saved before the node is deleted, because it cannot be read
				// from freed memory.
				_Pnode = (NameValueTreeBase._Node*)*(int*)_Rootnode;
				// The node's value string starts at byte 16. It gets the same reset as
				// ClearStringBuffer: heap text is freed when capacity is 8 or more, then capacity
				// becomes 7, length 0 and the first character 0.
				NameValueEntry* _Val = (NameValueEntry*)((byte*)_Rootnode + 16);
				NameValueEntry* capacity = (NameValueEntry*)((byte*)_Val + 20);
				if (8 <= *(int*)capacity)
				{
					delete(*(void**)_Val);
				}
				*((int*)capacity) = 7;
				*((int*)_Val + 4) = 0;
				*(short*)_Val = 0;
				// The loop then moves to the saved left child and continues until it reaches a
				// node marked nil.
				delete(_Rootnode);
				_Rootnode = _Pnode;
			}
			while (*(sbyte*)((byte*)_Pnode + 57) == 0);
		}
	}

	/// <summary>
	/// Forwards to the base-iterator overload, which moves the iterator in place, and returns the
	/// same pointer so calls can be chained.
	/// </summary>
	internal static unsafe NameValueIterator* IncrementTreeIterator([In] NameValueIterator* iterator)
	{
		IncrementTreeIterator((NameValueIteratorBase*)(iterator));
		return iterator;
	}

	internal static unsafe StdString* AsStringRef([In] NameValueEntry* _Val)
	{
		return (StdString*)_Val;
	}

	/// <summary>
	/// Passes along the allocator that the vector keeps at byte 12, together with the nonscalar
	/// iterator tag, which selects the element-by-element copy overload.
	/// </summary>
	internal static unsafe NameValueMap* CopyTreeRange([In] NameValueMapVector* vector, [In] NameValueMap* _First, [In] NameValueMap* _Last, [In] NameValueMap* _Ptr)
	{
		return CopyNameValueMapsUninitialized(_First, _Last, _Ptr, (NameValueMapAllocator*)((byte*)vector + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
	}

	/// <summary>
	/// Uses the same layout as CopyTreeRange: the allocator at byte 12 of the vector is passed on
	/// with the nonscalar tag.
	/// </summary>
	internal static unsafe CAsmUnitData* CopyUnitDataRange([In] AsmUnitDataVector* vector, [In] CAsmUnitData* _First, [In] CAsmUnitData* _Last, [In] CAsmUnitData* _Ptr)
	{
		return CopyUnitDataUninitialized(_First, _Last, _Ptr, (AsmUnitDataAllocator*)((byte*)vector + 12), 0, default(std._Nonscalar_ptr_iterator_tag));
	}

	internal static unsafe NameValueEntry* GetValueAddress([In] NameValueEntry* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Capacity is the int at byte 20. At 8 or more, the text lives in a separate buffer whose
	/// pointer sits at byte 0, and that buffer is deleted. For example, capacity 15 frees the
	/// buffer, while capacity 7 frees nothing. Afterwards capacity is 7, the length at byte 16 is 0
	/// and the first 16-bit character is 0, so the string is empty and uses inline storage.
	/// </summary>
	internal static unsafe void ClearStringBuffer([In] NameValueEntryAllocator* _Alval, [In] NameValueEntry* _Pdest)
	{
		NameValueEntry* capacity = (NameValueEntry*)((byte*)_Pdest + 20);
		if (8 <= *(int*)capacity)
		{
			delete(*(void**)_Pdest);
		}
		*((int*)capacity) = 7;
		*((int*)_Pdest + 4) = 0;
		*(short*)_Pdest = 0;
	}

	internal static unsafe NameValueIterator* DecrementTreeIterator([In] NameValueIterator* iterator)
	{
		DecrementTreeIterator((NameValueIteratorBase*)(iterator));
		return iterator;
	}

	/// <summary>
	/// Copies the records in [_First, _Last), each 496 bytes, into consecutive destination records
	/// and returns the position just past the last one written. For example, three records move
	/// _Dest forward by 1488 bytes. The first int of each destination record and the gaps between
	/// fields are never written.
	/// </summary>
	internal static unsafe CAsmUnitData* CopyVehicleUnitRecords([In] CAsmUnitData* _First, [In] CAsmUnitData* _Last, [In] CAsmUnitData* _Dest, [In] _Nonscalar_ptr_iterator_tag iteratorTag)
	{
		// An empty range, where _First equals _Last, copies nothing and returns _Dest unchanged.
		for (byte* src = (byte*)_First; src != (byte*)_Last; src += 496)
		{
			byte* dest = (byte*)_Dest;
			*(int*)(dest + 4) = *(int*)(src + 4);
			*(int*)(dest + 8) = *(int*)(src + 8);
			*(int*)(dest + 12) = *(int*)(src + 12);
			*(int*)(dest + 16) = *(int*)(src + 16);
			*(sbyte*)(dest + 20) = *(sbyte*)(src + 20);
			// Each of these loops copies a run of doubles or ints, with both bounds included. This
			// one copies the five doubles at bytes 24, 32, 40, 48 and 56.
			for (int offset = 24; offset <= 56; offset += 8)
			{
				*(double*)(dest + offset) = *(double*)(src + offset);
			}
			*(int*)(dest + 64) = *(int*)(src + 64);
			for (int offset = 72; offset <= 152; offset += 8)
			{
				*(double*)(dest + offset) = *(double*)(src + offset);
			}
			*(int*)(dest + 160) = *(int*)(src + 160);
			*(int*)(dest + 164) = *(int*)(src + 164);
			*(double*)(dest + 168) = *(double*)(src + 168);
			*(double*)(dest + 176) = *(double*)(src + 176);
			*(int*)(dest + 184) = *(int*)(src + 184);
			*(int*)(dest + 188) = *(int*)(src + 188);
			for (int offset = 192; offset <= 232; offset += 8)
			{
				*(double*)(dest + offset) = *(double*)(src + offset);
			}
			*(int*)(dest + 240) = *(int*)(src + 240);
			*(sbyte*)(dest + 244) = *(sbyte*)(src + 244);
			for (int offset = 248; offset <= 360; offset += 8)
			{
				*(double*)(dest + offset) = *(double*)(src + offset);
			}
			for (int offset = 368; offset <= 376; offset += 4)
			{
				*(int*)(dest + offset) = *(int*)(src + offset);
			}
			for (int offset = 384; offset <= 440; offset += 8)
			{
				*(double*)(dest + offset) = *(double*)(src + offset);
			}
			for (int offset = 448; offset <= 456; offset += 4)
			{
				*(int*)(dest + offset) = *(int*)(src + offset);
			}
			*(double*)(dest + 464) = *(double*)(src + 464);
			for (int offset = 472; offset <= 492; offset += 4)
			{
				*(int*)(dest + offset) = *(int*)(src + offset);
			}
			// Advancing by the same 496 bytes keeps the source and destination in step, record for
			// record.
			_Dest = (CAsmUnitData*)(dest + 496);
		}
		return _Dest;
	}

	internal static unsafe void CopyConstructString([In] NameValueEntryAllocator* _Alval, [In] NameValueEntry* _Pdest, [In] NameValueEntry* _Src)
	{
		ConstructStringCopy(_Alval, _Pdest, _Src);
	}

	internal static unsafe void DestroyTree([In] NameValueMapAllocator* _Alval, [In] NameValueMap* _Pdest)
	{
		DestroyTree((NameValueTree*)_Pdest);
	}

	/// <summary>
	/// A null destination copies nothing and still counts as completed.
	/// </summary>
	internal static unsafe void ConstructVehicleUnitData([In] AsmUnitDataAllocator* _Alval, [In] CAsmUnitData* _Pdest, [In] CAsmUnitData* _Src)
	{
		bool completed = false;
		try
		{
			if (_Pdest != null)
			{
				CopyAsmUnitData(_Pdest, _Src);
			}
			completed = true;
		}
		finally
		{
			// The flag is set only after CopyAsmUnitData returns. If that call throws, the finally
			// block passes the destination to the two-argument delete and the exception continues
			// outward.
			if (!completed)
			{
				delete((void*)_Pdest, _Pdest);
			}
		}
	}

	internal static unsafe void CopyInitString([In] NameValueEntryAllocator* _Alval, [In] NameValueEntry* _Pdest, [In] NameValueEntry* _Src)
	{
		InitStringCopy(_Alval, _Pdest, _Src);
	}

	internal static unsafe void ReleaseDrawProfileVehicle([In] CDrawProfileVehicle* profile)
	{
		DestroyProfile((CDrawProfile*)(profile));
	}

	/// <summary>
	/// Both profile kinds run AddProfileDrawing only when ValidateProfile returns 0; the table form also runs AddProfileTable on that
	/// path, and the ValidateProfile result is returned in every case.
	/// </summary>
	internal static unsafe int UpdateDrawProfileTable([In] CDrawProfileTable* profile)
	{
		int result = ValidateProfile((CDrawProfile*)(profile));
		if (result == 0)
		{
			AddProfileDrawing((CDrawProfile*)(profile));
			AddProfileTable(profile);
		}
		return result;
	}

	internal static unsafe int UpdateDrawProfileVehicle([In] CDrawProfileVehicle* profile)
	{
		int result = ValidateProfile((CDrawProfile*)(profile));
		if (result == 0)
		{
			AddProfileDrawing((CDrawProfile*)(profile));
		}
		return result;
	}

	internal static unsafe void ReleaseNameTree([In] NameMap* tree)
	{
		DestroyTree((NameTree*)(tree));
	}

	/// <summary>
	/// The end iterator is the head node, read from the int at byte 4 of the tree. Incrementing
	/// past the last data node should therefore compare equal to it in IsEqualAddress.
	/// </summary>
	internal static unsafe NameTreeIterator* GetNameTreeEnd([In] NameTree* tree, [In] NameTreeIterator* iterator)
	{
		*(int*)iterator = *((int*)tree + 1);
		return iterator;
	}

	internal static unsafe void ResetNameBuffer([In] NameEntry* _Pobj)
	{
		NameEntry* capacity = (NameEntry*)((byte*)_Pobj + 20);
		if (8 <= *(int*)capacity)
		{
			delete(*(void**)_Pobj);
		}
		*((int*)capacity) = 7;
		*((int*)_Pobj + 4) = 0;
		*(short*)_Pobj = 0;
	}

	/// <summary>
	/// Works like ClearTreeNodes, but for the name tree, whose nodes hold their string at byte 12
	/// and their nil flag at byte 45. It recurses right and loops left until it reaches a node
	/// whose flag is nonzero.
	/// </summary>
	internal static unsafe void DestroyNameTreeNodes([In] NameTree* tree, [In] NameTreeBase._Node* _Rootnode)
	{
		NameTreeBase._Node* _Pnode;

		if (*(sbyte*)((byte*)_Rootnode + 45) == 0)
		{
			do
			{
				DestroyNameTreeNodes(tree, (NameTreeBase._Node*)*((int*)_Rootnode + 2));
				_Pnode = (NameTreeBase._Node*)*(int*)_Rootnode;
				// The string is reset before the node is deleted, so a heap buffer with capacity 8
				// or more is released rather than left behind.
				NameEntry* _Val = (NameEntry*)((byte*)_Rootnode + 12);
				NameEntry* capacity = (NameEntry*)((byte*)_Val + 20);
				if (8 <= *(int*)capacity)
				{
					delete(*(void**)_Val);
				}
				*((int*)capacity) = 7;
				*((int*)_Val + 4) = 0;
				*(short*)_Val = 0;
				delete(_Rootnode);
				_Rootnode = _Pnode;
			}
			while (*(sbyte*)((byte*)_Pnode + 45) == 0);
		}
	}

	/// <summary>
	/// Uses the same lookup as GetRootNodePointer: the head is read from byte 4 and its parent-link
	/// slot, 4 bytes in, holds the root.
	/// </summary>
	internal static unsafe NameTreeBase._Node** GetNameTreeRootPointer([In] NameTree* tree)
	{
		return (NameTreeBase._Node**)(*(int*)((byte*)(tree) + 4) + 4 * 1);
	}

	/// <summary>
	/// Only the one block whose pointer is at byte 4 is deleted. Any nodes still linked from it
	/// must be freed first, for example with DestroyNameTreeNodes.
	/// </summary>
	internal static unsafe void ReleaseNameTreeHead([In] rr* tree)
	{
		delete(*((void**)tree + 1));
	}

	/// <summary>
	/// Returns the same address as GetNameNodeValueAddress, byte 12, typed as a string.
	/// </summary>
	internal static unsafe StdString* GetNodeNameString([In] NameTreeBase._Node* _Pnode)
	{
		return (StdString*)((byte*)_Pnode + 12);
	}

	/// <summary>
	/// Two iterators are equal only when they point at the same node; the nodes' contents are not
	/// compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEqualAddress([In] NameIterator* iterator, [In] NameIterator* _Right)
	{
		return *(int*)iterator == *(int*)_Right;
	}

	internal static unsafe NameTreeBase._Node* GetNameNodeFromPointer([In] NameIteratorBase* iterator)
	{
		return (NameTreeBase._Node*)(*((int*)iterator));
	}

	internal static unsafe sbyte* GetNameNodeColorFlag([In] NameTreeBase._Node* _Pnode)
	{
		return (sbyte*)_Pnode + 45;
	}

	internal static unsafe NameTreeBase._Node** GetNameNodeLeftLink([In] NameTreeBase._Node* _Pnode)
	{
		return (NameTreeBase._Node**)_Pnode;
	}

	internal static unsafe NameTreeBase._Node** GetNameNodeParentLink([In] NameTreeBase._Node* _Pnode)
	{
		return (NameTreeBase._Node**)_Pnode + 1;
	}

	internal static unsafe NameTreeBase._Node** GetNameNodeRightLink([In] NameTreeBase._Node* _Pnode)
	{
		return (NameTreeBase._Node**)_Pnode + 2;
	}

	internal static unsafe NameEntry* GetNameNodeValueAddress([In] NameTreeBase._Node* _Pnode)
	{
		return (NameEntry*)((byte*)_Pnode + 12);
	}

	/// <summary>
	/// The count is not used; exactly one node is deleted per call.
	/// </summary>
	internal static unsafe void FreeNameTreeNode([In] NameNodeAllocator* allocator, [In] NameTreeBase._Node* _Ptr, [In] uint count)
	{
		delete(_Ptr);
	}

	internal static unsafe NameIterator* IncrementNameTreeIterator([In] NameIterator* iterator)
	{
		IncrementTreeIterator((NameIteratorBase*)(iterator));
		return iterator;
	}

	internal static unsafe sbyte* GetNameNodeIsNilFlag([In] NameTreeBase._Node* _Pnode)
	{
		return (sbyte*)_Pnode + 45;
	}

	/// <summary>
	/// Returns its argument unchanged.
	/// </summary>
	internal static unsafe NameEntry* ReturnNameValue([In] NameEntry* _Val)
	{
		return _Val;
	}

	internal static unsafe void ResetNameValueBuffer([In] NameEntryAllocator* _Alval, [In] NameEntry* _Pdest)
	{
		NameEntry* capacity = (NameEntry*)((byte*)_Pdest + 20);
		if (8 <= *(int*)capacity)
		{
			delete(*(void**)_Pdest);
		}
		*((int*)capacity) = 7;
		*((int*)_Pdest + 4) = 0;
		*(short*)_Pdest = 0;
	}

	internal static unsafe StdString* AsNameStringRef([In] NameEntry* _Val)
	{
		return (StdString*)_Val;
	}

	internal static unsafe NameIterator* DecrementNameTreeIterator([In] NameIterator* iterator)
	{
		DecrementTreeIterator((NameIteratorBase*)(iterator));
		return iterator;
	}

	internal static unsafe void CopyNameValue([In] NameEntryAllocator* _Alval, [In] NameEntry* _Pdest, [In] NameEntry* _Src)
	{
		ConstructStringCopy(_Alval, _Pdest, _Src);
	}

	/// <summary>
	/// Zeroes the first three ints of the model and returns the same pointer, so the call can be
	/// used inside an expression.
	/// </summary>
	internal static unsafe CAtRevitGuiModel* ResetModelFields([In] CAtRevitGuiModel* model)
	{
		*(int*)model = 0;
		*((int*)(model) + 1) = 0;
		*((int*)(model) + 2) = 0;
		return model;
	}

	/// <summary>
	/// Copies the detail fields field by field rather than the whole block; the first int, ints 7
	/// and 29-31 and doubles 13-14 and 27-28 are left as they were in target.
	/// </summary>
	internal static unsafe CAsmUnitDrawDetails* CopyUnitDrawDetails([In] CAsmUnitDrawDetails* target, [In] CAsmUnitDrawDetails* source)
	{
		*((int*)(target) + 1) = *((int*)(source) + 1);
		*((int*)(target) + 2) = *((int*)(source) + 2);
		*((int*)(target) + 3) = *((int*)(source) + 3);
		*((int*)(target) + 4) = *((int*)(source) + 4);
		*((int*)(target) + 5) = *((int*)(source) + 5);
		*((int*)(target) + 6) = *((int*)(source) + 6);
		*((double*)(target) + 4) = *((double*)(source) + 4);
		*((double*)(target) + 5) = *((double*)(source) + 5);
		*((double*)(target) + 6) = *((double*)(source) + 6);
		*((double*)(target) + 7) = *((double*)(source) + 7);
		*((double*)(target) + 8) = *((double*)(source) + 8);
		*((double*)(target) + 9) = *((double*)(source) + 9);
		*((double*)(target) + 10) = *((double*)(source) + 10);
		*((double*)(target) + 11) = *((double*)(source) + 11);
		*((double*)(target) + 12) = *((double*)(source) + 12);
		*((int*)(target) + 26) = *((int*)(source) + 26);
		*((int*)(target) + 27) = *((int*)(source) + 27);
		*((int*)(target) + 28) = *((int*)(source) + 28);
		*((double*)(target) + 15) = *((double*)(source) + 15);
		*((double*)(target) + 16) = *((double*)(source) + 16);
		*((double*)(target) + 17) = *((double*)(source) + 17);
		*((double*)(target) + 18) = *((double*)(source) + 18);
		*((double*)(target) + 19) = *((double*)(source) + 19);
		*((double*)(target) + 20) = *((double*)(source) + 20);
		*((double*)(target) + 21) = *((double*)(source) + 21);
		*((double*)(target) + 22) = *((double*)(source) + 22);
		*((double*)(target) + 23) = *((double*)(source) + 23);
		*((double*)(target) + 24) = *((double*)(source) + 24);
		*((double*)(target) + 25) = *((double*)(source) + 25);
		*((double*)(target) + 26) = *((double*)(source) + 26);
		*((int*)(target) + 54) = *((int*)(source) + 54);
		*((int*)(target) + 55) = *((int*)(source) + 55);
		*((int*)(target) + 56) = *((int*)(source) + 56);
		*((int*)(target) + 57) = *((int*)(source) + 57);
		*((double*)(target) + 29) = *((double*)(source) + 29);
		return target;
	}

	internal static unsafe void ReleaseSetTree([In] IntMap* tree)
	{
		DestroyTree((IntMapTree*)(tree));
	}

	/// <summary>
	/// The presenter's first 4 bytes hold its model pointer, and the presenter forwards in this
	/// file all reach the model through that slot.
	/// </summary>
	internal static unsafe void GetPresenterDbPath([In] CAtRevitGuiPresenter* presenter, [In] StdString* dbPath)
	{
		GetModelDbPath((CAtRevitGuiModel*)*(int*)(presenter), dbPath);
	}

	internal static unsafe void GetPresenterDbPassword([In] CAtRevitGuiPresenter* presenter, [In] StdString* dbPass)
	{
		GetModelDbPassword((CAtRevitGuiModel*)*(int*)(presenter), dbPass);
	}

	/// <summary>
	/// The bool from the model's library read is passed back unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReadPresenterVehicle([In] CAtRevitGuiPresenter* presenter, [In] StdString* vehicle, [In] StdString* library, [Out] CAssembly* vehicleData)
	{
		return ReadLibraryVehicle((CAtRevitGuiModel*)*(int*)(presenter), vehicle, library, vehicleData);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReadPresenterVehicleUnit([In] CAtRevitGuiPresenter* presenter, [In] StdString* vehicle, [In] StdString* library, [In] int* unitIndex, [Out] CAsmUnitDrawDetails* unitData)
	{
		return ReadLibraryVehicleUnit((CAtRevitGuiModel*)*(int*)(presenter), vehicle, library, unitIndex, unitData);
	}

	/// <summary>
	/// Appends _Ch once, since the count passed is 1, and returns the string that AppendToString
	/// returns.
	/// </summary>
	internal static unsafe StdString* AppendCharToString([In] StdString* text, [In][MarshalAs(UnmanagedType.U2)] char _Ch)
	{
		return AppendToString(text, 1, _Ch);
	}

	/// <summary>
	/// The end iterator is the set tree's head, read from byte 4, just as GetNameTreeEnd does for
	/// the name tree.
	/// </summary>
	internal static unsafe IntMapTreeIterator* GetSetTreeEnd([In] IntMapTree* tree, [In] IntMapTreeIterator* iterator)
	{
		*(int*)(iterator) = *((int*)(tree) + 1);
		return iterator;
	}

	/// <summary>
	/// Same teardown walk as ClearTreeNodes, but these nodes hold only ints, so no buffer is
	/// released before a node is deleted. The nil flag here is at byte 21.
	/// </summary>
	internal static unsafe void DestroySetNodes([In] IntMapTree* tree, [In] IntMapTreeBase._Node* _Rootnode)
	{
		IntMapTreeBase._Node* _Pnode;

		if (*(sbyte*)((byte*)_Rootnode + 21) == 0)
		{
			do
			{
				DestroySetNodes(tree, (IntMapTreeBase._Node*)*((int*)_Rootnode + 2));
				_Pnode = (IntMapTreeBase._Node*)*(int*)_Rootnode;
				delete(_Rootnode);
				_Rootnode = _Pnode;
			}
			while (*(sbyte*)((byte*)_Pnode + 21) == 0);
		}
	}

	/// <summary>
	/// Returns the head's right-link slot, 8 bytes into the head, rather than its parent slot at 4.
	/// </summary>
	internal static unsafe IntMapTreeBase._Node** GetSetHeadRightLink([In] IntMapTree* tree)
	{
		return (IntMapTreeBase._Node**)(*(int*)((byte*)(tree) + 4) + 4 * 2);
	}

	internal static unsafe IntMapTreeBase._Node** GetSetTreeRootPointer([In] IntMapTree* tree)
	{
		return (IntMapTreeBase._Node**)(*(int*)((byte*)(tree) + 4) + 4 * 1);
	}

	/// <summary>
	/// Deletes only the block whose pointer is at byte 4; nodes below it must already be freed, for
	/// example by DestroySetNodes.
	/// </summary>
	internal static unsafe void ReleaseSetHead([In] sc* tree)
	{
		delete((void*)*((int*)(tree) + 1));
	}

	/// <summary>
	/// The node's value starts at byte 12, after the three 4-byte link slots, and runs up to the
	/// flag bytes at 20 and 21.
	/// </summary>
	internal static unsafe int* GetSetNodeValueAddress([In] IntMapTreeBase._Node* _Pnode)
	{
		return (int*)((byte*)_Pnode + 12);
	}

	/// <summary>
	/// Compares node addresses only, as IsEqualAddress does.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSetIteratorEqual([In] IntMapIterator* iterator, [In] IntMapIterator* _Right)
	{
		return *(int*)(iterator) == *(int*)(_Right);
	}

	internal static unsafe IntMapTreeBase._Node* GetSetNodeFromPointer([In] IntMapIteratorBase* iterator)
	{
		return (IntMapTreeBase._Node*)*(int*)(iterator);
	}

	internal static unsafe sbyte* GetSetNodeIsNilFlag([In] IntMapTreeBase._Node* _Pnode)
	{
		return (sbyte*)_Pnode + 21;
	}

	internal static unsafe IntMapTreeBase._Node** GetSetNodeLeftLink([In] IntMapTreeBase._Node* _Pnode)
	{
		return (IntMapTreeBase._Node**)_Pnode;
	}

	internal static unsafe IntMapTreeBase._Node** GetSetNodeParentLink([In] IntMapTreeBase._Node* _Pnode)
	{
		return (IntMapTreeBase._Node**)_Pnode + 1;
	}

	internal static unsafe IntMapTreeBase._Node** GetSetNodeRightLink([In] IntMapTreeBase._Node* _Pnode)
	{
		return (IntMapTreeBase._Node**)_Pnode + 2;
	}

	internal static unsafe void FreeSetNode([In] IntMapNodeAllocator* allocator, [In] IntMapTreeBase._Node* _Ptr, [In] uint count)
	{
		delete(_Ptr);
	}

	internal static unsafe IntMapIterator* IncrementSetIterator([In] IntMapIterator* iterator)
	{
		IncrementTreeIterator((IntMapIteratorBase*)(iterator));
		return iterator;
	}

	internal static unsafe sbyte* GetSetNodeColorFlag([In] IntMapTreeBase._Node* _Pnode)
	{
		return (sbyte*)_Pnode + 20;
	}

	internal static unsafe int* AsIntPointer([In] IntMapEntry* _Val)
	{
		return (int*)(_Val);
	}

	internal static unsafe IntMapIterator* DecrementSetIterator([In] IntMapIterator* iterator)
	{
		DecrementTreeIterator((IntMapIteratorBase*)(iterator));
		return iterator;
	}

	/// <summary>
	/// Copies two ints, 8 bytes, from _Src into _Pdest. A null destination is skipped, and if the
	/// copy throws, the finally block passes _Pdest to the two-argument delete.
	/// </summary>
	internal static unsafe void ConstructPairValue([In] IntMapEntryAllocator* _Alval, [In] IntMapEntry* _Pdest, [In] IntMapEntry* _Src)
	{
		bool completed = false;
		try
		{
			if (_Pdest != null)
			{
				*(int*)(_Pdest) = *((int*)(_Src));
				*((int*)(_Pdest) + 1) = *((int*)(_Src) + 1);
			}
			completed = true;
		}
		finally
		{
			if (!completed)
			{
				delete((void*)_Pdest, _Pdest);
			}
		}
	}

	/// <summary>
	/// The view keeps its presenter pointer at byte 4, and every grouping and reading call below is
	/// forwarded through it, so that slot must be set before any dialog event arrives.
	/// </summary>
	internal static unsafe void ViewGroupByLibrary([In] CAtRevitGuiView* view)
	{
		GroupByLibrary((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4));
	}

	internal static unsafe void ViewGroupByType([In] CAtRevitGuiView* view)
	{
		GroupByType((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4));
	}

	internal static unsafe void ViewGroupByClass([In] CAtRevitGuiView* view)
	{
		GroupByClass((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4));
	}

	internal static unsafe void ViewGroupByRegion([In] CAtRevitGuiView* view)
	{
		GroupByRegion((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4));
	}

	internal static unsafe void ViewGroupByNumberOfUnits([In] CAtRevitGuiView* view)
	{
		GroupByNumberOfUnits((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4));
	}

	internal static unsafe void ViewShowDisplayTypes(CAtRevitGuiView* view)
	{
		ShowDisplayTypes((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4));
	}

	/// <summary>
	/// Byte 8 of the view holds a GuiViewHandle. The managed view it targets receives the list, so
	/// if no target has been set, the call on the null result throws NullReferenceException.
	/// </summary>
	internal static unsafe void SetViewGroupList(CAtRevitGuiView* view, TStringVector* inGroupList)
	{
		GetViewHandleTarget((GuiViewHandle*)((byte*)view + 8)).SetGroupListToDialog(inGroupList);
	}

	internal static unsafe void SetViewTypeIdList(CAtRevitGuiView* view, TStringVector* inList)
	{
		GetViewHandleTarget((GuiViewHandle*)((byte*)view + 8)).SetTypeIdListToDialog(inList);
	}

	internal static unsafe void SetViewDisplayTypeList(CAtRevitGuiView* view, TStringVector* inList)
	{
		GetViewHandleTarget((GuiViewHandle*)((byte*)view + 8)).SetDisplayTypeListToDialog(inList);
	}

	internal static unsafe void SetViewDisplayTypeIdList(CAtRevitGuiView* view, TStringVector* inList)
	{
		GetViewHandleTarget((GuiViewHandle*)((byte*)view + 8)).SetDisplayTypeIdListToDialog(inList);
	}

	internal static unsafe void ReadViewUnitLength(CAtRevitGuiView* view, StdString* vehicle, StdString* library, enumLengthUnitsType* unitCode)
	{
		ReadVehicleLengthUnit((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4), vehicle, library, unitCode);
	}

	/// <summary>
	/// The read result is not passed back; the caller sees only what ReadLibraryVehicle wrote into
	/// vehicleData.
	/// </summary>
	internal static unsafe void ReadViewVehicle(CAtRevitGuiView* view, StdString* vehicle, StdString* library, CAssembly* vehicleData)
	{
		ReadPresenterVehicle((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4), vehicle, library, vehicleData);
	}

	/// <summary>
	/// As with ReadViewVehicle, the bool from the unit read is dropped and only unitData carries
	/// the outcome.
	/// </summary>
	internal static unsafe void ReadViewUnitDrawDetails(CAtRevitGuiView* view, StdString* vehicle, StdString* library, int* unit, CAsmUnitDrawDetails* unitData)
	{
		ReadPresenterVehicleUnit((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4), vehicle, library, unit, unitData);
	}

	internal static unsafe void GetViewDbPath(CAtRevitGuiView* view, StdString* dbPath)
	{
		GetPresenterDbPath((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4), dbPath);
	}

	internal static unsafe void GetViewDbPassword(CAtRevitGuiView* view, StdString* dbPass)
	{
		GetPresenterDbPassword((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4), dbPass);
	}

	internal static unsafe void GetViewHelpFile(CAtRevitGuiView* view, StdString* helpFile)
	{
		GetHelpFile((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4), helpFile);
	}

	internal static unsafe void GetViewHelpIds(CAtRevitGuiView* view, int* dialogId, int* helpId)
	{
		GetHelpId((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4), dialogId, helpId);
	}

	internal static unsafe void HighlightViewPropertyChange(CAtRevitGuiView* view, int* oldPropertyIndex, int* newPropertyIndex, [MarshalAs(UnmanagedType.U1)] bool highlight, CAtRevitDrawContext* context)
	{
		HighlightDimension((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4), oldPropertyIndex, newPropertyIndex, highlight, context);
	}

	internal static unsafe void ReadViewInfoTag(CAtRevitGuiView* view, StdString* vehicle, StdString* library, StdString* infoTag)
	{
		ReadVehicleInfo((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4), vehicle, library, infoTag);
	}

	internal static unsafe void GetViewPageAddress(CAtRevitGuiView* view, StdString* urlTag, StdString* strUrl)
	{
		GetPageAddress((CAtRevitGuiPresenter*)*(int*)((byte*)view + 4), urlTag, strUrl);
	}

	[System.Security.SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe GuiViewHandle* AllocateViewHandle(GuiViewHandle* handle)
	{
		// Allocates a normal handle with no target yet and stores its value in the slot's first
		// int. SetViewHandleTarget fills the target later, and FreeViewHandle must be called once
		// to release the handle.
		IntPtr _VoidPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)handle = (int)_VoidPtr.ToPointer();
		return handle;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe void FreeViewHandle(GuiViewHandle* handle)
	{
		// Frees the handle and then zeroes the slot. A later Get or Set on this slot converts zero
		// back to a GCHandle, and that conversion throws InvalidOperationException.
		IntPtr _VoidPtr = (IntPtr)(*(int*)handle);
		GCHandle _GcHandle = (GCHandle)_VoidPtr;
		_GcHandle.Free();
		*(int*)handle = 0;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe GuiViewHandle* SetViewHandleTarget(GuiViewHandle* handle, AtRevitGuiWrapper.CAtRevitGuiViewRef view)
	{
		// A normal GCHandle keeps its target reachable, so the managed view stays alive until the
		// target is replaced or the handle is freed.
		IntPtr _VoidPtr = (IntPtr)(*(int*)handle);
		GCHandle _GcHandle = (GCHandle)_VoidPtr;
		_GcHandle.Target = view;
		return handle;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe AtRevitGuiWrapper.CAtRevitGuiViewRef GetViewHandleTarget(GuiViewHandle* handle)
	{
		IntPtr _VoidPtr = (IntPtr)(*(int*)handle);
		GCHandle _GcHandle = (GCHandle)_VoidPtr;
		// Returns null when no target has been set; a target of another type makes the cast throw
		// InvalidCastException.
		return (AtRevitGuiWrapper.CAtRevitGuiViewRef)_GcHandle.Target;
	}

	internal static unsafe void ClearTransactionHandle([In] CAtRevitApp* app)
	{
		// The app keeps a transaction handle at byte 32. Setting its target to null lets the
		// transaction be collected while the handle itself stays allocated.
		SetTransactionHandleTarget((TransactionHandle*)((byte*)app + 32), null);
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static unsafe TransactionHandle* SetTransactionHandleTarget(TransactionHandle* handle, Autodesk.Revit.DB.Transaction transaction)
	{
		// Like SetViewHandleTarget, this replaces the target of an already allocated handle; the
		// slot must hold a live handle value for the conversion to succeed.
		IntPtr _VoidPtr = (IntPtr)(*(int*)handle);
		GCHandle _GcHandle = (GCHandle)_VoidPtr;
		_GcHandle.Target = transaction;
		return handle;
	}

	[System.Security.SecuritySafeCritical]
	internal static unsafe Autodesk.Revit.DB.Transaction GetTransactionHandleTarget(TransactionHandle* handle)
	{
		IntPtr _VoidPtr = (IntPtr)(*(int*)handle);
		GCHandle _GcHandle = (GCHandle)_VoidPtr;
		return (Autodesk.Revit.DB.Transaction)_GcHandle.Target;
	}

	internal static unsafe CDirectorPathFollowReverse* CreatePathFollowReverse()
	{
		// Allocates 32 raw bytes and then runs the constructor in them. If the allocation returns
		// null, the method returns null without constructing anything.
		CDirectorPathFollowReverse* _Ptr = (CDirectorPathFollowReverse*)(@new(32));
		bool completed = false;
		CDirectorPathFollowReverse* result;

		try
		{
			if (_Ptr != null)
			{
				result = ConstructDirectorPathFollowReverse(_Ptr);
			}
			else
			{
				result = null;
			}
			completed = true;
		}
		finally
		{
			// If the constructor throws, the raw block is deleted, so nothing is leaked and no
			// half-built object is returned.
			if (!completed)
			{
				delete((void*)_Ptr);
			}
		}
		return result;
	}

	internal static unsafe void RegisterCommandManagerCleanup()
	{
		// Registers the static cleanup to run at process exit. Each registration must run
		// only once per static, or the cleanup runs twice.
		_atexit_m(CommandManagerCleanup);
	}

	internal static unsafe void DisposeDirectorBase([In] CTsDirectorBase* director)
	{
		// Reads the director's ID from the fifth int, at byte 16, and passes it to
		// SetCommandNumber on the object returned by GetCommandManager.
		int directorID = *((int*)director + 4);
		SetCommandNumber(GetCommandManager(), directorID);
	}

	internal static unsafe void ReleaseBadFunctionCall([In] bad_function_call* error)
	{
		DestroyException((exception*)(error));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsFunctionNotEmpty([In] function_base* function, boost.detail.function.useless_clear_type* unused)
	{
		// Returns true when the stored function pointer is nonzero, that is when the function is
		// not empty.
		return *(int*)function != 0;
	}

	internal static unsafe void SetEventPickPrompt([In] CTsEvent* evt, [In] StdString* pickPrompt)
	{
		char* _Ptr;

		// Applies the same capacity rule as ClearStringBuffer. At 8 or more the text is at the
		// pointer stored at byte 0; otherwise it is inline at the string's own address.
		if (8 <= *(int*)((byte*)pickPrompt + 20))
		{
			_Ptr = (char*)*(int*)pickPrompt;
		}
		else
		{
			_Ptr = (char*)pickPrompt;
		}
		// Only a character pointer is passed, so the CStringW at byte 144 of the event receives
		// the text up to the first NUL character.
		AssignCString((CStringW*)((byte*)evt + 144), _Ptr);
	}

	/// <summary>
	/// Writes 2 into the int at byte 404 of the event.
	/// </summary>
	internal static unsafe void MarkEventStateActive([In] CTsEvent* evt)
	{
		*((int*)evt + 101) = 2;
	}
}
