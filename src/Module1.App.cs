// The application's native state (CAtRevitApp, Native/App.cs): made on the first call of GetApplication, freed by
// DestroyApplication, kept up to date by the host's document and view events; the settings it holds are read from and
// written to a settings file.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;

internal static unsafe partial class Module1
{
    private static CAtRevitApp* s_application;

    /// <summary>The settings file's members that hold texts, with the byte of the settings data that keeps each.</summary>
    private static readonly (string Key, int Offset)[] s_settingsTexts =
    {
        ("CurrentVehicle", CAtRevitSettings.Vehicle), ("CurrentLibrary", CAtRevitSettings.Library),
        ("CurrentProfileType", CAtRevitSettings.ProfileType), ("CurrentProfileTypeFilename", CAtRevitSettings.ProfileTypeFilename),
        ("CurrentVehicleClass", CAtRevitSettings.VehicleClass), ("CurrentVehicleRegion", CAtRevitSettings.Region),
        ("CurrentIndexName", CAtRevitSettings.IndexName), ("Culture", CAtRevitSettings.Culture),
    };

    /// <summary>The application, made on the first call: settings from the settings file, no active document yet.</summary>
    internal static CAtRevitApp* GetApplication()
    {
        if (s_application == null)
        {
            CAtRevitApp* app = (CAtRevitApp*)@new(CAtRevitApp.Size);
            CAtRevitSettings* settings = (CAtRevitSettings*)@new(4);
            *(int*)settings = (int)CreateSettingsData();
            CAtRevitDrawContext* context = (CAtRevitDrawContext*)@new(4);
            byte* contextData = (byte*)@new(CAtRevitDrawContext.DataSize);
            *(int*)(contextData + 4) = AllocateHandle();
            *(int*)context = (int)contextData;
            CAtRevitDoc* doc = (CAtRevitDoc*)@new(4);
            *(int*)doc = AllocateHandle();
            *(int*)app = (int)settings;
            *(int*)((byte*)app + 4) = (int)context;
            *(int*)((byte*)app + 8) = (int)doc;
            *(int*)((byte*)app + 32) = AllocateHandle();
            *(int*)((byte*)app + 36) = AllocateHandle();
            UpdateDrawContext(app);
            s_application = app;
        }
        return s_application;
    }

    /// <summary>Frees the application and all it holds; the next GetApplication makes a new one.</summary>
    internal static void DestroyApplication(CAtRevitApp* app)
    {
        CAtRevitSettings* settings = app->settings();
        byte* data = (byte*)*(int*)settings;
        foreach (var text in s_settingsTexts)
        {
            SetNativeText((int*)(data + text.Offset), null);
        }
        SetNativeText((int*)(data + CAtRevitSettings.SavedCulture), null);
        delete(data);
        delete(settings);
        CAtRevitDrawContext* context = app->drawContext();
        byte* contextData = (byte*)*(int*)context;
        FreeHandle((int*)(contextData + 4));
        delete(contextData);
        delete(context);
        CAtRevitDoc* doc = app->getActiveDoc();
        FreeHandle((int*)doc);
        delete(doc);
        FreeHandle((int*)((byte*)app + 32));
        FreeHandle((int*)((byte*)app + 36));
        delete(app);
        if (app == s_application)
        {
            s_application = null;
        }
    }

    /// <summary>View activated: its document becomes the active one and the view the draw context's.</summary>
    internal static void OnViewActivated(object sender, Autodesk.Revit.UI.Events.ViewActivatedEventArgs e)
    {
        CAtRevitApp* app = GetApplication();
        SetActiveDocument(app, e.Document);
        SetHandleTarget((int*)((byte*)*(int*)app->drawContext() + 4), e.CurrentActiveView);
    }

    /// <summary>Document changed: a change of the active document may be to its units, which the draw context follows.</summary>
    internal static void OnDocumentChanged(object sender, Autodesk.Revit.DB.Events.DocumentChangedEventArgs e)
    {
        CAtRevitApp* app = GetApplication();
        if (GetHandleTarget((int*)app->getActiveDoc()) == e.GetDocument())
        {
            UpdateDrawContext(app);
        }
    }

    internal static void OnDocumentOpened(object sender, Autodesk.Revit.DB.Events.DocumentOpenedEventArgs e)
    {
        SetActiveDocument(GetApplication(), e.Document);
    }

    internal static void OnDocumentCreated(object sender, Autodesk.Revit.DB.Events.DocumentCreatedEventArgs e)
    {
        SetActiveDocument(GetApplication(), e.Document);
    }

    /// <summary>Another document becomes active: the draw context takes its active view and its length unit.</summary>
    private static void SetActiveDocument(CAtRevitApp* app, Autodesk.Revit.DB.Document document)
    {
        int* docHandle = (int*)app->getActiveDoc();
        if (GetHandleTarget(docHandle) != document)
        {
            SetHandleTarget(docHandle, document);
            SetHandleTarget((int*)((byte*)*(int*)app->drawContext() + 4), document.ActiveView);
        }
        UpdateDrawContext(app);
    }

    internal static void UpdateDrawContext(CAtRevitApp* app)
    {
        byte* contextData = (byte*)*(int*)app->drawContext();
        *(int*)contextData = (int)app->getActiveDoc()->unit();
    }

    private static int AllocateHandle()
    {
        return (int)GCHandle.ToIntPtr(GCHandle.Alloc(null));
    }

    private static void FreeHandle(int* slot)
    {
        GCHandle.FromIntPtr((IntPtr)(*slot)).Free();
        *slot = 0;
    }

    internal static object GetHandleTarget(int* slot)
    {
        return GCHandle.FromIntPtr((IntPtr)(*slot)).Target;
    }

    private static void SetHandleTarget(int* slot, object target)
    {
        GCHandle handle = GCHandle.FromIntPtr((IntPtr)(*slot));
        handle.Target = target;
    }

    internal static string GetNativeText(int* slot)
    {
        return *slot == 0 ? "" : new string((char*)*slot);
    }

    /// <summary>Replaces the text in the slot by a copy of the given one (none for null).</summary>
    internal static void SetNativeText(int* slot, string text)
    {
        if (*slot != 0)
        {
            delete(*slot);
            *slot = 0;
        }
        if (text != null)
        {
            char* copy = (char*)@new((uint)((text.Length + 1) * 2));
            for (int i = 0; i < text.Length; i++)
            {
                copy[i] = text[i];
            }
            *slot = (int)copy;
        }
    }

    /// <summary>The settings file, in the user's application data.</summary>
    internal static string SettingsFilePath()
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AtRevit", "Settings.json");
    }

    /// <summary>
    /// The settings data (layout at CAtRevitSettings): the defaults, then what the settings file holds. The defaults
    /// suit the demo vehicle, the two-part articulated bus of the DEMO library, which is also the current vehicle.
    /// </summary>
    private static byte* CreateSettingsData()
    {
        byte* data = (byte*)@new(CAtRevitSettings.DataSize);
        *(double*)data = 45.0;
        *(double*)(data + 8) = 50.0;
        data[16] = 1;
        SetDemoVehicle(data);
        SetNativeText((int*)(data + CAtRevitSettings.IndexName), "Library");
        SetNativeText((int*)(data + CAtRevitSettings.Culture), "en-US");
        string path = SettingsFilePath();
        if (File.Exists(path))
        {
            XElement root;
            using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(File.ReadAllBytes(path), XmlDictionaryReaderQuotas.Max))
            {
                root = XElement.Load(reader);
            }
            foreach (XElement member in root.Elements())
            {
                switch (member.Name.LocalName)
                {
                    case "ROSteeringLockAngle": *(double*)data = (double)member; break;
                    case "ROArticulatingAngle": *(double*)(data + 8) = (double)member; break;
                    case "AutoUpdate": data[16] = (byte)((bool)member ? 1 : 0); break;
                    case "UseCurrentSettings": data[17] = (byte)((bool)member ? 1 : 0); break;
                    case "UseCurrentVehicle": data[18] = (byte)((bool)member ? 1 : 0); break;
                    case "CurrentNumberOfParts": *(int*)(data + 20) = (int)member; break;
                    default:
                        foreach (var text in s_settingsTexts)
                        {
                            if (text.Key == member.Name.LocalName)
                            {
                                SetNativeText((int*)(data + text.Offset), member.Value);
                            }
                        }
                        break;
                }
            }
            // The demo lets one vehicle be used: another stored vehicle gives the demo vehicle, as the vehicle dialog does.
            if (GetNativeText((int*)(data + CAtRevitSettings.Vehicle)) != "VEHICLE" || GetNativeText((int*)(data + CAtRevitSettings.Library)) != "DEMO")
            {
                SetDemoVehicle(data);
            }
        }
        return data;
    }

    /// <summary>The demo vehicle, the two-part articulated bus of the DEMO library, as the current vehicle.</summary>
    private static void SetDemoVehicle(byte* data)
    {
        *(int*)(data + 20) = 2;
        SetNativeText((int*)(data + CAtRevitSettings.Vehicle), "VEHICLE");
        SetNativeText((int*)(data + CAtRevitSettings.Library), "DEMO");
        SetNativeText((int*)(data + CAtRevitSettings.ProfileType), "Articulated Bus");
        SetNativeText((int*)(data + CAtRevitSettings.ProfileTypeFilename), "Articulated Bus");
        SetNativeText((int*)(data + CAtRevitSettings.VehicleClass), "Bus");
        SetNativeText((int*)(data + CAtRevitSettings.Region), "Local");
    }

    /// <summary>Writes the settings data to the settings file as one JSON object.</summary>
    internal static void SaveSettingsData(byte* data)
    {
        XElement root = new XElement("root", new XAttribute("type", "object"),
            JsonMember("ROSteeringLockAngle", "number", *(double*)data),
            JsonMember("ROArticulatingAngle", "number", *(double*)(data + 8)),
            JsonMember("AutoUpdate", "boolean", data[16] != 0),
            JsonMember("UseCurrentSettings", "boolean", data[17] != 0),
            JsonMember("UseCurrentVehicle", "boolean", data[18] != 0),
            JsonMember("CurrentNumberOfParts", "number", *(int*)(data + 20)));
        foreach (var text in s_settingsTexts)
        {
            root.Add(JsonMember(text.Key, "string", GetNativeText((int*)(data + text.Offset))));
        }
        string path = SettingsFilePath();
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (FileStream stream = File.Create(path))
        using (XmlDictionaryWriter writer = JsonReaderWriterFactory.CreateJsonWriter(stream, Encoding.UTF8, false, true, "  "))
        {
            root.WriteTo(writer);
        }
    }

    private static XElement JsonMember(string key, string type, object value)
    {
        return new XElement(key, new XAttribute("type", type), value);
    }
}
