// Stand-in for the host's marshalling helpers that its API objects pass through between the plug-in's managed and
// native sides (the native twins are in HostTypes.cs): plain values are copied, a host object gets one native twin that
// keeps a handle to it, the observer hubs keep the observers bound to them, and a proxy hands back its public object.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy;
using HostNative;

internal static unsafe partial class Module1
{
    /// <summary>A pane id goes native as its 16-byte GUID.</summary>
    internal static void MarshalDockablePaneIdToNative(Autodesk.Revit.UI.DockablePaneId managedObj, DockablePaneId* nativeObj, ManagedToNativeParameter convParam)
    {
        *(Guid*)nativeObj = managedObj.Guid;
    }

    internal static void CopyDockablePaneIdFromNative(DockablePaneId* nativeObj, ref Autodesk.Revit.UI.DockablePaneId managedObj)
    {
        managedObj = new Autodesk.Revit.UI.DockablePaneId(*(Guid*)nativeObj);
    }

    /// <summary>A native screen rectangle is four ints, left, top, right and bottom, in a new block.</summary>
    internal static void MarshalRectangleToNative(Autodesk.Revit.UI.Rectangle managedObj, ScreenRectangle** nativeObj, ManagedToNativeParameter convParam)
    {
        int* rect = null;
        if (managedObj != null)
        {
            rect = (int*)@new(16u);
            rect[0] = managedObj.Left;
            rect[1] = managedObj.Top;
            rect[2] = managedObj.Right;
            rect[3] = managedObj.Bottom;
        }
        *nativeObj = (ScreenRectangle*)rect;
    }

    internal static void CopyScreenRectangleFromNative(ScreenRectangle* nativeObj, ref Autodesk.Revit.UI.Rectangle managedObj)
    {
        int* rect = (int*)nativeObj;
        managedObj = new Autodesk.Revit.UI.Rectangle(rect[0], rect[1], rect[2], rect[3]);
    }

    internal static void MarshalDockablePaneStateToNative(Autodesk.Revit.UI.DockablePaneState managedObj, DockablePaneState** nativeObj, ManagedToNativeParameter convParam) => *nativeObj = NativeTwin<DockablePaneState>(managedObj);
    internal static void MarshalDockablePaneToNative(Autodesk.Revit.UI.DockablePane managedObj, DockablePane** nativeObj, ManagedToNativeParameter convParam) => *nativeObj = NativeTwin<DockablePane>(managedObj);
    internal static void MarshalDocumentToNative(Autodesk.Revit.DB.Document managedObj, ADocument** nativeObj, ManagedToNativeParameter convParam) => *nativeObj = NativeTwin<ADocument>(managedObj);
    internal static void MarshalElementToNative(Autodesk.Revit.DB.Element managedObj, Element** nativeObj, ManagedToNativeParameter convParam) => *nativeObj = NativeTwin<Element>(managedObj);
    internal static void MarshalElementTypeToNative(Autodesk.Revit.DB.ElementType managedObj, ElementType** nativeObj, ManagedToNativeParameter convParam) => *nativeObj = NativeTwin<ElementType>(managedObj);
    internal static void MarshalFabricationButtonToNative(Autodesk.Revit.DB.FabricationServiceButton managedObj, FabricationServiceButton** nativeObj, ManagedToNativeParameter convParam) => *nativeObj = NativeTwin<FabricationServiceButton>(managedObj);
    internal static void MarshalPromptOptionsToNative(Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions managedObj, PromptForFamilyInstancePlacementOptions** nativeObj, ManagedToNativeParameter convParam) => *nativeObj = NativeTwin<PromptForFamilyInstancePlacementOptions>(managedObj);
    internal static void MarshalSaveAsOptionsToNative(Autodesk.Revit.UI.UISaveAsOptions managedObj, UISaveAsOptions** nativeObj, ManagedToNativeParameter convParam) => *nativeObj = NativeTwin<UISaveAsOptions>(managedObj);
    internal static void MarshalTableViewToNative(Autodesk.Revit.DB.TableView managedObj, TableView** nativeObj, ManagedToNativeParameter convParam) => *nativeObj = NativeTwin<TableView>(managedObj);
    internal static void MarshalViewToNative(Autodesk.Revit.DB.View managedObj, DBView** nativeObj, ManagedToNativeParameter convParam) => *nativeObj = NativeTwin<DBView>(managedObj);

    /// <summary>
    /// The native twin of a host object: made on its first marshalling and the same block after that, holding a weak
    /// GCHandle (as an int) to the object; block and handle go when the object does. A null object has none.
    /// </summary>
    private static T* NativeTwin<T>(object managedObj) where T : unmanaged
    {
        if (managedObj == null)
        {
            return null;
        }
        lock (s_nativeTwins)
        {
            if (!s_nativeTwins.TryGetValue(managedObj, out TwinBlock twin))
            {
                twin = new TwinBlock(managedObj);
                s_nativeTwins.Add(managedObj, twin);
            }
            return (T*)twin.Block;
        }
    }

    private static readonly ConditionalWeakTable<object, TwinBlock> s_nativeTwins = new ConditionalWeakTable<object, TwinBlock>();

    private sealed class TwinBlock
    {
        internal readonly int Block;

        internal TwinBlock(object managedObj)
        {
            Block = (int)@new(4u);
            *(int*)Block = (int)GCHandle.ToIntPtr(GCHandle.Alloc(managedObj, GCHandleType.Weak));
        }

        ~TwinBlock()
        {
            GCHandle.FromIntPtr((IntPtr)(*(int*)Block)).Free();
            delete(Block);
        }
    }

    /// <summary>The host's native string keeps a pointer to its null-terminated wide text in its first word.</summary>
    internal static char* GetAStringChars(AString* nativeObj)
    {
        return (char*)*(int*)nativeObj;
    }

    internal static void DeallocateNativeBuffer(NativeBuffer* buffer, uint count)
    {
        delete(buffer);
    }

    /// <summary>Each hub is numbered from 1 when first asked for and keeps the (id, observer) pairs bound to it.</summary>
    private static readonly List<List<(ObserverId, int)>> s_observerHubs = new List<List<(ObserverId, int)>>();
    private static int s_mkyHub, s_mmkHub, s_mnpHub, s_mnsHub, s_mnuHub, s_mobHub, s_moeHub;

    private static int ObserverHub(ref int hub)
    {
        lock (s_observerHubs)
        {
            if (hub == 0)
            {
                s_observerHubs.Add(new List<(ObserverId, int)>());
                hub = s_observerHubs.Count;
            }
            return hub;
        }
    }

    internal static int GetMkyObserverHub() => ObserverHub(ref s_mkyHub);
    internal static int GetMmkObserverHub() => ObserverHub(ref s_mmkHub);
    internal static int GetMnpObserverHub() => ObserverHub(ref s_mnpHub);
    internal static int GetMnsObserverHub() => ObserverHub(ref s_mnsHub);
    internal static int GetMnuObserverHub() => ObserverHub(ref s_mnuHub);
    internal static int GetMobObserverHub() => ObserverHub(ref s_mobHub);
    internal static int GetMoeObserverHub() => ObserverHub(ref s_moeHub);

    internal static void AddObserver(int hub, ObserverId id, NativeObserver* observer)
    {
        lock (s_observerHubs)
        {
            s_observerHubs[hub - 1].Add((id, (int)observer));
        }
    }

    /// <summary>Removes the pair only from the hub given; a pair that hub does not hold is left alone.</summary>
    internal static void RemoveObserver(int hub, ObserverId id, NativeObserver* observer)
    {
        lock (s_observerHubs)
        {
            s_observerHubs[hub - 1].Remove((id, (int)observer));
        }
    }

    internal static void ConvertDuctPressureDropItemToPublicAtRuntime(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy pProxyObj, ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem pPublicObj) => ConvertProxyToPublicAtRuntime(pProxyObj, ref pPublicObj);
    internal static void ConvertExternalResourceLoadDataToPublicAtRuntime(Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy pProxyObj, ref Autodesk.Revit.DB.ExternalResourceLoadData pPublicObj) => ConvertProxyToPublicAtRuntime(pProxyObj, ref pPublicObj);
    internal static void ConvertPipeFittingDataToPublicAtRuntime(Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Plumbing.PipeFittingAndAccessoryData pPublicObj) => ConvertProxyToPublicAtRuntime(pProxyObj, ref pPublicObj);
    internal static void ConvertPipePressureDropUIDataToPublicAtRuntime(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj) => ConvertProxyToPublicAtRuntime(pProxyObj, ref pPublicObj);

    /// <summary>
    /// As the other proxy-to-public conversions: null gives null, the creator found for the proxy makes the public
    /// object (null when it is of another type), and without a creator the output stays as it was.
    /// </summary>
    private static void ConvertProxyToPublicAtRuntime<T>(ObjectProxy pProxyObj, ref T pPublicObj) where T : class
    {
        if (pProxyObj == null)
        {
            pPublicObj = null;
            return;
        }
        PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
        if (creator != null)
        {
            pPublicObj = creator.Invoke(pProxyObj) as T;
        }
    }
}

/// <summary>The host's map from a proxy to what makes its public object; every proxy of the stand-in wraps its public object.</summary>
public partial class PublicAPIRuntimeMap
{
    private static readonly PublicAPICreator s_creator = new PublicAPICreator();

    public static PublicAPICreator getPublicAPICreator(ObjectProxy proxy) => s_creator;
}

public partial class PublicAPICreator
{
    /// <summary>Hands back the public object that the proxy wraps.</summary>
    public object Invoke(ObjectProxy proxy) => proxy.PublicObject;
}
