using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using AtRevitGuiWrapper;

internal partial class Module1
{
	internal static unsafe void DeallocateListNode(std.sj* self, std.sg._Node* _Ptr, ulong count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe std.sa* PrepareString(std.sa* self)
	{
		qxa((std.MapHead*)self);
		return self;
	}

	internal static unsafe int* AsIntPointer(std.se* _Val)
	{
		return (int*)_Val;
	}

	internal static unsafe std.sa* ResetString(std.sa* self)
	{
		qxb((std.MapHead*)self);
		return self;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe sl* AllocHandle(sl* self)
	{
		// The handle starts with a null target. The typed setter fills it later, and it must be
		// freed exactly once through the matching FreeHandle.
		IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
		*(long*)self = ptr.ToInt64();
		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(sl* self)
	{
		// The slot holds the handle as a 64-bit value. Freeing an already zeroed slot fails, which
		// is why the slot is cleared right after the free.
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe sl* SetViewRef(sl* self, CAtRevitGuiViewRef t)
	{
		// The target is replaced in place, so the handle value stored in the slot stays the same
		// across updates.
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe CAtRevitGuiViewRef GetViewRef(sl* self)
	{
		// The cast throws if the handle's target is some other type. It returns null while no
		// target has been set.
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CAtRevitGuiViewRef)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ob* SetTransaction(ob* self, Transaction t)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe Transaction GetTransaction(ob* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (Transaction)gCHandle.Target;
	}

	internal unsafe static CDirectorPathFollowReverse* CreatePathFollowReverseDirector()
	{
		// The block size must match the native object size, and the same holds for every raw
		// allocation in this file. A null from the allocator yields a null result rather than an
		// exception.
		CDirectorPathFollowReverse* ptr = (CDirectorPathFollowReverse*)@new(64uL);
		bool flag = false;
		CDirectorPathFollowReverse* result;
		try
		{
			if (ptr != null)
			{
				// The constructor result becomes the owned object. If the constructor throws, flag
				// stays false and the raw block is deleted below.
				result = ConstructDirectorPathFollowReverse(ptr);
				flag = true;
			}
			else
			{
				result = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr);
			}
		}
		return result;
	}

	internal unsafe static void RegisterStaticCleanup1()
	{
		// Registers the static cleanup to run at process exit. Each RegisterStaticCleanup must run
		// only once per static, or the cleanup runs twice.
		_atexit_m(CommandManagerCleanup);
	}

	internal static unsafe void DestroyBadFunctionCall(boost.bad_function_call* self)
	{
		abml((std.exception*)self);
	}

	internal static unsafe void DeallocateElementPointers(std.uc* self, CGrElement** _Ptr, ulong count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe std.ui._Node** GetNodeLink(std.ui._Node* _Pnode)
	{
		return (std.ui._Node**)_Pnode;
	}

	internal unsafe static void DestroyRevitEvent(CTsRevitEvent* self)
	{
		DestroyTsEvent((CTsEvent*)self);
	}

	[SecuritySafeCritical]
	internal static unsafe UIDocument GetUIDocument(ki* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (UIDocument)gCHandle.Target;
	}

	internal unsafe static void DestroyRevitCommandPlatform(CTsRevitCommandPlatform* self)
	{
		DestroyTsCommandPlatform((CTsCommandPlatform*)self);
	}

	/// <summary>
	/// The Revit command-platform hooks below are no-ops. The run, current and find hooks always
	/// return 0.
	/// </summary>
	internal unsafe static void RevitPlatformInitialize(CTsRevitCommandPlatform* self)
	{
	}

	internal unsafe static void RevitPlatformSetCommandTable(CTsRevitCommandPlatform* self, int* pCommandTable)
	{
	}

	internal unsafe static void RevitPlatformTerminate(CTsRevitCommandPlatform* self)
	{
	}

	internal unsafe static int RevitPlatformRunCommand(CTsRevitCommandPlatform* self, CTsDirectorBase* pCommand)
	{
		return 0;
	}

	internal unsafe static int RevitPlatformCurrentCommand(CTsRevitCommandPlatform* self)
	{
		return 0;
	}

	internal unsafe static int RevitPlatformFindCommand(CTsRevitCommandPlatform* self, ATL.fu* abbrev)
	{
		return 0;
	}

	internal unsafe static void RegisterStaticCleanup2()
	{
		_atexit_m(&DestroyCommandPlatform);
	}

	internal static unsafe void DeallocateEventPointers(std.um* self, CTsEvent** _Ptr, ulong count)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static void RegisterStaticCleanup3()
	{
		_atexit_m(&DestroyEventHandlers);
	}

	internal static unsafe void DestroyStream(std.ut* self)
	{
		aaas((std.uv*)self);
	}

	internal static unsafe void DestroyStream(std.uu* self)
	{
		aaar((std.ut*)self);
	}

	internal static unsafe std.vh._Node** GetNodeLink(std.vh._Node* _Pnode)
	{
		return (std.vh._Node**)_Pnode;
	}

	internal static unsafe std.vo._Node** GetNodeLink(std.vo._Node* _Pnode)
	{
		return (std.vo._Node**)_Pnode;
	}

	internal unsafe static void CommandPlatformInitialize(CTsCommandPlatform* self)
	{
	}

	internal unsafe static void CommandPlatformTerminate(CTsCommandPlatform* self)
	{
	}

	internal unsafe static void CommandPlatformAddCommands(CTsCommandPlatform* self, int* cmds)
	{
	}

	internal unsafe static void CommandPlatformSetCommandTable(CTsCommandPlatform* self, int* pCommandTable)
	{
	}

	/// <summary>
	/// Each ReadJsonValue overload looks up key under root and converts it to the out type.
	/// Whatever the lookup returns for a missing key goes straight to the converter.
	/// </summary>
	internal unsafe static void ReadJsonValue(GrJson.Value* root, std.aq* key, int* val)
	{
		*val = aadx(FindMemberValue(root, (std.StdString*)key));
	}

	internal unsafe static void ReadJsonValue(GrJson.Value* root, std.aq* key, uint* val)
	{
		*val = (uint)aady(FindMemberValue(root, (std.StdString*)key));
	}

	internal unsafe static void ReadJsonValue(GrJson.Value* root, std.aq* key, double* val)
	{
		*val = aadz(FindMemberValue(root, (std.StdString*)key));
	}

	internal unsafe static void ReadJsonValue(GrJson.Value* root, std.aq* key, bool* val)
	{
		*val = aaea(FindMemberValue(root, (std.StdString*)key));
	}

	internal static unsafe GrJson.Value* DereferenceIterator(GrJson.ValueIteratorBase* self)
	{
		// The iterator's first field points at a map node. The value lives 40 bytes into that
		// node, past the link and key fields, so changing the node layout breaks this offset.
		return (GrJson.Value*)(*(long*)self + 40L);
	}

	internal static unsafe void IncrementIterator(GrJson.ValueIteratorBase* self)
	{
		aafr((std.vx*)self);
	}

	/// <summary>
	/// Clearing the first field marks that no comment text is attached.
	/// </summary>
	internal static unsafe GrJson.Value.CommentInfo* InitCommentInfo(GrJson.Value.CommentInfo* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe char* GetRawString(GrJson.Value* self)
	{
		// The first field of the value holds the raw string pointer. This is only meaningful when
		// the value holds a string.
		return (char*)*(long*)self;
	}

	internal unsafe static GrJson.Value* MemberByKey(GrJson.Value* self, char* key)
	{
		// The false argument is passed to aaef as is; the returned value belongs to self.
		return aaef(self, key, false);
	}

	/// <summary>
	/// The new element's key is the current size, as returned by aaeb, so it is appended at the
	/// end. The value's entry is created by lookup and then assigned.
	/// </summary>
	internal unsafe static GrJson.Value* AppendValue(GrJson.Value* self, GrJson.Value* value)
	{
		return aadt(aaec(self, aaeb(self)), value);
	}

	internal static unsafe std.vw* IncrementListIterator(std.vw* self)
	{
		aafr((std.vx*)self);
		return self;
	}

	internal static unsafe std.vw* DecrementListIterator(std.vw* self)
	{
		aafs((std.vx*)self);
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorsEqual(std.vw* self, std.vw* _Right)
	{
		// Two iterators are equal exactly when they refer to the same node pointer.
		return *(long*)self == *(long*)_Right;
	}

	internal static unsafe std.wh._Node** GetNodeLink(std.wh._Node* _Pnode)
	{
		return (std.wh._Node**)_Pnode;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareKeys(std.vy* self, GrJson.Value.CZString* _Left, GrJson.Value.CZString* _Right)
	{
		return aadp(_Left, _Right);
	}

	internal static unsafe void DeallocateMapNode(std.wj* self, std.wh._Node* _Ptr, ulong count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe std.wh._Node* GetIteratorNode(std.vz* self)
	{
		return (std.wh._Node*)*(long*)self;
	}

	internal static unsafe GrJson.Value.CZString* AsCZString(std.wb* _Val)
	{
		return (GrJson.Value.CZString*)_Val;
	}

	internal static unsafe void ConstructKey(std.we* _Alval, std.wb* _Pdest, std.wb* _Src)
	{
		abxa(_Alval, _Pdest, _Src);
	}

	internal unsafe static CGrElement.ElementType GetBlockElementType(CGrElementBlock* self)
	{
		return CGrElement.ElementType.Block;
	}

	/// <summary>
	/// The clone is built by the copy constructor into a fresh 264-byte block. The caller owns it
	/// and gets null if allocation failed.
	/// </summary>
	internal unsafe static CGrElement* CloneBlock(CGrElementBlock* self, [MarshalAs(UnmanagedType.U1)] bool copyId)
	{
		CGrElementBlock* ptr = (CGrElementBlock*)@new(264uL);
		bool flag = false;
		CGrElementBlock* ptr2;
		try
		{
			if (ptr != null)
			{
				ptr2 = ConstructElementBlock(ptr, self);
				flag = true;
			}
			else
			{
				ptr2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr);
			}
		}
		// This runs even when allocation returned null, so the id copy receives a null target in
		// that case.
		CopyIdIfRequested((CGrElement*)self, copyId, (CGrElement*)ptr2);
		return (CGrElement*)ptr2;
	}

	internal unsafe static CTsElement* GetBlockTsElement(CGrElementBlock* self)
	{
		return (CTsElement*)GetBlockPart(self);
	}

	internal unsafe static void RegisterStaticCleanup4()
	{
		_atexit_m(&DestroyGraphicsFactory);
	}

	internal unsafe static void DestroyRevitFactory(CGrRevitFactory* self)
	{
		DestroyGrFactory((CGrFactory*)self);
	}

	/// <summary>
	/// Maps a host element to a new graphics object by its exact runtime type, so subclasses of
	/// these types get no match. Unmatched types, and any exception raised while building, yield
	/// null, and the caller owns any non-null result.
	/// </summary>
	internal unsafe static CGrElement* CreateElement(CGrRevitFactory* self, Element pElement)
	{
		CGrElement* result = null;
		try
		{
			System.Type type = pElement.GetType();
			if (type.Equals(typeof(DetailLine)))
			{
				CurveElement ce = (CurveElement)pElement;
				Curve geometryCurve = ce.GeometryCurve;
				CGrLine* ptr = (CGrLine*)@new(192uL);
				bool flag = false;
				CGrLine* ptr2;
				try
				{
					if (ptr != null)
					{
						ptr2 = ConstructLine(ptr, pElement, geometryCurve);
					}
					else
					{
						ptr2 = null;
					}
					// The flag is set on both branches. The finally block then frees the raw block
					// only when the constructor call threw, so a half-built object is not leaked
					// and a built one is not freed.
					flag = true;
				}
				finally
				{
					if (!flag)
					{
						delete(ptr);
					}
				}
				result = (CGrElement*)ptr2;
			}
			else if (type.Equals(typeof(DetailArc)))
			{
				CurveElement ce2 = (CurveElement)pElement;
				Curve geometryCurve2 = ce2.GeometryCurve;
				// A bound curve becomes an arc. An unbound one is a full closed curve and becomes
				// a circle instead, although both come from the same host detail-arc type.
				if (geometryCurve2.IsBound)
				{
					CGrArc* ptr4 = (CGrArc*)@new(192uL);
					bool flag3 = false;
					CGrArc* ptr5;
					try
					{
						if (ptr4 != null)
						{
							ptr5 = (CGrArc*)ConstructArc((ArcElement*)ptr4, pElement, geometryCurve2);
						}
						else
						{
							ptr5 = null;
						}
						flag3 = true;
					}
					finally
					{
						if (!flag3)
						{
							delete(ptr4);
						}
					}
					result = (CGrElement*)ptr5;
				}
				else
				{
					CGrCircle* ptr7 = (CGrCircle*)@new(192uL);
					bool flag5 = false;
					CGrCircle* ptr8;
					try
					{
						if (ptr7 != null)
						{
							ptr8 = ConstructCircle(ptr7, pElement, geometryCurve2);
						}
						else
						{
							ptr8 = null;
						}
						flag5 = true;
					}
					finally
					{
						if (!flag5)
						{
							delete(ptr7);
						}
					}
					result = (CGrElement*)ptr8;
				}
			}
			else if (type.Equals(typeof(Group)))
			{
				Group group = (Group)pElement;
				CGrElementBlock* ptr10 = (CGrElementBlock*)@new(264uL);
				bool flag7 = false;
				CGrElementBlock* ptr11;
				try
				{
					if (ptr10 != null)
					{
						ptr11 = ConstructElementBlock(ptr10, group);
					}
					else
					{
						ptr11 = null;
					}
					flag7 = true;
				}
				finally
				{
					if (!flag7)
					{
						delete(ptr10);
					}
				}
				result = (CGrElement*)ptr11;
			}
			else if (type.Equals(typeof(TextNote)))
			{
				TextNote textNote = (TextNote)pElement;
				CGrText* ptr13 = (CGrText*)@new(192uL);
				bool flag9 = false;
				CGrText* ptr14;
				try
				{
					if (ptr13 != null)
					{
						ptr14 = ConstructText(ptr13, textNote);
					}
					else
					{
						ptr14 = null;
					}
					flag9 = true;
				}
				finally
				{
					if (!flag9)
					{
						delete(ptr13);
					}
				}
				result = (CGrElement*)ptr14;
			}
		}
		catch (Exception ex)
		{
			// The exception is swallowed here and the method falls through to return whatever
			// result held. Callers must treat null as "could not convert".
			ex.ToString();
		}
		return result;
	}

	internal unsafe static CGrUnits* CreateUnits(CGrRevitFactory* self)
	{
		CGrRevitUnits* ptr = (CGrRevitUnits*)@new(16uL);
		bool flag = false;
		CGrRevitUnits* ptr2;
		try
		{
			if (ptr != null)
			{
				ptr2 = ConstructRevitUnits(ptr);
				flag = true;
			}
			else
			{
				ptr2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr);
			}
		}
		return (CGrUnits*)ptr2;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(wo* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe wo* SetSchema(wo* self, Schema t)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe Schema GetSchema(wo* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (Schema)gCHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(kg* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	[SecuritySafeCritical]
	internal static unsafe Document GetDocument(kg* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (Document)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(kh* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(ki* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	internal unsafe static void DestroyTrivial(std.wy* self)
	{
	}

	internal unsafe static void DestroyTrivial(std.wz* self)
	{
	}

	internal static unsafe void ConstructErrorInfo(std.kv* _Alval, GrJson.Reader.ErrorInfo* _Pdest, GrJson.Reader.ErrorInfo* _Src)
	{
		ConstructErrorInfoCopy((std.MapEntry*)_Alval, _Pdest, _Src);
	}

	internal static unsafe std.ios_base* HexManipulator(std.ios_base* _Iosbase)
	{
		SetFormatFlags(_Iosbase, 2048, 3584);
		return _Iosbase;
	}

	internal static unsafe std.ios_base* UppercaseManipulator(std.ios_base* _Iosbase)
	{
		SetFormatFlags(_Iosbase, 4);
		return _Iosbase;
	}

	internal unsafe static IGrCurve.eCurveType GetLineCurveType(CGrLine* self)
	{
		return IGrCurve.eCurveType.Line;
	}

	internal unsafe static CTsElement* GetLineTsElement(CGrLine* self)
	{
		return (CTsElement*)GetLineElement(self);
	}

	internal unsafe static CTsElement* GetPolylineTsElement(CGrPolyline* self)
	{
		return (CTsElement*)GetPolylineElement(self);
	}

	internal static unsafe void DeallocateCurvePointers(std.xi* self, IGrCurve** _Ptr, ulong count)
	{
		delete((void*)_Ptr);
	}

	internal unsafe static CTsElement* GetCircleTsElement(CGrCircle* self)
	{
		return (CTsElement*)GetCircleElement(self);
	}

	internal unsafe static CGrElement.ElementType GetTextElementType(CGrText* self)
	{
		return CGrElement.ElementType.Text;
	}

	/// <summary>
	/// Text never reports a hit here, whatever point is passed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TextHitTest(CGrText* self, CTsPoint* Pt, CTsPoint* root)
	{
		return false;
	}

	internal unsafe static CTsElement* GetTextTsElement(CGrText* self)
	{
		return (CTsElement*)GetTextPart(self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StringsEqual(ATL.fu* str1, ATL.fu* str2)
	{
		// The strings are equal when the comparison returns 0.
		return abtd((NarrowString*)str1, abne((NativeCString*)str2)) == 0;
	}

	internal unsafe static CGrElement.ElementType GetArcElementType(CGrArc* self)
	{
		return CGrElement.ElementType.Arc;
	}

	internal unsafe static IGrCurve.eCurveType GetArcCurveType(CGrArc* self)
	{
		return IGrCurve.eCurveType.Arc;
	}

	internal unsafe static CTsElement* GetArcTsElement(CGrArc* self)
	{
		return (CTsElement*)GetArcPart((ArcElement*)self);
	}

	internal unsafe static CGrElement* CloneArc(CGrArc* self, [MarshalAs(UnmanagedType.U1)] bool copyId)
	{
		CGrArc* ptr = (CGrArc*)@new(192uL);
		bool flag = false;
		CGrArc* ptr2;
		try
		{
			if (ptr != null)
			{
				ptr2 = (CGrArc*)ConstructArc((ArcElement*)ptr, (ArcElement*)self);
				flag = true;
			}
			else
			{
				ptr2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				delete(ptr);
			}
		}
		CopyIdIfRequested((CGrElement*)self, copyId, (CGrElement*)ptr2);
		return (CGrElement*)ptr2;
	}

	/// <summary>
	/// The text-style queries below ignore their inputs. Find and index return 0, and the existence
	/// check returns false.
	/// </summary>
	internal static unsafe int FindTextStyle(CGrTextStyle* self, ATL.fu* styleName)
	{
		return 0;
	}

	internal static unsafe int TextStyleIndex(CGrTextStyle* self)
	{
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TextStyleExists(CGrTextStyle* self)
	{
		return false;
	}

	internal unsafe static void RegisterStaticCleanup5()
	{
		_atexit_m(&ReleaseDefaultTextStyle);
	}

	/// <summary>
	/// Colour indexes 1 to 8 map to fixed packed values; for example 255 is 0x0000FF and 65280 is
	/// 0x00FF00. Any other index, including 0 and negatives, returns 0.
	/// </summary>
	internal unsafe static uint ColorFromIndex(CGrColor* self, int index)
	{
		if (index == 1)
		{
			return 255u;
		}
		if (index == 2)
		{
			return 65280u;
		}
		if (index == 3)
		{
			return 16711680u;
		}
		if (index == 4)
		{
			return 16776960u;
		}
		if (index == 5)
		{
			return 16711935u;
		}
		if (index == 6)
		{
			return 65535u;
		}
		if (index == 7)
		{
			return 16777215u;
		}
		if (index == 8)
		{
			return 8421504u;
		}
		return 0u;
	}

	/// <summary>
	/// This is the inverse of ColorFromIndex for its eight values. Every other colour returns 9, so
	/// 0 does not round-trip: ColorFromIndex(0) is 0, but IndexFromColor(0) is 9. Keep both tables
	/// in step when changing either.
	/// </summary>
	internal unsafe static int IndexFromColor(CGrColor* self, uint color)
	{
		if (color == 255)
		{
			return 1;
		}
		if (color == 65280)
		{
			return 2;
		}
		if (color == 16711680u)
		{
			return 3;
		}
		if (color == 16776960u)
		{
			return 4;
		}
		if (color == 16711935u)
		{
			return 5;
		}
		if (color == 65535)
		{
			return 6;
		}
		if (color == 16777215u)
		{
			return 7;
		}
		if (color == 8421504u)
		{
			return 8;
		}
		return 9;
	}

	/// <summary>
	/// Each plain element counts as one.
	/// </summary>
	internal static unsafe int ElementCount(CGrElement* self)
	{
		return 1;
	}

	/// <summary>
	/// Cloning copies the id only on request, so clones default to a new identity. The id is copied
	/// from self into the clone, after the clone has been built.
	/// </summary>
	internal static unsafe void CopyIdIfRequested(CGrElement* self, [MarshalAs(UnmanagedType.U1)] bool copyId, CGrElement* pElement)
	{
		if (copyId)
		{
			CopyElementIdTag(pElement, self);
		}
	}

	internal unsafe static void RegisterStaticCleanup6()
	{
		_atexit_m(&ReleaseRevitLineStyle);
	}

	internal static unsafe void DeleteLineStyle(std.xp* self)
	{
		// The slot holds an owned line-style pointer. It is torn down by DestroyRevitLineStyle before its memory is
		// released, and a null slot is skipped.
		CGrRevitLineStyle* ptr = (CGrRevitLineStyle*)*(long*)self;
		if (ptr != null)
		{
			DestroyRevitLineStyle(ptr);
			delete(ptr);
		}
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe xq* AllocHandle(xq* self)
	{
		IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
		*(long*)self = ptr.ToInt64();
		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(xq* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe xq* SetCategories(xq* self, Categories t)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe Categories GetCategories(xq* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (Categories)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe xr* AllocHandle(xr* self)
	{
		IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
		*(long*)self = ptr.ToInt64();
		return self;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(xr* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe xr* SetCategory(xr* self, Category t)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe Category GetCategory(xr* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (Category)gCHandle.Target;
	}

	/// <summary>
	/// This reads the same handle as GetCategory. Both return the same object.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Category GetConstCategory(xr* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (Category)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe xs* AllocHandle(xs* self)
	{
		IntPtr ptr = (IntPtr)GCHandle.Alloc(null);
		*(long*)self = ptr.ToInt64();
		return self;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(xs* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe xs* SetCategoryNameMap(xs* self, CategoryNameMap t)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe CategoryNameMap GetCategoryNameMap(xs* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (CategoryNameMap)gCHandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(xt* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(long*)self = 0L;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<string, GraphicsStyle> GetGraphicsStyles(xt* self)
	{
		IntPtr intPtr = new IntPtr(*(long*)self);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (Dictionary<string, GraphicsStyle>)gCHandle.Target;
	}

	/// <summary>
	/// Units need no cleanup of their own.
	/// </summary>
	internal unsafe static void DestroyUnits(CGrUnits* self)
	{
	}
}
