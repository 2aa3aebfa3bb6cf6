// Stand-in for the C++ standard library's red-black tree (std::map / std::set internals of the 32-bit library) that
// the native routines call: iterator stepping, copy, teardown and the empty head of a new map. The layout is the one
// their callers read: a tree keeps its head node pointer at 4 and its size at 8; a node keeps its left, parent and
// right links at 0, 4 and 8, its value after them, and a colour byte (0 red, 1 black) and an is-nil byte at offsets
// that depend on the value's size. The head is the only nil node: its parent link is the root, its left and right
// links the smallest and largest nodes, and every missing child points at it.
using System;

/// <summary>The tree algorithms, for a node layout given by its colour and nil offsets and its size.</summary>
internal static unsafe class NativeTree
{
    internal const byte Red = 0, Black = 1;

    internal readonly struct Layout
    {
        internal readonly int Color, Nil, NodeSize;

        internal Layout(int color, int nil, int nodeSize)
        {
            Color = color;
            Nil = nil;
            NodeSize = nodeSize;
        }
    }

    internal static byte* Left(byte* node) => (byte*)*(int*)node;
    internal static byte* Parent(byte* node) => (byte*)*(int*)(node + 4);
    internal static byte* Right(byte* node) => (byte*)*(int*)(node + 8);
    internal static void SetLeft(byte* node, byte* to) => *(int*)node = (int)to;
    internal static void SetParent(byte* node, byte* to) => *(int*)(node + 4) = (int)to;
    internal static void SetRight(byte* node, byte* to) => *(int*)(node + 8) = (int)to;
    internal static bool IsNil(byte* node, Layout l) => node[l.Nil] != 0;

    internal static byte* Head(void* tree) => (byte*)*(int*)((byte*)tree + 4);

    /// <summary>A new head node: nil, black, every link pointing back at itself.</summary>
    internal static byte* CreateHead(Layout l)
    {
        byte* head = (byte*)Module1.@new(l.NodeSize);
        SetLeft(head, head);
        SetParent(head, head);
        SetRight(head, head);
        head[l.Color] = Black;
        head[l.Nil] = 1;
        return head;
    }

    internal static byte* Min(byte* node, Layout l)
    {
        while (!IsNil(Left(node), l)) node = Left(node);
        return node;
    }

    internal static byte* Max(byte* node, Layout l)
    {
        while (!IsNil(Right(node), l)) node = Right(node);
        return node;
    }

    /// <summary>++iterator: the iterator is the node pointer at 0; end() stays where it is.</summary>
    internal static void Increment(void* iterator, Layout l)
    {
        byte* ptr = (byte*)*(int*)iterator;
        if (IsNil(ptr, l)) return;
        if (!IsNil(Right(ptr), l))
        {
            ptr = Min(Right(ptr), l);
        }
        else
        {
            byte* parent;
            while (!IsNil(parent = Parent(ptr), l) && ptr == Right(parent)) ptr = parent;
            ptr = parent;
        }
        *(int*)iterator = (int)ptr;
    }

    /// <summary>--iterator: end() steps to the largest node.</summary>
    internal static void Decrement(void* iterator, Layout l)
    {
        byte* ptr = (byte*)*(int*)iterator;
        if (IsNil(ptr, l))
        {
            ptr = Right(ptr);
        }
        else if (!IsNil(Left(ptr), l))
        {
            ptr = Max(Left(ptr), l);
        }
        else
        {
            byte* parent;
            while (!IsNil(parent = Parent(ptr), l) && ptr == Left(parent)) ptr = parent;
            if (!IsNil(ptr, l)) ptr = parent;
        }
        *(int*)iterator = (int)ptr;
    }

    /// <summary>Links a new red node under where (on its left when addLeft) and rebalances; the size grows by one.</summary>
    internal static void Insert(void* tree, bool addLeft, byte* where, byte* node, Layout l)
    {
        byte* head = Head(tree);
        SetLeft(node, head);
        SetParent(node, where);
        SetRight(node, head);
        node[l.Color] = Red;
        node[l.Nil] = 0;
        ++*(int*)((byte*)tree + 8);
        if (where == head)
        {
            SetParent(head, node);
            SetLeft(head, node);
            SetRight(head, node);
        }
        else if (addLeft)
        {
            SetLeft(where, node);
            if (where == Left(head)) SetLeft(head, node);
        }
        else
        {
            SetRight(where, node);
            if (where == Right(head)) SetRight(head, node);
        }
        for (byte* p = node; Parent(p)[l.Color] == Red;)
        {
            byte* grand = Parent(Parent(p));
            bool parentIsLeft = Parent(p) == Left(grand);
            byte* uncle = Child(grand, !parentIsLeft);
            if (uncle[l.Color] == Red)
            {
                Parent(p)[l.Color] = Black;
                uncle[l.Color] = Black;
                grand[l.Color] = Red;
                p = grand;
                continue;
            }
            if (p == Child(Parent(p), !parentIsLeft))
            {
                p = Parent(p);
                Rotate(head, p, parentIsLeft, l);
            }
            Parent(p)[l.Color] = Black;
            Parent(Parent(p))[l.Color] = Red;
            Rotate(head, Parent(Parent(p)), !parentIsLeft, l);
        }
        Parent(head)[l.Color] = Black;
    }

    private static byte* Child(byte* node, bool left) => left ? Left(node) : Right(node);

    private static void SetChild(byte* node, bool left, byte* to)
    {
        if (left) SetLeft(node, to);
        else SetRight(node, to);
    }

    /// <summary>Rotates where down to the left (its right child rises) or, when not toLeft, down to the right.</summary>
    private static void Rotate(byte* head, byte* where, bool toLeft, Layout l)
    {
        byte* p = Child(where, !toLeft);
        SetChild(where, !toLeft, Child(p, toLeft));
        if (!IsNil(Child(p, toLeft), l)) SetParent(Child(p, toLeft), where);
        SetParent(p, Parent(where));
        if (where == Parent(head)) SetParent(head, p);
        else SetChild(Parent(where), where == Left(Parent(where)), p);
        SetChild(p, toLeft, where);
        SetParent(where, p);
    }

    /// <summary>Copies every node of source into the empty tree target; copyValue builds a node's value from another's.</summary>
    internal static void CopyAll(void* target, void* source, Layout l, delegate*<byte*, byte*, void> copyValue)
    {
        byte* head = Head(target);
        byte* root = CopySubtree(Parent(Head(source)), head, head, l, copyValue);
        SetParent(head, root);
        *(int*)((byte*)target + 8) = *(int*)((byte*)source + 8);
        if (!IsNil(root, l))
        {
            SetLeft(head, Min(root, l));
            SetRight(head, Max(root, l));
        }
        else
        {
            SetLeft(head, head);
            SetRight(head, head);
        }
    }

    private static byte* CopySubtree(byte* node, byte* parent, byte* head, Layout l, delegate*<byte*, byte*, void> copyValue)
    {
        if (node[l.Nil] != 0) return head;
        byte* copy = (byte*)Module1.@new(l.NodeSize);
        SetLeft(copy, head);
        SetParent(copy, parent);
        SetRight(copy, head);
        copyValue(copy, node);
        copy[l.Color] = node[l.Color];
        copy[l.Nil] = 0;
        SetLeft(copy, CopySubtree(Left(node), copy, head, l, copyValue));
        SetRight(copy, CopySubtree(Right(node), copy, head, l, copyValue));
        return copy;
    }

    /// <summary>The destructor's last step, once the nodes are erased: the head is freed.</summary>
    internal static void FreeHead(void* tree)
    {
        Module1.delete(Head(tree));
    }
}

internal static unsafe partial class Module1
{
    // Node layouts of the trees the routines walk (colour, nil, node size).
    private static readonly NativeTree.Layout NameValueNodes = new NativeTree.Layout(56, 57, 64); // NameValueTreeBase: string pair at 16
    private static readonly NativeTree.Layout NameNodes = new NativeTree.Layout(44, 45, 48);      // NameTreeBase: string pair at 12
    private static readonly NativeTree.Layout SetNodes = new NativeTree.Layout(20, 21, 24);       // IntMapTreeBase: int at 12
    private static readonly NativeTree.Layout MemberNodes = new NativeTree.Layout(40, 41, 48);    // MemberTreeBase: JSON key at 16, value at 24

    // The directory map's nodes (a key at 12, colour 44, nil 45) step as the name tree's do.
    internal static void IncrementTreeIterator(std.MapIteratorBase* p0) => NativeTree.Increment(p0, NameNodes);

    internal static void DecrementTreeIterator(std.MapIteratorBase* p0) => NativeTree.Decrement(p0, NameNodes);

    internal static void IncrementTreeIterator(NameValueIteratorBase* p0) => NativeTree.Increment(p0, NameValueNodes);

    internal static void DecrementTreeIterator(NameValueIteratorBase* p0) => NativeTree.Decrement(p0, NameValueNodes);

    internal static void IncrementTreeIterator(NameIteratorBase* p0) => NativeTree.Increment(p0, NameNodes);

    internal static void DecrementTreeIterator(NameIteratorBase* p0) => NativeTree.Decrement(p0, NameNodes);

    internal static void IncrementTreeIterator(IntMapIteratorBase* p0) => NativeTree.Increment(p0, SetNodes);

    internal static void DecrementTreeIterator(IntMapIteratorBase* p0) => NativeTree.Decrement(p0, SetNodes);

    internal static void IncrementTreeIterator(std.MemberIteratorBase* p0) => NativeTree.Increment(p0, MemberNodes);

    internal static void DecrementTreeIterator(std.MemberIteratorBase* p0) => NativeTree.Decrement(p0, MemberNodes);

    /// <summary>~map for the string-keyed tree whose nodes ClearTreeNodes frees.</summary>
    internal static void DestroyTree(NameValueTree* p0)
    {
        ClearTreeNodes(p0, (NameValueTreeBase._Node*)NativeTree.Parent(NativeTree.Head(p0)));
        NativeTree.FreeHead(p0);
    }

    internal static void DestroyTree(NameTree* p0)
    {
        DestroyNameTreeNodes(p0, (NameTreeBase._Node*)NativeTree.Parent(NativeTree.Head(p0)));
        NativeTree.FreeHead(p0);
    }

    internal static void DestroyTree(IntMapTree* p0)
    {
        DestroySetNodes(p0, (IntMapTreeBase._Node*)NativeTree.Parent(NativeTree.Head(p0)));
        NativeTree.FreeHead(p0);
    }

    internal static void DestroyTree(std.EventHandlerTree* p0)
    {
        EraseMapNodes(p0, (std.EventHandlerTreeBase._Node*)NativeTree.Parent(NativeTree.Head(p0)));
        NativeTree.FreeHead(p0);
    }

    /// <summary>~map for the command tree: each node's value is destroyed (DestroyCommandValue) before the node is freed.</summary>
    internal static void DestroyTree(std.CommandTree* p0)
    {
        EraseCommandNodes(p0, (std.CommandTreeBase._Node*)*(int*)GetCommandTreeRootPtr(p0));
        NativeTree.FreeHead(p0);
    }

    private static void EraseCommandNodes(std.CommandTree* tree, std.CommandTreeBase._Node* node)
    {
        while (*GetCommandNodeIsNilPtr(node) == 0)
        {
            EraseCommandNodes(tree, (std.CommandTreeBase._Node*)*(int*)GetCommandNodeRightPtr(node));
            std.CommandTreeBase._Node* left = (std.CommandTreeBase._Node*)*(int*)GetCommandNodeLeftLinkPtr(node);
            DestroyValueAt(null, GetCommandNodeValuePtr(node));
            DeallocateCommandNode(null, node, 1);
            node = left;
        }
    }

    /// <summary>Destroys a command tree value: its string part at 0 (the pair's trailing 16 bytes own nothing).</summary>
    internal static void DestroyCommandValue(std.CommandEntry* p0) => ClearStringBuffer(null, (NameValueEntry*)p0);

    /// <summary>The JSON member map's constructor: an empty tree (head at 4, size 0 at 8).</summary>
    internal static std.MemberMap* ConstructMemberMap(std.MemberMap* p0)
    {
        *(int*)((byte*)p0 + 4) = (int)NativeTree.CreateHead(MemberNodes);
        *(int*)((byte*)p0 + 8) = 0;
        return p0;
    }

    /// <summary>Copies a range of string-keyed maps (12 bytes each) into raw storage; returns the end of the copies.</summary>
    internal static NameValueMap* CopyNameValueMapsUninitialized(NameValueMap* p0, NameValueMap* p1, NameValueMap* p2, NameValueMapAllocator* p3, int p4, std._Nonscalar_ptr_iterator_tag p5)
    {
        for (byte* source = (byte*)p0; source != (byte*)p1; source += 12)
        {
            *(int*)((byte*)p2 + 4) = (int)NativeTree.CreateHead(NameValueNodes);
            *(int*)((byte*)p2 + 8) = 0;
            NativeTree.CopyAll(p2, source, NameValueNodes, &CopyNameValueNode);
            p2 = (NameValueMap*)((byte*)p2 + 12);
        }
        return p2;
    }

    /// <summary>A node value of the string-keyed map: the string at 16, then 16 bytes that own nothing.</summary>
    private static void CopyNameValueNode(byte* target, byte* source)
    {
        CopyConstructString(null, (NameValueEntry*)(target + 16), (NameValueEntry*)(source + 16));
        Buffer.MemoryCopy(source + 40, target + 40, 16, 16);
    }
}
