// Plain stand-in for the CAD host's API (the assembly RevitAPI): only the types and members that the
// plug-in calls. The application records the ribbon tabs, panels and buttons made, raises its events
// and calls the registered updaters; a document holds elements and transactions; a selection returns
// the elements that the host's user picks (the example sets them). It is not the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }
    public enum RegenerationOption { Manual }
    public enum JournalingMode { UsingCommandData, NoCommandData }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        /// <summary>
        /// The mode is dropped in this stub, unlike Revit's attribute, which keeps it in its Mode
        /// property.
        /// </summary>
        public TransactionAttribute(TransactionMode mode) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class JournalingAttribute : Attribute
    {
        public JournalingAttribute(JournalingMode mode) { }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Events;

    /// <summary>The product editions; the add-in skips Structure (1) and MEP (2).</summary>
    public enum ProductType { Architecture, Structure, MEP, LT, Vasari }

    public class Application
    {
        public ProductType Product { get; set; } = ProductType.Architecture;
        public string VersionNumber { get; set; } = "2014";
    }

    public class ControlledApplication
    {
        private readonly Application m_app;
        public ControlledApplication(Application app) { m_app = app; }
        public ProductType Product => m_app.Product;
        public string VersionNumber => m_app.VersionNumber;
        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;
        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened;
        public event EventHandler<DocumentCreatedEventArgs> DocumentCreated;

        /// <summary>
        /// These raisers exist only in this stub, where the example plays the host; in Revit the
        /// host itself raises the three events.
        /// </summary>
        public void RaiseDocumentOpened(Document doc) => DocumentOpened?.Invoke(this, new DocumentOpenedEventArgs(doc));
        public void RaiseDocumentCreated(Document doc) => DocumentCreated?.Invoke(this, new DocumentCreatedEventArgs(doc));
        public void RaiseDocumentChanged(Document doc, ICollection<ElementId> modified) => DocumentChanged?.Invoke(this, new DocumentChangedEventArgs(doc, modified));
    }
}

namespace Autodesk.Revit.DB
{
    public class AddInId
    {
        public AddInId(Guid id) { Guid = id; }
        public Guid Guid { get; }
    }

    /// <summary>
    /// Equals and GetHashCode compare the integer value, but == and != stay reference comparisons
    /// in this stub, unlike Revit's ElementId, which defines both operators by value.
    /// </summary>
    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
        public bool Equals(ElementId other) => other != null && other.IntegerValue == IntegerValue;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => IntegerValue;
        public override string ToString() => IntegerValue.ToString();
    }

    /// <summary>Any change counts; the stand-in has one kind of change.</summary>
    public class ChangeType { }

    public class Element
    {
        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; }
        public string Name { get; set; } = "";
        public static ChangeType GetChangeTypeAny() => new ChangeType();

        private readonly Dictionary<Guid, Autodesk.Revit.DB.ExtensibleStorage.Entity> m_entities = new Dictionary<Guid, Autodesk.Revit.DB.ExtensibleStorage.Entity>();
        /// <summary>Keeps the entity on the element, in place of one of the same schema.</summary>
        public void SetEntity(Autodesk.Revit.DB.ExtensibleStorage.Entity entity) => m_entities[entity.Schema.GUID] = entity;
        /// <summary>The element's entity of the schema; an invalid entity when it has none.</summary>
        public Autodesk.Revit.DB.ExtensibleStorage.Entity GetEntity(Autodesk.Revit.DB.ExtensibleStorage.Schema schema) =>
            m_entities.TryGetValue(schema.GUID, out var entity) ? entity : new Autodesk.Revit.DB.ExtensibleStorage.Entity();
    }

    /// <summary>The document's elements of one class.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document m_doc;
        private Type m_class = typeof(Element);
        public FilteredElementCollector(Document document) { m_doc = document; }
        public FilteredElementCollector OfClass(Type type) { m_class = type; return this; }
        /// <summary>
        /// With no OfClass call this stub lists every element, unlike Revit, which throws when a
        /// collector with no filter is iterated; the list is taken when iteration starts, so
        /// deleting elements while iterating does not disturb it.
        /// </summary>
        public IEnumerator<Element> GetEnumerator() => m_doc.Elements.Where(e => m_class.IsInstanceOfType(e)).ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ElementSet : List<Element> { }

    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    /// <summary>Passes the elements driven by a curve: lines and arcs.</summary>
    public class ElementIsCurveDrivenFilter : ElementFilter
    {
        public override bool PassesFilter(Element element) => element is CurveElement;
    }

    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public override string ToString() => $"({X:0.###}, {Y:0.###}, {Z:0.###})";
    }

    public abstract class GeometryObject { }

    public class Reference
    {
        public Reference(Element element) { ElementId = element.Id; }
        public ElementId ElementId { get; }
    }

    public abstract class Curve : GeometryObject
    {
        public bool IsBound { get; protected set; } = true;
        /// <summary>
        /// This stub returns an end even after MakeUnbound, unlike Revit, which throws for the end
        /// of an unbound curve.
        /// </summary>
        public abstract XYZ GetEndPoint(int index);
        /// <summary>Drops the curve's ends: an unbound arc is a full circle.</summary>
        public void MakeUnbound() { IsBound = false; }
    }

    public class Line : Curve
    {
        private readonly XYZ m_start, m_end;
        private Line(XYZ start, XYZ end) { m_start = start; m_end = end; }
        /// <summary>
        /// Any two points are taken here, even equal ones, unlike Revit, which throws when the line
        /// is shorter than its short-curve tolerance.
        /// </summary>
        public static Line CreateBound(XYZ start, XYZ end) => new Line(start, end);
        public override XYZ GetEndPoint(int index) => index == 0 ? m_start : m_end;
    }

    public class Arc : Curve
    {
        private Arc(XYZ center, double radius, double startAngle, double endAngle)
        {
            Center = center; Radius = radius; StartAngle = startAngle; EndAngle = endAngle;
        }
        public XYZ Center { get; }
        public double Radius { get; }
        public double StartAngle { get; }
        public double EndAngle { get; }
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle) => new Arc(center, radius, startAngle, endAngle);
        public override XYZ GetEndPoint(int index)
        {
            double a = index == 0 ? StartAngle : EndAngle;
            return new XYZ(Center.X + Radius * Math.Cos(a), Center.Y + Radius * Math.Sin(a), Center.Z);
        }
    }

    public class CurveElement : Element
    {
        public Curve GeometryCurve { get; set; }
    }

    public class DetailCurve : CurveElement { }
    public class DetailLine : DetailCurve { }
    public class DetailArc : DetailCurve { }

    public class TextNote : Element
    {
        public XYZ Coord { get; set; }
        public string Text { get; set; } = "";
    }

    public class Group : Element
    {
        public List<ElementId> Members { get; } = new List<ElementId>();
    }

    public class View : Element { }

    public enum DisplayUnitType
    {
        DUT_METERS, DUT_CENTIMETERS, DUT_MILLIMETERS, DUT_DECIMAL_FEET, DUT_FEET_FRACTIONAL_INCHES,
        DUT_FRACTIONAL_INCHES, DUT_DECIMAL_INCHES, DUT_METERS_CENTIMETERS,
    }

    public enum GraphicsStyleType { Projection }

    public class Color
    {
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
    }

    public class GraphicsStyle : Element
    {
        public Category GraphicsStyleCategory { get; internal set; }
    }

    public class CategoryNameMap : Dictionary<string, Category>
    {
        public bool Contains(string name) => ContainsKey(name);
    }

    /// <summary>A category and its subcategories (line styles are subcategories of Lines).</summary>
    public class Category
    {
        private readonly GraphicsStyle m_style;
        public Category(string name, Category parent)
        {
            Name = name; Parent = parent;
            m_style = new GraphicsStyle { Name = name, GraphicsStyleCategory = this };
        }
        public string Name { get; }
        public Category Parent { get; }
        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();
        public Color LineColor { get; set; }
        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType type) => m_style;
    }

    public class Categories
    {
        /// <summary>
        /// An existing name is replaced here and no transaction is needed, unlike Revit, which
        /// throws for a duplicate subcategory name and for a change outside a transaction.
        /// </summary>
        public Category NewSubcategory(Category parent, string name)
        {
            var sub = new Category(name, parent);
            parent.SubCategories[name] = sub;
            return sub;
        }
    }


    public enum FailureSeverity { None, Warning }
    public enum FailureProcessingResult { Continue }

    public class FailureDefinitionId
    {
        public FailureDefinitionId(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
        public override bool Equals(object obj) => obj is FailureDefinitionId other && other.Guid == Guid;
        public override int GetHashCode() => Guid.GetHashCode();
        public static bool operator ==(FailureDefinitionId a, FailureDefinitionId b) => Equals(a, b);
        public static bool operator !=(FailureDefinitionId a, FailureDefinitionId b) => !Equals(a, b);
    }

    public static class BuiltInFailures
    {
        public static class GroupFailures
        {
            public static FailureDefinitionId AtomViolationWhenOnePlaceInstance { get; } = new FailureDefinitionId(new Guid("11111111-0000-0000-0000-000000000001"));
        }
    }

    public class FailureMessageAccessor
    {
        private readonly FailureDefinitionId m_id;
        public FailureMessageAccessor(FailureDefinitionId id, FailureSeverity severity) { m_id = id; Severity = severity; }
        public FailureSeverity Severity { get; }
        public FailureDefinitionId GetFailureDefinitionId() => m_id;
    }

    public class FailuresAccessor
    {
        private readonly List<FailureMessageAccessor> m_messages;
        public FailuresAccessor(List<FailureMessageAccessor> messages) { m_messages = messages; }
        public IList<FailureMessageAccessor> GetFailureMessages(FailureSeverity severity) => m_messages.Where(m => m.Severity == severity).ToList();
        public void DeleteWarning(FailureMessageAccessor message) => m_messages.Remove(message);
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public class FailureHandlingOptions
    {
        public IFailuresPreprocessor Preprocessor { get; private set; }
        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor) { Preprocessor = preprocessor; return this; }
    }

    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed }

    /// <summary>Changes made while it is started are committed or rolled back as one.</summary>
    public class Transaction : IDisposable
    {
        private readonly Document m_doc;
        private FailureHandlingOptions m_options = new FailureHandlingOptions();
        public Transaction(Document doc, string name) { m_doc = doc; Name = name; }
        public string Name { get; }
        public TransactionStatus Status { get; private set; }
        public FailureHandlingOptions GetFailureHandlingOptions() => m_options;
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => m_options = options;
        public TransactionStatus Start() { Status = m_doc.Begin(this); return Status; }
        public TransactionStatus Commit() { Status = m_doc.End(this, true, m_options.Preprocessor); return Status; }
        public TransactionStatus RollBack() { Status = m_doc.End(this, false, null); return Status; }
        public void Dispose() { if (Status == TransactionStatus.Started) RollBack(); }
    }

    /// <summary>Holds elements by id; changes need a started transaction.</summary>
    public partial class Document
    {
        private readonly Dictionary<int, Element> m_elements = new Dictionary<int, Element>();
        private int m_nextId = 1;
        private Transaction m_current;
        private List<Element> m_added, m_removed;
        private HashSet<ElementId> m_modified;

        public Document(Autodesk.Revit.ApplicationServices.Application app, string title) { Application = app; Title = title; }
        public Autodesk.Revit.ApplicationServices.Application Application { get; }
        public string Title { get; }
        public View ActiveView { get; set; }
        public IEnumerable<Element> Elements => m_elements.Values;
        public List<string> TransactionLog { get; } = new List<string>();
        public List<FailureMessageAccessor> PendingFailures { get; } = new List<FailureMessageAccessor>();
        /// <summary>Set by the host application: called with the ids that a committed transaction modified.</summary>
        public Action<Document, ICollection<ElementId>> Committed { get; set; }

        public Element GetElement(ElementId id) => id != null && m_elements.TryGetValue(id.IntegerValue, out var e) ? e : null;

        /// <summary>
        /// Adding needs no started transaction in this stub, unlike creation in Revit; an element
        /// added outside a transaction is not in m_added, so no rollback removes it.
        /// </summary>
        public T Add<T>(T element) where T : Element
        {
            element.Document = this;
            element.Id = new ElementId(m_nextId++);
            m_elements[element.Id.IntegerValue] = element;
            m_added?.Add(element);
            return element;
        }

        public void Delete(ElementId id)
        {
            if (m_current == null) throw new InvalidOperationException("Modifying a document needs a started transaction.");
            if (m_elements.TryGetValue(id.IntegerValue, out var e)) { m_elements.Remove(id.IntegerValue); m_removed.Add(e); }
            // A group goes with its members.
            if (e is Group group) foreach (var member in group.Members) Delete(member);
        }

        /// <summary>Marks an element as changed (the host's user edited it).</summary>
        public void MarkModified(ElementId id)
        {
            if (m_current == null) throw new InvalidOperationException("Modifying a document needs a started transaction.");
            m_modified.Add(id);
        }

        internal TransactionStatus Begin(Transaction t)
        {
            if (m_current != null) throw new InvalidOperationException("A transaction is already started.");
            m_current = t; m_added = new List<Element>(); m_removed = new List<Element>(); m_modified = new HashSet<ElementId>();
            return TransactionStatus.Started;
        }

        internal TransactionStatus End(Transaction t, bool commit, IFailuresPreprocessor preprocessor)
        {
            if (m_current != t) throw new InvalidOperationException("The transaction is not started.");
            if (!commit)
            {
                foreach (var e in m_added) m_elements.Remove(e.Id.IntegerValue);
                foreach (var e in m_removed) m_elements[e.Id.IntegerValue] = e;
            }
            else if (preprocessor != null && PendingFailures.Count > 0)
            {
                preprocessor.PreprocessFailures(new FailuresAccessor(PendingFailures));
            }
            var modified = m_modified;
            m_current = null; m_added = m_removed = null; m_modified = null;
            if (!commit) return TransactionStatus.RolledBack;
            TransactionLog.Add(t.Name);
            // The updaters run here after the transaction is cleared, so any change they make
            // needs its own transaction, unlike Revit, which runs updaters inside the committing
            // transaction.
            if (modified.Count > 0) Committed?.Invoke(this, modified);
            return TransactionStatus.Committed;
        }
    }

    public enum ChangePriority { Annotations = 14 }

    public class UpdaterId
    {
        public UpdaterId(AddInId addInId, Guid guid) { AddInId = addInId; Guid = guid; }
        public AddInId AddInId { get; }
        public Guid Guid { get; }
    }

    public class UpdaterData
    {
        private readonly ICollection<ElementId> m_modified;
        public UpdaterData(Document doc, ICollection<ElementId> modified) { m_doc = doc; m_modified = modified; }
        private readonly Document m_doc;
        public Document GetDocument() => m_doc;
        public ICollection<ElementId> GetModifiedElementIds() => m_modified;
    }

    public interface IUpdater
    {
        void Execute(UpdaterData data);
        UpdaterId GetUpdaterId();
        string GetUpdaterName();
        string GetAdditionalInformation();
        ChangePriority GetChangePriority();
    }

    /// <summary>The updaters and their triggers; the host calls an updater for the modified elements that pass its filter.</summary>
    public static partial class UpdaterRegistry
    {
        private class Entry { public IUpdater Updater; public bool Optional; public List<ElementFilter> Filters = new List<ElementFilter>(); }
        private static readonly List<Entry> s_entries = new List<Entry>();

        /// <summary>
        /// A second registration of the same updater adds a second entry here, unlike Revit, which
        /// throws for an id already registered.
        /// </summary>
        public static void RegisterUpdater(IUpdater updater, bool isOptional) => s_entries.Add(new Entry { Updater = updater, Optional = isOptional });

        /// <summary>
        /// The updater is found by reference, so the id must be the very object its GetUpdaterId
        /// returns, and First throws when none matches; the change type is ignored, so every
        /// trigger fires on modification only, unlike Revit, which uses the given change type.
        /// </summary>
        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change) => s_entries.First(e => e.Updater.GetUpdaterId() == id).Filters.Add(filter);

        /// <summary>Host side: runs every updater whose trigger passes one of the modified elements.</summary>
        public static void Run(Document doc, ICollection<ElementId> modified)
        {
            foreach (var e in s_entries.ToList())
            {
                // Only ids marked modified reach an updater here; added and deleted elements never
                // trigger it, and an id whose element is gone passes no filter.
                var hit = modified.Where(id => e.Filters.Any(f => doc.GetElement(id) is Element el && f.PassesFilter(el))).ToList();
                if (hit.Count > 0) e.Updater.Execute(new UpdaterData(doc, hit));
            }
        }

        public static void Clear() => s_entries.Clear();
    }

    public class Rectangle
    {
        public Rectangle(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly Document m_doc;
        private readonly ICollection<ElementId> m_modified;
        public DocumentChangedEventArgs(Document doc, ICollection<ElementId> modified) { m_doc = doc; m_modified = modified; }
        public Document GetDocument() => m_doc;
        public ICollection<ElementId> GetModifiedElementIds() => m_modified;
    }

    public class DocumentOpenedEventArgs : EventArgs
    {
        public DocumentOpenedEventArgs(Document doc) { Document = doc; }
        public Document Document { get; }
    }

    public class DocumentCreatedEventArgs : EventArgs
    {
        public DocumentCreatedEventArgs(Document doc) { Document = doc; }
        public Document Document { get; }
    }
}

namespace Autodesk.Revit.UI
{
    using Autodesk.Revit.ApplicationServices;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI.Events;

    public enum Result { Failed = -1, Succeeded = 0 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class PushButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
            // The assembly name is dropped in this stub, unlike Revit's PushButtonData, which
            // keeps it to load the command.
            Name = name; Text = text; ClassName = className;
        }
        public string Name { get; }
        public string Text { get; }
        public string ClassName { get; }
    }

    public class PushButton
    {
        internal PushButton(PushButtonData data) { Data = data; }
        public PushButtonData Data { get; }
        public string Name => Data.Name;
        public string ToolTip { get; set; }
        /// <summary>An image; the stand-in keeps it as it is given.</summary>
        public object LargeImage { get; set; }
        public object ToolTipImage { get; set; }
    }

    public class RibbonPanel
    {
        internal RibbonPanel(string name) { Name = name; }
        public string Name { get; }
        public List<PushButton> Items { get; } = new List<PushButton>();
        public object AddItem(PushButtonData data)
        {
            var button = new PushButton(data);
            Items.Add(button);
            return button;
        }
    }

    /// <summary>What the host hands to an application at startup; it keeps the tabs and panels made.</summary>
    public class UIControlledApplication
    {
        public UIControlledApplication(UIApplication app, AddInId addInId)
        {
            UIApplication = app; ActiveAddInId = addInId; ControlledApplication = new ControlledApplication(app.Application);
        }
        public UIApplication UIApplication { get; }
        public AddInId ActiveAddInId { get; }
        public ControlledApplication ControlledApplication { get; }
        public List<string> Tabs { get; } = new List<string>();
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
        public event EventHandler<ViewActivatedEventArgs> ViewActivated;

        public void CreateRibbonTab(string tabName)
        {
            if (Tabs.Contains(tabName)) throw new ArgumentException("The tab exists already: " + tabName);
            Tabs.Add(tabName);
        }

        /// <summary>
        /// A panel name already used on the tab is accepted here, unlike Revit, which throws for a
        /// duplicate panel.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!Tabs.Contains(tabName)) throw new ArgumentException("No such tab: " + tabName);
            var panel = new RibbonPanel(panelName);
            Panels.Add(panel);
            return panel;
        }

        public void RaiseViewActivated(Document doc, View previous, View current) => ViewActivated?.Invoke(this, new ViewActivatedEventArgs(doc, previous, current));
    }

    public class UIApplication
    {
        public UIApplication(Application app) { Application = app; }
        public Application Application { get; }
        public UIDocument ActiveUIDocument { get; set; }
        /// <summary>
        /// A fixed window of 1280 by 800 pixels unless the example sets another; Revit reports the
        /// real main window.
        /// </summary>
        public Autodesk.Revit.DB.Rectangle MainWindowExtents { get; set; } = new Autodesk.Revit.DB.Rectangle(0, 0, 1280, 800);
    }

    public class UIDocument
    {
        public UIDocument(Document doc) { Document = doc; Selection = doc.UiSelection ?? (doc.UiSelection = new Selection.Selection(doc)); }
        public Document Document { get; }
        public Selection.Selection Selection { get; }
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication app) { Application = app; }
        public UIApplication Application { get; }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    using Autodesk.Revit.DB;

    /// <summary>Returns what the host's user picks: the example queues the picks beforehand.</summary>
    public partial class Selection
    {
        private readonly Document m_doc;
        public Selection(Document doc) { m_doc = doc; }
        public Queue<ElementId> PickedElements { get; } = new Queue<ElementId>();
        public Queue<XYZ> PickedPoints { get; } = new Queue<XYZ>();
    }
}

namespace Autodesk.Revit.UI.Events
{
    using Autodesk.Revit.DB;

    public class ViewActivatedEventArgs : EventArgs
    {
        /// <summary>
        /// The previous view is dropped in this stub, unlike Revit's arguments, which also carry
        /// the previously active view.
        /// </summary>
        public ViewActivatedEventArgs(Document doc, View previous, View current) { Document = doc; CurrentActiveView = current; }
        public Document Document { get; }
        public View CurrentActiveView { get; }
    }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    /// <summary>A data layout that elements can carry (entities).</summary>
    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> s_schemas = new Dictionary<Guid, Schema>();
        /// <summary>
        /// The name and fields are ignored and a later schema of the same GUID replaces the earlier
        /// in Lookup, unlike Revit, where a schema is built from its fields and Set or Get of an
        /// unknown field throws.
        /// </summary>
        public Schema(Guid guid, string name, IEnumerable<string> fields) { GUID = guid; s_schemas[guid] = this; }
        public Guid GUID { get; }
        public static Schema Lookup(Guid guid) => s_schemas.TryGetValue(guid, out var s) ? s : null;
    }

    /// <summary>The values of one schema on one element.</summary>
    public partial class Entity
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        public Entity(Schema schema) { Schema = schema; }
        /// <summary>An invalid entity (of no schema).</summary>
        public Entity() { }
        public Schema Schema { get; }
        public bool IsValid() => Schema != null;
        /// <summary>
        /// An unknown field gives the type's default value here, unlike Revit, which throws; a
        /// stored value of another type throws InvalidCastException.
        /// </summary>
        public T Get<T>(string field) => m_values.TryGetValue(field, out var v) ? (T)v : default(T);
        public void Set<T>(string field, T value) => m_values[field] = value;
    }
}

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>Imported by the plug-in; nothing of it is used.</summary>
    public enum StructuralType { NonStructural }
}

// The document's units, failures posted by an updater and the list of registered updaters (the application's
// document state and its updater).
namespace Autodesk.Revit.DB
{
    public enum UnitType { UT_Length }

    public class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits) { DisplayUnits = displayUnits; }
        public DisplayUnitType DisplayUnits { get; set; }
    }

    /// <summary>How a document shows its values; lengths start in decimal feet.</summary>
    public class Units
    {
        private readonly Dictionary<UnitType, FormatOptions> m_options = new Dictionary<UnitType, FormatOptions>
        {
            [UnitType.UT_Length] = new FormatOptions(DisplayUnitType.DUT_DECIMAL_FEET),
        };
        public FormatOptions GetFormatOptions(UnitType unitType) => m_options[unitType];
        public void SetFormatOptions(UnitType unitType, FormatOptions options) => m_options[unitType] = options;
    }

    public partial class Document
    {
        private Units m_units = new Units();
        public Units GetUnits() => m_units;

        /// <summary>Queues the failure for the end of the transaction, with the severity of its definition.</summary>
        public void PostFailure(FailureMessage message)
        {
            // No started transaction is checked here, unlike Revit, where posting a failure needs
            // one; an undefined id throws from GetSeverity.
            PendingFailures.Add(new FailureMessageAccessor(message.GetFailureDefinitionId(), FailureDefinition.GetSeverity(message.GetFailureDefinitionId())));
        }
    }

    public class FailureMessage
    {
        private readonly FailureDefinitionId m_id;
        public FailureMessage(FailureDefinitionId id) { m_id = id; }
        public FailureDefinitionId GetFailureDefinitionId() => m_id;
    }

    /// <summary>The failures an application defines at start-up.</summary>
    public class FailureDefinition
    {
        private static readonly Dictionary<FailureDefinitionId, FailureDefinition> s_registry = new Dictionary<FailureDefinitionId, FailureDefinition>();
        private FailureDefinition(FailureSeverity severity, string messageString) { Severity = severity; MessageString = messageString; }
        public FailureSeverity Severity { get; }
        public string MessageString { get; }

        /// <summary>
        /// A definition can be made at any time here, unlike Revit, which allows it only while the
        /// application starts up.
        /// </summary>
        public static FailureDefinition CreateFailureDefinition(FailureDefinitionId id, FailureSeverity severity, string messageString)
        {
            if (s_registry.ContainsKey(id)) throw new ArgumentException("The failure is defined already.");
            return s_registry[id] = new FailureDefinition(severity, messageString);
        }

        /// <summary>The text of a defined failure (what the host shows).</summary>
        public static string GetMessage(FailureDefinitionId id) => s_registry.TryGetValue(id, out var definition) ? definition.MessageString : id.Guid.ToString();

        internal static FailureSeverity GetSeverity(FailureDefinitionId id)
        {
            if (!s_registry.TryGetValue(id, out var definition)) throw new ArgumentException("The failure is not defined.");
            return definition.Severity;
        }
    }

    /// <summary>What the host tells of a registered updater; Triggers names the filter of each trigger.</summary>
    public class UpdaterInfo
    {
        public string UpdaterName { get; internal set; }
        public bool IsOptional { get; internal set; }
        public IList<string> Triggers { get; internal set; }
    }

    public static partial class UpdaterRegistry
    {
        public static IList<UpdaterInfo> GetRegisteredUpdaterInfos() => s_entries.Select(e => new UpdaterInfo
        {
            UpdaterName = e.Updater.GetUpdaterName(),
            IsOptional = e.Optional,
            Triggers = e.Filters.Select(f => f.GetType().Name).ToList(),
        }).ToList();
    }
}

// ---- The host's internal proxies and the public types that the plug-in's marshalling layer (src/Module1.Conversions.cs) converts.
// A proxy wraps its public object and hands it back; the other types carry only what the marshalling reads.

namespace Autodesk.Revit.Proxy
{
    /// <summary>The host's internal side of a public API object: it wraps the public object and hands it back.</summary>
    public abstract class ObjectProxy
    {
        protected ObjectProxy(object publicObject) { PublicObject = publicObject; }
        public object PublicObject { get; }
    }
}

namespace Autodesk.Revit.Proxy.DB
{
    public class DocumentProxy : ObjectProxy { public DocumentProxy(Autodesk.Revit.DB.Document document) : base(document) { } }
    public class UnitsProxy : ObjectProxy { public UnitsProxy(Autodesk.Revit.DB.Units units) : base(units) { } }
    public class ExternalResourceLoadDataProxy : ObjectProxy { public ExternalResourceLoadDataProxy(Autodesk.Revit.DB.ExternalResourceLoadData data) : base(data) { } }
    /// <summary>Numbered as the public ExternalResourceUIBrowseResultType.</summary>
    public enum ExternalResourceUIBrowseResultTypeProxy { }
}

namespace Autodesk.Revit.Proxy.DB.ExtensibleStorage
{
    public class EntityProxy : ObjectProxy { public EntityProxy(Autodesk.Revit.DB.ExtensibleStorage.Entity entity) : base(entity) { } }
}

namespace Autodesk.Revit.Proxy.DB.Mechanical
{
    public class DuctFittingAndAccessoryDataProxy : ObjectProxy { public DuctFittingAndAccessoryDataProxy(Autodesk.Revit.DB.Mechanical.DuctFittingAndAccessoryData data) : base(data) { } }
}

namespace Autodesk.Revit.Proxy.DB.Plumbing
{
    public class PipeFittingAndAccessoryDataProxy : ObjectProxy { public PipeFittingAndAccessoryDataProxy(Autodesk.Revit.DB.Plumbing.PipeFittingAndAccessoryData data) : base(data) { } }
}

namespace Autodesk.Revit.Proxy.UI.Mechanical
{
    public class DuctFittingAndAccessoryPressureDropUIDataProxy : ObjectProxy { public DuctFittingAndAccessoryPressureDropUIDataProxy(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData data) : base(data) { } }
    public class DuctFittingAndAccessoryPressureDropUIDataItemProxy : ObjectProxy { public DuctFittingAndAccessoryPressureDropUIDataItemProxy(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem item) : base(item) { } }
}

namespace Autodesk.Revit.Proxy.UI.Plumbing
{
    public class PipeFittingAndAccessoryPressureDropUIDataProxy : ObjectProxy { public PipeFittingAndAccessoryPressureDropUIDataProxy(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData data) : base(data) { } }
}

namespace Autodesk.Revit.DB
{
    using Autodesk.Revit.Proxy.DB;

    public partial class Document
    {
        public DocumentProxy getProxy() => new DocumentProxy(this);
    }

    public class ElementType : Element { }
    public class TableView : View { }
    public class FabricationServiceButton { }
    public enum SectionType { }
    public enum ExternalResourceUIBrowseResultType { }

    public class ExternalResourceLoadData
    {
        public ExternalResourceLoadDataProxy getProxy() => new ExternalResourceLoadDataProxy(this);
    }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    using Autodesk.Revit.Proxy.DB.ExtensibleStorage;

    public partial class Entity
    {
        public EntityProxy getProxy() => new EntityProxy(this);
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctFittingAndAccessoryData { }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public class PipeFittingAndAccessoryData { }
}

namespace Autodesk.Revit.UI
{
    public class DockablePaneId
    {
        public DockablePaneId(Guid guid) { Guid = guid; }
        public Guid Guid { get; }
    }

    /// <summary>A rectangle on the screen, in pixels (the same sides as the document rectangle).</summary>
    public class Rectangle : Autodesk.Revit.DB.Rectangle
    {
        public Rectangle(int left, int top, int right, int bottom) : base(left, top, right, bottom) { }
    }

    public class DockablePane { }
    public class DockablePaneState { }
    public class PromptForFamilyInstancePlacementOptions { }
    public class UISaveAsOptions { }
    public enum DockPosition { }
    public enum DoubleClickTarget { }
    public enum DoubleClickAction { }
    public enum SetupEnergySimulationDialogResult { }
    public enum UITheme { }
}

namespace Autodesk.Revit.UI.Mechanical
{
    using Autodesk.Revit.Proxy.UI.Mechanical;

    public class DuctFittingAndAccessoryPressureDropUIData
    {
        public DuctFittingAndAccessoryPressureDropUIDataProxy getProxy() => new DuctFittingAndAccessoryPressureDropUIDataProxy(this);
    }

    public class DuctFittingAndAccessoryPressureDropUIDataItem { }
}

namespace Autodesk.Revit.UI.Plumbing
{
    using Autodesk.Revit.Proxy.UI.Plumbing;

    public class PipeFittingAndAccessoryPressureDropUIData
    {
        public PipeFittingAndAccessoryPressureDropUIDataProxy getProxy() => new PipeFittingAndAccessoryPressureDropUIDataProxy(this);
    }
}

// Picking, as the path commands ask the user: the elements the example queued are the user's picks.
namespace Autodesk.Revit.UI.Selection
{
    using System.Collections.Generic;
    using Autodesk.Revit.DB;

    public enum ObjectType { Element }

    public partial class Selection
    {
        /// <summary>The elements the user picks, until the user finishes (here: all queued picks; none when none was queued).</summary>
        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt)
        {
            var picks = new List<Reference>();
            // When nothing is queued the result is an empty list, unlike Revit, which throws
            // OperationCanceledException when the user cancels the pick.
            while (PickedElements.Count > 0)
            {
                picks.Add(new Reference(m_doc.GetElement(PickedElements.Dequeue())));
            }
            return picks;
        }
    }
}

// Picking a point, as the insert profile command asks the user: the points the example queued are the user's picks. The
// picks belong to the document's window, so every UIDocument of a document shares its selection.
namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        internal Autodesk.Revit.UI.Selection.Selection UiSelection;
    }
}

namespace Autodesk.Revit.UI.Selection
{
    using Autodesk.Revit.DB;

    public partial class Selection
    {
        /// <summary>The point the user picks next (the first queued point).</summary>
        public XYZ PickPoint(string statusPrompt) => PickedPoints.Dequeue();
    }
}
