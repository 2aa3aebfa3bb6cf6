using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace AtRevitCommands
{
	/// <summary>
	/// What the two path commands share: the user picks the path (detail lines and arcs of the active view, joined end
	/// to end in the order picked), the vehicle follows it forwards or in reverse, and the vehicle's outline at
	/// intervals and the envelope's two edges are drawn as detail lines of one group. The engine works in the vehicle
	/// library's meters, the host's model in feet.
	/// </summary>
	public unsafe partial class CPathFollow
	{
		/// <summary>The simulation step and the envelope's tolerance, in meters; an outline every 5 m of travel.</summary>
		private const double Step = 0.1, Tolerance = 0.05, OutlineInterval = 5.0;
		/// <summary>At most 2 degrees of an arc between two points of the path.</summary>
		private const double ArcStep = Math.PI / 90.0;

		internal static Result Run(UIDocument uiDoc, Ts.Engine.CAssembly* vehicle, SimulationData data, ref string message)
		{
			Document doc = uiDoc.Document;
			IList<Reference> picks = data.Reverse ? PickEvent(uiDoc) : uiDoc.Selection.PickObjects(ObjectType.Element, PathPrompt);
			data.Path = picks.Select(pick => pick.ElementId).ToList();
			return Simulate(doc, vehicle, data, null, ref message);
		}

		/// <summary>
		/// The vehicle run along the data's path and drawn as one group, which keeps the data; a regenerated
		/// simulation's group replaces the one it had (replaced), in the same transaction.
		/// </summary>
		internal static Result Simulate(Document doc, Ts.Engine.CAssembly* vehicle, SimulationData data, Element replaced, ref string message)
		{
			bool reverse = data.Reverse;
			List<(double X, double Y)> path = PathFromPicks(doc, data.Path);
			Ts.Engine.IMovementDescription* movement = Module1.NewPathFollow(reverse, path, Step, Tolerance);
			Ts.Engine.CTurnSimulation2d* simulation = Module1.NewTurnSimulation(data.SteeringLock, data.Articulation);
			Ts.Engine.CSweepParameter2d* sweep = (Ts.Engine.CSweepParameter2d*)Module1.@new(40);
			Module1.InitSweepParameter2d(sweep);
			Module1.ConfigureSweepParameter2d(sweep, true, 0.0, Tolerance, true);
			if (!Module1.RunPathFollow(simulation, vehicle, movement, sweep))
			{
				message = ErrorText(Module1.GetSimulationErrorCode(simulation, 0));
				return Result.Failed;
			}
			Element group = Draw(doc, Module1.GetFirstTurnSection(simulation), Module1.GetFirstEnvelope(simulation), reverse ? "Swept path (reverse)" : "Swept path (forward)", data, replaced);
			message = group.Name;
			return Result.Succeeded;
		}

		private static string ErrorText(int code)
		{
			switch (code)
			{
				case Module1.SimErrNoPath: return "No path: pick detail lines and arcs that join end to end.";
				case Module1.SimErrSteeringLock: return "The path turns more sharply than the steering lock allows.";
				default: return "The path bends the vehicle beyond its articulation limit.";
			}
		}

		private static double ToMeters(double feet) => Module1.ConvertLength(CGrUnits.eUnitType.Feet, feet, CGrUnits.eUnitType.Meters);

		private static double ToFeet(double meters) => Module1.ConvertLength(CGrUnits.eUnitType.Meters, meters, CGrUnits.eUnitType.Feet);

		/// <summary>
		/// The picked lines and arcs as one path, in meters: the first curve runs toward the second, each further
		/// curve starts at the end nearer the path's end so far. Other elements are left out.
		/// </summary>
		internal static List<(double X, double Y)> PathFromPicks(Document doc, IList<ElementId> picks)
		{
			var curves = new List<List<(double X, double Y)>>();
			byte* centreBuffer = stackalloc byte[24];
			CTsPoint* centre = (CTsPoint*)centreBuffer;
			foreach (ElementId pick in picks)
			{
				CGrElement* element = Module1.CreateNativeElement(null, doc.GetElement(pick));
				if (element == null)
				{
					continue;
				}
				byte* p = (byte*)element;
				var points = new List<(double X, double Y)>();
				switch ((CGrElement.ElementType)(*(int*)p))
				{
					case CGrElement.ElementType.grLine:
						points.Add((ToMeters(*(double*)(p + 128)), ToMeters(*(double*)(p + 136))));
						points.Add((ToMeters(*(double*)(p + 152)), ToMeters(*(double*)(p + 160))));
						break;
					case CGrElement.ElementType.Arc:
						Module1.GetArcCenter((ArcElement*)element, centre);
						double radius = Module1.GetArcRadius((ArcElement*)element);
						double start = *(double*)(p + 160), sweep = Module1.GetArcSweep((ArcElement*)element);
						int count = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweep) / ArcStep));
						for (int i = 0; i <= count; i++)
						{
							double angle = start + sweep * i / count;
							points.Add((ToMeters(*(double*)centre + radius * Math.Cos(angle)), ToMeters(*(double*)((byte*)centre + 8) + radius * Math.Sin(angle))));
						}
						break;
				}
				Module1.delete(element);
				if (points.Count > 0)
				{
					curves.Add(points);
				}
			}
			var path = new List<(double X, double Y)>();
			for (int c = 0; c < curves.Count; c++)
			{
				List<(double X, double Y)> curve = curves[c];
				if (c == 0)
				{
					if (curves.Count > 1 && NearestEnd(curve[0], curves[1]) < NearestEnd(curve[curve.Count - 1], curves[1]))
					{
						curve.Reverse();
					}
				}
				else
				{
					(double X, double Y) end = path[path.Count - 1];
					if (Distance(curve[curve.Count - 1], end) < Distance(curve[0], end))
					{
						curve.Reverse();
					}
					if (Distance(curve[0], end) < 1e-9)
					{
						curve.RemoveAt(0);
					}
				}
				path.AddRange(curve);
			}
			return path;
		}

		private static double Distance((double X, double Y) a, (double X, double Y) b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

		private static double NearestEnd((double X, double Y) a, List<(double X, double Y)> curve) => Math.Min(Distance(a, curve[0]), Distance(a, curve[curve.Count - 1]));

		/// <summary>A new graphics line from a to b (meters), drawn in feet; ends is native room for two points.</summary>
		private static CGrElement* NewLine((double X, double Y) a, (double X, double Y) b, CTsPoint* ends)
		{
			CGrLine* line = (CGrLine*)Module1.@new(176);
			*(int*)line = (int)CGrElement.ElementType.grLine;
			((byte*)line)[96] = 1;
			Module1.SetPoint3(ends, ToFeet(a.X), ToFeet(a.Y), 0.0);
			Module1.SetPoint3((CTsPoint*)((byte*)ends + 24), ToFeet(b.X), ToFeet(b.Y), 0.0);
			Module1.SetLineEndpoints(line, ends, (CTsPoint*)((byte*)ends + 24));
			return (CGrElement*)line;
		}

		/// <summary>
		/// Draws the run into the document in one transaction (the group warning suppressed): the outline of every
		/// unit at the start, every few meters of travel and at the end, and the envelope's two edges, all detail lines
		/// of one group (DrawGroup). The group keeps the simulation's data; a regenerated simulation's old group
		/// (replaced) is deleted in the same transaction.
		/// </summary>
		internal static Element Draw(Document doc, Ts.Engine.CTurnSectionSteering* section, Ts.Engine.CSweepEnvelope2d* envelope, string name, SimulationData data, Element replaced)
		{
			var lines = new List<IntPtr>();
			// Native room for a line's two ends.
			byte* scratch = (byte*)Module1.@new(48);
			Ts.Engine.CAssembly* assembly = Module1.TurnSteeringAssembly(section);
			int units = Module1.GetUnitCount(assembly);
			for (int k = 0; k < units; k++)
			{
				Ts.Engine.CAssemblyUnit* unit = (Ts.Engine.CAssemblyUnit*)*(int*)(*(int*)((byte*)assembly + 12) + k * 4);
				int positions = Module1.GetPositionCount(unit);
				int every = Math.Max(1, (int)Math.Round(OutlineInterval / Step));
				for (int i = 0; i < positions; i++)
				{
					if (i % every != 0 && i != positions - 1)
					{
						continue;
					}
					var corners = Module1.GetBodyOutline(unit, Module1.GetPositionAt(unit, i));
					for (int c = 0; c < 4; c++)
					{
						lines.Add((IntPtr)NewLine(corners[c], corners[(c + 1) % 4], (CTsPoint*)scratch));
					}
				}
			}
			std.PolylineVector* edges = Module1.GetSweepEnvelopePolylines(envelope);
			for (int e = 0; e < *Module1.GetSweepEnvelopeCountField(envelope); e++)
			{
				var points = Module1.GetPolylinePoints((CTsPolyline*)(*(int*)edges + e * 28));
				for (int i = 1; i < points.Count; i++)
				{
					lines.Add((IntPtr)NewLine(points[i - 1], points[i], (CTsPoint*)scratch));
				}
			}

			Element drawn = DrawGroup(doc, lines, replaced == null ? name : "Regenerate " + name, group =>
			{
				if (replaced != null)
				{
					doc.Delete(replaced.Id);
				}
				group.Name = name;
				data.Store(group);
			});
			foreach (IntPtr line in lines)
			{
				Module1.delete((void*)line);
			}
			Module1.delete(scratch);
			return drawn;
		}

		/// <summary>
		/// Draws the graphics elements into the document as one group, in one transaction of the name given with the
		/// group warning suppressed, through a graphics group and its host drawing context; what the caller does to the
		/// group drawn (inTransaction) is part of the transaction. The elements stay the caller's.
		/// </summary>
		internal static Element DrawGroup(Document doc, List<IntPtr> elements, string transactionName, Action<Element> inTransaction)
		{
			// Native room for one element pointer.
			int* item = (int*)Module1.@new(4);
			CGrGroup* group = (CGrGroup*)Module1.@new(144);
			*(int*)group = (int)CGrElement.ElementType.Group;
			((byte*)group)[96] = 1;
			int* members = (int*)((byte*)group + 120);
			members[0] = members[1] = (int)Module1.@new(elements.Count * 4);
			members[2] = members[0] + elements.Count * 4;
			foreach (IntPtr element in elements)
			{
				*item = (int)element;
				Module1.InsertElementPointer((ElementList*)members, (CGrElement**)item);
			}
			CGrRevitBlockDc* dc = (CGrRevitBlockDc*)Module1.@new(64);
			*(int*)((byte*)dc + 24) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(doc));
			*(int*)((byte*)dc + 56) = (int)group;

			Element drawn;
			using (Transaction transaction = new Transaction(doc, transactionName))
			{
				transaction.Start();
				FailureHandlingOptions options = transaction.GetFailureHandlingOptions();
				options.SetFailuresPreprocessor(new CSuppressGroupWarning());
				transaction.SetFailureHandlingOptions(options);
				drawn = Module1.GetBlockElement(dc);
				inTransaction(drawn);
				transaction.Commit();
			}

			Module1.FreeDocumentHandle((DocumentHandle*)((byte*)dc + 24));
			if (*(int*)((byte*)dc + 28) != 0)
			{
				Module1.FreeObjectHandle((UIDocumentHandle*)((byte*)dc + 28));
			}
			Module1.delete(dc);
			Module1.delete(members[0]);
			Module1.delete(group);
			Module1.delete(item);
			return drawn;
		}
	}
}
