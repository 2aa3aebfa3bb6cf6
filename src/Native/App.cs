// The application's native classes: the application itself (one per session, made by Module1.GetApplication), the
// active document, the settings and the draw context. The settings and the draw context are handles: each holds at
// byte 0 the address of the data it stands for, so the wrappers that Create makes share the application's data.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Layout: settings at byte 0, draw context at 4, active document at 8; bytes 12 to 31 are not used here; the
/// transaction handle at 32 (ClearTransactionHandle) and the splash screen handle at 36 (Ts.SetSplashSceen).
/// </summary>
public unsafe partial struct CAtRevitApp
{
    internal const int Size = 40;

    public static CAtRevitApp* getInstance()
    {
        return Module1.GetApplication();
    }

    /// <summary>Run at the start of a command: the draw context takes the active document's length unit.</summary>
    public void Initialize()
    {
        fixed (CAtRevitApp* self = &this)
        {
            Module1.UpdateDrawContext(self);
        }
    }

    public CAtRevitSettings* settings()
    {
        fixed (CAtRevitApp* self = &this)
        {
            return (CAtRevitSettings*)*(int*)self;
        }
    }

    public CAtRevitDrawContext* drawContext()
    {
        fixed (CAtRevitApp* self = &this)
        {
            return (CAtRevitDrawContext*)*(int*)((byte*)self + 4);
        }
    }

    public CAtRevitDoc* getActiveDoc()
    {
        fixed (CAtRevitApp* self = &this)
        {
            return (CAtRevitDoc*)*(int*)((byte*)self + 8);
        }
    }
}

/// <summary>The active host document: a GCHandle to it at byte 0 (its target is null while no document is open).</summary>
public unsafe partial struct CAtRevitDoc
{
    /// <summary>The document's display length unit; with no document open, meters, as ConvertDisplayUnit falls back.</summary>
    public Ts.Math.enumLengthUnitsType unit()
    {
        fixed (CAtRevitDoc* self = &this)
        {
            Autodesk.Revit.DB.Document doc = (Autodesk.Revit.DB.Document)GCHandle.FromIntPtr((IntPtr)(*(int*)self)).Target;
            CGrUnits.eUnitType unit = CGrUnits.eUnitType.Meters;
            if (doc != null)
            {
                unit = Module1.ConvertDisplayUnit(null, doc.GetUnits().GetFormatOptions(Autodesk.Revit.DB.UnitType.UT_Length).DisplayUnits);
            }
            return CUtils.LengthUnit(unit);
        }
    }
}

/// <summary>
/// A handle to the settings data (Module1.CreateSettingsData): the angles (degrees) at 0 and 8, the flags auto update,
/// use current settings and use current vehicle at 16, 17, 18, the current vehicle's number of parts at 20, its texts
/// (name, library, profile type, profile type file, class, region, the dialog's grouping) at 24 to 48, the culture at
/// 52 and the culture that setLocale replaced at 56. Texts are UTF-16 strings from @new, each slot holding the address.
/// </summary>
public unsafe partial struct CAtRevitSettings
{
    internal const int Vehicle = 24, Library = 28, ProfileType = 32, ProfileTypeFilename = 36, VehicleClass = 40,
        Region = 44, IndexName = 48, Culture = 52, SavedCulture = 56, DataSize = 60;

    /// <summary>A new handle to the same settings; the caller deletes it.</summary>
    public static CAtRevitSettings* Create(CAtRevitSettings* settings)
    {
        CAtRevitSettings* handle = (CAtRevitSettings*)Module1.@new(4);
        *(int*)handle = *(int*)settings;
        return handle;
    }

    private byte* Data()
    {
        fixed (CAtRevitSettings* self = &this)
        {
            return (byte*)*(int*)self;
        }
    }

    public double getROSteeringLockAngle() => *(double*)Data();
    public void setROSteeringLockAngle(double angle) => *(double*)Data() = angle;
    public double getROArticulatingAngle() => *(double*)(Data() + 8);
    public void setROArticulatingAngle(double angle) => *(double*)(Data() + 8) = angle;
    public bool getAutoUpdate() => Data()[16] != 0;
    public void setAutoUpdate(bool update) => Data()[16] = (byte)(update ? 1 : 0);
    public bool getUseCurrentSettings() => Data()[17] != 0;
    public void setUseCurrentSettings(bool use) => Data()[17] = (byte)(use ? 1 : 0);
    public bool getUseCurrentVehicle() => Data()[18] != 0;
    public void setUseCurrentVehicle(bool use) => Data()[18] = (byte)(use ? 1 : 0);
    public int numberOfParts() => *(int*)(Data() + 20);
    public void setNumberOfParts(int parts) => *(int*)(Data() + 20) = parts;

    /// <summary>The text kept at the given byte of the data (Vehicle .. Culture).</summary>
    public string getText(int offset) => Module1.GetNativeText((int*)(Data() + offset));
    public void setText(int offset, string text) => Module1.SetNativeText((int*)(Data() + offset), text);

    /// <summary>Writes the settings to the settings file.</summary>
    public void save() => Module1.SaveSettingsData(Data());

    /// <summary>Switches the thread to the settings' culture, keeping the one it replaces for restoreLocale.</summary>
    public int setLocale()
    {
        setText(SavedCulture, Thread.CurrentThread.CurrentCulture.Name);
        Thread.CurrentThread.CurrentCulture = new CultureInfo(getText(Culture));
        return 1;
    }

    /// <summary>Puts back the culture that setLocale replaced; 0 when there is none to put back.</summary>
    public int restoreLocale()
    {
        if (*(int*)(Data() + SavedCulture) == 0)
        {
            return 0;
        }
        Thread.CurrentThread.CurrentCulture = new CultureInfo(getText(SavedCulture));
        Module1.SetNativeText((int*)(Data() + SavedCulture), null);
        return 1;
    }
}

/// <summary>
/// A handle to the draw context data: the active document's length unit (Ts.Math.enumLengthUnitsType) at 0 and a
/// GCHandle to the active view at 4.
/// </summary>
public unsafe partial struct CAtRevitDrawContext
{
    internal const int DataSize = 8;

    /// <summary>A new handle to the same draw context; the caller deletes it.</summary>
    public static CAtRevitDrawContext* Create(CAtRevitDrawContext* context)
    {
        CAtRevitDrawContext* handle = (CAtRevitDrawContext*)Module1.@new(4);
        *(int*)handle = *(int*)context;
        return handle;
    }
}
