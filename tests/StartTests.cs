/*
 * Runs the example host under mono from the test output folder and checks its printed report of
 * start-up, the ribbon and the opened document. It also checks that the group warning is the one
 * warning the preprocessor removes. RunExample is also used by the simulation command tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;

public class StartTests
{
    /// <summary>
    /// CodeBase is a URI, so it is turned into a local path before its folder is taken. The
    /// example, its manifest and input, and the help page are all read from this folder.
    /// </summary>
    internal static string Root => Path.GetDirectoryName(new Uri(typeof(StartTests).Assembly.CodeBase).LocalPath);

    /// <summary>Runs the example as the README does, on its input, and returns what it printed.</summary>
    internal static string RunExample(string command, string input = null)
    {
        var info = new ProcessStartInfo("mono", $"Example.exe AtRevit.addin {input ?? "input.txt"} {command}")
        {
            WorkingDirectory = Root, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        using (var p = Process.Start(info))
        {
            // Output and error text are joined into the returned string. A nonzero exit fails the
            // assertion, with that text as its message.
            string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
            p.WaitForExit();
            Assert.True(p.ExitCode == 0, output);
            return output;
        }
    }

    [Fact]
    public void ExampleStartsTheThreeApplicationsAndBuildsTheRibbonAndTheDocument()
    {
        // With an empty command name, only the start-up report and the loaded document are
        // checked.
        string output = RunExample("");
        Assert.Contains("manifest: 3 applications, 9 commands", output);
        Assert.Contains("start AtRevitCommands.Reactor: Succeeded", output);
        Assert.Contains("triggers: ElementIsCurveDrivenFilter", output);
        // The security start-up opens the splash screen last; its WPF window cannot load here.
        Assert.Contains("start AtRevitCommands.Authorization: error: FileNotFoundException: Could not load file or assembly 'PresentationFramework", output);
        Assert.Contains("start AtRevitCommands.RevitRibbon: Succeeded", output);
        Assert.Contains("tab 'Swept Path Demo'", output);
        Assert.Contains("panel 'Configure': Settings -> AtRevitCommands.Settings, Vehicles -> AtRevitCommands.Vehicles", output);
        Assert.Contains("panel 'Place': PathFollowForward -> AtRevitCommands.PathFollowForward, PathFollowReverse -> AtRevitCommands.PathFollowReverse", output);
        Assert.Contains("panel 'Edit': Regenerate -> AtRevitCommands.RegenerateDialog", output);
        Assert.Contains("panel 'Report': InsertProfile -> AtRevitCommands.InsertProfile", output);
        Assert.Contains("panel 'Support': Help -> AtRevitCommands.Help, TsOnline -> AtRevitCommands.TsOnline", output);
        Assert.Contains("document 'input': 3 curves", output);
        Assert.Contains("add-in's document unit: Feet", output);
    }

    [Fact]
    public void GroupWarningIsTheOnlyWarningSuppressed()
    {
        var group = new FailureMessageAccessor(BuiltInFailures.GroupFailures.AtomViolationWhenOnePlaceInstance, FailureSeverity.Warning);
        var other = new FailureMessageAccessor(new FailureDefinitionId(Guid.NewGuid()), FailureSeverity.Warning);
        var messages = new List<FailureMessageAccessor> { group, other };
        // The preprocessor edits the shared message list in place: the group warning is deleted,
        // the other warning stays, and processing continues.
        var result = new CSuppressGroupWarning().PreprocessFailures(new FailuresAccessor(messages));
        Assert.Equal(FailureProcessingResult.Continue, result);
        Assert.Equal(new[] { other }, messages);
    }
}
