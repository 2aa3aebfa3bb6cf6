// Native types of the plug-in, as C# structs in the namespaces the files name (a type only used through pointers has no fields).


public unsafe partial struct AString { }
public unsafe partial struct AcDbEntity { }
public unsafe partial struct AcDbObject { }
public unsafe partial struct AcDbObjectId { }
public unsafe partial struct ArcElement { }
public unsafe partial struct AssemblyPositionAllocator { }
public unsafe partial struct AssemblyPositionVector { }
public unsafe partial struct AssemblyUnitAllocator { }
public unsafe partial struct AssemblyUnitVector { }
public unsafe partial struct CAsmUnitData { }
public unsafe partial struct CAtRevitApp { }
public unsafe partial struct CAtRevitDoc { }
public unsafe partial struct CAtRevitDrawContext { }
public unsafe partial struct CAtRevitGuiModel { }
public unsafe partial struct CAtRevitGuiPresenter { }
public unsafe partial struct CAtRevitSettings { }
public unsafe partial struct CBitmap { }
public unsafe partial struct CCore { }
public unsafe partial struct CDC { }
public unsafe partial struct CDirectorPathFollowReverse { }
public unsafe partial struct CDrawProfile { }
public unsafe partial struct CDrawProfileTable { }
public unsafe partial struct CDrawProfileVehicle { }
public unsafe partial struct CGrArc { }
public unsafe partial struct CGrBlockLibrary { }
public unsafe partial struct CGrCircle { }
public unsafe partial struct CGrCliDcParams { }
public unsafe partial struct CGrColor { }
public unsafe partial struct CGrDcParams { }
public unsafe partial struct CGrElement
{
    public enum ElementType
    {
        /// <summary>
        /// Arc is 0, which is also default(ElementType), so a zeroed or unset field reads as Arc.
        /// </summary>
        Arc,
        /// <summary>
        /// Block has no counterpart in ElementTypeBitmap below.
        /// </summary>
        Block,
        /// <summary>
        /// Circle is 2 here but 1 in ElementTypeBitmap, so casting one enum to the other by number
        /// does not keep the kind.
        /// </summary>
        Circle,
        Dimension,
        ElementBlock,
        Group,
        Line,
        Polyline,
        Text,
        /// <summary>
        /// grCircle (9) is a member apart from Circle (2); the two compare unequal, so code that
        /// handles one does not handle the other.
        /// </summary>
        grCircle,
        grLine,
        /// <summary>
        /// grPolyline is the last member, 11; it and the other two gr-prefixed members have no
        /// counterpart in ElementTypeBitmap.
        /// </summary>
        grPolyline,
    }
    public enum ElementTypeBitmap
    {
        /// <summary>
        /// Arc is 0 in both enums, and it is the only kind that has the same number in both.
        /// </summary>
        Arc,
        Circle,
        Dimension,
        ElementBlock,
        Group,
        Line,
        Polyline,
        /// <summary>
        /// Text is 7 here and 8 in ElementType, so mapping between the two enums has to go member
        /// by member.
        /// </summary>
        Text,
    }
}
public unsafe partial struct CGrElementBlock { }
public unsafe partial struct CGrFactory { }
public unsafe partial struct CGrGroup { }
public unsafe partial struct CGrHatch { }
public unsafe partial struct CGrLayer { }
public unsafe partial struct CGrLayerTable { }
public unsafe partial struct CGrLine { }
public unsafe partial struct CGrLineArc { }
public unsafe partial struct CGrPolyline { }
public unsafe partial struct CGrRect { }
public unsafe partial struct CGrRevitArcDc { }
public unsafe partial struct CGrRevitBlockDc { }
public unsafe partial struct CGrRevitCircleDc { }
public unsafe partial struct CGrRevitDc { }
public unsafe partial struct CGrRevitFactory { }
public unsafe partial struct CGrRevitLineDc { }
public unsafe partial struct CGrRevitLineStyle { }
public unsafe partial struct CGrRevitPolylineDc { }
public unsafe partial struct CGrRevitTextDc { }
public unsafe partial struct CGrRevitUnits { }
public unsafe partial struct CGrText { }
public unsafe partial struct CGrTextStyle { }
public unsafe partial struct CGrUnits
{
    /// <summary>
    /// Length units, numbered from 0 in declaration order, which here is alphabetical: Centimeters
    /// 0, Feet 1, Inches 2, Meters 3, Millimeters 4. The same five units appear in
    /// Ts.Math.enumLengthUnitsType in a different order, so a numeric cast between the two changes
    /// the unit; for example, Centimeters (0) cast to enumLengthUnitsType is lutInch.
    /// </summary>
    public enum eUnitType
    {
        /// <summary>
        /// Centimeters is 0 and so the default value of eUnitType.
        /// </summary>
        Centimeters,
        Feet,
        /// <summary>
        /// Inches is 2 here, while lutInch is 0 in enumLengthUnitsType.
        /// </summary>
        Inches,
        Meters,
        /// <summary>
        /// Millimeters is 4; adding a unit after it keeps the existing numbers, while adding one
        /// earlier in the list shifts every unit after it.
        /// </summary>
        Millimeters,
    }
}
public unsafe partial struct CPoint { }
public unsafe partial struct CRevitAuthorizationView { }
public unsafe partial struct CRevitMapRenewalView { }
public unsafe partial struct CRevitRentalView { }
public unsafe partial struct CRevitRequestAuthView { }
public unsafe partial struct CRevitSecurityPresenter { }
public unsafe partial struct CThreadConfigureEnvelope2d { }
public unsafe partial struct CThreadConfigureSplit { }
public unsafe partial struct CThreadUnionEnvelope2d { }
public unsafe partial struct CTs2DBicycleFirstPositionFollowBackward { }
public unsafe partial struct CTs2DBicycleFirstPositionFollowForward { }
public unsafe partial struct CTsCommandManager { }
public unsafe partial struct CTsCommandPlatform { }
public unsafe partial struct CTsDirectorBase { }
public unsafe partial struct CTsElement { }
public unsafe partial struct CTsEvent { }
public unsafe partial struct CTsEventHandler { }
public unsafe partial struct CTsPathEnvelope2d { }
public unsafe partial struct CTsPoint { }
public unsafe partial struct CTsPolyline { }
public unsafe partial struct CTsRevitCommandPlatform { }
public unsafe partial struct CTsRevitEvent { }
public unsafe partial struct CTsTransform { }
public unsafe partial struct CTsVector { }
public unsafe partial struct CanvasHandle { }
public unsafe partial struct CategoriesHandle { }
public unsafe partial struct CategoryHandle { }
public unsafe partial struct DocumentHandle { }
public unsafe partial struct DrawingContext { }
/// <summary>
/// ELineType declares no members, so every value of it is an unnamed integer, default(ELineType) is
/// 0, and Enum.GetValues returns an empty array for it; code can still hold and compare any number
/// cast to this type.
/// </summary>
public enum ELineType
{
}
public unsafe partial struct ElementList { }
public unsafe partial struct ElementPointer { }
public unsafe partial struct ElementPointerAllocator { }
public unsafe partial struct CategoryNameMapHandle { }
public unsafe partial struct IGrCurve
{
    public enum eCurveType
    {
        Arc,
        Line,
        /// <summary>
        /// grLineCurve (2) is distinct from Line (1) and compares unequal to it.
        /// </summary>
        grLineCurve,
    }
}
public unsafe partial struct IMapRenewalView
{
    /// <summary>
    /// Declares no members itself; the named results eMapRenewalViewOK (0) and
    /// eMapRenewalViewCancel (1) are constants of IMapRenewalView in CRevitSecurityViews.cs, and
    /// CRevitMapRenewalView.Open returns a value of this type from the reminder dialog.
    /// </summary>
    public enum eMapRenewalViewResult
    {
    }
}
public unsafe partial struct IRentalView
{
    /// <summary>
    /// Declares no members itself; IRentalView in CRevitSecurityViews.cs defines eRentalViewOK (0),
    /// eRentalViewCancel (1) and eRentalViewExtend (2). CRevitSecurityPresenter.CheckAuthorization
    /// compares the rental notice result with eRentalViewExtend (2) to decide whether the extend
    /// dialog follows.
    /// </summary>
    public enum eRentalViewResult
    {
    }
}
public unsafe partial struct IRequestAuthView { }
public unsafe partial struct ITsCurve { }
public partial class ManagedToNativeParameter { }
public unsafe partial struct CStringW { }
public unsafe partial struct NativeAllocator { }
public unsafe partial struct NativeBlockA { }
public unsafe partial struct NativeBlockB { }
public unsafe partial struct NativeBlockC { }
public unsafe partial struct NativeBuffer { }
public unsafe partial struct NativeCString { }
public unsafe partial struct NativeGCHandle { }
public unsafe partial struct NativeObserver { }
public unsafe partial struct NameValueMapAllocator { }
public unsafe partial struct AsmUnitDataAllocator { }
public unsafe partial struct NameValueEntryAllocator { }
public unsafe partial struct NameEntryAllocator { }
public unsafe partial struct IntMapEntryAllocator { }
public unsafe partial struct UIDocumentHandle { }
public partial class ObserverId { }
public unsafe partial struct PathPositionAllocator { }
public unsafe partial struct LineStylePtr { }
public partial class PublicAPICreator { }
public partial class PublicAPIRuntimeMap { }
public unsafe partial struct SchemaHandle { }
public unsafe partial struct GraphicsStyleMapHandle { }
public unsafe partial struct SweepPathVector { }
public unsafe partial struct TargetHandle { }
public unsafe partial struct _api_publictype_tag_commontype { }
public unsafe partial struct _api_publictype_tag_enum { }
public unsafe partial struct _api_publictype_tag_implicit { }
public unsafe partial struct _api_type_tag_astring { }
public unsafe partial struct _api_type_tag_enum { }
public unsafe partial struct _api_type_tag_guid { }
public unsafe partial struct _api_type_tag_implicit { }
public unsafe partial struct _api_type_tag_refclass { }
public unsafe partial struct _iobuf { }
public unsafe partial struct _tagEnvelopePathPosition2D { }
public unsafe partial struct function_base { }
public unsafe partial struct DocumentHandle64 { }
public unsafe partial struct TargetHandle64 { }
public unsafe partial struct UIDocumentHandle64 { }
public unsafe partial struct TransactionHandle { }
public unsafe partial struct SplashScreenHandle { }
public unsafe partial struct TransactionHandle64 { }
public unsafe partial struct NameValueIterator { }
public unsafe partial struct NameValueMap { }
public unsafe partial struct NameValueTree { }
public unsafe partial struct NameValueMapVector { }
public unsafe partial struct AsmUnitDataVector { }
public unsafe partial struct NameValueEntry { }
public unsafe partial struct NameValueTreeBase
{
    public unsafe partial struct _Node { }
}
public unsafe partial struct NameValueIteratorBase { }
public unsafe partial struct NameIterator { }
public unsafe partial struct NameMap { }
public unsafe partial struct NameTree { }
public unsafe partial struct NameTreeIterator { }
public unsafe partial struct NameEntry { }
public unsafe partial struct NameTreeBase
{
    public unsafe partial struct _Node { }
}
public unsafe partial struct rr { }
public unsafe partial struct NameIteratorBase { }
public unsafe partial struct NameNodeAllocator { }
public unsafe partial struct IntMapIterator { }
public unsafe partial struct IntMap { }
public unsafe partial struct IntMapTree { }
public unsafe partial struct IntMapTreeIterator { }
public unsafe partial struct IntMapEntry { }
public unsafe partial struct IntMapTreeBase
{
    public unsafe partial struct _Node { }
}
public unsafe partial struct sc { }
public unsafe partial struct IntMapIteratorBase { }
public unsafe partial struct IntMapNodeAllocator { }
public unsafe partial struct GuiViewHandle { }
public unsafe partial struct GuiViewHandle64 { }
public unsafe partial struct tagPOINT { }
public unsafe partial struct SchemaHandle64 { }
public unsafe partial struct CategoriesHandle64 { }
public unsafe partial struct CategoryHandle64 { }
public unsafe partial struct CategoryNameMapHandle64 { }
public unsafe partial struct GraphicsStyleMapHandle64 { }


namespace AtRevitGuiNative
{
    public unsafe partial struct CAtRevitGuiView { }
}



namespace Ts
{
    public unsafe partial struct CDirectory
    {
        public unsafe partial struct eType { }
    }
    public unsafe partial struct CErrHandler { }
    public unsafe partial struct CErrMsg
    {
        public unsafe partial struct ErrType { }
    }
    public partial class CErrMsgCli { }
    public unsafe partial struct CError { }
}


namespace Ts.Data
{
    public unsafe partial struct DataAccessor { }
}


namespace Ts.Draw
{
    public unsafe partial struct CAssembly2d { }
    public unsafe partial struct CDrawableObj { }
}


namespace Ts.Engine
{
    public unsafe partial struct CAssembly { }
    public unsafe partial struct CAssemblyUnit { }
    public unsafe partial struct CAssemblyUnitPosition { }
    public unsafe partial struct CEnvelopeArea2d { }
    public unsafe partial struct CEnvelopeRegion2d { }
    public unsafe partial struct CMoveDescPathFollowBackward { }
    public unsafe partial struct CMoveDescPathFollowForward { }
    public unsafe partial struct CPathGeomPosition2d { }
    public unsafe partial struct CPoint2d { }
    public unsafe partial struct CRect2d { }
    public unsafe partial struct CSweepEnvelope2d { }
    public unsafe partial struct CSweepParameter2d { }
    public unsafe partial struct CSweepPath2d { }
    public unsafe partial struct CSweepPathExt2d { }
    public unsafe partial struct CTurnSectionBicyclePathFollowBackward { }
    public unsafe partial struct CTurnSectionBicyclePathFollowForward { }
    public unsafe partial struct CTurnSectionSteering { }
    public unsafe partial struct CTurnSimulation2d { }
    public unsafe partial struct CVirtualDC2d { }
    public unsafe partial struct IAssemblyDetails { }
    public unsafe partial struct IAssemblyUnitDetails { }
    public unsafe partial struct IEnvelope2d { }
    public unsafe partial struct IMovementDescription { }
    public unsafe partial struct IObjectDetails { }
    public unsafe partial struct ITurnSection { }
    public unsafe partial struct ITurnSimulation { }
    public unsafe partial struct _tagGeometryObjectPosition2D { }
}


namespace Ts.Engine.Bicycle2d
{
    public unsafe partial struct _tagBicyclePart { }
    public unsafe partial struct _tagVehPosition2d { }
}


namespace Ts.Math
{
    /// <summary>
    /// Length units of the math layer, numbered from 0 in declaration order: lutInch 0, lutMM 1,
    /// lutFoot 2, lutMeter 3, lutCM 4. This order differs from CGrUnits.eUnitType, so converting
    /// between the two needs a mapping by name; lutMM (1) cast to eUnitType would read as Feet.
    /// </summary>
    public enum enumLengthUnitsType
    {
        /// <summary>
        /// lutInch is 0 and so the default, meaning an unset enumLengthUnitsType reads as inches.
        /// </summary>
        lutInch,
        lutMM,
        lutFoot,
        lutMeter,
        /// <summary>
        /// lutCM is the last member, 4, whereas eUnitType puts Centimeters first at 0.
        /// </summary>
        lutCM,
    }
}


namespace Ts.Thread
{
    public unsafe partial struct CParameters { }
    public unsafe partial struct _tagInfo { }
}


namespace Ts.Vehicle
{
    public unsafe partial struct CAsm { }
    public unsafe partial struct CAsmDetails { }
    public unsafe partial struct CAsmUnitDrawDetails { }
}


namespace Ts.Vehicle.Draw
{
    public unsafe partial struct CVehicle2d { }
    public unsafe partial struct CVehicleAxle2d { }
    public unsafe partial struct CVehicleAxleGroup2d { }
    public unsafe partial struct CVehicleBody2d { }
    public unsafe partial struct CVehicleFrontConnector2d { }
    public unsafe partial struct CVehicleRearConnector2d { }
    public unsafe partial struct CVehicleSteeringAngle2d { }
    public unsafe partial struct CVehicleTire2d { }
    public unsafe partial struct CVehicleTrackingLine2d { }
}


namespace Ts.Vehicle.RevitDB
{
    public unsafe partial struct CDbAsmAccessorStatic { }
    public unsafe partial struct CDbAsmUnitAccessorStatic { }
}





// Imported by Module1.TextArcsAndStyles.cs; nothing of it is used.
namespace AcWrapper { }
