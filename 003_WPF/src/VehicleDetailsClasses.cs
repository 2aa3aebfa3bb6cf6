using AtRevitGuiWrapper;
using System;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.ComponentModel;
using TS.Properties;

namespace WPF
{
    /// <summary>
    /// *** Warning: Do not change these without modifying the strings in the resource file.
    /// Derived classes have to be manually updated with appropriate Browsable attributes
    /// Please do not change the order of derived classes.
    /// ***
    /// </summary>
    public partial class VehicleDetails
    {
        /// <summary>
        /// Holds one vehicle unit's values for the property grid. Every property is filled in the
        /// constructor, but most start hidden with Browsable(false); the subclasses override the
        /// virtual ones only to set Browsable(true), so which class is built decides which rows
        /// appear. Only virtual properties can be shown per layout; the non-virtual ones keep their
        /// base Browsable setting in every subclass.
        /// </summary>
        public class TsVehicle
        {
            #region -- Private Variables --

            /// <summary>
            /// An instance to the TS document.
            /// </summary>
            private CDocumentRef m_document = new CDocumentRef();

            /// <summary>
            /// The current display unit.
            /// </summary>
            private int m_displayUnitCode = -1;

            /// <summary>
            /// CUnitConverter object.
            /// </summary>
            private CUnitConverter m_converter = new CUnitConverter();

            #endregion

            #region -- Public Variables --

            #region General Information

            // Display at General Information on Library Browser

            [PropertyOrder(200), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "TRACTOR_TYPE"), Browsable(false), ReadOnly(true)]
            public virtual string TractorType { get; set; }

            /// <summary>
            /// Rows are sorted by PropertyOrder, not by declaration order; the gaps between values
            /// leave room to place new rows between existing ones.
            /// </summary>
            [PropertyOrder(204), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "TRACTOR_STEERING_TYPE"), Browsable(false), ReadOnly(true)]
            public virtual string TractorSteeringType { get; set; }

            /// <summary>
            /// Trailer-only rows are filled with NOT_APPLICABLE for the tractor; only trailer
            /// classes switch them to visible.
            /// </summary>
            [PropertyOrder(208), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "TRAILER_TYPE"), Browsable(false), ReadOnly(true)]
            public virtual string TrailerType { get; set; }

            [PropertyOrder(212), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "TRAILER_STEERING_TYPE"), Browsable(false), ReadOnly(true)]
            public virtual string TrailerSteeringType { get; set; }

            /// <summary>
            /// TrailerSteerType is never switched on in any subclass shown, so this row never
            /// appears in the grid.
            /// </summary>
            [PropertyOrder(216), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "TRAILER_STEER_TYPE"), Browsable(false), ReadOnly(true)]
            public virtual string TrailerSteerType { get; set; }

            #endregion

            #region Body Data

            // Display at Body Data on Library Browser

            [PropertyOrder(224), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "BODY_FRONT"), Browsable(true), ReadOnly(true)]
            public string BodyFrontToPivot { get; set; }

            /// <summary>
            /// Dimension rows hold preformatted strings in the display unit, already rounded, so
            /// the grid shows them without further conversion.
            /// </summary>
            [PropertyOrder(228), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "BODY_WIDTH"), Browsable(true), ReadOnly(true)]
            public string BodyWidth { get; set; }

            [PropertyOrder(232), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "BODY_LENGTH"), Browsable(true), ReadOnly(true)]
            public string BodyLength { get; set; }

            [PropertyOrder(240), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "WHEELBASE"), Browsable(true), ReadOnly(true)]
            public string BodyWheelBase { get; set; }

            /// <summary>
            /// TowbarLength, AxleGroupNumber and MaxTrackWidth are not virtual and start hidden, so
            /// subclasses cannot show them.
            /// </summary>
            [PropertyOrder(256), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "TOWBAR_LENGTH"), Browsable(false), ReadOnly(true)]
            public string TowbarLength { get; set; }

            [PropertyOrder(260), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "NUMBER_OF_AXLE_GROUPS"), Browsable(false), ReadOnly(true)]
            public int AxleGroupNumber { get; set; }

            [PropertyOrder(264), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "MAX_TRACK_WIDTH"), Browsable(false), ReadOnly(true)]
            public string MaxTrackWidth { get; set; }

            /// <summary>
            /// The time and the two angles are not length values, so they stay in seconds and
            /// degrees with one decimal whatever the display unit.
            /// </summary>
            [PropertyOrder(268), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "LOCK_TO_LOCK_TIME"), Browsable(true), ReadOnly(true)]
            public string LockToLockTime { get; set; }

            [PropertyOrder(272), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "STEERING_LOCK_ANGLE"), Browsable(true), ReadOnly(true)]
            public string SteeringLockAngle { get; set; }

            [PropertyOrder(276), CategoryLocalized(typeof(Resources), "BODY_DATA"), DisplayNameLocalized(typeof(Resources), "MAX_ARTIC_ANGLE"), Browsable(true), ReadOnly(true)]
            public string MaxArticulationAngle { get; set; }

            #endregion

            #region Front Axle Group Data

            // Display at Front Axle Group on Library Browser

            [PropertyOrder(300), CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "NUMBER_OF_FRONT_AXLES"), Browsable(false), ReadOnly(true)]
            public virtual int FrontAxleNumber { get; set; }

            /// <summary>
            /// The count is tires per axle: the factory treats 2 as a single pair and more than 2
            /// as a wider set, which decides whether tire spacing is shown.
            /// </summary>
            [PropertyOrder(304), CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "NUMBER_OF_FRONT_TIRES_PER_AXLE"), Browsable(false), ReadOnly(true)]
            public virtual int FrontTireNumber { get; set; }

            [PropertyOrder(308), CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "FRONT_AXLE_TYPE"), Browsable(false), ReadOnly(true)]
            public virtual string FrontAxleType { get; set; }

            /// <summary>
            /// Tire spacing is only shown by classes built for more than two tires per axle.
            /// </summary>
            [PropertyOrder(312), CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "FRONT_TIRE_SPACING"), Browsable(false), ReadOnly(true)]
            public virtual string FrontTireSpacing { get; set; }

            [PropertyOrder(316), CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "FRONT_TIRE_DIAMETER"), Browsable(false), ReadOnly(true)]
            public virtual string FrontTireDiameter { get; set; }

            [PropertyOrder(320), CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "FRONT_TIRE_WIDTH"), Browsable(false), ReadOnly(true)]
            public virtual string FrontTireWidth { get; set; }

            [PropertyOrder(324), CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "FRONT_TRACK_WIDTH"), Browsable(false), ReadOnly(true)]
            public virtual string FrontAxleTrackWidth { get; set; }

            /// <summary>
            /// Axle spacing is only shown by classes built for more than one axle in the group.
            /// </summary>
            [PropertyOrder(328), CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "FRONT_AXLE_SPACING"), Browsable(false), ReadOnly(true)]
            public virtual string FrontAxleSpacing { get; set; }

            [PropertyOrder(336), CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "FRONT_AXLE_GROUP_CENTER_TO_REAR_CONN"), Browsable(false), ReadOnly(true)]
            public virtual string FrontAxleCenterToRearConnector { get; set; }

            #endregion

            #region Rear Axle Group Data

            // Display at Rear Axle Group on Library Browser

            [PropertyOrder(400), CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "NUMBER_OF_REAR_AXLES"), Browsable(false), ReadOnly(true)]
            public virtual int RearAxleNumber { get; set; }

            [PropertyOrder(404), CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "NUMBER_OF_REAR_TIRES_PER_AXLE"), Browsable(false), ReadOnly(true)]
            public virtual int RearTireNumber { get; set; }

            [PropertyOrder(408), CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "REAR_AXLE_TYPE"), Browsable(false), ReadOnly(true)]
            public virtual string RearAxleType { get; set; }

            [PropertyOrder(412), CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "REAR_TIRE_SPACING"), Browsable(false), ReadOnly(true)]
            public virtual string RearTireSpacing { get; set; }

            [PropertyOrder(416), CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "REAR_TIRE_DIAMETER"), Browsable(false), ReadOnly(true)]
            public virtual string RearTireDiameter { get; set; }

            [PropertyOrder(420), CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "REAR_TIRE_WIDTH"), Browsable(false), ReadOnly(true)]
            public virtual string RearTireWidth { get; set; }

            [PropertyOrder(424), CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "REAR_TRACK_WIDTH"), Browsable(false), ReadOnly(true)]
            public virtual string RearAxleTrackWidth { get; set; }

            [PropertyOrder(428), CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "REAR_AXLE_SPACING"), Browsable(false), ReadOnly(true)]
            public virtual string RearAxleSpacing { get; set; }

            /// <summary>
            /// This value is forced to zero for the last unit, because nothing is coupled behind
            /// it.
            /// </summary>
            [PropertyOrder(436), CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "REAR_AXLE_GROUP_CENTER_TO_REAR_CONN"), Browsable(false), ReadOnly(true)]
            public virtual string RearAxleCenterToRearConnector { get; set; }

            /// <summary>
            /// RearAxleStart and RearAxleFixedNum are filled but never switched to visible in any
            /// subclass shown.
            /// </summary>
            [PropertyOrder(440), CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "REAR_AXLE_START"), Browsable(false), ReadOnly(true)]
            public virtual Int32 RearAxleStart { get; set; }

            [PropertyOrder(444), CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP"), DisplayNameLocalized(typeof(Resources), "REAR_FIXED_NUMBER"), Browsable(false), ReadOnly(true)]
            public virtual Int32 RearAxleFixedNum { get; set; }

            #endregion

            #endregion

            #region -- Constructors --

            /// <summary>
            /// Initializes all the vehicle values.
            /// </summary>
            /// <param name="vehicleData">An object that encapsulates an overview of the vehicle.</param>
            /// <param name="currentUnitIndex">The vehicle part that the data is for, and it's index.</param>
            /// <param name="unitData">An object that encapsulates the data for a vehicle part.</param>
            /// <param name="displayUnit">The current display unit.</param>
            public TsVehicle(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
            {
                //--First, output all length values in either meters or mm.
                int unit = (int)m_converter.Meters(); 
                // Converting one meter into the display unit gives a multiplier for every length
                // below; e.g. if the display unit is millimeters the factor is 1000, so a 2.5 m
                // body width becomes 2500.
                double factor = m_converter.Convert(unit, displayUnit, 1); // Get the multiplication factor that will be used to convert from meters to unit.
                // The rounding precision comes from the unit passed in, but the string format
                // below follows m_displayUnitCode, so the two can differ when the passed unit is
                // not the document's unit.
                int precision = m_converter.GetDecimal(displayUnit); // Indicates the current unit precision.
                // This reads the document unit again instead of using displayUnit, so it does not
                // include the dialog's fallback to code 3 for an out-of-range unit.
                m_displayUnitCode = m_document.CurrentUnitType();

                //--Field 1 : Display Common Information.              
                LockToLockTime = System.Math.Round(vehicleData.GetLockToLockTime(), 1).ToString("0.0"); // in seconds
                SteeringLockAngle = System.Math.Round(vehicleData.GetSteeringLockAngle(), 1).ToString("0.0"); // in DEGREES

                var maxArticAngle = System.Math.Round(unitData.GetMaxArticulationAngle(), 1);
                // The tractor and any negative angle both show 0.0; the tractor has no coupling in
                // front of it to turn around.
                MaxArticulationAngle = ((currentUnitIndex == 0) || (maxArticAngle < 0)) ? "0.0" : maxArticAngle.ToString("#0.0");

                // The tractor gets tractor type fields and NOT_APPLICABLE for trailer fields, and
                // trailers the reverse, so hidden rows never hold stale values from another unit.
                if (currentUnitIndex == 0)
                {
                    TractorType = unitData.GetTractorType();
                    TractorSteeringType = unitData.GetTractorSteeringType();

                    TrailerType = TS.Properties.Resources.NOT_APPLICABLE;
                    TrailerSteeringType = TS.Properties.Resources.NOT_APPLICABLE;
                    TrailerSteerType = TS.Properties.Resources.NOT_APPLICABLE;
                }
                else
                {
                    TractorType = TS.Properties.Resources.NOT_APPLICABLE;
                    TractorSteeringType = TS.Properties.Resources.NOT_APPLICABLE;

                    TrailerType = unitData.GetTrailerType();
                    TrailerSteeringType = unitData.GetTrailerSteeringType();
                    TrailerSteerType = unitData.GetTrailerSteerType();
                }

                // Used below to detect the last unit, which has no connector behind it.
                int partCount = vehicleData.GetNumberOfParts();

                //--Field 2 : Body Data
                BodyFrontToPivot = GetStringWithPrecision(System.Math.Round(factor * System.Math.Abs(unitData.GetBodyFrontToPivot()), precision), m_displayUnitCode);
                BodyWidth = GetStringWithPrecision(System.Math.Round(factor * unitData.GetBodyWidth(), precision), m_displayUnitCode);
                BodyLength = GetStringWithPrecision(System.Math.Round(factor * unitData.GetBodyLength(), precision), m_displayUnitCode);
                BodyWheelBase = GetStringWithPrecision(System.Math.Round(factor * unitData.GetBodyWheelBase(), precision), m_displayUnitCode);
                TowbarLength = GetStringWithPrecision(System.Math.Round(factor * unitData.GetTowbarLength(), precision), m_displayUnitCode);
                AxleGroupNumber = unitData.GetAxleGroupNumber();
                MaxTrackWidth = GetStringWithPrecision(System.Math.Round(factor * unitData.GetMaxTrackWidth(), precision), m_displayUnitCode);
                
                FrontAxleNumber = unitData.GetFrontAxleNumber();
                FrontTireNumber = unitData.GetFrontTireNumber();
                FrontAxleType = unitData.GetFrontAxleType();
                FrontTireSpacing = GetStringWithPrecision(System.Math.Round(factor * unitData.GetFrontTireSpacing(), precision), m_displayUnitCode);
                FrontTireDiameter = GetStringWithPrecision(System.Math.Round(factor * unitData.GetFrontTireDiameter(), precision), m_displayUnitCode);
                FrontTireWidth = GetStringWithPrecision(System.Math.Round(factor * unitData.GetFrontTireWidth(), precision), m_displayUnitCode);
                FrontAxleTrackWidth = GetStringWithPrecision(System.Math.Round(factor * unitData.GetFrontAxleTrackWidth(), precision), m_displayUnitCode);
                FrontAxleSpacing = GetStringWithPrecision(System.Math.Round(factor * unitData.GetFrontAxleSpacing(), precision), m_displayUnitCode);
                FrontAxleCenterToRearConnector = GetStringWithPrecision(System.Math.Round(factor * unitData.GetDistanceFrontAxleGroupCenterToRearConnector(), precision), m_displayUnitCode);
                
                RearAxleNumber = unitData.GetRearAxleNumber();
                RearTireNumber = unitData.GetRearTireNumber();
                RearAxleType = unitData.GetRearAxleType();
                RearTireSpacing = GetStringWithPrecision(System.Math.Round(factor * unitData.GetRearTireSpacing(), precision), m_displayUnitCode);
                RearTireDiameter = GetStringWithPrecision(System.Math.Round(factor * unitData.GetRearTireDiameter(), precision), m_displayUnitCode);
                RearTireWidth = GetStringWithPrecision(System.Math.Round(factor * unitData.GetRearTireWidth(), precision), m_displayUnitCode);
                RearAxleTrackWidth = GetStringWithPrecision(System.Math.Round(factor * unitData.GetRearAxleTrackWidth(), precision), m_displayUnitCode);
                RearAxleSpacing = GetStringWithPrecision(System.Math.Round(factor * unitData.GetRearAxleSpacing(), precision), m_displayUnitCode);

                // This is not allowed for the last rear axle group.
                if (currentUnitIndex == partCount - 1)
                    RearAxleCenterToRearConnector = GetStringWithPrecision(System.Math.Round(0.00d, precision), m_displayUnitCode);
                else
                    RearAxleCenterToRearConnector = GetStringWithPrecision(System.Math.Round(factor * System.Math.Abs(unitData.GetDistanceRearAxleGroupCenterToRearConnector()), precision), m_displayUnitCode);

                RearAxleStart = unitData.GetRearAxleStart();
                RearAxleFixedNum = unitData.GetRearAxleFixedNum();
            }

            #endregion

            #region -- Private Methods --

            /// <summary>
            /// Formats a value with the number of decimals used for the given unit type.
            /// </summary>
            /// <param name="val">The value to format.</param>
            /// <param name="unitCode">An integer that indicates the TS locale unit.</param>
            /// <returns>The value as a string with the precision of the input unit type.</returns>
            private string GetStringWithPrecision(double val, int unitCode)
            {
                string value;

                // Decimals follow the unit: none for millimeters, one for centimeters and inches,
                // two for anything else. For example 2500.4 in millimeters shows as "2500", and
                // 2.5 in meters shows as "2.50". The format uses the current culture's decimal
                // separator.
                if (unitCode == (int)m_converter.MM())
                {
                    value = val.ToString("0");
                }
                else if (unitCode == (int)m_converter.CM() || unitCode == (int)m_converter.Inches())
                {
                    value = val.ToString("0.0");
                }
                else
                {
                    value = val.ToString("0.00");
                }

                return value;
            }

            #endregion
        }

        #region Tractor's

        /// <summary>
        /// Base tractor layout: one front axle and one rear axle, two tires each. It shows type,
        /// counts, tire size, track width and connector distances; the other tractor classes add
        /// only the spacing rows their counts need.
        /// </summary>
        public class TsTractorF11R11 : TsVehicle
        {
            [Browsable(true)]
            public override string TractorType { get { return base.TractorType; } set { base.TractorType = value; } }
            [Browsable(true)]
            public override string TractorSteeringType { get { return base.TractorSteeringType; } set { base.TractorSteeringType = value; } }

            [Browsable(true)]
            public override int FrontAxleNumber { get { return base.FrontAxleNumber; }
                set { base.FrontAxleNumber = value; }
            }
            [Browsable(true)]
            public override int FrontTireNumber { get { return base.FrontTireNumber; } set { base.FrontTireNumber = value; } }
            [Browsable(true)]
            public override string FrontAxleType { get { return base.FrontAxleType; } set { base.FrontAxleType = value; } }
            [Browsable(true)]
            public override string FrontTireDiameter { get { return base.FrontTireDiameter; } set { base.FrontTireDiameter = value; } }
            [Browsable(true)]
            public override string FrontTireWidth { get { return base.FrontTireWidth; } set { base.FrontTireWidth = value; } }
            [Browsable(true)]
            public override string FrontAxleTrackWidth { get { return base.FrontAxleTrackWidth; } set { base.FrontAxleTrackWidth = value; } }
            [Browsable(true)]
            public override string FrontAxleCenterToRearConnector { get { return base.FrontAxleCenterToRearConnector; } set { base.FrontAxleCenterToRearConnector = value; } }

            [Browsable(true)]
            public override int RearAxleNumber { get { return base.RearAxleNumber; } set { base.RearAxleNumber = value; } }
            [Browsable(true)]
            public override int RearTireNumber { get { return base.RearTireNumber; } set { base.RearTireNumber = value; } }
            [Browsable(true)]
            public override string RearAxleType { get { return base.RearAxleType; } set { base.RearAxleType = value; } }
            [Browsable(true)]
            public override string RearTireDiameter { get { return base.RearTireDiameter; } set { base.RearTireDiameter = value; } }
            [Browsable(true)]
            public override string RearTireWidth { get { return base.RearTireWidth; } set { base.RearTireWidth = value; } }
            [Browsable(true)]
            public override string RearAxleTrackWidth { get { return base.RearAxleTrackWidth; } set { base.RearAxleTrackWidth = value; } }
            [Browsable(true)]
            public override string RearAxleCenterToRearConnector { get { return base.RearAxleCenterToRearConnector; } set { base.RearAxleCenterToRearConnector = value; } }

            public TsTractorF11R11(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        /// <summary>
        /// Adds rear tire spacing for more than two tires on the single rear axle.
        /// </summary>
        public class TsTractorF11R12 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }

            public TsTractorF11R12(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        /// <summary>
        /// Adds rear axle spacing for more than one rear axle.
        /// </summary>
        public class TsTractorF11R21 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }

            public TsTractorF11R21(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTractorF11R22 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }

            public TsTractorF11R22(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        /// <summary>
        /// Adds front tire spacing for more than two tires on the single front axle.
        /// </summary>
        public class TsTractorF12R11 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }

            public TsTractorF12R11(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit) 
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTractorF12R12 : TsTractorF11R11
        {           
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }

            public TsTractorF12R12(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit) 
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTractorF12R21 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }

            public TsTractorF12R21(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit) 
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTractorF12R22 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }

            public TsTractorF12R22(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit) 
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        /// <summary>
        /// Adds front axle spacing for more than one front axle.
        /// </summary>
        public class TsTractorF21R11 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }

            public TsTractorF21R11(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit) 
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTractorF21R12 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }

            public TsTractorF21R12(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit) 
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTractorF21R21 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }

            public TsTractorF21R21(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit) 
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTractorF21R22 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }

            public TsTractorF21R22(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit) 
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTractorF22R11 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }

            public TsTractorF22R11(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTractorF22R12 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }

            public TsTractorF22R12(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTractorF22R21 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }

            public TsTractorF22R21(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTractorF22R22 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }

            public TsTractorF22R22(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        #endregion

        #region Trailer's

        /// <summary>
        /// None Axle Pusher Trailer's
        /// </summary>
        public class TsTrailerF00R11 : TsVehicle
        {
            [Browsable(true)]
            public override string TrailerType { get { return base.TrailerType; } set { base.TrailerType = value; } }
            [Browsable(true)]
            public override string TrailerSteeringType { get { return base.TrailerSteeringType; } set { base.TrailerSteeringType = value; } }

            [Browsable(true)]
            public override int RearAxleNumber { get { return base.RearAxleNumber; } set { base.RearAxleNumber = value; } }
            [Browsable(true)]
            public override int RearTireNumber { get { return base.RearTireNumber; } set { base.RearTireNumber = value; } }
            [Browsable(true)]
            public override string RearAxleType { get { return base.RearAxleType; } set { base.RearAxleType = value; } }
            [Browsable(true)]
            public override string RearTireDiameter { get { return base.RearTireDiameter; } set { base.RearTireDiameter = value; } }
            [Browsable(true)]
            public override string RearTireWidth { get { return base.RearTireWidth; } set { base.RearTireWidth = value; } }
            [Browsable(true)]
            public override string RearAxleTrackWidth { get { return base.RearAxleTrackWidth; } set { base.RearAxleTrackWidth = value; } }
            [Browsable(true)]
            public override string RearAxleCenterToRearConnector { get { return base.RearAxleCenterToRearConnector; } set { base.RearAxleCenterToRearConnector = value; } }

            public TsTrailerF00R11(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF00R12 : TsTrailerF00R11
        {
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }

            public TsTrailerF00R12(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF00R21 : TsTrailerF00R11
        {
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }

            public TsTrailerF00R21(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF00R22 : TsTrailerF00R11
        {
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }

            public TsTrailerF00R22(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        /// <summary>
        /// Single Axle Pusher Trailer's
        /// </summary>
        public class TsTrailerF11R11 : TsTrailerF00R11
        {
            [Browsable(true)]
            public override int FrontAxleNumber { get { return base.FrontAxleNumber; } set { base.FrontAxleNumber = value; } }
            [Browsable(true)]
            public override int FrontTireNumber { get { return base.FrontTireNumber; } set { base.FrontTireNumber = value; } }
            [Browsable(true)]
            public override string FrontAxleType { get { return base.FrontAxleType; } set { base.FrontAxleType = value; } }
            [Browsable(true)]
            public override string FrontTireDiameter { get { return base.FrontTireDiameter; } set { base.FrontTireDiameter = value; } }
            [Browsable(true)]
            public override string FrontTireWidth { get { return base.FrontTireWidth; } set { base.FrontTireWidth = value; } }
            [Browsable(true)]
            public override string FrontAxleTrackWidth { get { return base.FrontAxleTrackWidth; } set { base.FrontAxleTrackWidth = value; } }
            [Browsable(true)]
            public override string FrontAxleCenterToRearConnector { get { return base.FrontAxleCenterToRearConnector; } set { base.FrontAxleCenterToRearConnector = value; } }

            public TsTrailerF11R11(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF11R12 : TsTrailerF11R11
        {
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }

            public TsTrailerF11R12(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF11R21 : TsTrailerF11R11
        {
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }

            public TsTrailerF11R21(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF11R22 : TsTrailerF11R11
        {
            [Browsable(true)]
            public override string RearAxleSpacing { get { return base.RearAxleSpacing; } set { base.RearAxleSpacing = value; } }
            [Browsable(true)]
            public override string RearTireSpacing { get { return base.RearTireSpacing; } set { base.RearTireSpacing = value; } }

            public TsTrailerF11R22(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        /// <summary>
        /// Double Axle Pusher Trailer's
        /// </summary>
        public class TsTrailerF12R11 : TsTrailerF11R11
        {
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }

            public TsTrailerF12R11(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        /// <summary>
        /// Inherits from F11R12 so the rear tire spacing row stays visible, and adds front tire
        /// spacing; the F12, F21 and F22 classes all follow this pattern of taking the rear rows
        /// from a matching parent.
        /// </summary>
        public class TsTrailerF12R12 : TsTrailerF11R12
        {
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }

            public TsTrailerF12R12(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF12R21 : TsTrailerF11R21
        {
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }

            public TsTrailerF12R21(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF12R22 : TsTrailerF11R22
        {
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }

            public TsTrailerF12R22(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        /// <summary>
        /// Single Axle Puller Trailer's
        /// </summary>
        public class TsTrailerF21R11 : TsTrailerF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }

            public TsTrailerF21R11(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF21R12 : TsTrailerF11R12
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }

            public TsTrailerF21R12(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF21R21 : TsTrailerF11R21
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }

            public TsTrailerF21R21(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF21R22 : TsTrailerF11R22
        {
            [Browsable(true)]
            public override string FrontAxleSpacing { get { return base.FrontAxleSpacing; } set { base.FrontAxleSpacing = value; } }

            public TsTrailerF21R22(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        /// <summary>
        /// Takes front axle spacing from F21R11 and adds front tire spacing, so both front spacing
        /// rows are shown.
        /// </summary>
        public class TsTrailerF22R11 : TsTrailerF21R11
        {
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }

            public TsTrailerF22R11(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF22R12 : TsTrailerF21R12
        {
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }

            public TsTrailerF22R12(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF22R21 : TsTrailerF21R21
        {
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }

            public TsTrailerF22R21(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        public class TsTrailerF22R22 : TsTrailerF21R22
        {
            [Browsable(true)]
            public override string FrontTireSpacing { get { return base.FrontTireSpacing; } set { base.FrontTireSpacing = value; } }

            public TsTrailerF22R22(CAsmDetailsRef vehicleData, Int32 currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit) { }
        }

        #endregion
    }
}
