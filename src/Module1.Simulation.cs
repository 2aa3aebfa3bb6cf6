using System;
using System.Collections.Generic;

/// <summary>
/// The swept-path engine: a vehicle (CAssembly) driven forwards or in reverse along a path, each unit a bicycle
/// (front pivot, rear pivot, heading), and the envelope its bodies sweep.
///
/// Layouts (32-bit, as their accessors read them; lengths in the vehicle's units, meters):
///   CTurnSimulation2d 132: vehicle 4, movement 8, steering lock 16 and articulation limit 24 (degrees), turn
///     sections 32, first positions 48, envelopes 64 (vectors of pointers), error handler (CErrHandler) 80.
///   CErrHandler 52: errors 0 (vector of 36-byte CError: code 0, step 4, message 8), title 24.
///   CMoveDescPathFollowForward 88: step length 8, tolerance 16, path 52 (CTsPolyline).
///   CMoveDescPathFollowBackward 100: step size 24, tolerance 32, path 72.
///   turn section (CTurnSectionBicyclePathFollowForward/Backward, a CTurnSectionSteering) 128: kind 0 (1 forward,
///     2 backward), movement 4, the vehicle's own assembly 8 (48 bytes, its units hold one position per step),
///     path 56, index 84, end of the led point 88, steering angle of each step (radians) 112.
///   first position (CTs2DBicycleFirstPositionFollowForward/Backward) 136: kind 0, part count 4, the parts' front
///     pivots 40, step 88, acceleration 96, distance 104, offset 112, heading 120, curvature 128.
///   CSweepEnvelope2d 24: edge count 4, edges 8 (polylines: [0] left, [1] right of the path).
///   CTsPolyline 28: type word 0, vertices 4 (24-byte points), settings 20.
///   unit details (CAsmUnitDrawDetails, as the vehicle library fills them): body front to front pivot 32, width 40,
///     length 48, wheelbase 64, rear connector to front pivot 88; assembly details (CAsmDetails): steering lock 24.
/// </summary>
internal unsafe partial class Module1
{
    internal const int SimErrNoPath = 1, SimErrSteeringLock = 2, SimErrArticulation = 3;
    internal const int SimForward = 1, SimBackward = 2;
    private const int SimUnitFrontToPivot = 32, SimUnitWidth = 40, SimUnitLength = 48, SimUnitWheelBase = 64,
        SimUnitRearConnector = 88, SimAsmSteeringLock = 24;

    /// <summary>Gives an empty vector (begin, end, capacity end) one block for count elements of size bytes.</summary>
    private static void SimReserve(void* vector, int count, int size)
    {
        int block = count == 0 ? 0 : (int)@new(count * size);
        ((int*)vector)[0] = block;
        ((int*)vector)[1] = block;
        ((int*)vector)[2] = block + count * size;
    }

    /// <summary>The next free slot of a vector reserved by SimReserve; the end moves on by size.</summary>
    private static byte* SimPushSlot(void* vector, int size)
    {
        byte* slot = (byte*)((int*)vector)[1];
        ((int*)vector)[1] += size;
        return slot;
    }

    /// <summary>Constructs a polyline in raw memory through the given points (z 0).</summary>
    internal static void ConstructPathPolyline(CTsPolyline* polyline, List<(double X, double Y)> points)
    {
        *(int*)polyline = 0;
        SimReserve((byte*)polyline + 4, points.Count, 24);
        foreach (var p in points)
        {
            SetPoint3((CTsPoint*)SimPushSlot((byte*)polyline + 4, 24), p.X, p.Y, 0.0);
        }
        *(long*)((byte*)polyline + 20) = 0;
    }

    internal static List<(double X, double Y)> GetPolylinePoints(CTsPolyline* polyline)
    {
        var points = new List<(double X, double Y)>();
        std.PointVector* vertices = (std.PointVector*)((byte*)polyline + 4);
        for (uint i = 0; i < PointListCount(vertices); i++)
        {
            CTsPoint* p = PointListAt(vertices, i);
            points.Add((*(double*)p, *(double*)((byte*)p + 8)));
        }
        return points;
    }

    /// <summary>A new movement for the path: forwards the front axle follows it, backwards the rear of the vehicle.</summary>
    internal static Ts.Engine.IMovementDescription* NewPathFollow(bool reverse, List<(double X, double Y)> path, double step, double tolerance)
    {
        if (reverse)
        {
            var backward = (Ts.Engine.CMoveDescPathFollowBackward*)@new(100);
            *(int*)backward = SimBackward;
            SetBackwardFollowStepSize(backward, step);
            SetBackwardFollowTolerance(backward, tolerance);
            ConstructPathPolyline(BackwardFollowPath(backward), path);
            return (Ts.Engine.IMovementDescription*)backward;
        }
        var forward = (Ts.Engine.CMoveDescPathFollowForward*)@new(88);
        *(int*)forward = SimForward;
        SetForwardFollowStepLength(forward, step);
        SetForwardFollowTolerance(forward, tolerance);
        ConstructPathPolyline(ForwardFollowPath(forward), path);
        return (Ts.Engine.IMovementDescription*)forward;
    }

    /// <summary>A new, empty simulation with the steering lock and articulation limit (degrees) it keeps to.</summary>
    internal static Ts.Engine.CTurnSimulation2d* NewTurnSimulation(double steeringLock, double articulation)
    {
        byte* simulation = (byte*)@new(132);
        *(double*)(simulation + 16) = steeringLock;
        *(double*)(simulation + 24) = articulation;
        SimReserve(simulation + 32, 1, 4);
        SimReserve(simulation + 48, 1, 4);
        SimReserve(simulation + 64, 1, 4);
        SimReserve(simulation + 80, 1, 36);
        *(int*)(simulation + 80 + 24 + 20) = 7;
        return (Ts.Engine.CTurnSimulation2d*)simulation;
    }

    /// <summary>Records an error (its code and the step it arose at) in the simulation's error handler.</summary>
    private static void AddSimulationError(Ts.Engine.CTurnSimulation2d* simulation, int code, int step)
    {
        byte* error = SimPushSlot(TurnSimulationErrorHandler(simulation), 36);
        *(int*)error = code;
        *(int*)(error + 4) = step;
        *(int*)(error + 8 + 20) = 7;
    }

    internal static int GetSimulationErrorCode(Ts.Engine.CTurnSimulation2d* simulation, int index)
    {
        return *(int*)(*(int*)TurnSimulationErrorHandler(simulation) + index * 36);
    }

    /// <summary>The path as arc length stations: the points, the distance of each from the start, the length.</summary>
    private sealed class SimPath
    {
        public readonly List<(double X, double Y)> Points;
        public readonly double[] Station;

        public SimPath(List<(double X, double Y)> points)
        {
            Points = points;
            Station = new double[points.Count];
            for (int i = 1; i < points.Count; i++)
            {
                Station[i] = Station[i - 1] + Math.Sqrt(Sq(points[i].X - points[i - 1].X) + Sq(points[i].Y - points[i - 1].Y));
            }
        }

        public double Length => Station.Length == 0 ? 0.0 : Station[Station.Length - 1];

        /// <summary>The point at distance s along the path and the direction of the segment it lies on.</summary>
        public (double X, double Y, double Angle) At(double s)
        {
            int i = 1;
            while (i < Station.Length - 1 && Station[i] < s)
            {
                i++;
            }
            var a = Points[i - 1];
            var b = Points[i];
            double length = Station[i] - Station[i - 1];
            double f = length > 0.0 ? Math.Max(0.0, Math.Min(1.0, (s - Station[i - 1]) / length)) : 0.0;
            return (a.X + (b.X - a.X) * f, a.Y + (b.Y - a.Y) * f, Math.Atan2(b.Y - a.Y, b.X - a.X));
        }
    }

    private static double Sq(double v) => v * v;

    /// <summary>An angle folded into [-π, π].</summary>
    private static double SimWrap(double angle)
    {
        return Math.IEEERemainder(angle, 2.0 * Math.PI);
    }

    private static double UnitDetail(Ts.Engine.CAssemblyUnit* unit, int offset)
    {
        return *(double*)((byte*)GetUnitDetails(unit) + offset);
    }

    private static Ts.Engine.CAssemblyUnit* UnitAt(Ts.Engine.CAssembly* assembly, int index)
    {
        return (Ts.Engine.CAssemblyUnit*)*(int*)(*(int*)((byte*)assembly + 12) + index * 4);
    }

    /// <summary>
    /// Runs the vehicle along the movement's path and records a turn section: one position per step for every unit
    /// and the steering angle of each step. Forwards the first unit's front pivot is on the path and each unit's rear
    /// pivot follows its front pivot at the wheelbase (a trailer's front pivot is the hitch of the unit ahead). In
    /// reverse the last unit's rear pivot is led along the path and the vehicle trails it the same way, backwards:
    /// each front pivot is drawn toward the rear pivot of its unit, and each rear axle toward its hitch. A step needing more than the steering lock or the
    /// articulation limit ends the run with an error; a path shorter than one step is an error too. Then the
    /// envelope of the bodies is built with the sweep parameters. False when an error was recorded.
    /// </summary>
    internal static bool RunPathFollow(Ts.Engine.CTurnSimulation2d* simulation, Ts.Engine.CAssembly* vehicle, Ts.Engine.IMovementDescription* movement, Ts.Engine.CSweepParameter2d* sweep)
    {
        bool reverse = *(int*)movement == SimBackward;
        CTsPolyline* pathGeom = reverse ? BackwardFollowPath((Ts.Engine.CMoveDescPathFollowBackward*)movement) : ForwardFollowPath((Ts.Engine.CMoveDescPathFollowForward*)movement);
        double step = reverse ? BackwardFollowStepSize((Ts.Engine.CMoveDescPathFollowBackward*)movement) : ForwardFollowStepLength((Ts.Engine.CMoveDescPathFollowForward*)movement);
        var path = new SimPath(GetPolylinePoints(pathGeom));
        *(int*)((byte*)simulation + 4) = (int)vehicle;
        *(int*)((byte*)simulation + 8) = (int)movement;
        if (path.Points.Count < 2 || !(step > 0.0) || path.Length < step)
        {
            AddSimulationError(simulation, SimErrNoPath, 0);
            return false;
        }
        double steeringLock = *(double*)((byte*)simulation + 16) * Math.PI / 180.0;
        double articulation = *(double*)((byte*)simulation + 24) * Math.PI / 180.0;

        // The section keeps its own assembly: the vehicle's details and units, and the positions of this run.
        int units = GetUnitCount(vehicle);
        int steps = (int)Math.Floor(path.Length / step + 1e-9) + 1;
        byte* section = (byte*)@new(128);
        *(int*)section = reverse ? SimBackward : SimForward;
        *(int*)(section + 4) = (int)movement;
        Ts.Engine.CAssembly* assembly = TurnSteeringAssembly((Ts.Engine.CTurnSectionSteering*)section);
        SetDetails(assembly, GetDetails(vehicle));
        SimReserve((byte*)assembly + 12, units, 4);
        double[] wheelBase = new double[units], connector = new double[units];
        for (int k = 0; k < units; k++)
        {
            var unit = (Ts.Engine.CAssemblyUnit*)@new(28);
            SetUnitDetails(unit, GetUnitDetails(UnitAt(vehicle, k)));
            SetObjectDetails(unit, GetObjectDetails(UnitAt(vehicle, k)));
            SimReserve((byte*)unit + 12, steps, 56);
            AppendUnit((AssemblyUnitVector*)((byte*)assembly + 12), &unit);
            wheelBase[k] = UnitDetail(unit, SimUnitWheelBase);
            connector[k] = UnitDetail(unit, SimUnitRearConnector);
        }
        ConstructPathPolyline(TurnSteeringPath((Ts.Engine.CTurnSectionSteering*)section), path.Points);
        SetTurnSteeringIndex((Ts.Engine.CTurnSectionSteering*)section, TurnSimulationFirstCount(simulation));
        SimReserve(section + 112, steps, 8);
        PushBackTurnSection((std.TurnSectionList*)((byte*)simulation + 32), (Ts.Engine.ITurnSection**)&section);

        // The start: the vehicle straight along the path's first direction, the led point on the path's start.
        double[] fx = new double[units], fy = new double[units], rx = new double[units], ry = new double[units], heading = new double[units];
        var start = path.At(0.0);
        double startHeading = reverse ? start.Angle + Math.PI : start.Angle;
        for (int k = 0; k < units; k++)
        {
            heading[k] = startHeading;
        }
        if (reverse)
        {
            rx[units - 1] = start.X;
            ry[units - 1] = start.Y;
            PlaceFromRear(units - 1, wheelBase, connector, fx, fy, rx, ry, heading);
        }
        else
        {
            fx[0] = start.X;
            fy[0] = start.Y;
            PlaceFromFront(0, wheelBase, connector, fx, fy, rx, ry, heading);
        }
        byte* first = (byte*)@new(136);
        *(int*)first = reverse ? SimBackward : SimForward;
        *(int*)(first + 4) = units;
        *(int*)(first + 40) = (int)@new(units * 24);
        for (int k = 0; k < units; k++)
        {
            SetPoint3((CTsPoint*)(*(int*)(first + 40) + k * 24), fx[k], fy[k], 0.0);
        }
        *(double*)(first + 88) = step;
        *(double*)(first + 120) = startHeading;
        PushBackTurnSection((std.TurnSectionList*)((byte*)simulation + 48), (Ts.Engine.ITurnSection**)&first);

        byte* front = stackalloc byte[24], rear = stackalloc byte[24], position = stackalloc byte[56];
        for (int i = 0; i < steps; i++)
        {
            double steering = 0.0;
            if (i > 0)
            {
                var led = path.At(Math.Min(i * step, path.Length));
                if (reverse)
                {
                    int last = units - 1;
                    double rear0 = rx[0], rear0y = ry[0], heading0 = heading[0];
                    rx[last] = led.X;
                    ry[last] = led.Y;
                    // Tractrix backwards: the front pivot of the last unit is drawn toward its led rear pivot.
                    heading[last] = Math.Atan2(fy[last] - ry[last], fx[last] - rx[last]);
                    fx[last] = rx[last] + wheelBase[last] * Math.Cos(heading[last]);
                    fy[last] = ry[last] + wheelBase[last] * Math.Sin(heading[last]);
                    for (int k = last - 1; k >= 0; k--)
                    {
                        // The hitch of this unit is the front pivot of the unit behind; its rear axle, e ahead of
                        // the hitch, is drawn toward the moved hitch, so it moves only along the heading.
                        double hx = fx[k + 1], hy = fy[k + 1];
                        double e = connector[k] - wheelBase[k];
                        if (Math.Abs(e) > 1e-9)
                        {
                            heading[k] = Math.Atan2(Math.Sign(e) * (ry[k] - hy), Math.Sign(e) * (rx[k] - hx));
                        }
                        rx[k] = hx + e * Math.Cos(heading[k]);
                        ry[k] = hy + e * Math.Sin(heading[k]);
                        fx[k] = rx[k] + wheelBase[k] * Math.Cos(heading[k]);
                        fy[k] = ry[k] + wheelBase[k] * Math.Sin(heading[k]);
                    }
                    // The front wheels' angle from the first unit's turn over its rear axle's travel (bicycle model).
                    double travel = (rx[0] - rear0) * Math.Cos(heading0) + (ry[0] - rear0y) * Math.Sin(heading0);
                    double turn = SimWrap(heading[0] - heading0);
                    steering = Math.Abs(travel) > 1e-12 ? Math.Atan(wheelBase[0] * turn / travel) : 0.0;
                }
                else
                {
                    fx[0] = led.X;
                    fy[0] = led.Y;
                    for (int k = 0; k < units; k++)
                    {
                        if (k > 0)
                        {
                            fx[k] = fx[k - 1] - connector[k - 1] * Math.Cos(heading[k - 1]);
                            fy[k] = fy[k - 1] - connector[k - 1] * Math.Sin(heading[k - 1]);
                        }
                        // Tractrix: the rear pivot is drawn toward the moved front pivot, the wheelbase behind it.
                        heading[k] = Math.Atan2(fy[k] - ry[k], fx[k] - rx[k]);
                        rx[k] = fx[k] - wheelBase[k] * Math.Cos(heading[k]);
                        ry[k] = fy[k] - wheelBase[k] * Math.Sin(heading[k]);
                    }
                    steering = SimWrap(led.Angle - heading[0]);
                }
            }
            if (Math.Abs(steering) > steeringLock + 1e-9)
            {
                AddSimulationError(simulation, SimErrSteeringLock, i);
                break;
            }
            bool bent = false;
            for (int k = 1; k < units; k++)
            {
                bent |= Math.Abs(SimWrap(heading[k - 1] - heading[k])) > articulation + 1e-9;
            }
            if (bent)
            {
                AddSimulationError(simulation, SimErrArticulation, i);
                break;
            }
            for (int k = 0; k < units; k++)
            {
                SetPoint3((CTsPoint*)front, fx[k], fy[k], 0.0);
                SetPoint3((CTsPoint*)rear, rx[k], ry[k], 0.0);
                InitPosition((Ts.Engine.CAssemblyUnitPosition*)position, (CTsPoint*)front, (CTsPoint*)rear, heading[k], null);
                AddPosition(UnitAt(assembly, k), (Ts.Engine.CAssemblyUnitPosition*)position);
            }
            *(double*)SimPushSlot(section + 112, 8) = steering;
            int leader = reverse ? units - 1 : 0;
            SetPoint3((CTsPoint*)(section + 88), reverse ? rx[leader] : fx[leader], reverse ? ry[leader] : fy[leader], 0.0);
        }
        Ts.Engine.CSweepEnvelope2d* envelope = BuildSweepEnvelope((Ts.Engine.CTurnSectionSteering*)section, sweep);
        PushBackTurnSection((std.TurnSectionList*)((byte*)simulation + 64), (Ts.Engine.ITurnSection**)&envelope);
        return !HasErrors(TurnSimulationErrorHandler(simulation));
    }

    /// <summary>Places unit k and those behind it straight along its heading from its front pivot.</summary>
    private static void PlaceFromFront(int k, double[] wheelBase, double[] connector, double[] fx, double[] fy, double[] rx, double[] ry, double[] heading)
    {
        for (; k < fx.Length; k++)
        {
            if (k > 0)
            {
                fx[k] = fx[k - 1] - connector[k - 1] * Math.Cos(heading[k - 1]);
                fy[k] = fy[k - 1] - connector[k - 1] * Math.Sin(heading[k - 1]);
            }
            rx[k] = fx[k] - wheelBase[k] * Math.Cos(heading[k]);
            ry[k] = fy[k] - wheelBase[k] * Math.Sin(heading[k]);
        }
    }

    /// <summary>Places unit k and those ahead of it straight along its heading from its rear pivot.</summary>
    private static void PlaceFromRear(int k, double[] wheelBase, double[] connector, double[] fx, double[] fy, double[] rx, double[] ry, double[] heading)
    {
        for (; k >= 0; k--)
        {
            if (k < fx.Length - 1)
            {
                fx[k] = fx[k + 1] + connector[k] * Math.Cos(heading[k]);
                fy[k] = fy[k + 1] + connector[k] * Math.Sin(heading[k]);
                rx[k] = fx[k] - wheelBase[k] * Math.Cos(heading[k]);
                ry[k] = fy[k] - wheelBase[k] * Math.Sin(heading[k]);
            }
            else
            {
                fx[k] = rx[k] + wheelBase[k] * Math.Cos(heading[k]);
                fy[k] = ry[k] + wheelBase[k] * Math.Sin(heading[k]);
            }
        }
    }

    /// <summary>The four corners of a unit's body at a position: front left, front right, rear right, rear left.</summary>
    internal static (double X, double Y)[] GetBodyOutline(Ts.Engine.CAssemblyUnit* unit, Ts.Engine.CAssemblyUnitPosition* position)
    {
        double angle = GetPositionAngle(position);
        double cos = Math.Cos(angle), sin = Math.Sin(angle);
        double front = UnitDetail(unit, SimUnitFrontToPivot);
        double rear = front - UnitDetail(unit, SimUnitLength);
        double half = UnitDetail(unit, SimUnitWidth) / 2.0;
        double x = *(double*)position, y = *(double*)((byte*)position + 8);
        (double X, double Y) At(double along, double across) => (x + along * cos - across * sin, y + along * sin + across * cos);
        return new[] { At(front, half), At(front, -half), At(rear, -half), At(rear, half) };
    }

    /// <summary>
    /// The envelope of the section's bodies: across the path every sweep step, the farthest any body reaches to the
    /// left and to the right of it (widened by the half clearance) gives a point of the left and of the right edge.
    /// Points within the tolerance of the line through their neighbours are left out.
    /// </summary>
    internal static Ts.Engine.CSweepEnvelope2d* BuildSweepEnvelope(Ts.Engine.CTurnSectionSteering* section, Ts.Engine.CSweepParameter2d* sweep)
    {
        double* values = (double*)sweep;
        double spacing = values[2];
        double clearance = values[1] * spacing;
        double tolerance = values[0] * spacing;
        var path = new SimPath(GetPolylinePoints(TurnSteeringPath(section)));
        Ts.Engine.CAssembly* assembly = TurnSteeringAssembly(section);
        int units = GetUnitCount(assembly);
        int positions = units == 0 ? 0 : GetPositionCount(UnitAt(assembly, 0));
        double reach = 0.0;
        for (int k = 0; k < units; k++)
        {
            reach += UnitDetail(UnitAt(assembly, k), SimUnitLength);
        }
        // The bodies of every step, with the station of the step's first front pivot for a quick distance test.
        var bodies = new List<(double X, double Y)[]>();
        var near = new List<(double X, double Y)>();
        for (int i = 0; i < positions; i++)
        {
            for (int k = 0; k < units; k++)
            {
                Ts.Engine.CAssemblyUnitPosition* position = GetPositionAt(UnitAt(assembly, k), i);
                bodies.Add(GetBodyOutline(UnitAt(assembly, k), position));
                near.Add((*(double*)position, *(double*)((byte*)position + 8)));
            }
        }
        var left = new List<(double X, double Y)>();
        var right = new List<(double X, double Y)>();
        int stations = (int)Math.Ceiling(path.Length / spacing - 1e-9);
        for (int j = 0; j <= stations; j++)
        {
            var p = path.At(Math.Min(j * spacing, path.Length));
            double nx = -Math.Sin(p.Angle), ny = Math.Cos(p.Angle);
            double most = double.NegativeInfinity, least = double.PositiveInfinity;
            for (int b = 0; b < bodies.Count; b++)
            {
                if (Sq(near[b].X - p.X) + Sq(near[b].Y - p.Y) > reach * reach)
                {
                    continue;
                }
                var c = bodies[b];
                for (int e = 0; e < 4; e++)
                {
                    var a = c[e];
                    var d = (X: c[(e + 1) % 4].X - a.X, Y: c[(e + 1) % 4].Y - a.Y);
                    double denom = nx * d.Y - ny * d.X;
                    if (Math.Abs(denom) < 1e-12)
                    {
                        continue;
                    }
                    double t = ((a.X - p.X) * d.Y - (a.Y - p.Y) * d.X) / denom;
                    double u = ((a.X - p.X) * ny - (a.Y - p.Y) * nx) / denom;
                    if (u >= -1e-9 && u <= 1.0 + 1e-9 && Math.Abs(t) <= reach)
                    {
                        most = Math.Max(most, t);
                        least = Math.Min(least, t);
                    }
                }
            }
            if (most >= least)
            {
                left.Add((p.X + (most + clearance) * nx, p.Y + (most + clearance) * ny));
                right.Add((p.X + (least - clearance) * nx, p.Y + (least - clearance) * ny));
            }
        }
        byte* envelope = (byte*)@new(24);
        *(int*)(envelope + 4) = 2;
        SimReserve(envelope + 8, 2, 28);
        ConstructPathPolyline((CTsPolyline*)SimPushSlot(envelope + 8, 28), SimplifyEdge(left, tolerance));
        ConstructPathPolyline((CTsPolyline*)SimPushSlot(envelope + 8, 28), SimplifyEdge(right, tolerance));
        return (Ts.Engine.CSweepEnvelope2d*)envelope;
    }

    /// <summary>Leaves out the points that lie within the tolerance of the line from the last point kept onwards.</summary>
    private static List<(double X, double Y)> SimplifyEdge(List<(double X, double Y)> points, double tolerance)
    {
        var kept = new List<(double X, double Y)>();
        int anchor = 0;
        for (int j = 1; j < points.Count; j++)
        {
            var a = points[anchor];
            var b = points[j];
            double length = Math.Sqrt(Sq(b.X - a.X) + Sq(b.Y - a.Y));
            for (int m = anchor + 1; m < j && length > 0.0; m++)
            {
                if (Math.Abs((points[m].X - a.X) * (b.Y - a.Y) - (points[m].Y - a.Y) * (b.X - a.X)) / length > tolerance)
                {
                    kept.Add(a);
                    anchor = j - 1;
                    break;
                }
            }
        }
        if (points.Count > 0)
        {
            kept.Add(points[anchor]);
            if (anchor != points.Count - 1)
            {
                kept.Add(points[points.Count - 1]);
            }
        }
        return kept;
    }

    /// <summary>The simulation's first turn section (null before a run).</summary>
    internal static Ts.Engine.CTurnSectionSteering* GetFirstTurnSection(Ts.Engine.CTurnSimulation2d* simulation)
    {
        return TurnSimulationFirstCount(simulation) == 0 ? null : *(Ts.Engine.CTurnSectionSteering**)*(int*)((byte*)simulation + 32);
    }

    /// <summary>The simulation's first envelope (null before a run).</summary>
    internal static Ts.Engine.CSweepEnvelope2d* GetFirstEnvelope(Ts.Engine.CTurnSimulation2d* simulation)
    {
        return TurnSimulationThirdCount(simulation) == 0 ? null : *(Ts.Engine.CSweepEnvelope2d**)*(int*)((byte*)simulation + 64);
    }
}
