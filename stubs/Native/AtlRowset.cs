// Plain stand-in for the ATL OLE DB rowset calls that the native data accessor makes on the rowset part of its object
// (at offset 2400). There is no OLE DB provider here (the plug-in's data goes through the managed database stand-in),
// so no native rowset is ever opened: each call fails with E_FAIL, as a rowset with no provider behind it does.
internal static unsafe partial class Module1
{
    private const int RowsetNotOpen = unchecked((int)0x80004005);

    internal static int uys(ATL.AccessorBase* rowset, int accessor, bool getRow) => RowsetNotOpen;

    internal static int uyt(ATL.AccessorBase* rowset) => RowsetNotOpen;

    internal static int uyu(ATL.AccessorBase* rowset) => RowsetNotOpen;

    internal static int uyv(ATL.AccessorBase* rowset, int p1, int p2, int p3) => RowsetNotOpen;
}
