/*
 * Links native-style C++ structures to managed objects and builds native graphics elements from
 * Revit elements. Managed objects are reached through GCHandle slots, where the handle's IntPtr is
 * stored as a 64-bit value in the first eight bytes of each handle struct. AllocHandle must run
 * before any Set or Get call, and FreeHandle releases the handle and zeroes the slot. Native
 * objects are created with @new followed by a constructor call, guarded by a constructed flag so
 * the raw block is deleted if the constructor throws. CreateElement uses this pattern to turn
 * detail lines, arcs, groups and text notes into graphics elements. The remaining helpers adapt
 * tree iterators, JSON values, allocators, stream flags and a color index table by casting and
 * forwarding.
 */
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
	/// <summary>
	/// The count argument does not affect the release; the node block at _Ptr is freed by one
	/// delete call.
	/// </summary>
	internal static unsafe void DeallocateListNode(std.IntMapNodeAllocator64* self, std.IntMapTreeBase64._Node* _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Advances the iterator in place by viewing it as a MapIteratorBase, then returns the same
	/// pointer so the call behaves like a prefix increment and can be chained.
	/// </summary>
	internal static unsafe std.sa* IncrementMapIterator(std.sa* self)
	{
		IncrementTreeIterator((std.MapIteratorBase*)self);
		return self;
	}

	/// <summary>
	/// Reinterprets the entry's address as int*, so the int must be the entry's first field, at
	/// offset zero.
	/// </summary>
	internal static unsafe int* AsIntPointer(std.IntMapEntry64* _Val)
	{
		return (int*)_Val;
	}

	/// <summary>
	/// Steps the iterator back in place through the same base-type view as IncrementMapIterator and
	/// returns self for chaining.
	/// </summary>
	internal static unsafe std.sa* DecrementMapIterator(std.sa* self)
	{
		DecrementTreeIterator((std.MapIteratorBase*)self);
		return self;
	}

	/// <summary>
	/// Allocates a normal GCHandle with no target and stores its IntPtr in the slot's first eight
	/// bytes; until a Set call runs, Get on this slot returns null.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe GuiViewHandle64* AllocHandle(GuiViewHandle64* self)
	{
		*(long*)self = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(GuiViewHandle64* self)
	{
		// Frees the handle read from the slot, then zeroes the slot. GCHandle.FromIntPtr on a zero
		// value throws InvalidOperationException, so a later Get or a second Free on this slot
		// fails instead of reaching a released handle.
		GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe GuiViewHandle64* SetViewRef(GuiViewHandle64* self, CAtRevitGuiViewRef t)
	{
		// handle is a struct copy, but setting Target updates the runtime's handle entry, so the
		// new target is seen by every later read of the same slot; the slot value itself is not
		// rewritten.
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)self));
		handle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe CAtRevitGuiViewRef GetViewRef(GuiViewHandle64* self)
	{
		// Casts the handle's target, so it returns null when no view was set and throws
		// InvalidCastException if the slot holds another type.
		return (CAtRevitGuiViewRef)GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe TransactionHandle64* SetTransaction(TransactionHandle64* self, Transaction t)
	{
		// Same retargeting as SetViewRef; the slot must already hold a live handle or FromIntPtr
		// throws.
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)self));
		handle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe Transaction GetTransaction(TransactionHandle64* self)
	{
		return (Transaction)GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Target;
	}

	internal unsafe static CDirectorPathFollowReverse* CreatePathFollowReverseDirector()
	{
		// Allocates 64 raw bytes; a null allocation is passed through as a null result instead of
		// throwing.
		CDirectorPathFollowReverse* memory = (CDirectorPathFollowReverse*)@new(64uL);
		bool constructed = false;
		CDirectorPathFollowReverse* result;
		try
		{
			if (memory != null)
			{
				// The constructor result becomes the owned object. If the constructor throws, constructed
				// stays false and the raw block is deleted below.
				result = ConstructDirectorPathFollowReverse(memory);
				constructed = true;
			}
			else
			{
				result = null;
				constructed = true;
			}
		}
		finally
		{
			// Reached with constructed false only when the constructor threw; the raw block is
			// deleted and the exception still propagates.
			if (!constructed)
			{
				delete(memory);
			}
		}
		return result;
	}

	internal static unsafe void DestroyBadFunctionCall(boost.bad_function_call* self)
	{
		// Destroys the object through its std.exception base, the only teardown step this type
		// performs here.
		DestroyException((std.exception*)self);
	}

	/// <summary>
	/// Releases the whole pointer array with one delete; count is not used.
	/// </summary>
	internal static unsafe void DeallocateElementPointers(std.ElementPtrAllocator64* self, CGrElement** _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// The node's first field is its link, so the node address also serves as the address of that
	/// link pointer.
	/// </summary>
	internal static unsafe std.ui._Node** GetNodeLink(std.ui._Node* _Pnode)
	{
		return (std.ui._Node**)_Pnode;
	}

	internal unsafe static void DestroyRevitEvent(CTsRevitEvent* self)
	{
		// Teardown runs only the CTsEvent base destructor, reached by casting self to its base.
		DestroyTsEvent((CTsEvent*)self);
	}

	[SecuritySafeCritical]
	internal static unsafe UIDocument GetUIDocument(UIDocumentHandle64* self)
	{
		return (UIDocument)GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Target;
	}

	internal unsafe static void DestroyRevitCommandPlatform(CTsRevitCommandPlatform* self)
	{
		// Teardown runs only the CTsCommandPlatform base destructor, reached by casting self to
		// its base.
		DestroyTsCommandPlatform((CTsCommandPlatform*)self);
	}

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

	internal unsafe static int RevitPlatformFindCommand(CTsRevitCommandPlatform* self, ATL.CStringT* abbrev)
	{
		return 0;
	}

	internal static unsafe void DeallocateEventPointers(std.EventPtrAllocator64* self, CTsEvent** _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	internal static unsafe void DestroyEventHandlerMap(std.EventHandlerMap64* self)
	{
		// Destroys the map by casting it to its tree type and running the tree destructor.
		DestroyTree((std.EventHandlerTree*)self);
	}

	internal static unsafe void DestroyCommandMap(std.CommandMap64* self)
	{
		DestroyTree((std.CommandTree*)self);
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
	/// Looks up key in root with FindMemberValue and converts the found value with JsonAsInt. The
	/// StdString64 key is reinterpreted as StdString, so both layouts must agree.
	/// </summary>
	internal unsafe static void ReadJsonValue(GrJson.Value* root, std.StdString64* key, int* val)
	{
		*val = JsonAsInt(FindMemberValue(root, (std.StdString*)key));
	}

	/// <summary>
	/// Same lookup as the int overload, converting the found value with JsonAsUInt.
	/// </summary>
	internal unsafe static void ReadJsonValue(GrJson.Value* root, std.StdString64* key, uint* val)
	{
		*val = JsonAsUInt(FindMemberValue(root, (std.StdString*)key));
	}

	/// <summary>
	/// Same lookup as the int overload, converting the found value with JsonAsDouble.
	/// </summary>
	internal unsafe static void ReadJsonValue(GrJson.Value* root, std.StdString64* key, double* val)
	{
		*val = JsonAsDouble(FindMemberValue(root, (std.StdString*)key));
	}

	/// <summary>
	/// Same lookup as the int overload, converting the found value with JsonAsBool.
	/// </summary>
	internal unsafe static void ReadJsonValue(GrJson.Value* root, std.StdString64* key, bool* val)
	{
		*val = JsonAsBool(FindMemberValue(root, (std.StdString*)key));
	}

	internal static unsafe GrJson.Value* DereferenceIterator(GrJson.ValueIteratorBase* self)
	{
		// Reads the node pointer from the iterator's first eight bytes and returns the address 40
		// bytes past it. That offset must match the node layout the iterator walks.
		return (GrJson.Value*)(*(long*)self + 40L);
	}

	internal static unsafe void IncrementIterator(GrJson.ValueIteratorBase* self)
	{
		// Advances through the underlying member-tree iterator; unlike the map and member
		// variants, it returns nothing.
		IncrementTreeIterator((std.MemberIteratorBase*)self);
	}

	internal static unsafe GrJson.Value.CommentInfo* InitCommentInfo(GrJson.Value.CommentInfo* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe char* GetRawString(GrJson.Value* self)
	{
		// Returns whatever pointer the value holds in its first eight bytes, cast to char*,
		// without checking the value's type.
		return (char*)*(long*)self;
	}

	internal unsafe static GrJson.Value* MemberByKey(GrJson.Value* self, char* key)
	{
		// The false argument is passed to JsonResolveReference as is; the returned value belongs to self.
		return JsonResolveReference(self, key, false);
	}

	/// <summary>
	/// The new element's key is the current size, as returned by JsonSize, so it is appended at the
	/// end. The value's entry is created by lookup and then assigned.
	/// </summary>
	internal unsafe static GrJson.Value* AppendValue(GrJson.Value* self, GrJson.Value* value)
	{
		// Example: on an array with 3 elements, JsonSize gives 3, JsonElementAt creates index 3,
		// and JsonAssignValue copies value into it, leaving 4 elements.
		return JsonAssignValue(JsonElementAt(self, JsonSize(self)), value);
	}

	internal static unsafe std.MemberIterator64* IncrementMemberIterator(std.MemberIterator64* self)
	{
		IncrementTreeIterator((std.MemberIteratorBase*)self);
		return self;
	}

	internal static unsafe std.MemberIterator64* DecrementMemberIterator(std.MemberIterator64* self)
	{
		DecrementTreeIterator((std.MemberIteratorBase*)self);
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IteratorsEqual(std.MemberIterator64* self, std.MemberIterator64* _Right)
	{
		// Equality is node identity: only the first eight bytes, the node pointer that
		// GetIteratorNode also reads, are compared.
		return *(long*)self == *(long*)_Right;
	}

	internal static unsafe std.MemberTreeBase64._Node** GetNodeLink(std.MemberTreeBase64._Node* _Pnode)
	{
		return (std.MemberTreeBase64._Node**)_Pnode;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CompareKeys(std.MemberLessCompare64* self, GrJson.Value.CZString* _Left, GrJson.Value.CZString* _Right)
	{
		// self is not consulted; ordering comes entirely from JsonKeyLess on the two keys.
		return JsonKeyLess(_Left, _Right);
	}

	internal static unsafe void DeallocateMapNode(std.MemberNodeAllocator64* self, std.MemberTreeBase64._Node* _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	internal static unsafe std.MemberTreeBase64._Node* GetIteratorNode(std.MemberIteratorBase64* self)
	{
		// The iterator's first field is its current node pointer, read here as a 64-bit value.
		return (std.MemberTreeBase64._Node*)*(long*)self;
	}

	internal static unsafe GrJson.Value.CZString* AsCZString(std.MemberEntry64* _Val)
	{
		// The entry's key sits at offset zero, so the entry address is also the key address.
		return (GrJson.Value.CZString*)_Val;
	}

	internal static unsafe void ConstructKey(std.MemberEntryAllocator* _Alval, std.MemberEntry64* _Pdest, std.MemberEntry64* _Src)
	{
		// Copy-constructs the member entry at _Pdest from _Src through ConstructJsonMember,
		// passing the allocator along.
		ConstructJsonMember(_Alval, _Pdest, _Src);
	}

	internal unsafe static CGrElement.ElementType GetBlockElementType(CGrElementBlock* self)
	{
		return CGrElement.ElementType.Block;
	}

	internal unsafe static CGrElement* CloneBlock(CGrElementBlock* self, [MarshalAs(UnmanagedType.U1)] bool copyId)
	{
		// Uses 264 bytes, the same block size CreateElement uses for a Group, and copy-constructs
		// from self.
		CGrElementBlock* memory = (CGrElementBlock*)@new(264uL);
		bool constructed = false;
		CGrElementBlock* created;
		try
		{
			if (memory != null)
			{
				created = ConstructElementBlock(memory, self);
				constructed = true;
			}
			else
			{
				created = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(memory);
			}
		}
		// Runs after the guarded construction, so an id is copied only onto a fully built clone;
		// with copyId false the clone keeps the id its constructor gave it.
		CopyIdIfRequested((CGrElement*)self, copyId, (CGrElement*)created);
		return (CGrElement*)created;
	}

	internal unsafe static CTsElement* GetBlockTsElement(CGrElementBlock* self)
	{
		// Returns the part GetBlockPart yields for self, viewed as a CTsElement.
		return (CTsElement*)GetBlockPart(self);
	}

	internal unsafe static void DestroyRevitFactory(CGrRevitFactory* self)
	{
		DestroyGrFactory((CGrFactory*)self);
	}

	/// <summary>
	/// Dispatches on the exact runtime type of pElement, so subclasses of the matched Revit types
	/// take no branch, and any unmatched type leaves result null. Each branch allocates a
	/// fixed-size block and runs the matching constructor under the constructed-flag guard.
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
				// GeometryCurve is read before any allocation, so a failure here leaves no raw
				// block to free.
				Curve geometryCurve = ce.GeometryCurve;
				CGrLine* memory = (CGrLine*)@new(192uL);
				bool constructed = false;
				CGrLine* created;
				try
				{
					if (memory != null)
					{
						created = ConstructLine(memory, pElement, geometryCurve);
					}
					else
					{
						created = null;
					}
					// The flag constructed is set on both branches. The finally block then frees the raw block
					// only when the constructor call threw, so a half-built object is not leaked
					// and a built one is not freed.
					constructed = true;
				}
				finally
				{
					if (!constructed)
					{
						delete(memory);
					}
				}
				result = (CGrElement*)created;
			}
			else if (type.Equals(typeof(DetailArc)))
			{
				CurveElement ce = (CurveElement)pElement;
				Curve geometryCurve = ce.GeometryCurve;
				// A bound arc curve becomes a CGrArc, and an unbound one becomes a CGrCircle; both
				// use 192-byte blocks.
				if (geometryCurve.IsBound)
				{
					CGrArc* memory = (CGrArc*)@new(192uL);
					bool constructed = false;
					CGrArc* created;
					try
					{
						if (memory != null)
						{
							// The arc is constructed through its ArcElement view and cast back to
							// CGrArc, the same route CloneArc takes.
							created = (CGrArc*)ConstructArc((ArcElement*)memory, pElement, geometryCurve);
						}
						else
						{
							created = null;
						}
						constructed = true;
					}
					finally
					{
						if (!constructed)
						{
							delete(memory);
						}
					}
					result = (CGrElement*)created;
				}
				else
				{
					CGrCircle* memory = (CGrCircle*)@new(192uL);
					bool constructed = false;
					CGrCircle* created;
					try
					{
						if (memory != null)
						{
							created = ConstructCircle(memory, pElement, geometryCurve);
						}
						else
						{
							created = null;
						}
						constructed = true;
					}
					finally
					{
						if (!constructed)
						{
							delete(memory);
						}
					}
					result = (CGrElement*)created;
				}
			}
			else if (type.Equals(typeof(Group)))
			{
				Group group = (Group)pElement;
				// Groups use the 264-byte block layout shared with CloneBlock.
				CGrElementBlock* memory = (CGrElementBlock*)@new(264uL);
				bool constructed = false;
				CGrElementBlock* created;
				try
				{
					if (memory != null)
					{
						created = ConstructElementBlock(memory, group);
					}
					else
					{
						created = null;
					}
					constructed = true;
				}
				finally
				{
					if (!constructed)
					{
						delete(memory);
					}
				}
				result = (CGrElement*)created;
			}
			else if (type.Equals(typeof(TextNote)))
			{
				TextNote textNote = (TextNote)pElement;
				CGrText* memory = (CGrText*)@new(192uL);
				bool constructed = false;
				CGrText* created;
				try
				{
					if (memory != null)
					{
						created = ConstructText(memory, textNote);
					}
					else
					{
						created = null;
					}
					constructed = true;
				}
				finally
				{
					if (!constructed)
					{
						delete(memory);
					}
				}
				result = (CGrElement*)created;
			}
		}
		catch (Exception ex)
		{
			ex.ToString();
		}
		// Null when pElement matched no branch or when @new returned null.
		return result;
	}

	internal unsafe static CGrUnits* CreateUnits(CGrRevitFactory* self)
	{
		// Allocates 16 bytes; the CGrRevitUnits pointer is returned as its CGrUnits base.
		CGrRevitUnits* memory = (CGrRevitUnits*)@new(16uL);
		bool constructed = false;
		CGrRevitUnits* created;
		try
		{
			if (memory != null)
			{
				created = ConstructRevitUnits(memory);
				constructed = true;
			}
			else
			{
				created = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(memory);
			}
		}
		return (CGrUnits*)created;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(SchemaHandle64* self)
	{
		// Same free-then-zero sequence as the view handle, so the slot must not be used again
		// without a new AllocHandle.
		GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Free();
		*(long*)self = 0L;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe SchemaHandle64* SetSchema(SchemaHandle64* self, Schema t)
	{
		// Retargets the existing handle; the Schema stays reachable through it until FreeHandle
		// runs.
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)self));
		handle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe Schema GetSchema(SchemaHandle64* self)
	{
		return (Schema)GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(DocumentHandle64* self)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Free();
		*(long*)self = 0L;
	}

	[SecuritySafeCritical]
	internal static unsafe Document GetDocument(DocumentHandle64* self)
	{
		// Returns null if no Document was set on the handle, and throws InvalidCastException if it
		// holds another type.
		return (Document)GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(TargetHandle64* self)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(UIDocumentHandle64* self)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Free();
		*(long*)self = 0L;
	}

	internal unsafe static void DestroyTrivial(std.wy* self)
	{
	}

	internal unsafe static void DestroyTrivial(std.wz* self)
	{
	}

	internal static unsafe void ConstructErrorInfo(std.ErrorInfoAllocator64* _Alval, GrJson.Reader.ErrorInfo* _Pdest, GrJson.Reader.ErrorInfo* _Src)
	{
		// Forwards the copy construction after reinterpreting the allocator as the non-64
		// ErrorInfoAllocator type.
		ConstructErrorInfoCopy((std.ErrorInfoAllocator*)_Alval, _Pdest, _Src);
	}

	internal static unsafe std.ios_base* HexManipulator(std.ios_base* _Iosbase)
	{
		// Passes the value 2048 with the mask 3584 to SetFormatFlags, then returns the same stream
		// so it can be used as a manipulator in a chain.
		SetFormatFlags(_Iosbase, 2048, 3584);
		return _Iosbase;
	}

	internal static unsafe std.ios_base* UppercaseManipulator(std.ios_base* _Iosbase)
	{
		// Uses the single-argument SetFormatFlags form with the value 4 and no mask.
		SetFormatFlags(_Iosbase, 4);
		return _Iosbase;
	}

	internal unsafe static IGrCurve.eCurveType GetLineCurveType(CGrLine* self)
	{
		return IGrCurve.eCurveType.Line;
	}

	internal unsafe static CTsElement* GetLineTsElement(CGrLine* self)
	{
		return GetLineElement(self);
	}

	internal unsafe static CTsElement* GetPolylineTsElement(CGrPolyline* self)
	{
		return GetPolylineElement(self);
	}

	internal static unsafe void DeallocateCurvePointers(std.GrCurvePtrAllocator* self, IGrCurve** _Ptr, ulong count)
	{
		// Frees the curve pointer array with one delete; count is not used.
		delete(_Ptr);
	}

	internal unsafe static CTsElement* GetCircleTsElement(CGrCircle* self)
	{
		return GetCircleElement(self);
	}

	internal unsafe static CGrElement.ElementType GetTextElementType(CGrText* self)
	{
		return CGrElement.ElementType.Text;
	}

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
	internal static unsafe bool StringsEqual(ATL.CStringT* str1, ATL.CStringT* str2)
	{
		// The first string is compared directly against the raw characters of the second; the
		// result is true only when CompareCString returns 0.
		return CompareCString((CStringW*)str1, GetCStringChars((NativeCString*)str2)) == 0;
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
		// Copy-constructs the arc from self in a 192-byte block, matching CreateElement's arc
		// size, and then applies the optional id copy.
		CGrArc* memory = (CGrArc*)@new(192uL);
		bool constructed = false;
		CGrArc* created;
		try
		{
			if (memory != null)
			{
				created = (CGrArc*)ConstructArc((ArcElement*)memory, (ArcElement*)self);
				constructed = true;
			}
			else
			{
				created = null;
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				delete(memory);
			}
		}
		CopyIdIfRequested((CGrElement*)self, copyId, (CGrElement*)created);
		return (CGrElement*)created;
	}

	internal static unsafe int FindTextStyle(CGrTextStyle* self, ATL.CStringT* styleName)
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

	/// <summary>
	/// Maps indices 1 to 8 to fixed color values; any other index, including 0 and negative values,
	/// gives 0. For example, index 2 gives 65280, and IndexFromColor(65280) gives back 2.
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
	/// Colors outside the eight-entry table map to 9, which ColorFromIndex turns into 0, and
	/// IndexFromColor(0) returns 9 again. Unknown colors therefore do not round-trip.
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

	internal static unsafe int ElementCount(CGrElement* self)
	{
		return 1;
	}

	internal static unsafe void CopyIdIfRequested(CGrElement* self, [MarshalAs(UnmanagedType.U1)] bool copyId, CGrElement* pElement)
	{
		// The tag is copied from self onto pElement, so self is the source and pElement is the
		// clone.
		if (copyId)
		{
			CopyElementIdTag(pElement, self);
		}
	}

	internal static unsafe void DeleteLineStyle(std.LineStylePtr64* self)
	{
		// The slot holds an owned line-style pointer. It is torn down by DestroyRevitLineStyle before its memory is
		// released, and a null slot is skipped.
		CGrRevitLineStyle* memory = (CGrRevitLineStyle*)*(long*)self;
		if (memory != null)
		{
			DestroyRevitLineStyle(memory);
			delete(memory);
		}
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe CategoriesHandle64* AllocHandle(CategoriesHandle64* self)
	{
		*(long*)self = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
		return self;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(CategoriesHandle64* self)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe CategoriesHandle64* SetCategories(CategoriesHandle64* self, Categories t)
	{
		// Retargets the handle's entry; the struct copy does not need to be written back to the
		// slot.
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)self));
		handle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe Categories GetCategories(CategoriesHandle64* self)
	{
		return (Categories)GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe CategoryHandle64* AllocHandle(CategoryHandle64* self)
	{
		*(long*)self = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
		return self;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(CategoryHandle64* self)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Free();
		*(long*)self = 0L;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe CategoryHandle64* SetCategory(CategoryHandle64* self, Category t)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)self));
		handle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe Category GetCategory(CategoryHandle64* self)
	{
		return (Category)GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Target;
	}

	[SecuritySafeCritical]
	internal static unsafe Category GetConstCategory(CategoryHandle64* self)
	{
		// Performs the same lookup as GetCategory and returns the same object reference.
		return (Category)GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe CategoryNameMapHandle64* AllocHandle(CategoryNameMapHandle64* self)
	{
		*(long*)self = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
		return self;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(CategoryNameMapHandle64* self)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Free();
		*(long*)self = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe CategoryNameMapHandle64* SetCategoryNameMap(CategoryNameMapHandle64* self, CategoryNameMap t)
	{
		GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)self));
		// Retargets the handle; the map stays reachable through it until FreeHandle runs.
		handle.Target = t;
		return self;
	}

	[SecuritySafeCritical]
	internal static unsafe CategoryNameMap GetCategoryNameMap(CategoryNameMapHandle64* self)
	{
		return (CategoryNameMap)GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeHandle(GraphicsStyleMapHandle64* self)
	{
		GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Free();
		*(long*)self = 0L;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<string, GraphicsStyle> GetGraphicsStyles(GraphicsStyleMapHandle64* self)
	{
		// Target returns the stored dictionary instance itself, so changes made through the result
		// are seen by every later call on this slot.
		return (Dictionary<string, GraphicsStyle>)GCHandle.FromIntPtr(new IntPtr(*(long*)self)).Target;
	}

	internal unsafe static void DestroyUnits(CGrUnits* self)
	{
	}
}
