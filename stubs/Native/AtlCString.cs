// Stand-in for the ATL/MFC CString member that the graphics routines call: a CString is one word, the address of its
// zero-terminated characters.
internal static unsafe partial class Module1
{
    /// <summary>GetString(): the string's characters.</summary>
    internal static char* GetCStringChars(NativeCString* text) => (char*)*(int*)text;
}
