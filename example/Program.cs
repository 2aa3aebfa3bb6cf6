// The host's part, and no more: reads the add-in manifest, loads the assembly, starts each
// application, runs the commands named on the command line against a document built from the input
// file, raises the host's events, shuts the applications down and prints what the add-in did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

internal static class Program
{
    /// <summary>
    /// Returns 2 when the manifest or input path is missing and 0 after a full run. Failures inside
    /// add-in calls are caught by Run and printed, so they never change the exit code. A malformed
    /// manifest or input line throws out of Main instead.
    /// </summary>
    private static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: Example.exe MANIFEST.addin INPUT.txt [COMMAND...]");
            return 2;
        }
        string manifest = Path.GetFullPath(args[0]);
        // Every argument from the third on names a command; empty arguments are dropped before any
        // lookup.
        var commands = args.Skip(2).Where(a => a.Length > 0).ToList();
        // Each AddIn element becomes one record, with its assembly path resolved against the
        // manifest's own directory so the host can run from anywhere. A missing AddInId makes new
        // Guid throw here.
        var addIns = XDocument.Load(manifest).Root.Elements("AddIn").Select(a => new
        {
            Type = (string)a.Attribute("Type"),
            Assembly = Path.Combine(Path.GetDirectoryName(manifest), (string)a.Element("Assembly")),
            ClassName = (string)a.Element("FullClassName"),
            Id = new Guid((string)a.Element("AddInId")),
        }).ToList();
        Console.WriteLine($"manifest: {addIns.Count(a => a.Type == "Application")} applications, {addIns.Count(a => a.Type == "Command")} commands");
        // The desktop's part: a file or page that the add-in opens (help, web pages) is printed, not launched.
        foreach (var assembly in addIns.Select(a => a.Assembly).Distinct())
            Assembly.LoadFrom(assembly).GetType("WPF.HelpProvider")?.GetField("Open")?.SetValue(null, new Action<string>(target => Console.WriteLine($"  opens {target}")));

        // One Application and one UIApplication are shared by every add-in; each started
        // application gets its own UIControlledApplication carrying its manifest id.
        var app = new Application();
        var uiApp = new UIApplication(app);
        var started = new List<(IExternalApplication App, UIControlledApplication Ui, string Name)>();
        foreach (var a in addIns.Where(a => a.Type == "Application"))
        {
            var ui = new UIControlledApplication(uiApp, new AddInId(a.Id));
            var instance = Create<IExternalApplication>(a.Assembly, a.ClassName);
            // Create returns null when the class is absent or cannot be built, and that
            // application is then never started or shut down.
            if (instance == null) continue;
            // The updater count is taken before OnStartup, so that afterwards Skip prints only the
            // updaters added during this startup. For example, 3 before and 5 after prints the
            // last 2.
            int updaters = UpdaterRegistry.GetRegisteredUpdaterInfos().Count;
            Console.WriteLine($"start {a.ClassName}: {Run(() => instance.OnStartup(ui))}");
            foreach (var u in UpdaterRegistry.GetRegisteredUpdaterInfos().Skip(updaters))
                Console.WriteLine($"  updater '{u.UpdaterName}'{(u.IsOptional ? " (optional)" : "")}, triggers: {string.Join(", ", u.Triggers)}");
            // The application is kept even when OnStartup returned Failed or threw, so it still
            // gets document events and OnShutdown.
            started.Add((instance, ui, a.ClassName));
            foreach (var tab in ui.Tabs) Console.WriteLine($"  tab '{tab}'");
            foreach (var panel in ui.Panels)
                Console.WriteLine($"  panel '{panel.Name}': " + string.Join(", ", panel.Items.Select(b => $"{b.Name} -> {b.Data.ClassName}")));
        }

        // The document is titled by the input file's name without extension, so "site.txt" gives
        // "site".
        var doc = new Document(app, Path.GetFileNameWithoutExtension(args[1]));
        doc.ActiveView = doc.Add(new View { Name = "Plan" });
        var uiDoc = new UIDocument(doc);
        uiApp.ActiveUIDocument = uiDoc;
        var curves = new List<CurveElement>();
        var edits = new List<string[]>();
        // Lines are split on spaces and tabs. Blank lines, lines starting with # and unknown
        // keywords are skipped. Numbers use the invariant culture, so "1.5" parses the same under
        // any locale.
        foreach (var raw in File.ReadAllLines(args[1]))
        {
            var w = raw.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            double N(int i) => double.Parse(w[i], CultureInfo.InvariantCulture);
            switch (w[0])
            {
                case "line": curves.Add(doc.Add(new DetailLine { GeometryCurve = Line.CreateBound(new XYZ(N(1), N(2), 0), new XYZ(N(3), N(4), 0)) })); break;
                // Takes centre x and y, radius, then start and end angles in degrees, converted to
                // radians. For example, 90 becomes π/2.
                case "arc": curves.Add(doc.Add(new DetailArc { GeometryCurve = Arc.Create(new XYZ(N(1), N(2), 0), N(3), N(4) * Math.PI / 180, N(5) * Math.PI / 180) })); break;
                // The index is 1-based over the curves in file order, so a pick must follow its
                // curve's line; 0 or a too-large index throws.
                case "pick": uiDoc.Selection.PickedElements.Enqueue(curves[int.Parse(w[1]) - 1].Id); break;
                case "point": uiDoc.Selection.PickedPoints.Enqueue(new XYZ(N(1), N(2), 0)); break;
                // Edits are held back until every command has run, so they move curves in the
                // document the commands left.
                case "edit": edits.Add(w); break;
            }
        }
        // Each commit first raises DocumentChanged for every started application, then runs the
        // updaters. The handler is set before any command runs, so commands and edits both reach
        // it.
        doc.Committed = (d, modified) =>
        {
            foreach (var s in started) s.Ui.ControlledApplication.RaiseDocumentChanged(d, modified);
            UpdaterRegistry.Run(d, modified);
        };
        Console.WriteLine($"document '{doc.Title}': {curves.Count} curves");
        // Each application sees created, opened and then view-activated, with no previous view
        // since none was active.
        foreach (var s in started)
        {
            s.Ui.ControlledApplication.RaiseDocumentCreated(doc);
            s.Ui.ControlledApplication.RaiseDocumentOpened(doc);
            s.Ui.RaiseViewActivated(doc, null, doc.ActiveView);
        }
        // Only the first manifest entry's assembly is asked; with an empty manifest nothing is
        // printed.
        ShowDocumentUnit(addIns.Select(a => a.Assembly).FirstOrDefault());

        if (commands.Count > 0)
        {
            foreach (var command in commands)
            {
                // A command matches by full class name or by a dotted suffix, so "Settings"
                // matches "AtRevitCommands.Settings"; the first match wins.
                var c = addIns.FirstOrDefault(a => a.Type == "Command" && (a.ClassName == command || a.ClassName.EndsWith("." + command)));
                var instance = c == null ? null : Create<IExternalCommand>(c.Assembly, c.ClassName);
                if (c == null) Console.WriteLine($"command {command}: not in the manifest");
                if (instance != null)
                {
                    string message = "";
                    // This snapshot lets Report name the groups that were deleted and show the
                    // element count before and after.
                    var before = doc.Elements.ToList();
                    var data = new ExternalCommandData(uiApp);
                    // For the two commands AfterDialog knows, the call runs in place of Execute;
                    // every other command runs Execute with an empty ElementSet.
                    var afterDialog = AfterDialog(instance);
                    if (afterDialog != null)
                        Console.WriteLine($"command {c.ClassName} (its dialog closed with OK): {Run(() => afterDialog(data, ref message))} {message}");
                    else
                        Console.WriteLine($"command {c.ClassName}: {Run(() => instance.Execute(data, ref message, new ElementSet()))} {message}");
                    Report(doc, before);
                }
            }
            foreach (var w in edits)
            {
                var curve = curves[int.Parse(w[1]) - 1];
                double dx = double.Parse(w[2], CultureInfo.InvariantCulture), dy = double.Parse(w[3], CultureInfo.InvariantCulture);
                var before = doc.Elements.ToList();
                using (var t = new Transaction(doc, "Move"))
                {
                    t.Start();
                    // Moved builds a new curve, and MarkModified makes the commit report this
                    // curve as modified to the handlers and updaters.
                    curve.GeometryCurve = Moved(curve.GeometryCurve, dx, dy);
                    doc.MarkModified(curve.Id);
                    // Commit runs inside Run, so an exception from a DocumentChanged handler or
                    // updater is printed rather than ending the run; the using disposes the
                    // transaction either way.
                    Console.WriteLine($"edit: curve {w[1]} moved by ({dx}, {dy}): {Run(() => { t.Commit(); return Result.Succeeded; })}");
                }
                Report(doc, before);
            }
            // Failures posted by all commands and edits are printed once, together.
            if (doc.PendingFailures.Count > 0)
                Console.WriteLine("warnings posted: " + string.Join(", ", doc.PendingFailures.Select(f => FailureDefinition.GetMessage(f.GetFailureDefinitionId()))));
        }

        // Applications shut down in the reverse of their start order.
        foreach (var s in Enumerable.Reverse(started))
            Console.WriteLine($"shut down {s.Name}: {Run(() => s.App.OnShutdown(s.Ui))}");
        Console.WriteLine("transactions: " + (doc.TransactionLog.Count == 0 ? "none" : string.Join(", ", doc.TransactionLog)));
        return 0;
    }

    private delegate Result CommandCall(ExternalCommandData data, ref string message);

    /// <summary>
    /// A command whose dialog is a WPF window (which cannot open here) runs as it does once the user closes the
    /// dialog with OK, with the options the dialog keeps in the settings: RegenerateDialog's regeneration, and
    /// InsertProfile with "Use current vehicle" (the command's RunInit and, by reflection, CInsertProfile.Execute(true)).
    /// </summary>
    private static CommandCall AfterDialog(IExternalCommand command)
    {
        Assembly addIn = command.GetType().Assembly;
        if (command.GetType().FullName == "AtRevitCommands.InsertProfile")
            return (ExternalCommandData data, ref string message) =>
            {
                // The call goes through reflection, so any exception arrives wrapped, and Run's
                // Inner unwraps it. A Failed result stops before the profile is inserted.
                if ((Result)addIn.GetType("Ts.CCommandInit").GetMethod("RunInit").Invoke(null, new object[] { data.Application }) == Result.Failed)
                    return Result.Failed;
                var insertProfile = addIn.GetType("AtRevitCommands.CInsertProfile");
                insertProfile.GetMethod("Execute").Invoke(Activator.CreateInstance(insertProfile), new object[] { true });
                return Result.Succeeded;
            };
        var method = command.GetType().FullName == "AtRevitCommands.RegenerateDialog"
            ? command.GetType().GetMethod("Regenerate", BindingFlags.NonPublic | BindingFlags.Static)
            : null;
        // Binding needs Regenerate's signature to match CommandCall, that is (ExternalCommandData,
        // ref string) returning Result; otherwise CreateDelegate throws.
        return method == null ? null : (CommandCall)Delegate.CreateDelegate(typeof(CommandCall), method);
    }

    private static Curve Moved(Curve curve, double dx, double dy)
    {
        // An arc moves by shifting its centre and keeps its radius and angles. A line shifts both
        // endpoints. Both stay at z = 0.
        if (curve is Arc a) return Arc.Create(new XYZ(a.Center.X + dx, a.Center.Y + dy, 0), a.Radius, a.StartAngle, a.EndAngle);
        XYZ p = curve.GetEndPoint(0), q = curve.GetEndPoint(1);
        return Line.CreateBound(new XYZ(p.X + dx, p.Y + dy, 0), new XYZ(q.X + dx, q.Y + dy, 0));
    }

    private static void Report(Document doc, List<Element> before)
    {
        // A group counts as deleted when it was in the snapshot but GetElement no longer finds it.
        foreach (var g in before.OfType<Group>().Where(g => doc.GetElement(g.Id) == null))
            Console.WriteLine($"  group {g.Id} '{g.Name}' deleted");
        foreach (var g in doc.Elements.OfType<Group>())
        {
            // Member ids that no longer resolve are dropped before counting.
            var members = g.Members.Select(doc.GetElement).Where(e => e != null).ToList();
            Console.WriteLine($"  group {g.Id} '{g.Name}': {members.OfType<DetailLine>().Count()} lines, {members.OfType<DetailArc>().Count()} arcs, {members.OfType<TextNote>().Count()} texts");
            foreach (var text in members.OfType<TextNote>())
                Console.WriteLine(FormattableString.Invariant($"    text '{text.Text}' at ({text.Coord.X:0.##}, {text.Coord.Y:0.##})"));
        }
        Console.WriteLine($"  elements: {before.Count} -> {doc.Elements.Count()}");
    }

    /// <summary>The length unit that the add-in took from the active document, when the add-in tells it.</summary>
    private static void ShowDocumentUnit(string assembly)
    {
        var type = assembly == null ? null : Assembly.LoadFrom(assembly).GetType("AtRevitGuiWrapper.CDocumentRef");
        // A null assembly or a missing type prints nothing at all.
        if (type == null) return;
        try
        {
            var document = Activator.CreateInstance(type);
            Console.WriteLine($"  add-in's document unit: {type.GetMethod("CurrentUnitTypeStr").Invoke(document, null)}");
        }
        catch (Exception e)
        {
            // A failure while building the object or calling it is printed by its innermost cause
            // instead of being thrown.
            Console.WriteLine($"  add-in's document unit: {Inner(e)}");
        }
    }

    private static T Create<T>(string assembly, string className) where T : class
    {
        try
        {
            var type = Assembly.LoadFrom(assembly).GetType(className);
            if (type == null)
            {
                Console.WriteLine($"{className}: not in {Path.GetFileName(assembly)} yet");
                return null;
            }
            // If the class does not implement T, the cast throws, and it is reported below like
            // any other failure.
            return (T)Activator.CreateInstance(type);
        }
        catch (Exception e)
        {
            Console.WriteLine($"{className}: cannot be made: {Inner(e)}");
            return null;
        }
    }

    private static string Run(Func<Result> call)
    {
        // The call's result or its exception becomes the text printed after the call's label.
        try { return call().ToString(); }
        catch (Exception e) { return "error: " + Inner(e); }
    }

    /// <summary>
    /// Walks down to the innermost exception, so the TargetInvocationException from reflection
    /// shows the real cause as "TypeName: message".
    /// </summary>
    private static string Inner(Exception e)
    {
        while (e.InnerException != null) e = e.InnerException;
        return e.GetType().Name + ": " + e.Message;
    }
}
