using System;
using Autodesk.Revit.DB;
using Xunit;

public unsafe class PartsTests
{
    [Fact]
    public void ScreenRectangleAndPaneIdComeBackUnchangedFromNative()
    {
        var rect = new Autodesk.Revit.UI.Rectangle(10, 20, 300, 400);
        HostNative.ScreenRectangle* native = null;
        Module1.ConvertRectangleToNative(ref rect, &native, null);
        Autodesk.Revit.UI.Rectangle back = null;
        Module1.ConvertScreenRectangleFromNative(native, ref back);
        Assert.Equal((10, 20, 300, 400), (back.Left, back.Top, back.Right, back.Bottom));
        Module1.delete(native);

        var id = new Autodesk.Revit.UI.DockablePaneId(Guid.NewGuid());
        var slot = (HostNative.DockablePaneId*)Module1.@new(16u);
        Module1.ConvertDockablePaneIdToNative(ref id, slot, null);
        Autodesk.Revit.UI.DockablePaneId idBack = null;
        Module1.ConvertDockablePaneIdFromNative(slot, ref idBack);
        Assert.Equal(id.Guid, idBack.Guid);
        Module1.delete(slot);
    }

    [Fact]
    public void DocumentGoesToItsProxyAndBackAndNullStaysNull()
    {
        var doc = new Document(new Autodesk.Revit.ApplicationServices.Application(), "parts");
        Autodesk.Revit.Proxy.DB.DocumentProxy proxy = null;
        Module1.ConvertDocumentToProxy(doc, ref proxy);
        Document back = null;
        Module1.ConvertDocumentProxyToPublic(proxy, ref back);
        Assert.Same(doc, back);

        Module1.ConvertDocumentToProxy(null, ref proxy);
        Module1.ConvertDocumentProxyToPublic(proxy, ref back);
        Assert.Null(back);
    }
}
