// The vehicle library presenter's help file, help topics and web pages, as the managed side keeps them.
using AtRevitGuiNative;

internal static unsafe partial class Module1
{
    /// <summary>The help file (beside the plug-in) into helpFile.</summary>
    internal static void GetHelpFile(CAtRevitGuiPresenter* presenter, std.StdString* helpFile)
    {
        DestroyString(null, helpFile);
        marshal_as(WPF.HelpProvider.HelpFile, helpFile);
    }

    /// <summary>The help topic of the dialog id (CAtRevitGuiHelperRef.GetDialogId) into helpId, as the presenter's view gives it.</summary>
    internal static void GetHelpId(CAtRevitGuiPresenter* presenter, int* dialogId, int* helpId)
    {
        CAtRevitGuiView* view = (CAtRevitGuiView*)*((int*)presenter + 1);
        *helpId = GetViewHandleTarget((GuiViewHandle*)((byte*)view + 8)).GetHelpTopicId(*dialogId);
    }

    /// <summary>The address of the page that the tag names (a setting of the plug-in's configuration) into strUrl.</summary>
    internal static void GetPageAddress(CAtRevitGuiPresenter* presenter, std.StdString* urlTag, std.StdString* strUrl)
    {
        DestroyString(null, strUrl);
        marshal_as(WPF.HelpProvider.Address(marshal_as(urlTag)), strUrl);
    }
}
