// Stand-in for the JSON library: copy-constructing an object member (its key and its value) in place, as the member map
// does when it makes a node. Layout as the plug-in reads it: the key (text pointer at 0, index or duplication policy
// at 4), then the 16-byte value at 8.

internal static unsafe partial class Module1
{
    internal static void ConstructJsonMember(std.MemberEntryAllocator* _Alval, std.MemberEntry64* _Pdest, std.MemberEntry64* _Src)
    {
        const int noDuplication = 0, duplicate = 1;
        char* text = (char*)*(int*)_Src;
        int index = *(int*)((byte*)_Src + 4);
        // A key that owns its text (any policy but noDuplication) gets its own copy; an index key is copied as it is.
        if (text != null && index != noDuplication)
        {
            int length = 0;
            while (text[length] != '\0') length++;
            char* copy = (char*)@new((uint)(length + 1) * 2);
            for (int i = 0; i <= length; i++) copy[i] = text[i];
            text = copy;
            index = duplicate;
        }
        *(int*)_Pdest = (int)text;
        *(int*)((byte*)_Pdest + 4) = index;
        // The value starts as a null value and takes the source value by assignment.
        GrJson.Value* value = (GrJson.Value*)((byte*)_Pdest + 8);
        *(long*)value = 0;
        *(long*)((byte*)value + 8) = 0;
        JsonAssignValue(value, (GrJson.Value*)((byte*)_Src + 8));
    }
}
