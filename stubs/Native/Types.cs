// Outside native code (C++ standard library, boost, ATL, the JSON library): the types that the plug-in's native routines name.

namespace ATL
{
    public unsafe partial struct AccessorBase { }
    public unsafe partial struct CStringT { }
}

namespace GrJson
{
    public unsafe partial struct CommentPlacement { }
    public unsafe partial struct DefaultValueAllocator { }
    public unsafe partial struct Reader
    {
        public unsafe partial struct ErrorInfo { }
    }
    public unsafe partial struct StyledWriter { }
    public unsafe partial struct Value
    {
        public unsafe partial struct CZString { }
        public unsafe partial struct CommentInfo { }
    }
    public unsafe partial struct ValueIteratorBase { }
    public enum ValueType
    {
        nullValue,
        intValue,
        uintValue,
        realValue,
        stringValue,
        booleanValue,
        arrayValue,
        objectValue,
    }
}

namespace boost
{
    public unsafe partial struct bad_function_call { }
    public unsafe partial struct function1 { }
    public unsafe partial struct function { }
}

namespace boost.detail.function
{
    public unsafe partial struct useless_clear_type { }
}

namespace std
{
    public unsafe partial struct EnvelopePathPositionListAllocator { }
    public unsafe partial struct ByteAllocator { }
    public unsafe partial struct ByteVector { }
    public unsafe partial struct ColorList { }
    public unsafe partial struct ConstStringIterator { }
    public unsafe partial struct ContainerBase { }
    public unsafe partial struct TurnSectionList { }
    public unsafe partial struct CurveAllocator { }
    public unsafe partial struct CurveVector { }
    public unsafe partial struct DoubleAllocator { }
    public unsafe partial struct DoubleList { }
    public unsafe partial struct DoubleVector { }
    public unsafe partial struct ErrorListBase { }
    public unsafe partial struct ErrorVector { }
    public unsafe partial struct ExtSweepPathVector { }
    public unsafe partial struct FragmentAllocator { }
    public unsafe partial struct GeometryPositionAllocator { }
    public unsafe partial struct GeometryPositionVector { }
    public unsafe partial struct IntAllocator { }
    public unsafe partial struct EnvelopePathPositionAllocator { }
    public unsafe partial struct ErrorInfoAllocator { }
    public unsafe partial struct MapIteratorBase { }
    public unsafe partial struct MapTreeIterator { }
    public unsafe partial struct MapIterator { }
    public unsafe partial struct MapLessCompare { }
    public unsafe partial struct MapNodeAllocator { }
    public unsafe partial struct MapValue { }
    public unsafe partial struct NestedContainer { }
    public unsafe partial struct NodeAllocator { }
    public unsafe partial struct MapValueAllocator { }
    public unsafe partial struct OutputStream { }
    public unsafe partial struct ThreadInfoAllocator { }
    public unsafe partial struct PathFragment { }
    public unsafe partial struct Point2dAllocator { }
    public unsafe partial struct PointAllocator { }
    public unsafe partial struct CPointAllocator { }
    public unsafe partial struct PointVector { }
    public unsafe partial struct PointerAllocator { }
    public unsafe partial struct PointerVector { }
    public unsafe partial struct PolylineAllocator { }
    public unsafe partial struct PolylineVector { }
    public unsafe partial struct PositionListAllocator { }
    public unsafe partial struct PositionListVector { }
    public unsafe partial struct LongAllocator { }
    public unsafe partial struct EnvelopePtrAllocator { }
    public unsafe partial struct StdString { }
    public unsafe partial struct StreamBase { }
    public unsafe partial struct ErrorAllocator { }
    public unsafe partial struct StringAllocator { }
    public unsafe partial struct StringBase { }
    public unsafe partial struct StringIterator { }
    public unsafe partial struct StringStorage { }
    public unsafe partial struct TStringVector { }
    public unsafe partial struct LongVector { }
    public unsafe partial struct ThreadInfoVector { }
    public unsafe partial struct TreeBase
    {
        public unsafe partial struct _Node { }
    }
    public unsafe partial struct TreeHeadBase { }
    public unsafe partial struct TurnSectionPtrVector { }
    public unsafe partial struct TurnSectionPtrAllocator { }
    public unsafe partial struct VehiclePositionAllocator { }
    public unsafe partial struct VehiclePositionVector { }
    public unsafe partial struct WideStringIterator { }
    public unsafe partial struct WideStringStorage { }
    public unsafe partial struct _Container_base0 { }
    public partial class _Nonscalar_ptr_iterator_tag { }
    public unsafe partial struct StdString64 { }
    public unsafe partial struct exception { }
    public unsafe partial struct ios_base { }
    public unsafe partial struct VehPositionListVector { }
    public unsafe partial struct VehPositionVector { }
    public unsafe partial struct VehPositionListAllocator { }
    public unsafe partial struct VehPositionAllocator { }
    public unsafe partial struct TurnSectionIterator { }
    public unsafe partial struct EnvelopePtrVector { }
    public unsafe partial struct EnvelopePathPositionListVector { }
    public unsafe partial struct EnvelopePathPositionVector { }
    public unsafe partial struct jx { }
    public unsafe partial struct ErrorInfoAllocator64 { }
    public unsafe partial struct sa { }
    public unsafe partial struct IntMapEntry64 { }
    public unsafe partial struct IntMapTreeBase64
    {
        public unsafe partial struct _Node { }
    }
    public unsafe partial struct IntMapNodeAllocator64 { }
    public unsafe partial struct tw { }
    public unsafe partial struct ElementPtrAllocator { }
    public unsafe partial struct ElementPtrAllocator64 { }
    public unsafe partial struct uc { }
    public unsafe partial struct ud { }
    public unsafe partial struct ue
    {
        public unsafe partial struct _Node { }
    }
    public unsafe partial struct EventPtrVector { }
    public unsafe partial struct ui
    {
        public unsafe partial struct _Node { }
    }
    public unsafe partial struct EventPtrAllocator { }
    public unsafe partial struct EventPtrAllocator64 { }
    public unsafe partial struct EventHandlerMap { }
    public unsafe partial struct EventHandlerMap64 { }
    public unsafe partial struct CommandMap { }
    public unsafe partial struct CommandTree { }
    public unsafe partial struct CommandMap64 { }
    public unsafe partial struct EventHandlerTree { }
    public unsafe partial struct EventHandlerEntry { }
    public unsafe partial struct CommandEntry { }
    public unsafe partial struct CommandEntryAllocator { }
    public unsafe partial struct CommandTreeBase
    {
        public unsafe partial struct _Node { }
    }
    public unsafe partial struct ve { }
    public unsafe partial struct EventHandlerEntryAllocator { }
    public unsafe partial struct vh
    {
        public unsafe partial struct _Node { }
    }
    public unsafe partial struct vj { }
    public unsafe partial struct EventHandlerTreeBase
    {
        public unsafe partial struct _Node { }
    }
    public unsafe partial struct CommandNodeAllocator { }
    public unsafe partial struct EventHandlerNodeAllocator { }
    public unsafe partial struct vo
    {
        public unsafe partial struct _Node { }
    }
    public unsafe partial struct MemberIterator { }
    public unsafe partial struct MemberIterator64 { }
    public unsafe partial struct MemberTreeIterator { }
    public unsafe partial struct MemberLessCompare { }
    public unsafe partial struct MemberLessCompare64 { }
    public unsafe partial struct MemberIteratorBase { }
    public unsafe partial struct MemberIteratorBase64 { }
    public unsafe partial struct MemberMap { }
    public unsafe partial struct MemberEntry { }
    public unsafe partial struct MemberEntry64 { }
    public unsafe partial struct MemberTree { }
    public unsafe partial struct MemberEntryAllocator { }
    public unsafe partial struct MemberTreeBase
    {
        public unsafe partial struct _Node { }
    }
    public unsafe partial struct wg { }
    public unsafe partial struct MemberTreeBase64
    {
        public unsafe partial struct _Node { }
    }
    public unsafe partial struct MemberNodeAllocator { }
    public unsafe partial struct MemberNodeAllocator64 { }
    public unsafe partial struct wy { }
    public unsafe partial struct wz { }
    public unsafe partial struct GrCurvePtrAllocator { }
    public unsafe partial struct LineStylePtr64 { }
}
