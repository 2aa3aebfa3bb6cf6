// Stand-in for the host's native classes that its marshalling helpers hand to the plug-in's native side: the native
// twins of the host API types of the same names (in their own namespace, so that they leave those names to the host
// API wherever the plug-in imports it). A type only ever used through pointers has no fields.

namespace HostNative
{
    public unsafe partial struct ADocument { }
    public unsafe partial struct AppFrameTheme
    {
        public enum Enum { }
    }
    public unsafe partial struct DBView { }
    public unsafe partial struct DockPosition
    {
        public enum Enum { }
    }
    public unsafe partial struct DockablePane { }
    public unsafe partial struct DockablePaneId { }
    public unsafe partial struct DockablePaneState { }
    public unsafe partial struct DoubleClickAction
    {
        public enum Enum { }
    }
    public unsafe partial struct DoubleClickTarget
    {
        public enum Enum { }
    }
    public unsafe partial struct Element { }
    public unsafe partial struct ElementType { }
    public unsafe partial struct FabricationServiceButton { }
    public unsafe partial struct PromptForFamilyInstancePlacementOptions { }
    public unsafe partial struct ScreenRectangle { }
    public unsafe partial struct SectionType
    {
        public enum Enum { }
    }
    public unsafe partial struct SetupEnergySimulationDialogResult
    {
        public enum Enum { }
    }
    public unsafe partial struct TableView { }
    public unsafe partial struct UISaveAsOptions { }
}
