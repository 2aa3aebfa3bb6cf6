/*
 * Checks the ribbon's support commands. Each dialog tag maps through a dialog id to a help topic
 * that must appear in the shipped help page. The help and online commands hand their targets to a
 * replaceable opener, and the demo inquiry address is built from a product code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using AtRevitCommands;
using AtRevitGuiWrapper;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WPF;
using Xunit;

public class RibbonTests
{
    // These lookups do not use the native view (the vehicle library's CAtRevitGuiView.Create), so the
    // view is made without running its constructor.
    private static CAtRevitGuiViewRef View() => (CAtRevitGuiViewRef)FormatterServices.GetUninitializedObject(typeof(CAtRevitGuiViewRef));

    [Fact]
    public void EachDialogTagOpensItsOwnHelpTopic()
    {
        var view = View();
        var topics = new[] { "IP", "RE", "VEHI", "VD", "OTHER" }.Select(tag => view.GetHelpTopicId(view.GetDialogId(tag)));
        Assert.Equal(new[] { 1010, 1020, 1030, 1040, 1000 }, topics);
        string help = File.ReadAllText(Path.Combine(StartTests.Root, "help", "AtRevitHelp.html"));
        Assert.All(topics, topic => Assert.Contains($"id=\"{topic}\"", help));
    }

    [Fact]
    public void HelpAndOnlineCommandsOpenTheHelpFileAndTheOnlinePage()
    {
        var opened = new List<string>();
        var open = HelpProvider.Open;
        // The recorder replaces the opener only inside the try block; the finally block puts the
        // old opener back even when a command fails, so later tests never see the recorder.
        HelpProvider.Open = opened.Add;
        try
        {
            var data = new ExternalCommandData(new UIApplication(new Application()));
            string message = "";
            Assert.Equal(Result.Succeeded, new Help().Execute(data, ref message, new ElementSet()));
            Assert.Equal(Result.Succeeded, new TsOnline().Execute(data, ref message, new ElementSet()));
        }
        finally
        {
            HelpProvider.Open = open;
        }
        Assert.Equal(2, opened.Count);
        Assert.True(File.Exists(new Uri(opened[0]).LocalPath), opened[0]);
        Assert.Equal("http://localhost/online", opened[1]);
    }

    [Fact]
    public void ShutdownOpensTheDemoInquiryPageOfItsSetting()
    {
        Assert.Equal("http://localhost/inquiry?product=ATR", View().GetDemoInquiryUrl("ATR"));
    }
}
