// Stand-in for the C++ standard library's map iterator steps (_Tree::iterator _Inc and _Dec, release build, in the
// layout the callers read): a node links left at 0, parent at 4 and right at 8, and is the head (nil) when its byte
// at 45 is set; the head's parent is the root, its left the leftmost and its right the rightmost node. An iterator is
// one word, the node's address.
internal static unsafe partial class Module1
{
    private static bool IsNil(std.TreeBase._Node* node) => *GetIsNil(node) != 0;

    /// <summary>Reads a link word.</summary>
    private static std.TreeBase._Node* Link(std.TreeBase._Node** link) => (std.TreeBase._Node*)*(int*)link;

    /// <summary>++iterator: the next node in key order; end() stays where it is.</summary>
    internal static void qxa(std.MapHead* iterator)
    {
        std.TreeBase._Node* node = GetNode(iterator);
        if (IsNil(node))
        {
            return;
        }
        if (!IsNil(Link(GetRight(node))))
        {
            node = Link(GetRight(node));
            while (!IsNil(Link(GetLeft(node))))
            {
                node = Link(GetLeft(node));
            }
        }
        else
        {
            std.TreeBase._Node* parent;
            while (!IsNil(parent = Link(GetParent(node))) && node == Link(GetRight(parent)))
            {
                node = parent;
            }
            node = parent;
        }
        *(int*)iterator = (int)node;
    }

    /// <summary>--iterator: the previous node in key order; end() steps to the last node, begin() stays.</summary>
    internal static void qxb(std.MapHead* iterator)
    {
        std.TreeBase._Node* node = GetNode(iterator);
        if (IsNil(node))
        {
            node = Link(GetRight(node));
        }
        else if (!IsNil(Link(GetLeft(node))))
        {
            node = Link(GetLeft(node));
            while (!IsNil(Link(GetRight(node))))
            {
                node = Link(GetRight(node));
            }
        }
        else
        {
            std.TreeBase._Node* parent;
            while (!IsNil(parent = Link(GetParent(node))) && node == Link(GetLeft(parent)))
            {
                node = parent;
            }
            if (!IsNil(node))
            {
                node = parent;
            }
        }
        *(int*)iterator = (int)node;
    }
}
