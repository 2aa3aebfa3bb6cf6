using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;

using std;
using Ts.Math;
using Ts.Vehicle;
using Ts.Engine;
using AtRevitGuiNative;

namespace AtRevitGuiNative
{
    /// <summary>
    /// The native side of the vehicle dialogs: 12 bytes, the presenter at byte 4 and a GC handle to the
    /// managed view at byte 8 (the view's routines read both). The presenter keeps its model at byte 0 and the view at
    /// byte 4.
    /// </summary>
    public unsafe partial struct CAtRevitGuiView
    {
        public static CAtRevitGuiView* Create(AtRevitGuiWrapper.CAtRevitGuiViewRef view)
        {
            CAtRevitGuiView* pView = (CAtRevitGuiView*)Module1.@new(12);
            Module1.SetViewHandleTarget(Module1.AllocateViewHandle((GuiViewHandle*)((byte*)pView + 8)), view);
            CAtRevitGuiPresenter* presenter = (CAtRevitGuiPresenter*)Module1.@new(8);
            *(int*)presenter = (int)Module1.CreateGuiModel();
            *((int*)presenter + 1) = (int)pView;
            *(int*)((byte*)pView + 4) = (int)presenter;
            // The presenter hands the library's display types to the new view straight away.
            Module1.ViewShowDisplayTypes(pView);
            return pView;
        }

        /// <summary>Frees the presenter, its model and the view, and the handle to the managed view.</summary>
        public static void Release(CAtRevitGuiView* pView)
        {
            CAtRevitGuiPresenter* presenter = (CAtRevitGuiPresenter*)*(int*)((byte*)pView + 4);
            CAtRevitGuiModel* model = (CAtRevitGuiModel*)*(int*)presenter;
            Module1.DeleteStdString((StdString*)*(int*)model);
            Module1.DeleteStdString((StdString*)*((int*)model + 1));
            Module1.delete(model);
            Module1.delete(presenter);
            Module1.FreeViewHandle((GuiViewHandle*)((byte*)pView + 8));
            Module1.delete(pView);
        }
    }
}

/// <summary>
/// The vehicle library's presenter and model. The model keeps the library file's path and password as wide
/// strings at bytes 0 and 4 and reads the library (the tables Assemblies and AssemblyUnits) through the compact
/// database provider.
///
/// CAsmDetails (172 bytes): number of parts at 4, creation unit code at 8, type id at 12, lock-to-lock time at 16,
/// steering lock angle at 24, then the wide strings name 32, library 60, region 88, display type 116, class 144.
/// CAsmUnitDrawDetails (472 bytes): the offsets named Unit* below; lengths in meters, angles in degrees.
/// </summary>
internal unsafe partial class Module1
{
    internal const int AsmNumParts = 4, AsmUnits = 8, AsmTypeId = 12, AsmLockToLockTime = 16, AsmSteeringLockAngle = 24,
        AsmName = 32, AsmLibrary = 60, AsmRegion = 88, AsmType = 116, AsmClass = 144, AsmDetailsSize = 172;

    internal const int UnitIndex = 4, UnitAxleGroupNumber = 8, UnitFrontAxleNumber = 12, UnitFrontTireNumber = 16,
        UnitRearAxleNumber = 20, UnitRearTireNumber = 24, UnitRearAxleStart = 104, UnitRearAxleFixedNum = 108,
        UnitBodyFrontToPivot = 32, UnitBodyWidth = 40, UnitBodyLength = 48, UnitBodyOverallLength = 56, UnitBodyWheelBase = 64,
        UnitBodyTailLength = 72, UnitBodyTailWidth = 80, UnitBodyRearConnectorToPivot = 88, UnitMaxArticulationAngle = 96,
        UnitTowbarLength = 120, UnitMaxTrackWidth = 128, UnitFrontTireSpacing = 136, UnitFrontTireDiameter = 144,
        UnitFrontTireWidth = 152, UnitFrontAxleTrackWidth = 160, UnitFrontAxleSpacing = 168, UnitFrontAxleCenterToPivot = 176,
        UnitFrontAxleCenterToRearConnector = 184, UnitRearTireSpacing = 192, UnitRearTireDiameter = 200, UnitRearTireWidth = 208,
        UnitRearAxleTrackWidth = 216, UnitRearAxleSpacing = 224, UnitRearAxleCenterToPivot = 232,
        UnitRearAxleCenterToRearConnector = 240, UnitDrawDetailsSize = 472;

    /// <summary>The library's unit columns and where CAsmUnitDrawDetails keeps them.</summary>
    private static readonly (string column, int offset)[] s_unitDoubles =
    {
        ("BodyFrontToPivot", UnitBodyFrontToPivot), ("BodyWidth", UnitBodyWidth), ("BodyLength", UnitBodyLength),
        ("BodyOverallLength", UnitBodyOverallLength), ("BodyWheelBase", UnitBodyWheelBase), ("BodyTailLength", UnitBodyTailLength),
        ("BodyTailWidth", UnitBodyTailWidth), ("BodyRearConnectorToPivot", UnitBodyRearConnectorToPivot),
        ("MaxArticulationAngle", UnitMaxArticulationAngle), ("TowbarLength", UnitTowbarLength), ("MaxTrackWidth", UnitMaxTrackWidth),
        ("FrontTireSpacing", UnitFrontTireSpacing), ("FrontTireDiameter", UnitFrontTireDiameter), ("FrontTireWidth", UnitFrontTireWidth),
        ("FrontAxleTrackWidth", UnitFrontAxleTrackWidth), ("FrontAxleSpacing", UnitFrontAxleSpacing),
        ("FrontAxleCenterToPivot", UnitFrontAxleCenterToPivot), ("FrontAxleCenterToRearConnector", UnitFrontAxleCenterToRearConnector),
        ("RearTireSpacing", UnitRearTireSpacing), ("RearTireDiameter", UnitRearTireDiameter), ("RearTireWidth", UnitRearTireWidth),
        ("RearAxleTrackWidth", UnitRearAxleTrackWidth), ("RearAxleSpacing", UnitRearAxleSpacing),
        ("RearAxleCenterToPivot", UnitRearAxleCenterToPivot), ("RearAxleCenterToRearConnector", UnitRearAxleCenterToRearConnector),
    };

    private static readonly (string column, int offset)[] s_unitInts =
    {
        ("UnitIndex", UnitIndex), ("AxleGroupNumber", UnitAxleGroupNumber), ("FrontAxleNumber", UnitFrontAxleNumber),
        ("FrontTireNumber", UnitFrontTireNumber), ("RearAxleNumber", UnitRearAxleNumber), ("RearTireNumber", UnitRearTireNumber),
        ("RearAxleStart", UnitRearAxleStart), ("RearAxleFixedNum", UnitRearAxleFixedNum),
    };

    internal static readonly (string column, int offset)[] s_unitStrings =
    {
        ("TractorType", 248), ("TractorSteeringType", 276), ("TrailerType", 304), ("TrailerSteeringType", 332),
        ("TrailerSteerType", 360), ("BodyShapeType", 388), ("FrontAxleType", 416), ("RearAxleType", 444),
    };

    internal static CAtRevitGuiModel* CreateGuiModel()
    {
        CAtRevitGuiModel* model = ResetModelFields((CAtRevitGuiModel*)@new(12));
        *(int*)model = (int)NewStdString(VehicleLibraryFile());
        *((int*)model + 1) = (int)NewStdString("");
        return model;
    }

    /// <summary>
    /// The library file beside the plug-in (data/vehicles.db), built in place from the shipped script
    /// data/vehicles.sql at first use and again when the script is newer.
    /// </summary>
    private static string VehicleLibraryFile()
    {
        string data = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Module1).Assembly.CodeBase).LocalPath), "data");
        string file = Path.Combine(data, "vehicles.db");
        string script = Path.Combine(data, "vehicles.sql");
        if (!File.Exists(file) || File.GetLastWriteTimeUtc(file) < File.GetLastWriteTimeUtc(script))
        {
            File.Delete(file);
            SqlCeConnection conn = new SqlCeConnection("Data Source=" + file);
            conn.Open();
            new SqlCeCommand(File.ReadAllText(script), conn).ExecuteNonQuery();
            conn.Close();
        }
        return file;
    }

    /// <summary>Runs a query on the model's library; @name, @library and @unit take the given values.</summary>
    private static DataTable QueryLibrary(CAtRevitGuiModel* model, string sql, string vehicle = null, string library = null, int unit = -1)
    {
        SqlCeConnection conn = new SqlCeConnection("Data Source=" + marshal_as((StdString*)*(int*)model) + marshal_as((StdString*)*((int*)model + 1)));
        using SqlCeCommand cmd = new SqlCeCommand(sql, conn);
        if (vehicle != null)
        {
            cmd.Parameters.AddWithValue("@name", vehicle);
            cmd.Parameters.AddWithValue("@library", library);
        }
        if (unit >= 0)
        {
            cmd.Parameters.AddWithValue("@unit", unit);
        }
        DataSet ds = new DataSet();
        using SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
        da.Fill(ds, "Library");
        conn.Close();
        return ds.Tables[0];
    }

    // The model.

    internal static void GetModelDbPath(CAtRevitGuiModel* model, StdString* dbPath)
    {
        DestroyString(null, dbPath);
        marshal_as(marshal_as((StdString*)*(int*)model), dbPath);
    }

    internal static void GetModelDbPassword(CAtRevitGuiModel* model, StdString* dbPass)
    {
        DestroyString(null, dbPass);
        marshal_as(marshal_as((StdString*)*((int*)model + 1)), dbPass);
    }

    /// <summary>
    /// Reads a vehicle of the library into an empty assembly: its details (a new CAsmDetails) and one unit per
    /// part, each holding a new CAsmUnitDrawDetails. False when the library has no such vehicle.
    /// </summary>
    internal static bool ReadLibraryVehicle(CAtRevitGuiModel* model, StdString* vehicle, StdString* library, CAssembly* vehicleData)
    {
        string name = marshal_as(vehicle), lib = marshal_as(library);
        DataTable rows = QueryLibrary(model, "SELECT * FROM Assemblies WHERE Name = @name AND Library = @library", name, lib);
        if (rows.Rows.Count == 0)
        {
            return false;
        }
        DataRow row = rows.Rows[0];
        byte* details = (byte*)@new(AsmDetailsSize);
        int parts = Convert.ToInt32(row["NumParts"]);
        *(int*)(details + AsmNumParts) = parts;
        *(int*)(details + AsmUnits) = Convert.ToInt32(row["Units"]);
        *(int*)(details + AsmTypeId) = Convert.ToInt32(row["TypeID"]);
        *(double*)(details + AsmLockToLockTime) = Convert.ToDouble(row["LockToLockTime"]);
        *(double*)(details + AsmSteeringLockAngle) = Convert.ToDouble(row["SteeringLockAngle"]);
        marshal_as(row["Name"].ToString(), (StdString*)(details + AsmName));
        marshal_as(row["Library"].ToString(), (StdString*)(details + AsmLibrary));
        marshal_as(row["Region"].ToString(), (StdString*)(details + AsmRegion));
        marshal_as(row["DisplayType"].ToString(), (StdString*)(details + AsmType));
        marshal_as(row["Class"].ToString(), (StdString*)(details + AsmClass));
        SetDetails(vehicleData, (IAssemblyDetails*)details);

        // The unit list (begin, end, capacity end at byte 12) holds one CAssemblyUnit pointer per part.
        int* units = (int*)((byte*)vehicleData + 12);
        units[0] = (int)@new(parts * 4);
        units[1] = units[0];
        units[2] = units[0] + parts * 4;
        for (int i = 0; i < parts; i++)
        {
            CAssemblyUnit* unit = (CAssemblyUnit*)@new(28);
            CAsmUnitDrawDetails* unitDetails = (CAsmUnitDrawDetails*)@new(UnitDrawDetailsSize);
            ReadLibraryVehicleUnit(model, vehicle, library, &i, unitDetails);
            SetUnitDetails(unit, (IAssemblyUnitDetails*)unitDetails);
            *(int*)units[1] = (int)unit;
            units[1] += 4;
        }
        return true;
    }

    /// <summary>Reads one unit (0 the first) of a vehicle into raw details; false when there is no such unit.</summary>
    internal static bool ReadLibraryVehicleUnit(CAtRevitGuiModel* model, StdString* vehicle, StdString* library, int* unitIndex, CAsmUnitDrawDetails* unitData)
    {
        DataTable rows = QueryLibrary(model, "SELECT * FROM AssemblyUnits WHERE Name = @name AND Library = @library AND UnitIndex = @unit",
            marshal_as(vehicle), marshal_as(library), *unitIndex);
        if (rows.Rows.Count == 0)
        {
            return false;
        }
        DataRow row = rows.Rows[0];
        foreach (var (column, offset) in s_unitInts)
        {
            *(int*)((byte*)unitData + offset) = Convert.ToInt32(row[column]);
        }
        foreach (var (column, offset) in s_unitDoubles)
        {
            *(double*)((byte*)unitData + offset) = Convert.ToDouble(row[column]);
        }
        foreach (var (column, offset) in s_unitStrings)
        {
            marshal_as(row[column].ToString(), (StdString*)((byte*)unitData + offset));
        }
        return true;
    }

    /// <summary>
    /// Frees what ReadLibraryVehicle gave an assembly besides its details: the units, their details and the unit list.
    /// </summary>
    internal static void ReleaseAssemblyUnits(CAssembly* vehicleData)
    {
        int* units = (int*)((byte*)vehicleData + 12);
        for (int item = units[0]; item != units[1]; item += 4)
        {
            CAssemblyUnit* unit = (CAssemblyUnit*)*(int*)item;
            ReleaseUnitDrawDetails((CAsmUnitDrawDetails*)GetUnitDetails(unit));
            delete(unit);
        }
        delete(units[0]);
        units[0] = units[1] = units[2] = 0;
    }

    internal static void ReleaseUnitDrawDetails(CAsmUnitDrawDetails* unitData)
    {
        foreach (var (column, offset) in s_unitStrings)
        {
            DestroyString(null, (StdString*)((byte*)unitData + offset));
        }
        delete(unitData);
    }

    internal static void ReleaseAsmDetails(CAsmDetails* details)
    {
        foreach (int offset in new[] { AsmName, AsmLibrary, AsmRegion, AsmType, AsmClass })
        {
            DestroyString(null, (StdString*)((byte*)details + offset));
        }
        delete(details);
    }

    // The presenter: each grouping of the vehicle dialog hands the distinct values of its column to the view.

    private static void ShowLibraryGroups(CAtRevitGuiPresenter* presenter, string column)
    {
        TStringVector* groups = (TStringVector*)@new(16);
        foreach (DataRow row in QueryLibrary((CAtRevitGuiModel*)*(int*)presenter, "SELECT DISTINCT " + column + " FROM Assemblies ORDER BY " + column).Rows)
        {
            PushBackString(groups, row[0].ToString());
        }
        CAtRevitGuiView* view = (CAtRevitGuiView*)*((int*)presenter + 1);
        if (column == "TypeID")
        {
            SetViewTypeIdList(view, groups);
        }
        else
        {
            SetViewGroupList(view, groups);
        }
        ReleaseStringVector(groups);
        delete(groups);
    }

    /// <summary>Group by library.</summary>
    internal static void GroupByLibrary(CAtRevitGuiPresenter* presenter) => ShowLibraryGroups(presenter, "Library");

    /// <summary>Group by type: the type ids, which the dialog translates.</summary>
    internal static void GroupByType(CAtRevitGuiPresenter* presenter) => ShowLibraryGroups(presenter, "TypeID");

    /// <summary>Group by class.</summary>
    internal static void GroupByClass(CAtRevitGuiPresenter* presenter) => ShowLibraryGroups(presenter, "Class");

    /// <summary>Group by region.</summary>
    internal static void GroupByRegion(CAtRevitGuiPresenter* presenter) => ShowLibraryGroups(presenter, "Region");

    /// <summary>Group by number of units.</summary>
    internal static void GroupByNumberOfUnits(CAtRevitGuiPresenter* presenter) => ShowLibraryGroups(presenter, "NumParts");

    /// <summary>A new view: hands it each type id of the library with the display type stored for it.</summary>
    internal static void ShowDisplayTypes(CAtRevitGuiPresenter* presenter)
    {
        TStringVector* ids = (TStringVector*)@new(16);
        TStringVector* names = (TStringVector*)@new(16);
        foreach (DataRow row in QueryLibrary((CAtRevitGuiModel*)*(int*)presenter, "SELECT DISTINCT TypeID, DisplayType FROM Assemblies ORDER BY TypeID").Rows)
        {
            PushBackString(ids, row[0].ToString());
            PushBackString(names, row[1].ToString());
        }
        CAtRevitGuiView* view = (CAtRevitGuiView*)*((int*)presenter + 1);
        SetViewDisplayTypeList(view, names);
        SetViewDisplayTypeIdList(view, ids);
        ReleaseStringVector(ids);
        ReleaseStringVector(names);
        delete(ids);
        delete(names);
    }

    /// <summary>The library's information text on a vehicle; infoTag is left as it is for a vehicle the library lacks.</summary>
    internal static void ReadVehicleInfo(CAtRevitGuiPresenter* presenter, StdString* vehicle, StdString* library, StdString* infoTag)
    {
        DataTable rows = QueryLibrary((CAtRevitGuiModel*)*(int*)presenter, "SELECT Info FROM Assemblies WHERE Name = @name AND Library = @library",
            marshal_as(vehicle), marshal_as(library));
        if (rows.Rows.Count != 0)
        {
            DestroyString(null, infoTag);
            marshal_as(rows.Rows[0][0].ToString(), infoTag);
        }
    }

    /// <summary>The unit a vehicle was made in; unitCode is left as it is for a vehicle the library lacks.</summary>
    internal static void ReadVehicleLengthUnit(CAtRevitGuiPresenter* presenter, StdString* vehicle, StdString* library, enumLengthUnitsType* unitCode)
    {
        DataTable rows = QueryLibrary((CAtRevitGuiModel*)*(int*)presenter, "SELECT Units FROM Assemblies WHERE Name = @name AND Library = @library",
            marshal_as(vehicle), marshal_as(library));
        if (rows.Rows.Count != 0)
        {
            *unitCode = (enumLengthUnitsType)Convert.ToInt32(rows.Rows[0][0]);
        }
    }
}
