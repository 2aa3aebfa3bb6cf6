/*
 * Carries values between the managed Revit API, its proxy layer and native memory through small
 * static converters, one per type and direction. Enum converters read or write the native slot as
 * a 32-bit int and cast it, so both sides must number their members alike. Reference types reach
 * native memory through Marshal and Copy helpers, public objects become proxies by calling
 * getProxy, and proxies become public objects through a creator looked up by the proxy's runtime
 * type. A Tagged overload does the same work as its untagged twin where one exists. Observers are
 * bound to and unbound from hubs, and the GC handles that native slots hold are created, cloned
 * and freed, each of them exactly once.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using HostNative;

internal partial class Module1
{
    /// <summary>
    /// Copies the value as is; the conversion parameter is not used for plain ints.
    /// </summary>
    internal static unsafe void ConvertIntToNative(ref int managedObj, int* nativeObj, ManagedToNativeParameter convParam)
    {
        *nativeObj = managedObj;
    }

    /// <summary>
    /// Fills the caller's managed pane id from native memory through CopyDockablePaneIdFromNative.
    /// The managed side is passed by ref, so the helper can assign a new object to the caller's
    /// variable instead of changing an existing one.
    /// </summary>
    internal static unsafe void ConvertDockablePaneIdFromNative(DockablePaneId* nativeObj, ref Autodesk.Revit.UI.DockablePaneId managedObj)
    {
        CopyDockablePaneIdFromNative(nativeObj, ref managedObj);
    }

    /// <summary>
    /// The native side is a pointer to a pointer, so MarshalDockablePaneStateToNative writes a
    /// pointer into the caller's slot rather than filling a struct in place. The conversion
    /// parameter is handed on to it unchanged.
    /// </summary>
    internal static unsafe void ConvertDockablePaneStateToNative(ref Autodesk.Revit.UI.DockablePaneState managedObj, DockablePaneState** nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalDockablePaneStateToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// This is the inverse of ConvertDockPositionToNative below. A member whose underlying value is
    /// 2 is stored as the int 2 and read back as the same member, so a round trip keeps the value
    /// as long as neither enum is renumbered.
    /// </summary>
    internal static unsafe void ConvertDockPositionFromNative(DockPosition.Enum* nativeObj, ref Autodesk.Revit.UI.DockPosition managedObj)
    {
        // Reads the native enum storage as a 32-bit int and casts it. Values are not
        // range-checked, so a native value with no matching managed member arrives as an unnamed
        // enum value rather than failing.
        managedObj = (Autodesk.Revit.UI.DockPosition)(*(int*)nativeObj);
    }

    /// <summary>
    /// Writes the managed enum's underlying int straight into the native enum slot. The two enums
    /// must keep the same numbering for this to round-trip.
    /// </summary>
    internal static unsafe void ConvertDockPositionToNative(ref Autodesk.Revit.UI.DockPosition managedObj, DockPosition.Enum* nativeObj, ManagedToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// The native type here is ScreenRectangle and the managed one is Rectangle. This reader pairs
    /// with ConvertRectangleToNative below, which goes the other way through its own marshal
    /// helper.
    /// </summary>
    internal static unsafe void ConvertScreenRectangleFromNative(ScreenRectangle* nativeObj, ref Autodesk.Revit.UI.Rectangle managedObj)
    {
        CopyScreenRectangleFromNative(nativeObj, ref managedObj);
    }

    /// <summary>
    /// The pane id writer takes a single native pointer, so the helper fills memory the caller
    /// already owns. The rectangle and pane writers below take double pointers instead, and there
    /// the helper sets the caller's pointer.
    /// </summary>
    internal static unsafe void ConvertDockablePaneIdToNative(ref Autodesk.Revit.UI.DockablePaneId managedObj, DockablePaneId* nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalDockablePaneIdToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// The double pointer lets MarshalRectangleToNative set the caller's ScreenRectangle pointer
    /// rather than fill a struct the caller has laid out.
    /// </summary>
    internal static unsafe void ConvertRectangleToNative(ref Autodesk.Revit.UI.Rectangle managedObj, ScreenRectangle** nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalRectangleToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// This has the same double-pointer shape as the rectangle writer, but carries a whole dockable
    /// pane to native memory.
    /// </summary>
    internal static unsafe void ConvertDockablePaneToNative(ref Autodesk.Revit.UI.DockablePane managedObj, DockablePane** nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalDockablePaneToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// This is the same raw int store as ConvertDockPositionToNative. A target member with
    /// underlying value 3 puts exactly 3 into the native slot, with no name lookup on the way.
    /// </summary>
    internal static unsafe void ConvertDoubleClickTargetToNative(ref Autodesk.Revit.UI.DoubleClickTarget managedObj, DoubleClickTarget.Enum* nativeObj, ManagedToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// Paired with ConvertDoubleClickActionToNative below, which performs the reverse cast from the
    /// managed member to its int.
    /// </summary>
    internal static unsafe void ConvertDoubleClickActionFromNative(DoubleClickAction.Enum* nativeObj, ref Autodesk.Revit.UI.DoubleClickAction managedObj)
    {
        // Same raw int reinterpretation as the other enum readers; an unknown native value passes
        // through unchecked.
        managedObj = (Autodesk.Revit.UI.DoubleClickAction)(*(int*)nativeObj);
    }

    internal static unsafe void ConvertDoubleClickActionToNative(ref Autodesk.Revit.UI.DoubleClickAction managedObj, DoubleClickAction.Enum* nativeObj, ManagedToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// Public Entity wrappers come from the runtime creator map. See
    /// ConvertEntityProxyToPublicAtRuntime for what happens on a null proxy and when no creator is
    /// registered for it.
    /// </summary>
    internal static void ConvertEntityProxyToPublic(Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj, ref Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj)
    {
        ConvertEntityProxyToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertEntityToProxy(Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj, ref Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj)
    {
        // A null public object maps to a null proxy, so callers can pass optional arguments
        // without a separate check.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // The proxy is taken from the public object itself through getProxy. The creator map
            // used in the other direction plays no part here.
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Routes duct fitting data through the creator lookup, so the proxy's runtime type picks the
    /// public class that is built for it.
    /// </summary>
    internal static void ConvertDuctFittingDataToPublic(Autodesk.Revit.Proxy.DB.Mechanical.DuctFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Mechanical.DuctFittingAndAccessoryData pPublicObj)
    {
        ConvertDuctFittingDataToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Units take the same creator-lookup path as the other proxy readers. A null proxy clears
    /// pPublicObj before any lookup is tried.
    /// </summary>
    internal static void ConvertUnitsProxyToPublic(Autodesk.Revit.Proxy.DB.UnitsProxy pProxyObj, ref Autodesk.Revit.DB.Units pPublicObj)
    {
        ConvertUnitsProxyToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// A document crosses to native as a pointer that MarshalDocumentToNative writes into the
    /// ADocument** slot, with the conversion parameter passed along to it.
    /// </summary>
    internal static unsafe void ConvertDocumentToNative(ref Autodesk.Revit.DB.Document managedObj, ADocument** nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalDocumentToNative(managedObj, nativeObj, convParam);
    }

    internal static void ConvertGuidToPublic(Guid pProxyObj, ref Guid pPublicObj)
    {
        // Guid is a value type, so this assignment copies all of its bytes and the proxy and
        // public sides share no state afterwards.
        pPublicObj = pProxyObj;
    }

    internal static void ConvertDuctPressureDropUIDataToProxy(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj)
    {
        // Without this check, calling getProxy on a null reference would throw
        // NullReferenceException. An absent argument therefore stays absent on the proxy side
        // instead.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Under interop marshalling, UnmanagedType.U1 makes the bool a single byte, rather than the
    /// default four-byte form used for bool.
    /// </summary>
    internal static void ConvertBoolToPublic([MarshalAs(UnmanagedType.U1)] bool pProxyObj, ref bool pPublicObj)
    {
        pPublicObj = pProxyObj;
    }

    internal static void ConvertGuidToProxy(Guid pPublicObj, ref Guid pProxyObj)
    {
        // A plain value copy that mirrors ConvertGuidToPublic; both directions leave the Guid
        // bytes unchanged.
        pProxyObj = pPublicObj;
    }

    /// <summary>
    /// Pressure-drop UI data returns to its public type through
    /// ConvertDuctPressureDropUIDataToPublicAtRuntime, where the creator registered for the proxy's
    /// type decides the class.
    /// </summary>
    internal static void ConvertDuctPressureDropUIDataToPublic(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj)
    {
        ConvertDuctPressureDropUIDataToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// The mirror of ConvertBoolToPublic, with the same one-byte marshalling of the bool.
    /// </summary>
    internal static void ConvertBoolToProxy([MarshalAs(UnmanagedType.U1)] bool pPublicObj, ref bool pProxyObj)
    {
        pProxyObj = pPublicObj;
    }

    /// <summary>
    /// A document proxy comes from the document's own getProxy call, and a null document stays
    /// null.
    /// </summary>
    internal static void ConvertDocumentToProxy(Autodesk.Revit.DB.Document pPublicObj, ref Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// For example, a public member with underlying value 1 becomes whichever proxy member is
    /// numbered 1, whatever that member happens to be called.
    /// </summary>
    internal static void ConvertBrowseResultTypeToProxy(Autodesk.Revit.DB.ExternalResourceUIBrowseResultType pPublicObj, ref Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy pProxyObj)
    {
        // Casts the enum's underlying value from one type to the other without name lookup. It
        // relies on the public and proxy enums sharing numeric values.
        pProxyObj = (Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy)pPublicObj;
    }

    /// <summary>
    /// The string reference is passed through as is. Because .NET strings are immutable, neither
    /// side can change the other's text through the shared reference.
    /// </summary>
    internal static void ConvertStringToProxy(string pPublicObj, ref string pProxyObj)
    {
        pProxyObj = pPublicObj;
    }

    /// <summary>
    /// Looks up the creator registered for the proxy's runtime type. See
    /// ConvertDocumentProxyToPublicAtRuntime for how null proxies and missing creators are handled.
    /// </summary>
    internal static void ConvertDocumentProxyToPublic(Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj, ref Autodesk.Revit.DB.Document pPublicObj)
    {
        ConvertDocumentProxyToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertBrowseResultTypeToPublic(Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy pProxyObj, ref Autodesk.Revit.DB.ExternalResourceUIBrowseResultType pPublicObj)
    {
        // Reverse of the proxy cast above, under the same rule that both enums keep matching
        // numbers.
        pPublicObj = (Autodesk.Revit.DB.ExternalResourceUIBrowseResultType)pProxyObj;
    }

    /// <summary>
    /// A null proxy string gives a null public string; nothing turns it into an empty string on the
    /// way.
    /// </summary>
    internal static void ConvertStringToPublic(string pProxyObj, ref string pPublicObj)
    {
        pPublicObj = pProxyObj;
    }

    /// <summary>
    /// Pipe pressure-drop UI data follows the same null-guarded getProxy rule as the duct variant
    /// above.
    /// </summary>
    internal static void ConvertPipePressureDropUIDataToProxy(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// This is the pipe counterpart of the duct pressure-drop reader; the creator lookup decides
    /// which public type is built.
    /// </summary>
    internal static void ConvertPipePressureDropUIDataToPublic(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj)
    {
        ConvertPipePressureDropUIDataToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Pipe fitting data uses the same runtime creator path as the duct fitting data.
    /// </summary>
    internal static void ConvertPipeFittingDataToPublic(Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Plumbing.PipeFittingAndAccessoryData pPublicObj)
    {
        ConvertPipeFittingDataToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Placement options cross to native through MarshalPromptOptionsToNative, which receives the
    /// double pointer and the conversion parameter.
    /// </summary>
    internal static unsafe void ConvertPromptOptionsToNative(ref Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions managedObj, PromptForFamilyInstancePlacementOptions** nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalPromptOptionsToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// The native side receives a one-byte bool here, matching the U1 marshalling used on the proxy
    /// bool helpers.
    /// </summary>
    internal static unsafe void ConvertBoolToNative(ref bool managedObj, bool* nativeObj, ManagedToNativeParameter convParam)
    {
        *nativeObj = managedObj;
    }

    /// <summary>
    /// Elements are written to native memory as a pointer that MarshalElementToNative stores in the
    /// Element** slot.
    /// </summary>
    internal static unsafe void ConvertElementToNative(ref Autodesk.Revit.DB.Element managedObj, Element** nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalElementToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ConvertEnergyDialogResultFromNative(SetupEnergySimulationDialogResult.Enum* nativeObj, ref Autodesk.Revit.UI.SetupEnergySimulationDialogResult managedObj)
    {
        // Dialog results are taken as raw ints. Any value the managed enum does not name is kept
        // as a number rather than rejected.
        managedObj = (Autodesk.Revit.UI.SetupEnergySimulationDialogResult)(*(int*)nativeObj);
    }

    /// <summary>
    /// Table views go to native memory like elements do, each through its own marshal helper and a
    /// double-pointer slot.
    /// </summary>
    internal static unsafe void ConvertTableViewToNative(ref Autodesk.Revit.DB.TableView managedObj, TableView** nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalTableViewToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// A raw int store, so the SectionType members must match the native numbering for the value to
    /// mean the same member on both sides.
    /// </summary>
    internal static unsafe void ConvertSectionTypeToNative(ref Autodesk.Revit.DB.SectionType managedObj, SectionType.Enum* nativeObj, ManagedToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// Views go through MarshalViewToNative into a DBView** slot, in the same way as elements.
    /// </summary>
    internal static unsafe void ConvertViewToNative(ref Autodesk.Revit.DB.View managedObj, DBView** nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalViewToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Element types follow the same double-pointer pattern as elements and views.
    /// </summary>
    internal static unsafe void ConvertElementTypeToNative(ref Autodesk.Revit.DB.ElementType managedObj, ElementType** nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalElementTypeToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Save-as options are marshalled into a UISaveAsOptions** slot, and the conversion parameter
    /// is passed on with them.
    /// </summary>
    internal static unsafe void ConvertSaveAsOptionsToNative(ref Autodesk.Revit.UI.UISaveAsOptions managedObj, UISaveAsOptions** nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalSaveAsOptionsToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Fabrication service buttons use the same double-pointer marshal path as the other reference
    /// types.
    /// </summary>
    internal static unsafe void ConvertFabricationButtonToNative(ref Autodesk.Revit.DB.FabricationServiceButton managedObj, FabricationServiceButton** nativeObj, ManagedToNativeParameter convParam)
    {
        MarshalFabricationButtonToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Each Bind/Unbind pair must use the same hub, id and observer pointer. Binding to one hub and
    /// unbinding from another leaves the observer registered.
    /// </summary>
    internal static unsafe void BindObserverToMmk(ObserverId id, NativeObserver* pObserver)
    {
        // The hub is fetched through its getter on every call, so a bind and its matching unbind
        // both reach it the same way.
        AddObserver(GetMmkObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Same as BindObserverToMmk but on the Mky hub; undo it with UnbindObserverFromMky.
    /// </summary>
    internal static unsafe void BindObserverToMky(ObserverId id, NativeObserver* pObserver)
    {
        AddObserver(GetMkyObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Registers the observer on the Mob hub; UnbindObserverFromMob removes it again.
    /// </summary>
    internal static unsafe void BindObserverToMob(ObserverId id, NativeObserver* pObserver)
    {
        AddObserver(GetMobObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Registers the observer on the Moe hub; UnbindObserverFromMoe removes it again.
    /// </summary>
    internal static unsafe void BindObserverToMoe(ObserverId id, NativeObserver* pObserver)
    {
        AddObserver(GetMoeObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Registers the observer on the Mnu hub; UnbindObserverFromMnu removes it again.
    /// </summary>
    internal static unsafe void BindObserverToMnu(ObserverId id, NativeObserver* pObserver)
    {
        AddObserver(GetMnuObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Registers the observer on the Mnp hub; UnbindObserverFromMnp removes it again.
    /// </summary>
    internal static unsafe void BindObserverToMnp(ObserverId id, NativeObserver* pObserver)
    {
        AddObserver(GetMnpObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Registers the observer on the Mns hub; UnbindObserverFromMns removes it again.
    /// </summary>
    internal static unsafe void BindObserverToMns(ObserverId id, NativeObserver* pObserver)
    {
        AddObserver(GetMnsObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Undoes BindObserverToMmk; call it with the same id and observer before that observer's
    /// native memory goes away.
    /// </summary>
    internal static unsafe void UnbindObserverFromMmk(ObserverId id, NativeObserver* pObserver)
    {
        // Looks the hub up again through GetMmkObserverHub rather than keeping a reference from
        // the bind call, so both calls go through the same getter.
        RemoveObserver(GetMmkObserverHub(), id, pObserver);
    }

    /// <summary>
    /// The allocator argument is ignored; the buffer is always released through
    /// DeallocateNativeBuffer with a zero second argument.
    /// </summary>
    internal static unsafe void ReleaseNativeBuffer(NativeAllocator* allocator, NativeBuffer* buffer)
    {
        DeallocateNativeBuffer(buffer, 0u);
    }

    /// <summary>
    /// Removes an observer that BindObserverToMky added, using the same id and pointer.
    /// </summary>
    internal static unsafe void UnbindObserverFromMky(ObserverId id, NativeObserver* pObserver)
    {
        RemoveObserver(GetMkyObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Removes an observer that BindObserverToMob added, using the same id and pointer.
    /// </summary>
    internal static unsafe void UnbindObserverFromMob(ObserverId id, NativeObserver* pObserver)
    {
        RemoveObserver(GetMobObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Removes an observer that BindObserverToMoe added, using the same id and pointer.
    /// </summary>
    internal static unsafe void UnbindObserverFromMoe(ObserverId id, NativeObserver* pObserver)
    {
        RemoveObserver(GetMoeObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Removes an observer that BindObserverToMnu added, using the same id and pointer.
    /// </summary>
    internal static unsafe void UnbindObserverFromMnu(ObserverId id, NativeObserver* pObserver)
    {
        RemoveObserver(GetMnuObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Removes an observer that BindObserverToMnp added, using the same id and pointer.
    /// </summary>
    internal static unsafe void UnbindObserverFromMnp(ObserverId id, NativeObserver* pObserver)
    {
        RemoveObserver(GetMnpObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Removes an observer that BindObserverToMns added, using the same id and pointer.
    /// </summary>
    internal static unsafe void UnbindObserverFromMns(ObserverId id, NativeObserver* pObserver)
    {
        RemoveObserver(GetMnsObserverHub(), id, pObserver);
    }

    /// <summary>
    /// Allocates a normal (strong) GC handle, so the Type stays reachable until FreeHandle runs.
    /// The raw handle value is stored in the native slot, and the same pointer is returned so calls
    /// can be chained.
    /// </summary>
    internal static unsafe NativeGCHandle* CreateHandleFromType(NativeGCHandle* handle, Type type)
    {
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(type));
        // Returning the destination lets native construction code use the result directly as the
        // new object.
        return handle;
    }

    /// <summary>
    /// Allocates a second, independent handle to the same target rather than sharing the source
    /// handle. Each copy must therefore be freed on its own, and freeing one leaves the other
    /// valid.
    /// </summary>
    internal static unsafe NativeGCHandle* CloneHandle(NativeGCHandle* handle, NativeGCHandle* source)
    {
        // The source slot must hold a live handle value; GCHandle.FromIntPtr throws on a zero
        // pointer.
        GCHandle sourceHandle = GCHandle.FromIntPtr(*(IntPtr*)source);
        *(IntPtr*)handle = GCHandle.ToIntPtr(GCHandle.Alloc(sourceHandle.Target));
        // Returns the destination just as CreateHandleFromType does, so either call can initialise
        // a native object in a single expression.
        return handle;
    }

    /// <summary>
    /// DebuggerStepThrough keeps the debugger from stepping into this helper, and SecurityCritical
    /// marks it as critical code under the .NET security transparency model.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeHandle(NativeGCHandle* handle)
    {
        // The slot must hold a handle made by CreateHandleFromType or CloneHandle that has not
        // been freed. Freeing twice fails, because FromIntPtr rejects the zero left behind by the
        // first call.
        GCHandle gcHandle = GCHandle.FromIntPtr(*(IntPtr*)handle);
        // Releases the strong root so the target can be collected.
        gcHandle.Free();
        *(IntPtr*)handle = IntPtr.Zero;
    }

    /// <summary>
    /// Writes the theme's underlying int into the native AppFrameTheme slot;
    /// ConvertUIThemeFromNativeTagged below performs the reverse cast.
    /// </summary>
    internal static unsafe void ConvertUIThemeToNativeTagged(ref Autodesk.Revit.UI.UITheme managedObj, AppFrameTheme.Enum* nativeObj, ManagedToNativeParameter convParam, _api_type_tag_enum tag)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// The tag parameter only selects this overload; the native text is copied into a new managed
    /// string.
    /// </summary>
    internal static unsafe void ConvertAStringToManaged(AString* nativeObj, ref string managedObj, _api_type_tag_astring tag)
    {
        // The string constructor that takes a character pointer copies up to the first null
        // character. The native text must therefore be zero-terminated, and an embedded null cuts
        // the managed string short.
        managedObj = new string(GetAStringChars(nativeObj));
    }

    internal static unsafe void ConvertUIThemeFromNativeTagged(AppFrameTheme.Enum* nativeObj, ref Autodesk.Revit.UI.UITheme managedObj, _api_type_tag_enum tag)
    {
        // No range check is made, as with the other enum readers, so an unknown native number
        // arrives as an unnamed UITheme value.
        managedObj = (Autodesk.Revit.UI.UITheme)(*(int*)nativeObj);
    }

    /// <summary>
    /// Reinterprets the unsigned bits as signed. For example 4294967295 becomes -1, and anything
    /// above 2147483647 turns negative.
    /// </summary>
    internal static unsafe void ConvertUIntToManagedTagged(uint* nativeObj, ref int managedObj, _api_type_tag_implicit tag)
    {
        managedObj = *(int*)nativeObj;
    }

    /// <summary>
    /// The tag only selects the overload; the value is copied unchanged.
    /// </summary>
    internal static unsafe void ConvertIntFromNativeTagged(int* nativeObj, ref int managedObj, _api_type_tag_implicit tag)
    {
        managedObj = *nativeObj;
    }

    /// <summary>
    /// Writes the int unchanged; this mirrors ConvertIntFromNativeTagged.
    /// </summary>
    internal static unsafe void ConvertIntToNativeTagged(ref int managedObj, int* nativeObj, ManagedToNativeParameter convParam, _api_type_tag_implicit tag)
    {
        *nativeObj = managedObj;
    }

    /// <summary>
    /// The Tagged variants behave like their untagged twins; the tag type exists only for overload
    /// resolution.
    /// </summary>
    internal static unsafe void ConvertDockablePaneIdFromNativeTagged(DockablePaneId* nativeObj, ref Autodesk.Revit.UI.DockablePaneId managedObj, _api_type_tag_guid tag)
    {
        // Forwards to the same copy helper as ConvertDockablePaneIdFromNative.
        CopyDockablePaneIdFromNative(nativeObj, ref managedObj);
    }

    internal static unsafe void ConvertDockablePaneStateToNativeTagged(ref Autodesk.Revit.UI.DockablePaneState managedObj, DockablePaneState** nativeObj, ManagedToNativeParameter convParam, _api_type_tag_refclass tag)
    {
        // Forwards to the same marshal helper as the untagged pane state writer.
        MarshalDockablePaneStateToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ConvertDockPositionFromNativeTagged(DockPosition.Enum* nativeObj, ref Autodesk.Revit.UI.DockPosition managedObj, _api_type_tag_enum tag)
    {
        // The same unchecked int cast as the untagged DockPosition reader.
        managedObj = (Autodesk.Revit.UI.DockPosition)(*(int*)nativeObj);
    }

    internal static unsafe void ConvertDockPositionToNativeTagged(ref Autodesk.Revit.UI.DockPosition managedObj, DockPosition.Enum* nativeObj, ManagedToNativeParameter convParam, _api_type_tag_enum tag)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// Forwards to CopyScreenRectangleFromNative, as the untagged reader does.
    /// </summary>
    internal static unsafe void ConvertScreenRectangleFromNativeTagged(ScreenRectangle* nativeObj, ref Autodesk.Revit.UI.Rectangle managedObj, _api_type_tag_refclass tag)
    {
        CopyScreenRectangleFromNative(nativeObj, ref managedObj);
    }

    internal static unsafe void ConvertDockablePaneIdToNativeTagged(ref Autodesk.Revit.UI.DockablePaneId managedObj, DockablePaneId* nativeObj, ManagedToNativeParameter convParam, _api_type_tag_guid tag)
    {
        // Forwards to MarshalDockablePaneIdToNative with a single-pointer native slot.
        MarshalDockablePaneIdToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ConvertRectangleToNativeTagged(ref Autodesk.Revit.UI.Rectangle managedObj, ScreenRectangle** nativeObj, ManagedToNativeParameter convParam, _api_type_tag_refclass tag)
    {
        // Forwards to MarshalRectangleToNative with a double-pointer native slot.
        MarshalRectangleToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ConvertDockablePaneToNativeTagged(ref Autodesk.Revit.UI.DockablePane managedObj, DockablePane** nativeObj, ManagedToNativeParameter convParam, _api_type_tag_refclass tag)
    {
        // Forwards to MarshalDockablePaneToNative with a double-pointer native slot.
        MarshalDockablePaneToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ConvertDoubleClickTargetToNativeTagged(ref Autodesk.Revit.UI.DoubleClickTarget managedObj, DoubleClickTarget.Enum* nativeObj, ManagedToNativeParameter convParam, _api_type_tag_enum tag)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void ConvertDoubleClickActionFromNativeTagged(DoubleClickAction.Enum* nativeObj, ref Autodesk.Revit.UI.DoubleClickAction managedObj, _api_type_tag_enum tag)
    {
        // The same unchecked int cast as the untagged DoubleClickAction reader.
        managedObj = (Autodesk.Revit.UI.DoubleClickAction)(*(int*)nativeObj);
    }

    internal static unsafe void ConvertDoubleClickActionToNativeTagged(ref Autodesk.Revit.UI.DoubleClickAction managedObj, DoubleClickAction.Enum* nativeObj, ManagedToNativeParameter convParam, _api_type_tag_enum tag)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    /// <summary>
    /// Delegates to the runtime lookup, so the concrete public type comes from the registered
    /// creator and not from the declared type.
    /// </summary>
    internal static void ConvertEntityProxyToPublicTagged(Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj, ref Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj, _api_publictype_tag_commontype tag)
    {
        ConvertEntityProxyToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertEntityToProxyTagged(Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj, ref Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if (pPublicObj == null)
        {
            // A null entity maps to a null proxy here exactly as it does in the untagged version.
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ConvertDuctFittingDataToPublicTagged(Autodesk.Revit.Proxy.DB.Mechanical.DuctFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Mechanical.DuctFittingAndAccessoryData pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Forwards to the duct fitting creator lookup shared with the untagged version.
        ConvertDuctFittingDataToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertUnitsProxyToPublicTagged(Autodesk.Revit.Proxy.DB.UnitsProxy pProxyObj, ref Autodesk.Revit.DB.Units pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Forwards to the units creator lookup shared with the untagged version.
        ConvertUnitsProxyToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    internal static unsafe void ConvertDocumentToNativeTagged(ref Autodesk.Revit.DB.Document managedObj, ADocument** nativeObj, ManagedToNativeParameter convParam, _api_type_tag_refclass tag)
    {
        // Forwards to MarshalDocumentToNative, as the untagged writer does.
        MarshalDocumentToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Guids, bools and strings pass between proxy and public forms unchanged.
    /// </summary>
    internal static void ConvertGuidToPublicTagged(Guid proxyObj, ref Guid publicObj, _api_publictype_tag_implicit tag)
    {
        publicObj = proxyObj;
    }

    internal static void ConvertDuctPressureDropUIDataToProxyTagged(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if (pPublicObj == null)
        {
            // Null in, null out, so getProxy is never reached on a null reference.
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ConvertBoolToPublicTagged([MarshalAs(UnmanagedType.U1)] bool proxyObj, ref bool publicObj, _api_publictype_tag_implicit tag)
    {
        // Plain copy of the one-byte-marshalled bool.
        publicObj = proxyObj;
    }

    internal static void ConvertGuidToProxyTagged(Guid publicObj, ref Guid proxyObj, _api_publictype_tag_implicit tag)
    {
        proxyObj = publicObj;
    }

    internal static void ConvertDuctPressureDropUIDataToPublicTagged(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Shares its creator lookup with the untagged pressure-drop reader.
        ConvertDuctPressureDropUIDataToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertBoolToProxyTagged([MarshalAs(UnmanagedType.U1)] bool publicObj, ref bool proxyObj, _api_publictype_tag_implicit tag)
    {
        proxyObj = publicObj;
    }

    internal static void ConvertDocumentToProxyTagged(Autodesk.Revit.DB.Document pPublicObj, ref Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if (pPublicObj == null)
        {
            // A null document maps to a null proxy, and getProxy is reached only for a real
            // document.
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ConvertBrowseResultTypeToProxyTagged(Autodesk.Revit.DB.ExternalResourceUIBrowseResultType publicObj, ref Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy proxyObj, _api_publictype_tag_enum tag)
    {
        // Relies on the same shared numbering as the untagged browse result cast.
        proxyObj = (Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy)publicObj;
    }

    internal static void ConvertStringToProxyTagged(string publicObj, ref string proxyObj, _api_publictype_tag_implicit tag)
    {
        proxyObj = publicObj;
    }

    internal static void ConvertDocumentProxyToPublicTagged(Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj, ref Autodesk.Revit.DB.Document pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Shares its creator lookup with the untagged document reader.
        ConvertDocumentProxyToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertBrowseResultTypeToPublicTagged(Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy proxyObj, ref Autodesk.Revit.DB.ExternalResourceUIBrowseResultType publicObj, _api_publictype_tag_enum tag)
    {
        // The reverse cast, so the public and proxy enums must keep matching numbers.
        publicObj = (Autodesk.Revit.DB.ExternalResourceUIBrowseResultType)proxyObj;
    }

    internal static void ConvertStringToPublicTagged(string proxyObj, ref string publicObj, _api_publictype_tag_implicit tag)
    {
        publicObj = proxyObj;
    }

    internal static void ConvertPipePressureDropUIDataToProxyTagged(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if (pPublicObj == null)
        {
            // A null pipe UI data maps to a null proxy, as in the duct case.
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ConvertPipePressureDropUIDataToPublicTagged(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Forwards to the pipe pressure-drop creator lookup shared with the untagged version.
        ConvertPipePressureDropUIDataToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertPipeFittingDataToPublicTagged(Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Plumbing.PipeFittingAndAccessoryData pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Forwards to the pipe fitting creator lookup shared with the untagged version.
        ConvertPipeFittingDataToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    internal static unsafe void ConvertPromptOptionsToNativeTagged(ref Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions managedObj, PromptForFamilyInstancePlacementOptions** nativeObj, ManagedToNativeParameter convParam, _api_type_tag_refclass tag)
    {
        // Forwards to MarshalPromptOptionsToNative, as the untagged writer does.
        MarshalPromptOptionsToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ConvertBoolToNativeTagged(ref bool managedObj, bool* nativeObj, ManagedToNativeParameter convParam, _api_type_tag_implicit tag)
    {
        *nativeObj = managedObj;
    }

    internal static unsafe void ConvertElementToNativeTagged(ref Autodesk.Revit.DB.Element managedObj, Element** nativeObj, ManagedToNativeParameter convParam, _api_type_tag_refclass tag)
    {
        // Forwards to MarshalElementToNative, as the untagged writer does.
        MarshalElementToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ConvertEnergyDialogResultFromNativeTagged(SetupEnergySimulationDialogResult.Enum* nativeObj, ref Autodesk.Revit.UI.SetupEnergySimulationDialogResult managedObj, _api_type_tag_enum tag)
    {
        // The same unchecked int cast for dialog results as the untagged reader.
        managedObj = (Autodesk.Revit.UI.SetupEnergySimulationDialogResult)(*(int*)nativeObj);
    }

    internal static unsafe void ConvertTableViewToNativeTagged(ref Autodesk.Revit.DB.TableView managedObj, TableView** nativeObj, ManagedToNativeParameter convParam, _api_type_tag_refclass tag)
    {
        // Forwards to MarshalTableViewToNative, as the untagged writer does.
        MarshalTableViewToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ConvertSectionTypeToNativeTagged(ref Autodesk.Revit.DB.SectionType managedObj, SectionType.Enum* nativeObj, ManagedToNativeParameter convParam, _api_type_tag_enum tag)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static unsafe void ConvertViewToNativeTagged(ref Autodesk.Revit.DB.View managedObj, DBView** nativeObj, ManagedToNativeParameter convParam, _api_type_tag_refclass tag)
    {
        // Forwards to MarshalViewToNative, as the untagged writer does.
        MarshalViewToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ConvertElementTypeToNativeTagged(ref Autodesk.Revit.DB.ElementType managedObj, ElementType** nativeObj, ManagedToNativeParameter convParam, _api_type_tag_refclass tag)
    {
        MarshalElementTypeToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ConvertSaveAsOptionsToNativeTagged(ref Autodesk.Revit.UI.UISaveAsOptions managedObj, UISaveAsOptions** nativeObj, ManagedToNativeParameter convParam, _api_type_tag_refclass tag)
    {
        MarshalSaveAsOptionsToNative(managedObj, nativeObj, convParam);
    }

    internal static unsafe void ConvertFabricationButtonToNativeTagged(ref Autodesk.Revit.DB.FabricationServiceButton managedObj, FabricationServiceButton** nativeObj, ManagedToNativeParameter convParam, _api_type_tag_refclass tag)
    {
        MarshalFabricationButtonToNative(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Releases the buffer exactly as ReleaseNativeBuffer does; the buffer is freed the same way
    /// whatever int tag is passed.
    /// </summary>
    internal static unsafe void ReleaseNativeBufferWithTag(int tag, NativeAllocator* allocator, NativeBuffer* buffer)
    {
        DeallocateNativeBuffer(buffer, 0u);
    }

    /// <summary>
    /// Intentionally does nothing; these blocks need no per-field cleanup here.
    /// </summary>
    internal static unsafe void ClearNativeBlockA(NativeBlockA* block)
    {
    }

    /// <summary>
    /// Like ClearNativeBlockA, it leaves the block untouched.
    /// </summary>
    internal static unsafe void ClearNativeBlockB(NativeBlockB* block)
    {
    }

    /// <summary>
    /// Like ClearNativeBlockA, it leaves the block untouched.
    /// </summary>
    internal static unsafe void ClearNativeBlockC(NativeBlockC* block)
    {
    }

    /// <summary>
    /// A null proxy gives a null public object. If no creator is registered, pPublicObj keeps
    /// whatever value the caller passed in.
    /// </summary>
    internal static void ConvertEntityProxyToPublicAtRuntime(Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj, ref Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj)
    {
        if (pProxyObj == null)
        {
            // This overwrites whatever the caller passed, so a null proxy always clears the
            // output.
            pPublicObj = null;
        }
        else
        {
            // The creator is looked up by the proxy's runtime type, so subclasses map to their own
            // public wrappers.
            PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            // For a non-null proxy this branch is the only place the output is written, so an
            // output passed in as null stays null when no creator is found.
            if (creator != null)
            {
                // The "as" cast yields null when the creator builds an object of some other type,
                // instead of throwing.
                pPublicObj = creator.Invoke(pProxyObj) as Autodesk.Revit.DB.ExtensibleStorage.Entity;
            }
        }
    }

    /// <summary>
    /// No lookup is needed in this direction, because the public object carries its own proxy.
    /// </summary>
    internal static void ConvertEntityToProxyAtRuntime(Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj, ref Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Same pattern as the entity conversion: null maps to null, a missing creator leaves the
    /// output unchanged, and a type mismatch yields null.
    /// </summary>
    internal static void ConvertDuctFittingDataToPublicAtRuntime(Autodesk.Revit.Proxy.DB.Mechanical.DuctFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Mechanical.DuctFittingAndAccessoryData pPublicObj)
    {
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (creator != null)
            {
                // If a creator returned, say, a Units object for this proxy, the as cast would
                // leave pPublicObj null rather than throw.
                pPublicObj = creator.Invoke(pProxyObj) as Autodesk.Revit.DB.Mechanical.DuctFittingAndAccessoryData;
            }
        }
    }

    /// <summary>
    /// Units follow the same creator lookup; the output is untouched when no creator exists.
    /// </summary>
    internal static void ConvertUnitsProxyToPublicAtRuntime(Autodesk.Revit.Proxy.DB.UnitsProxy pProxyObj, ref Autodesk.Revit.DB.Units pPublicObj)
    {
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (creator != null)
            {
                // A creator returning a Units instance assigns it here; one returning any other
                // type assigns null instead.
                pPublicObj = creator.Invoke(pProxyObj) as Autodesk.Revit.DB.Units;
            }
        }
    }

    internal static void ConvertDuctPressureDropItemToPublicTagged(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy pProxyObj, ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Forwards item conversion to ConvertDuctPressureDropItemToPublicAtRuntime; the tag takes
        // no part in it.
        ConvertDuctPressureDropItemToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertDuctPressureDropUIDataToProxyAtRuntime(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj)
    {
        // This is the same null-guarded getProxy call as the Tagged and untagged duct proxy
        // converters.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Same creator-based mapping as the other AtRuntime converters.
    /// </summary>
    internal static void ConvertDuctPressureDropUIDataToPublicAtRuntime(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj)
    {
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (creator != null)
            {
                // A creator that builds some other class leaves the output null because of the as
                // cast.
                pPublicObj = creator.Invoke(pProxyObj) as Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData;
            }
        }
    }

    internal static void ConvertDocumentToProxyAtRuntime(Autodesk.Revit.DB.Document pPublicObj, ref Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj)
    {
        // This has the same body as ConvertDocumentToProxy: it gives the document's own proxy, or
        // null for a null document.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ConvertExternalResourceLoadDataToProxyTagged(Autodesk.Revit.DB.ExternalResourceLoadData pPublicObj, ref Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        // External resource load data reaches its proxy through getProxy, and a null value passes
        // through as null.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Documents are wrapped through the registered creator. If none exists, the caller's existing
    /// reference is left in place.
    /// </summary>
    internal static void ConvertDocumentProxyToPublicAtRuntime(Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj, ref Autodesk.Revit.DB.Document pPublicObj)
    {
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (creator != null)
            {
                // A DocumentProxy whose creator builds something other than a Document yields null
                // here.
                pPublicObj = creator.Invoke(pProxyObj) as Autodesk.Revit.DB.Document;
            }
        }
    }

    /// <summary>
    /// Delegates to the runtime creator lookup so the proxy's dynamic type decides the public
    /// wrapper.
    /// </summary>
    internal static void ConvertExternalResourceLoadDataToPublicTagged(Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy pProxyObj, ref Autodesk.Revit.DB.ExternalResourceLoadData pPublicObj, _api_publictype_tag_commontype tag)
    {
        ConvertExternalResourceLoadDataToPublicAtRuntime(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertPipePressureDropUIDataToProxyAtRuntime(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj)
    {
        // This is the pipe counterpart of ConvertDuctPressureDropUIDataToProxyAtRuntime, with the
        // same null-to-null rule.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
}
