/*
 * Copies every field of a native unit-draw record into this object's managed fields, so the record
 * can be released as soon as SetDetails returns. Strings are marshalled from the wide strings at
 * the offsets listed in Module1.s_unitStrings; numbers are read as doubles or ints at Module1's
 * fixed offsets. The last step raises the ready flag.
 */
namespace AtRevitGuiWrapper
{
	/// <summary>Fills the record from the native unit details that RetrieveVehicleUnitData read from the library.</summary>
	public unsafe partial class CAsmUnitDetailsRef
	{
        internal void SetDetails(Ts.Vehicle.CAsmUnitDrawDetails* pDetails)
        {
            byte* p = (byte*)pDetails;
            // The array is as long as s_unitStrings, and the eight assignments below take its
            // first eight entries in order, so the table's order decides which field gets which
            // string.
            string[] types = new string[Module1.s_unitStrings.Length];
            for (int i = 0; i < types.Length; i++)
            {
                types[i] = Module1.marshal_as((std.StdString*)(p + Module1.s_unitStrings[i].offset));
            }
            m_tractorType = types[0];
            m_tractorSteeringType = types[1];
            m_trailerType = types[2];
            m_trailerSteeringType = types[3];
            m_IrsTrailerSteerType = types[4];
            m_bodyShapeType = types[5];
            m_frontAxleType = types[6];
            m_rearAxleType = types[7];

            // Body dimensions: each is read as a double, apart from the axle group number, which
            // is an int.
            m_bodyFrontToPivot = *(double*)(p + Module1.UnitBodyFrontToPivot);
            m_bodyWidth = *(double*)(p + Module1.UnitBodyWidth);
            m_bodyLength = *(double*)(p + Module1.UnitBodyLength);
            m_bodyOverallLength = *(double*)(p + Module1.UnitBodyOverallLength);
            m_bodyWheelBase = *(double*)(p + Module1.UnitBodyWheelBase);
            m_bodyTailLength = *(double*)(p + Module1.UnitBodyTailLength);
            m_bodyTailWidth = *(double*)(p + Module1.UnitBodyTailWidth);
            m_bodyRearConnectorToPivot = *(double*)(p + Module1.UnitBodyRearConnectorToPivot);
            m_maxArticulationAngle = *(double*)(p + Module1.UnitMaxArticulationAngle);
            m_towbarLength = *(double*)(p + Module1.UnitTowbarLength);
            m_axleGroupNumber = *(int*)(p + Module1.UnitAxleGroupNumber);
            m_maxTrackWidth = *(double*)(p + Module1.UnitMaxTrackWidth);

            // The front axle group: counts are ints, sizes and distances doubles; the rear group
            // below has the same layout at its own offsets.
            m_frontAxleNumber = *(int*)(p + Module1.UnitFrontAxleNumber);
            m_frontTireNumber = *(int*)(p + Module1.UnitFrontTireNumber);
            m_frontTireSpacing = *(double*)(p + Module1.UnitFrontTireSpacing);
            m_frontTireDiameter = *(double*)(p + Module1.UnitFrontTireDiameter);
            m_frontTireWidth = *(double*)(p + Module1.UnitFrontTireWidth);
            m_frontAxleTrackWidth = *(double*)(p + Module1.UnitFrontAxleTrackWidth);
            m_frontAxleSpacing = *(double*)(p + Module1.UnitFrontAxleSpacing);
            m_distanceFrontAxleGroupCenterToPivot = *(double*)(p + Module1.UnitFrontAxleCenterToPivot);
            m_distanceFrontAxleGroupCenterToRearConnector = *(double*)(p + Module1.UnitFrontAxleCenterToRearConnector);

            m_rearAxleNumber = *(int*)(p + Module1.UnitRearAxleNumber);
            m_rearTireNumber = *(int*)(p + Module1.UnitRearTireNumber);
            m_rearTireSpacing = *(double*)(p + Module1.UnitRearTireSpacing);
            m_rearTireDiameter = *(double*)(p + Module1.UnitRearTireDiameter);
            m_rearTireWidth = *(double*)(p + Module1.UnitRearTireWidth);
            m_rearAxleTrackWidth = *(double*)(p + Module1.UnitRearAxleTrackWidth);
            m_rearAxleSpacing = *(double*)(p + Module1.UnitRearAxleSpacing);
            m_distanceRearAxleGroupCenterToPivot = *(double*)(p + Module1.UnitRearAxleCenterToPivot);
            m_distanceRearAxleGroupCenterToRearConnector = *(double*)(p + Module1.UnitRearAxleCenterToRearConnector);

            // Two ints close the record.
            m_rearAxleStart = *(int*)(p + Module1.UnitRearAxleStart);
            m_rearAxleFixedNum = *(int*)(p + Module1.UnitRearAxleFixedNum);
            // Raised only after every field is filled, so a reader that checks it sees a complete
            // record.
            m_isUnitDataReady = true;
        }
	}
}
