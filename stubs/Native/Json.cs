// Stand-in for the JSON library (GrJson: a wide-character build of a JsonCpp-style Value) that the native routines
// call: conversions, size, member and element lookup, assignment, comments and the member map's key order. Layout as
// the callers read it (32-bit):
//   Value (16 bytes): payload at 0 (int, uint, double, bool, char* text, or the member map for arrays and objects),
//     type byte at 8 (0 null, 1 int, 2 uint, 3 real, 4 string, 5 bool, 6 array, 7 object), bit 8 of the int at 8
//     set when the value owns its text, CommentInfo* at 12 (three char* comments, one per placement);
//   member map: std::map<CZString, Value> (see StdTree.cs), node key at 16 and value at 24;
//   CZString (8 bytes): char* name at 0 (null for an array index) and, at 4, the index or the name's ownership
//     (0 borrowed, 1 owned, 2 copied when the key is copied).
using System;

namespace GrJson
{
    /// <summary>Where a comment goes: 0 before the value, 1 after it on the same line, 2 after it.</summary>
    public unsafe partial struct CommentPlacement
    {
        public int Value;
    }
}

internal static unsafe partial class Module1
{
    private const byte JsonNull = 0, JsonInt = 1, JsonUInt = 2, JsonReal = 3, JsonString = 4, JsonBool = 5, JsonArray = 6, JsonObject = 7;
    private const int KeyBorrowed = 0, KeyOwned = 1, KeyCopiedOnCopy = 2;
    private const int CommentPlacements = 3;
    private static GrJson.Value* s_jsonNull;

    private static byte JsonType(GrJson.Value* v) => *((byte*)v + 8);

    private static uint* JsonMap(GrJson.Value* v) => (uint*)*(int*)v;

    private static int WideLength(char* text)
    {
        int n = 0;
        while (text[n] != '\0') n++;
        return n;
    }

    private static char* DuplicateWide(char* text)
    {
        int n = WideLength(text);
        char* copy = (char*)@new((uint)(n + 1) * 2);
        Buffer.MemoryCopy(text, copy, n * 2, n * 2);
        copy[n] = '\0';
        return copy;
    }

    private static int CompareWide(char* a, char* b)
    {
        while (*a != '\0' && *a == *b)
        {
            a++;
            b++;
        }
        return *a - *b;
    }

    /// <summary>CZString::operator&lt;: names compare as text, array indexes as numbers.</summary>
    internal static bool JsonKeyLess(GrJson.Value.CZString* p0, GrJson.Value.CZString* p1)
    {
        char* name = (char*)*(int*)p0;
        if (name != null) return CompareWide(name, (char*)*(int*)p1) < 0;
        return *(int*)((byte*)p0 + 4) < *(int*)((byte*)p1 + 4);
    }

    private static bool JsonKeyEquals(GrJson.Value.CZString* a, GrJson.Value.CZString* b)
    {
        char* name = (char*)*(int*)a;
        if (name != null) return CompareWide(name, (char*)*(int*)b) == 0;
        return *(int*)((byte*)a + 4) == *(int*)((byte*)b + 4);
    }

    /// <summary>The node whose key is not less than key, or the head.</summary>
    private static byte* JsonLowerBound(uint* map, GrJson.Value.CZString* key)
    {
        byte* head = NativeTree.Head(map);
        byte* where = head;
        for (byte* node = NativeTree.Parent(head); !NativeTree.IsNil(node, MemberNodes);)
        {
            if (IsKeyLess(null, GetMemberNodeKeyPtr((std.MemberTreeBase._Node*)node), key))
            {
                node = NativeTree.Right(node);
            }
            else
            {
                where = node;
                node = NativeTree.Left(node);
            }
        }
        return where;
    }

    /// <summary>The member's value under key; a missing member is inserted as null, its key copied.</summary>
    private static GrJson.Value* JsonMember(GrJson.Value* self, GrJson.Value.CZString* key)
    {
        uint* map = JsonMap(self);
        byte* head = NativeTree.Head(map);
        byte* found = JsonLowerBound(map, key);
        if (found != head && JsonKeyEquals(key, GetMemberNodeKeyPtr((std.MemberTreeBase._Node*)found))) return (GrJson.Value*)(found + 24);
        byte* node = (byte*)@new(48);
        CopyJsonKey((GrJson.Value.CZString*)(node + 16), key);
        byte* where = head;
        bool addLeft = true;
        for (byte* p = NativeTree.Parent(head); !NativeTree.IsNil(p, MemberNodes);)
        {
            where = p;
            addLeft = IsKeyLess(null, key, GetMemberNodeKeyPtr((std.MemberTreeBase._Node*)p));
            p = addLeft ? NativeTree.Left(p) : NativeTree.Right(p);
        }
        NativeTree.Insert(map, addLeft, where, node, MemberNodes);
        return (GrJson.Value*)(node + 24);
    }

    /// <summary>CZString's copy: a name the source owns or copies on copy is duplicated, and the copy owns it.</summary>
    private static void CopyJsonKey(GrJson.Value.CZString* target, GrJson.Value.CZString* source)
    {
        char* name = (char*)*(int*)source;
        int policy = *(int*)((byte*)source + 4);
        *(int*)target = (int)(name != null && policy != KeyBorrowed ? DuplicateWide(name) : name);
        *(int*)((byte*)target + 4) = name != null ? (policy == KeyBorrowed ? KeyBorrowed : KeyOwned) : policy;
    }

    /// <summary>Turns a null value into an empty array or object.</summary>
    private static void JsonMakeContainer(GrJson.Value* self, byte type)
    {
        *((byte*)self + 8) = type;
        *(int*)((byte*)self + 8) &= -257;
        *(int*)self = (int)ConstructMemberMap((std.MemberMap*)@new(16));
    }

    /// <summary>Value's copy constructor into raw storage.</summary>
    private static void JsonCopy(GrJson.Value* target, GrJson.Value* source)
    {
        byte type = JsonType(source);
        *(int*)((byte*)target + 8) = type;
        *(int*)((byte*)target + 12) = 0;
        *(long*)target = *(long*)source;
        if (type == JsonString && *(int*)source != 0)
        {
            *(int*)target = (int)DuplicateWide(GetStringValue(source));
            *(int*)((byte*)target + 8) |= 256;
        }
        else if (type == JsonArray || type == JsonObject)
        {
            uint* map = (uint*)ConstructMemberMap((std.MemberMap*)@new(16));
            NativeTree.CopyAll(map, JsonMap(source), MemberNodes, &CopyJsonMemberNode);
            *(int*)target = (int)map;
        }
        char** comments = (char**)*(int*)((byte*)source + 12);
        if (comments != null)
        {
            char** copies = (char**)@new(CommentPlacements * 4);
            for (int i = 0; i < CommentPlacements; i++)
            {
                char* comment = (char*)*(int*)((byte*)comments + i * 4);
                ResetCommentInfo((GrJson.Value.CommentInfo*)((byte*)copies + i * 4));
                if (comment != null) *(int*)((byte*)copies + i * 4) = (int)DuplicateWide(comment);
            }
            *(int*)((byte*)target + 12) = (int)copies;
        }
    }

    private static void CopyJsonMemberNode(byte* target, byte* source)
    {
        CopyJsonKey((GrJson.Value.CZString*)(target + 16), (GrJson.Value.CZString*)(source + 16));
        JsonCopy((GrJson.Value*)(target + 24), (GrJson.Value*)(source + 24));
    }

    /// <summary>Value's destructor: owned text, the member map with every key and value, and the comments.</summary>
    private static void JsonDestroy(GrJson.Value* self)
    {
        byte type = JsonType(self);
        if (type == JsonString && (*(int*)((byte*)self + 8) & 256) != 0)
        {
            ReleaseStringValue(null, GetStringValue(self));
        }
        else if (type == JsonArray || type == JsonObject)
        {
            uint* map = JsonMap(self);
            JsonEraseMembers(NativeTree.Parent(NativeTree.Head(map)));
            NativeTree.FreeHead(map);
            delete(map);
        }
        char** comments = (char**)*(int*)((byte*)self + 12);
        if (comments != null)
        {
            for (int i = 0; i < CommentPlacements; i++) ReleaseStringValue(null, (char*)*(int*)((byte*)comments + i * 4));
            delete(comments);
        }
    }

    private static void JsonEraseMembers(byte* node)
    {
        while (!NativeTree.IsNil(node, MemberNodes))
        {
            JsonEraseMembers(NativeTree.Right(node));
            byte* left = NativeTree.Left(node);
            if (*(int*)(node + 16) != 0 && *(int*)(node + 20) == KeyOwned) ReleaseStringValue(null, (char*)*(int*)(node + 16));
            JsonDestroy((GrJson.Value*)(node + 24));
            DeallocateMemberNode(null, (std.MemberTreeBase._Node*)node, 1);
            node = left;
        }
    }

    /// <summary>Value::operator=: a copy of the source is swapped in (the target keeps its comments) and the old content destroyed.</summary>
    internal static GrJson.Value* JsonAssignValue(GrJson.Value* p0, GrJson.Value* p1)
    {
        GrJson.Value* temp = (GrJson.Value*)@new(16);
        JsonCopy(temp, p1);
        long payload = *(long*)p0;
        int type = *(int*)((byte*)p0 + 8);
        *(long*)p0 = *(long*)temp;
        *(int*)((byte*)p0 + 8) = *(int*)((byte*)temp + 8);
        *(long*)temp = payload;
        *(int*)((byte*)temp + 8) = type;
        JsonDestroy(temp);
        delete(temp);
        return p0;
    }

    /// <summary>Value::asInt.</summary>
    internal static int JsonAsInt(GrJson.Value* p0)
    {
        switch (JsonType(p0))
        {
            case JsonNull: return 0;
            case JsonInt: return *(int*)p0;
            case JsonUInt:
                if (*(uint*)p0 >= int.MaxValue) throw new InvalidOperationException("integer out of signed integer range");
                return *(int*)p0;
            case JsonReal:
                if (*(double*)p0 < int.MinValue || *(double*)p0 > int.MaxValue) throw new InvalidOperationException("Real out of signed integer range");
                return (int)*(double*)p0;
            case JsonBool: return *(byte*)p0 != 0 ? 1 : 0;
            default: throw new InvalidOperationException("Type is not convertible to int");
        }
    }

    /// <summary>Value::asUInt.</summary>
    internal static uint JsonAsUInt(GrJson.Value* p0)
    {
        switch (JsonType(p0))
        {
            case JsonNull: return 0;
            case JsonInt:
                if (*(int*)p0 < 0) throw new InvalidOperationException("Negative integer can not be converted to unsigned integer");
                return *(uint*)p0;
            case JsonUInt: return *(uint*)p0;
            case JsonReal:
                if (*(double*)p0 < 0 || *(double*)p0 > uint.MaxValue) throw new InvalidOperationException("Real out of unsigned integer range");
                return (uint)*(double*)p0;
            case JsonBool: return *(byte*)p0 != 0 ? 1u : 0u;
            default: throw new InvalidOperationException("Type is not convertible to uint");
        }
    }

    /// <summary>Value::asDouble.</summary>
    internal static double JsonAsDouble(GrJson.Value* p0)
    {
        switch (JsonType(p0))
        {
            case JsonNull: return 0.0;
            case JsonInt: return *(int*)p0;
            case JsonUInt: return *(uint*)p0;
            case JsonReal: return *(double*)p0;
            case JsonBool: return *(byte*)p0 != 0 ? 1.0 : 0.0;
            default: throw new InvalidOperationException("Type is not convertible to double");
        }
    }

    /// <summary>Value::asBool: numbers are true when not zero, text when not empty, containers when not empty.</summary>
    internal static bool JsonAsBool(GrJson.Value* p0)
    {
        switch (JsonType(p0))
        {
            case JsonNull: return false;
            case JsonInt:
            case JsonUInt: return *(int*)p0 != 0;
            case JsonReal: return *(double*)p0 != 0.0;
            case JsonBool: return *(byte*)p0 != 0;
            case JsonString: return *(int*)p0 != 0 && GetStringValue(p0)[0] != '\0';
            default: return JsonMap(p0)[2] != 0;
        }
    }

    /// <summary>Value::size: an array counts up to its last index, an object its members, anything else 0.</summary>
    internal static uint JsonSize(GrJson.Value* p0)
    {
        byte type = JsonType(p0);
        if (type == JsonObject) return JsonMap(p0)[2];
        if (type != JsonArray || JsonMap(p0)[2] == 0) return 0;
        byte* last = NativeTree.Right(NativeTree.Head(JsonMap(p0)));
        return *(uint*)(last + 20) + 1;
    }

    /// <summary>Value::operator[](index): a null value becomes an array; a missing element is added as null.</summary>
    internal static GrJson.Value* JsonElementAt(GrJson.Value* p0, uint p1)
    {
        if (JsonType(p0) == JsonNull) JsonMakeContainer(p0, JsonArray);
        long key = (long)p1 << 32;
        return JsonMember(p0, (GrJson.Value.CZString*)&key);
    }

    /// <summary>Value::resolveReference(key, isStatic): a null value becomes an object; a missing member is added as null.</summary>
    internal static GrJson.Value* JsonResolveReference(GrJson.Value* p0, char* p1, bool p2)
    {
        if (JsonType(p0) == JsonNull) JsonMakeContainer(p0, JsonObject);
        long key = (uint)(int)p1 | (long)(p2 ? KeyBorrowed : KeyCopiedOnCopy) << 32;
        return JsonMember(p0, (GrJson.Value.CZString*)&key);
    }

    /// <summary>The const Value::operator[](key): the member, or a null value when there is none.</summary>
    internal static GrJson.Value* JsonFindMember(GrJson.Value* p0, char* p1)
    {
        if (s_jsonNull == null) s_jsonNull = (GrJson.Value*)@new(16);
        if (JsonType(p0) == JsonNull) return s_jsonNull;
        uint* map = JsonMap(p0);
        long key = (uint)(int)p1;
        byte* found = JsonLowerBound(map, (GrJson.Value.CZString*)&key);
        if (found == NativeTree.Head(map) || !JsonKeyEquals((GrJson.Value.CZString*)&key, GetMemberNodeKeyPtr((std.MemberTreeBase._Node*)found))) return s_jsonNull;
        return (GrJson.Value*)(found + 24);
    }

    /// <summary>Value::setComment: the value keeps a copy; a comment must be empty or start with '/'.</summary>
    internal static void JsonSetComment(GrJson.Value* p0, char* p1, GrJson.CommentPlacement p2)
    {
        char** comments = (char**)*(int*)((byte*)p0 + 12);
        if (comments == null)
        {
            comments = (char**)@new(CommentPlacements * 4);
            for (int i = 0; i < CommentPlacements; i++) ResetCommentInfo((GrJson.Value.CommentInfo*)((byte*)comments + i * 4));
            *(int*)((byte*)p0 + 12) = (int)comments;
        }
        char** slot = (char**)((byte*)comments + p2.Value * 4);
        if (*(int*)slot != 0) ReleaseStringValue(null, (char*)*(int*)slot);
        if (p1[0] != '\0' && p1[0] != '/') throw new InvalidOperationException("Comments must start with /");
        *(int*)slot = (int)DuplicateWide(p1);
    }
}
