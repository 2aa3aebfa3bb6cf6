using System;

namespace AtRevitGuiWrapper
{
	/// <summary>
	/// The vehicle library as the dialogs see it: every call goes to the native view, whose presenter reads the
	/// library and hands lists back through the Set...ToDialog members.
	/// </summary>
	public unsafe partial class CAtRevitGuiViewRef
	{
        private void ReleaseNative()
        {
            if (m_pView != null)
            {
                AtRevitGuiNative.CAtRevitGuiView.Release(m_pView);
                m_pView = null;
            }
        }

        public string GetCurrentDbPath()
        {
            return ReadViewString(&Module1.GetViewDbPath);
        }

        public string GetCurrentDbPassword()
        {
            return ReadViewString(&Module1.GetViewDbPassword);
        }

        /// <summary>A string that the native view writes into a wide string of ours.</summary>
        private string ReadViewString(delegate*<AtRevitGuiNative.CAtRevitGuiView*, std.StdString*, void> read)
        {
            std.StdString* text = Module1.NewStdString("");
            read(m_pView, text);
            string result = Module1.marshal_as(text);
            Module1.DeleteStdString(text);
            return result;
        }

        /// <summary>The unit code the vehicle was made in, -1 for a vehicle the library lacks.</summary>
        public int GetCreationUnitCode(string vehicleName, string libraryName)
        {
            std.StdString* vehicle = Module1.NewStdString(vehicleName);
            std.StdString* library = Module1.NewStdString(libraryName);
            Ts.Math.enumLengthUnitsType unitCode = (Ts.Math.enumLengthUnitsType)(-1);
            Module1.ReadViewUnitLength(m_pView, vehicle, library, &unitCode);
            Module1.DeleteStdString(vehicle);
            Module1.DeleteStdString(library);
            return (int)unitCode;
        }

        /// <summary>The library's information text on the vehicle, empty for a vehicle the library lacks.</summary>
        public string GetVehicleInfo(string vehicleName, string libraryName)
        {
            std.StdString* vehicle = Module1.NewStdString(vehicleName);
            std.StdString* library = Module1.NewStdString(libraryName);
            std.StdString* infoTag = Module1.NewStdString("");
            Module1.ReadViewInfoTag(m_pView, vehicle, library, infoTag);
            string info = Module1.marshal_as(infoTag);
            Module1.DeleteStdString(vehicle);
            Module1.DeleteStdString(library);
            Module1.DeleteStdString(infoTag);
            return info;
        }

        public void OnGroupByLibraryChecked()
        {
            Module1.ViewGroupByLibrary(m_pView);
        }
        public void OnGroupByTypeChecked()
        {
            Module1.ViewGroupByType(m_pView);
        }
        public void OnGroupByClassChecked()
        {
            Module1.ViewGroupByClass(m_pView);
        }
        public void OnGroupByRegionChecked()
        {
            Module1.ViewGroupByRegion(m_pView);
        }
        public void OnGroupByNumUnitsChecked()
        {
            Module1.ViewGroupByNumberOfUnits(m_pView);
        }

        /// <summary>Fills vehicleData with the library's details of the vehicle; a vehicle the library lacks leaves it unfilled.</summary>
        public void RetrieveVehicleData(string vehicleName, string libraryName, CAsmDetailsRef vehicleData)
        {
            std.StdString* vehicle = Module1.NewStdString(vehicleName);
            std.StdString* library = Module1.NewStdString(libraryName);
            Ts.Engine.CAssembly* assembly = (Ts.Engine.CAssembly*)Module1.@new(48);
            Module1.ReadViewVehicle(m_pView, vehicle, library, assembly);
            Ts.Vehicle.CAsmDetails* details = (Ts.Vehicle.CAsmDetails*)Module1.GetDetails(assembly);
            if (details != null)
            {
                vehicleData.SetDetails(details);
                Module1.ReleaseAssemblyUnits(assembly);
            }
            Module1.delete(assembly);
            Module1.DeleteStdString(vehicle);
            Module1.DeleteStdString(library);
        }

        /// <summary>Fills unitData with the library's details of one unit (0 the first) of the vehicle.</summary>
        public void RetrieveVehicleUnitData(string vehicleName, string libraryName, int unitIndex, CAsmUnitDetailsRef unitData)
        {
            std.StdString* vehicle = Module1.NewStdString(vehicleName);
            std.StdString* library = Module1.NewStdString(libraryName);
            Ts.Vehicle.CAsmUnitDrawDetails* details = (Ts.Vehicle.CAsmUnitDrawDetails*)Module1.@new(Module1.UnitDrawDetailsSize);
            Module1.ReadViewUnitDrawDetails(m_pView, vehicle, library, &unitIndex, details);
            // A unit the library lacks leaves the details as made: zeros and empty strings.
            unitData.SetDetails(details);
            Module1.ReleaseUnitDrawDetails(details);
            Module1.DeleteStdString(vehicle);
            Module1.DeleteStdString(library);
        }
    }
}
