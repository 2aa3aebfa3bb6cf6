/*
 * Runs the turn simulation engine on a two-unit vehicle built directly in unmanaged memory and
 * checks the positions and the envelope it records. DemoBus allocates the assembly and its detail
 * blocks. Run hands that assembly, a path and a sweep parameter to the path follower under a
 * steering limit and an articulation limit. Unit, Pivot and Edge read the results back through raw
 * offsets from the first turn section and the first envelope. The tests cover a straight path, a
 * left quarter turn driven forward and in reverse, and three error cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AtRevitCommands;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

/// <summary>The swept-path engine on the demo articulated bus, built in memory as the vehicle library fills it.</summary>
public unsafe class SimulationTests
{
    private const double Radius = 15.0;

    /// <summary>The two-part bus: a 11.2 m tractor (wheelbase 5.9, hitch 7.3 behind the front axle) and a 7.9 m trailer.</summary>
    private static Ts.Engine.CAssembly* DemoBus()
    {
        var assembly = (Ts.Engine.CAssembly*)Module1.@new(48);
        byte* details = (byte*)Module1.@new(172);
        *(int*)(details + 4) = 2;
        *(double*)(details + 24) = 40.0;
        Module1.SetDetails(assembly, (Ts.Engine.IAssemblyDetails*)details);
        // The three 4-byte words at offset 12 hold the start, the next free slot and the limit of
        // an 8-byte array, which has room for two unit pointers. The loop stores each unit at the
        // next free slot and moves that slot on by 4.
        int* units = (int*)((byte*)assembly + 12);
        units[0] = units[1] = (int)Module1.@new(8);
        units[2] = units[0] + 8;
        // Each tuple fills one unit's front, length, wheelbase and connector fields; the trailer's
        // connector is zero.
        foreach (var (front, length, wheelBase, connector) in new[] { (2.7, 11.2, 5.9, 7.3), (0.6, 7.9, 6.0, 0.0) })
        {
            var unit = (Ts.Engine.CAssemblyUnit*)Module1.@new(28);
            byte* u = (byte*)Module1.@new(472);
            *(double*)(u + 32) = front;
            *(double*)(u + 40) = 2.55;
            *(double*)(u + 48) = length;
            *(double*)(u + 64) = wheelBase;
            *(double*)(u + 88) = connector;
            Module1.SetUnitDetails(unit, (Ts.Engine.IAssemblyUnitDetails*)u);
            *(int*)units[1] = (int)unit;
            units[1] += 4;
        }
        return assembly;
    }

    /// <summary>A straight of 20 m, a left quarter turn of radius 15 about (20, 15), and a straight of 20 m.</summary>
    private static List<(double X, double Y)> ArcPath()
    {
        var path = new List<(double X, double Y)> { (0, 0) };
        // The loop makes 46 points at steps of PI/90 (2 degrees), from angle -90 to 0 degrees.
        // They run from (20, 0) to (35, 15), so with (0, 0) before them and (35, 35) after, the
        // path is a straight, a quarter arc and another straight.
        for (int i = 0; i <= 45; i++)
        {
            double a = -Math.PI / 2 + i * Math.PI / 90;
            path.Add((20 + Radius * Math.Cos(a), Radius + Radius * Math.Sin(a)));
        }
        path.Add((35, 35));
        return path;
    }

    private static Ts.Engine.CTurnSimulation2d* Run(List<(double X, double Y)> path, bool reverse, double articulation = 50.0)
    {
        var simulation = Module1.NewTurnSimulation(45.0, articulation);
        var sweep = (Ts.Engine.CSweepParameter2d*)Module1.@new(40);
        Module1.InitSweepParameter2d(sweep);
        Module1.ConfigureSweepParameter2d(sweep, true, 0.0, 0.3, true);
        // The 0.1 passed here is the same value the tests divide distances by to find a position
        // index.
        Module1.RunPathFollow(simulation, DemoBus(), Module1.NewPathFollow(reverse, path, 0.1, 0.01), sweep);
        return simulation;
    }

    private static Ts.Engine.CAssemblyUnit* Unit(Ts.Engine.CTurnSimulation2d* simulation, int index)
    {
        var assembly = Module1.TurnSteeringAssembly(Module1.GetFirstTurnSection(simulation));
        // Reads the unit pointer at the given slot of the steering assembly's unit array, using
        // the offset-12 layout that DemoBus wrote.
        return (Ts.Engine.CAssemblyUnit*)*(int*)(*(int*)((byte*)assembly + 12) + index * 4);
    }

    private static (double X, double Y) Pivot(Ts.Engine.CAssemblyUnit* unit, int step, bool rear)
    {
        // The rear flag moves the read 24 bytes into the position record; the first two doubles at
        // either place are returned as X and Y.
        double* p = (double*)((byte*)Module1.GetPositionAt(unit, step) + (rear ? 24 : 0));
        return (p[0], p[1]);
    }

    /// <summary>The envelope's left (0) or right (1) edge.</summary>
    private static List<(double X, double Y)> Edge(Ts.Engine.CTurnSimulation2d* simulation, int index)
    {
        var edges = Module1.GetSweepEnvelopePolylines(Module1.GetFirstEnvelope(simulation));
        // The polylines sit 28 bytes apart, so index 0 picks the first one and index 1 the second.
        return Module1.GetPolylinePoints((CTsPolyline*)(*(int*)edges + index * 28));
    }

    /// <summary>
    /// Distance from the arc's centre at (20, 15).
    /// </summary>
    private static double FromCentre((double X, double Y) p) => Math.Sqrt((p.X - 20) * (p.X - 20) + (p.Y - Radius) * (p.Y - Radius));

    [Fact]
    public void OnAStraightPathTheEnvelopeIsTheVehicleWide()
    {
        var simulation = Run(new List<(double X, double Y)> { (0, 0), (60, 0) }, false);
        Assert.False(Module1.HasErrors(Module1.TurnSimulationErrorHandler(simulation)));
        var left = Edge(simulation, 0);
        var right = Edge(simulation, 1);
        Assert.All(left.Where(p => p.X > 1 && p.X < 59), p => Assert.Equal(1.275, p.Y, 6));
        Assert.All(right.Where(p => p.X > 1 && p.X < 59), p => Assert.Equal(-1.275, p.Y, 6));
    }

    [Fact]
    public void OnTheArcTheRearAxlesTrackInsideTheFrontAxle()
    {
        var simulation = Run(ArcPath(), false);
        Assert.False(Module1.HasErrors(Module1.TurnSimulationErrorHandler(simulation)));
        // The step at which the front axle reaches the end of the arc (20 m + a quarter turn).
        int step = (int)((20 + Radius * Math.PI / 2) / 0.1);
        Assert.Equal(Radius, FromCentre(Pivot(Unit(simulation, 0), step, false)), 2);
        double tractorRear = FromCentre(Pivot(Unit(simulation, 0), step, true));
        double trailerRear = FromCentre(Pivot(Unit(simulation, 1), step, true));
        // The tractor's rear pivot must run at least 1 m inside the front axle's radius, and the
        // trailer's rear pivot at least another 0.5 m further in.
        Assert.InRange(tractorRear, 12.0, Radius - 1.0);
        Assert.InRange(trailerRear, 9.0, tractorRear - 0.5);
        // The inner edge of the envelope runs well inside the path's own half width there.
        var inner = Edge(simulation, 0);
        // The value 1.275 is the half width the straight test finds, so the inner edge here must
        // cut at least 2 m inside that offset from radius 15.
        Assert.True(inner.Min(FromCentre) < Radius - 1.275 - 2.0);
    }

    [Fact]
    public void InReverseTheRearIsLedAlongThePathAndTheUnitsAheadTrackInside()
    {
        var path = ArcPath();
        var simulation = Run(path, true);
        Assert.False(Module1.HasErrors(Module1.TurnSimulationErrorHandler(simulation)));
        var trailer = Unit(simulation, 1);
        int steps = Module1.GetPositionCount(trailer);
        // Step 150 is 15 m of travel at 0.1 per step, still on the first straight, where the
        // trailer's rear pivot leads. Its X therefore equals the distance travelled.
        Assert.Equal(15.0, Pivot(trailer, 150, true).X, 6);
        // The vehicle faces against its travel: the front axle starts behind the path's start.
        Assert.True(Pivot(Unit(simulation, 0), 0, false).X < -13.0);
        int step = (int)((20 + Radius * Math.PI / 2) / 0.1);
        Assert.Equal(Radius, FromCentre(Pivot(trailer, step, true)), 2);
        Assert.True(FromCentre(Pivot(Unit(simulation, 0), step, true)) < Radius - 1.0);
        // The tractor records as many positions as the trailer.
        Assert.Equal(steps, Module1.GetPositionCount(Unit(simulation, 0)));
    }

    [Fact]
    public void ASharpCornerExceedsTheSteeringLock()
    {
        // The path turns 90 degrees at (20, 0) with no arc. The range of 195 to 205 positions
        // brackets step 200, which is 20 m at 0.1 per step.
        var simulation = Run(new List<(double X, double Y)> { (0, 0), (20, 0), (20, 20) }, false);
        Ts.CErrHandler* errors = Module1.TurnSimulationErrorHandler(simulation);
        Assert.Equal(1, Module1.GetErrorCount(errors));
        Assert.Equal(Module1.SimErrSteeringLock, Module1.GetSimulationErrorCode(simulation, 0));
        // The run stops at the corner: the last position recorded is the last one the lock allows.
        Assert.InRange(Module1.GetPositionCount(Unit(simulation, 0)), 195, 205);
    }

    [Fact]
    public void TheArcExceedsATightArticulationLimit()
    {
        // The same arc raises no error at the default limit of 50, as the forward arc test shows;
        // only the articulation limit changes here.
        var simulation = Run(ArcPath(), false, 10.0);
        Assert.Equal(Module1.SimErrArticulation, Module1.GetSimulationErrorCode(simulation, 0));
    }

    [Fact]
    public void APathShorterThanAStepIsAnError()
    {
        // A single point gives no distance to step along, so the test expects no turn section to
        // be made.
        var simulation = Run(new List<(double X, double Y)> { (0, 0) }, false);
        Assert.Equal(Module1.SimErrNoPath, Module1.GetSimulationErrorCode(simulation, 0));
        Assert.True(Module1.GetFirstTurnSection(simulation) == null);
    }
}

/// <summary>
/// Runs the example for each path-follow command and checks three things: that the command
/// succeeded, that the swept-path group named for its direction was reported, and that its
/// transaction was logged.
/// </summary>
public class SimulationCommandTests
{
    [Theory]
    [InlineData("PathFollowForward", "forward")]
    [InlineData("PathFollowReverse", "reverse")]
    public void TheExampleDrawsTheSweptPathAsOneGroup(string command, string direction)
    {
        string output = StartTests.RunExample(command);
        Assert.Contains($"command AtRevitCommands.{command}: Succeeded", output);
        Assert.Contains($"'Swept path ({direction})': ", output);
        Assert.Contains($"transactions: Swept path ({direction})", output);
    }
}
