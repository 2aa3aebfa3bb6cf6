/*
 * Shows one library vehicle in a window: header text, a plan view of the whole vehicle where a
 * unit can be hovered and clicked, a plan view of the selected unit with dimension highlighting,
 * and a PropertyGrid of read-only values. The constructor fills m_vehicleData and m_partData
 * through m_detailView. CreateVehicle then picks a TsVehicle subclass from the unit's axle and
 * tire counts, and that subclass's Browsable(true) overrides decide which rows appear. A click
 * changes m_currentPartIndex, refetches m_partData and replaces the grid object, while grid
 * selection and resizing only rebuild the draw context and repaint. Window bounds come from user
 * settings and OnWindowClosing saves them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TS.Properties;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AtRevitGuiWrapper;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;


namespace WPF
{
	/// <summary>
	/// Interaction logic for VehicleDetails.xaml
	/// </summary>
	public partial class VehicleDetails : Window
	{
	#region Nested Classes
		/// <summary>
		/// PropertyGrid can only view simple public properties, create an object
		/// exclusively for the PropertyGrid control and pass the object to the PropertyGrid.
		/// Categories are used to specifically separate each vehicle part, as a 
		/// vehcile contains more than one part.
		/// 
		/// The base class defines tractor and trailer members that do not change between
		/// different vehicle properties. Derived classes use these variables to differentiate
		/// between an articulated and non-articulated vehicle display. Not all derived classes
		/// are necessary due these differences. 
		/// </summary>

        public class TsVehicle
        {
            #region Private Data Members

            /// <summary>
            /// Each TsVehicle creates its own document reference. The constructor reads the active
            /// unit type from it, and that type decides how many decimals GetStringWithPrecision
            /// prints.
            /// </summary>
            private CDocumentRef m_document = new CDocumentRef();
            /// <summary>
            /// Holds -1 only until the constructor overwrites it with the document's unit type.
            /// GetStringWithPrecision compares it against the converter's MM, CM and Inches codes.
            /// </summary>
            private int m_displayUnitCode = -1;
            /// <summary>
            /// Used by the constructor, for the meters-to-display factor and the decimal count, and
            /// by GetStringWithPrecision, for the unit codes it compares against.
            /// </summary>
            private CUnitConverter m_converter = new CUnitConverter();

            #endregion
            #region Constructor

            /// <summary>
            /// The vehicle object used by the bindable PropertyGrid to display and edit 
            /// values.
            /// This object has two additional members 'displayUnitFlag' and 'converter'.
            /// 
            /// The display unit code and converter are used throughout this class to change
            /// the display unit value pulled from the active document. The utility method 
            /// GetStringWithPrecision is used to ensure the correct decimal places are shown when
            /// displaying each item.
            /// </summary>

            public TsVehicle(CAsmDetailsRef vehicleData, int currentUnitIndex, CAsmUnitDetailsRef unitData, int displayUnit)
            {
                // Snapshots one unit into display strings and ints at construction time. Nothing
                // reads vehicleData or unitData later, so refilling the same unitData object does
                // not change a grid object already built. Index 0 is treated as the tractor, and
                // index GetNumberOfParts() - 1 as the unit whose rear connector distance is shown
                // as zero. The meters code fetched here is the source unit for the conversion
                // factor below.
                long metersCode = m_converter.Meters();

                // factor is what Convert returns for 1.0 going from the meters code to
                // displayUnit, and every length below is multiplied by it. For example, with a
                // factor of 1000 a body width of 2.5 becomes 2500 before rounding.
                double factor = m_converter.Convert((int)metersCode, displayUnit, 1.0);

                // Rounding uses the decimal count for displayUnit, while the format string later
                // comes from the document's unit code read next; the two are chosen independently
                // of each other.
                int decimalPlaces = m_converter.GetDecimal(displayUnit);

                // Read before any length is formatted, so every GetStringWithPrecision call below
                // sees the document's unit type instead of the initial -1.
                m_displayUnitCode = m_document.CurrentUnitType();

                // Times and angles are rounded to one decimal and are never multiplied by factor,
                // so they read the same in every unit; a lock-to-lock time of 4.26 becomes "4.3".
                LockToLockTime = Math.Round(vehicleData.GetLockToLockTime(), 1).ToString("0.0");
                SteeringLockAngle = Math.Round(vehicleData.GetSteeringLockAngle(), 1).ToString("0.0");

                double maxAngle = Math.Round(unitData.GetMaxArticulationAngle(), 1);

                // For the tractor (index 0), or for a negative angle, the text is fixed at "0.0".
                // Otherwise the rounded angle is formatted; for example 44.96 rounds to 45.0 and
                // shows as "45.0".
                if (currentUnitIndex == 0 || maxAngle < 0)
                    MaxArticulationAngle =  "0.0";
                else
                    MaxArticulationAngle = maxAngle.ToString("#0.0");

                // Only the current unit's own type fields come from unitData, and the other side
                // gets the NOT_APPLICABLE resource text. These fields stay hidden in the grid
                // unless the chosen subclass overrides them with Browsable(true).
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
                    // For every non-tractor index, the two tractor fields get NOT_APPLICABLE and
                    // the three trailer fields come from unitData.
                    TractorType = TS.Properties.Resources.NOT_APPLICABLE;
                    TractorSteeringType = TS.Properties.Resources.NOT_APPLICABLE;
                    TrailerType = unitData.GetTrailerType();
                    TrailerSteeringType = unitData.GetTrailerSteeringType();
                    TrailerSteerType = unitData.GetTrailerSteerType();
                }

                // numOfParts decides which index is the last unit, for the rear connector distance
                // below. Each length below is converted by factor, rounded to decimalPlaces, then
                // formatted. BodyFrontToPivot is taken as an absolute value first, so a
                // front-to-pivot distance of -1.2 with factor 1 shows as "1.20" when the unit code
                // is neither MM, CM nor Inches.
                int numOfParts = vehicleData.GetNumberOfParts();

                // body data

                BodyFrontToPivot = GetStringWithPrecision(Math.Round(factor * Math.Abs(unitData.GetBodyFrontToPivot()), decimalPlaces), m_displayUnitCode);
                // Body width, length and wheelbase keep their sign; only the front-to-pivot
                // distance above passes through Math.Abs.
                BodyWidth = GetStringWithPrecision(Math.Round(factor * unitData.GetBodyWidth(), decimalPlaces), m_displayUnitCode);
                BodyLength = GetStringWithPrecision(Math.Round(factor * unitData.GetBodyLength(), decimalPlaces), m_displayUnitCode);
                BodyWheelBase = GetStringWithPrecision(Math.Round(factor * unitData.GetBodyWheelBase(), decimalPlaces), m_displayUnitCode);
                TowbarLength = GetStringWithPrecision(Math.Round(factor * unitData.GetTowbarLength(), decimalPlaces), m_displayUnitCode);
                // The axle group count is an int copied as is; it gets no factor, rounding or
                // format.
                AxleGroupNumber = unitData.GetAxleGroupNumber();
                MaxTrackWidth = GetStringWithPrecision(Math.Round(factor * unitData.GetMaxTrackWidth(), decimalPlaces), m_displayUnitCode);

                // front axle group

                FrontAxleNumber = unitData.GetFrontAxleNumber();
                // The front axle and tire counts copied here are the same values CreateVehicle
                // tests to pick the subclass, so the rows the grid shows follow these numbers.
                FrontTireNumber = unitData.GetFrontTireNumber();
                FrontAxleType = unitData.GetFrontAxleType();
                // Spacing, diameter, width and track values follow the same convert, round and
                // format path whether or not the chosen subclass will show the row.
                FrontTireSpacing = GetStringWithPrecision(Math.Round(factor * unitData.GetFrontTireSpacing(), decimalPlaces), m_displayUnitCode);
                FrontTireDiameter = GetStringWithPrecision(Math.Round(factor * unitData.GetFrontTireDiameter(), decimalPlaces), m_displayUnitCode);
                FrontTireWidth = GetStringWithPrecision(Math.Round(factor * unitData.GetFrontTireWidth(), decimalPlaces), m_displayUnitCode);
                FrontAxleTrackWidth = GetStringWithPrecision(Math.Round(factor * unitData.GetFrontAxleTrackWidth(), decimalPlaces), m_displayUnitCode);
                FrontAxleSpacing = GetStringWithPrecision(Math.Round(factor * unitData.GetFrontAxleSpacing(), decimalPlaces), m_displayUnitCode);
                // The front group's connector distance keeps the sign the API returns, unlike the
                // rear one below, which passes through Math.Abs.
                FrontAxleCenterToRearConnector = GetStringWithPrecision(Math.Round(factor * unitData.GetDistanceFrontAxleGroupCenterToRearConnector(), decimalPlaces), m_displayUnitCode);

                // rear axle group

                RearAxleNumber = unitData.GetRearAxleNumber();
                RearTireNumber = unitData.GetRearTireNumber();
                RearAxleType = unitData.GetRearAxleType();
                RearTireSpacing = GetStringWithPrecision(Math.Round(factor * unitData.GetRearTireSpacing(), decimalPlaces), m_displayUnitCode);
                RearTireDiameter = GetStringWithPrecision(Math.Round(factor * unitData.GetRearTireDiameter(), decimalPlaces), m_displayUnitCode);
                RearTireWidth = GetStringWithPrecision(Math.Round(factor * unitData.GetRearTireWidth(), decimalPlaces), m_displayUnitCode);
                RearAxleTrackWidth = GetStringWithPrecision(Math.Round(factor * unitData.GetRearAxleTrackWidth(), decimalPlaces), m_displayUnitCode);
                RearAxleSpacing = GetStringWithPrecision(Math.Round(factor * unitData.GetRearAxleSpacing(), decimalPlaces), m_displayUnitCode);

                // The last unit (index numOfParts - 1) shows zero for the rear connector distance
                // instead of the API value; for a one-part vehicle the tractor is also the last
                // unit. The zero still goes through GetStringWithPrecision, so it prints as "0",
                // "0.0" or "0.00" depending on the unit code. Every other unit shows the absolute
                // distance.
                if (currentUnitIndex == numOfParts - 1)
                    RearAxleCenterToRearConnector = GetStringWithPrecision(Math.Round(0.0, decimalPlaces), m_displayUnitCode);
                else
                    RearAxleCenterToRearConnector = GetStringWithPrecision(Math.Round(factor * Math.Abs(unitData.GetDistanceRearAxleGroupCenterToRearConnector()), decimalPlaces), m_displayUnitCode);

                // Rear axle start and fixed number are ints copied without conversion.
                RearAxleStart = unitData.GetRearAxleStart();
                RearAxleFixedNum = unitData.GetRearAxleFixedNum();
            }
            #endregion
            #region Instance Members

            /// <summary>
            /// Base declarations hide most rows with Browsable(false) but carry the category,
            /// localized name, order and ReadOnly flag. A subclass that overrides the property with
            /// only Browsable(true) makes the row appear, while the other attributes are still
            /// taken from this base declaration through property attribute inheritance.
            /// PropertyOrder values rank rows within their category.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "TRACTOR_TYPE")]
            [PropertyOrder(200)]
            [Browsable(false)]
            [ReadOnly(true)]
            public virtual string TractorType
            { get; set; }

            /// <summary>
            /// Filled from GetTractorSteeringType only for index 0; TsTractorF11R11 and its
            /// subclasses make it visible.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "TRACTOR_STEERING_TYPE")]
            [PropertyOrder(204)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string TractorSteeringType
            { get; set; }

            /// <summary>
            /// Holds NOT_APPLICABLE for the tractor and the API value for every other index;
            /// TsTrailerF00R11 and its subclasses make it visible.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "TRAILER_TYPE")]
            [PropertyOrder(208)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string TrailerType
            { get; set; }

            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "TRAILER_STEERING_TYPE")]
            [PropertyOrder(212)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string TrailerSteeringType
            { get; set; }

            /// <summary>
            /// Filled only for non-tractor units. The trailer subclasses here override TrailerType
            /// and TrailerSteeringType but not this property, so its row stays hidden for them.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "TRAILER_STEER_TYPE")]
            [PropertyOrder(216)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string TrailerSteerType
            { get; set; }

            #region Body Data

            /// <summary>
            /// These body rows are non-virtual and Browsable(true), so subclasses cannot change
            /// their attributes and every grid object shows them.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "BODY_FRONT")]
            [PropertyOrder(224)]
            [ReadOnly(true)]
            [Browsable(true)]
            public string BodyFrontToPivot
            { get; set; }

            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "BODY_WIDTH")]
            [PropertyOrder(228)]
            [ReadOnly(true)]
            [Browsable(true)]
            public string BodyWidth
            { get; set; }

            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "BODY_LENGTH")]
            [PropertyOrder(232)]
            [ReadOnly(true)]
            [Browsable(true)]
            public string BodyLength
            { get; set; }

            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "WHEELBASE")]
            [PropertyOrder(240)]
            [ReadOnly(true)]
            [Browsable(true)]
            public string BodyWheelBase
            { get; set; }

            /// <summary>
            /// Converted and formatted in the constructor but left hidden; the subclasses here do
            /// not override it.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "TOWBAR_LENGTH")]
            [PropertyOrder(256)]
            [ReadOnly(true)]
            [Browsable(false)]
            public string TowbarLength
            { get; set; }

            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "NUMBER_OF_AXLE_GROUPS")]
            [PropertyOrder(260)]
            [ReadOnly(true)]
            [Browsable(false)]
            public int AxleGroupNumber
            { get; set; }

            /// <summary>
            /// Converted like the other lengths but hidden in the base, and no subclass here
            /// overrides it.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "MAX_TRACK_WIDTH")]
            [PropertyOrder(264)]
            [ReadOnly(true)]
            [Browsable(false)]
            public string MaxTrackWidth
            { get; set; }

            /// <summary>
            /// Unlike the four body lengths above, this row and the two angle rows below are not
            /// multiplied by factor, so the display unit does not change them.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "LOCK_TO_LOCK_TIME")]
            [PropertyOrder(268)]
            [ReadOnly(true)]
            [Browsable(true)]
            public string LockToLockTime
            { get; set; }

            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "STEERING_LOCK_ANGLE")]
            [PropertyOrder(272)]
            [ReadOnly(true)]
            [Browsable(true)]
            public string SteeringLockAngle
            { get; set; }

            [CategoryLocalized(typeof(Resources), "BODY_DATA")]
            [DisplayNameLocalized(typeof(Resources), "MAX_ARTIC_ANGLE")]
            [PropertyOrder(276)]
            [ReadOnly(true)]
            [Browsable(true)]
            public string MaxArticulationAngle
            { get; set; }

            #endregion
            #region Front Axle Group Data

            /// <summary>
            /// Virtual like the other axle group rows so subclasses can re-declare it with
            /// Browsable(true). It is hidden here, so the front group rows appear only through a
            /// subclass override.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "NUMBER_OF_FRONT_AXLES")]
            [PropertyOrder(300)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual int FrontAxleNumber
            { get; set; }

            /// <summary>
            /// This per-axle tire count is what CreateVehicle compares with 2 to decide whether a
            /// subclass showing the front tire spacing row is chosen.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "NUMBER_OF_FRONT_TIRES_PER_AXLE")]
            [PropertyOrder(304)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual int FrontTireNumber
            { get; set; }

            [CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "FRONT_AXLE_TYPE")]
            [PropertyOrder(308)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string FrontAxleType
            { get; set; }

            /// <summary>
            /// Overridden only by the subclasses CreateVehicle picks when the front tire count is
            /// above 2.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "FRONT_TIRE_SPACING")]
            [PropertyOrder(312)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string FrontTireSpacing
            { get; set; }

            [CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "FRONT_TIRE_DIAMETER")]
            [PropertyOrder(316)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string FrontTireDiameter
            { get; set; }

            [CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "FRONT_TIRE_WIDTH")]
            [PropertyOrder(320)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string FrontTireWidth
            { get; set; }

            [CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "FRONT_TRACK_WIDTH")]
            [PropertyOrder(324)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string FrontAxleTrackWidth
            { get; set; }

            /// <summary>
            /// Overridden only by the subclasses CreateVehicle picks when the front axle count is
            /// above 1.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "FRONT_AXLE_SPACING")]
            [PropertyOrder(328)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string FrontAxleSpacing
            { get; set; }

            /// <summary>
            /// Shown by every tractor subclass and by every trailer subclass rooted at
            /// TsTrailerF11R11; its value keeps the sign returned by the API.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "FRONT_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "FRONT_AXLE_GROUP_CENTER_TO_REAR_CONN")]
            [PropertyOrder(336)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string FrontAxleCenterToRearConnector
            { get; set; }


            #endregion
            #region Rear Axle Group Data
            /// <summary>
            /// Rear group rows appear for every grid object CreateVehicle returns, since
            /// TsTractorF11R11 and TsTrailerF00R11 both override the counts, type, tire size, track
            /// width and connector distance.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "NUMBER_OF_REAR_AXLES")]
            [PropertyOrder(400)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual int RearAxleNumber
            { get; set; }

            /// <summary>
            /// Compared with 2 in CreateVehicle to decide whether a subclass showing the rear tire
            /// spacing row is chosen.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "NUMBER_OF_REAR_TIRES_PER_AXLE")]
            [PropertyOrder(404)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual int RearTireNumber
            { get; set; }

            [CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "REAR_AXLE_TYPE")]
            [PropertyOrder(408)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string RearAxleType
            { get; set; }

            /// <summary>
            /// Overridden only by the subclasses CreateVehicle picks when the rear tire count is
            /// above 2.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "REAR_TIRE_SPACING")]
            [PropertyOrder(412)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string RearTireSpacing
            { get; set; }

            [CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "REAR_TIRE_DIAMETER")]
            [PropertyOrder(416)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string RearTireDiameter
            { get; set; }

            [CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "REAR_TIRE_WIDTH")]
            [PropertyOrder(420)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string RearTireWidth
            { get; set; }

            [CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "REAR_TRACK_WIDTH")]
            [PropertyOrder(424)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string RearAxleTrackWidth
            { get; set; }

            /// <summary>
            /// Overridden only by the subclasses CreateVehicle picks when the rear axle count is
            /// above 1.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "REAR_AXLE_SPACING")]
            [PropertyOrder(428)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string RearAxleSpacing
            { get; set; }

            /// <summary>
            /// Zero for the last unit and an absolute distance for the others, as computed in the
            /// constructor.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "REAR_AXLE_GROUP_CENTER_TO_REAR_CONN")]
            [PropertyOrder(436)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual string RearAxleCenterToRearConnector
            { get; set; }

            /// <summary>
            /// Copied as an int and kept hidden; none of the subclasses here overrides it or
            /// RearAxleFixedNum.
            /// </summary>
            [CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "REAR_AXLE_START")]
            [PropertyOrder(440)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual int RearAxleStart
            { get; set; }

            [CategoryLocalized(typeof(Resources), "REAR_AXLE_GROUP")]
            [DisplayNameLocalized(typeof(Resources), "REAR_FIXED_NUMBER")]
            [PropertyOrder(444)]
            [ReadOnly(true)]
            [Browsable(false)]
            public virtual int RearAxleFixedNum
            { get; set; }

            #endregion
            #endregion
            #region Private Members

            /// <summary>
            /// Chooses the format string from unitCode alone, regardless of how many places val was
            /// rounded to. For 12.3412, MM gives "12", CM or Inches give "12.3", and any other
            /// code, including -1, gives "12.34". The decimal separator comes from the current
            /// culture.
            /// </summary>
            private string GetStringWithPrecision(double val, int unitCode)
            {
                string retStr;

                if (unitCode == m_converter.MM())
                {
                    // Millimetres get no decimals, so a value rounded to more places is cut back
                    // by the format; 1234.56 prints as "1235".
                    retStr = val.ToString("0");
                }
                else if (unitCode == m_converter.CM() || unitCode == m_converter.Inches())
                {
                    // CM and Inches share one decimal, so the format rounds again; 2.46 prints as
                    // "2.5".
                    retStr = val.ToString("0.0");
                }
                else
                {
                    retStr = val.ToString("0.00");
                }

                return retStr;
            }
            #endregion
        }
        /// <summary>
        /// Chosen by CreateVehicle for part index 0 with exactly 1 front axle, 2 front tires, 1
        /// rear axle and 2 rear tires, and the base of every other tractor class. It makes visible
        /// the tractor type rows and the front and rear group rows except the four spacings.
        /// </summary>
        public class TsTractorF11R11 : TsVehicle
        {
            #region Construction
            /// <summary>
            /// The override only carries Browsable(true). The getter and setter forward to the base
            /// auto-property, so the grid reads the value the base constructor stored.
            /// </summary>
            [Browsable(true)]
            public override string TractorType
            {
                get { return base.TractorType; }
                set { base.TractorType = value; }
            }

            [Browsable(true)]
            public override string TractorSteeringType
            {
                get { return base.TractorSteeringType; }
                set { base.TractorSteeringType = value; }
            }

            [Browsable(true)]
            public override int FrontAxleNumber
            {
                get { return base.FrontAxleNumber; }
                set { base.FrontAxleNumber = value; }
            }

            [Browsable(true)]
            public override int FrontTireNumber
            {
                get { return base.FrontTireNumber; }
                set { base.FrontTireNumber = value; }
            }

            [Browsable(true)]
            public override string FrontAxleType
            {
                get { return base.FrontAxleType; }
                set { base.FrontAxleType = value; }
            }         

            [Browsable(true)]
            public override string FrontTireDiameter
            {
                get { return base.FrontTireDiameter; }
                set { base.FrontTireDiameter = value; }
            }

            [Browsable(true)]
            public override string FrontTireWidth
            {
                get { return base.FrontTireWidth; }
                set { base.FrontTireWidth = value; }
            }

            [Browsable(true)]
            public override string FrontAxleTrackWidth
            {
                get { return base.FrontAxleTrackWidth; }
                set { base.FrontAxleTrackWidth = value; }
            }

            [Browsable(true)]
            public override string FrontAxleCenterToRearConnector
            {
                get { return base.FrontAxleCenterToRearConnector; }
                set { base.FrontAxleCenterToRearConnector = value; }
            }

            [Browsable(true)]
            public override int RearAxleNumber
            {
                get { return base.RearAxleNumber; }
                set { base.RearAxleNumber = value; }
            }

            [Browsable(true)]
            public override int RearTireNumber
            {
                get { return base.RearTireNumber; }
                set { base.RearTireNumber = value; }
            }

            [Browsable(true)]
            public override string RearAxleType
            {
                get { return base.RearAxleType; }
                set { base.RearAxleType = value; }
            }           

            [Browsable(true)]
            public override string RearTireDiameter
            {
                get { return base.RearTireDiameter; }
                set { base.RearTireDiameter = value; }
            }

            [Browsable(true)]
            public override string RearTireWidth
            {
                get { return base.RearTireWidth; }
                set { base.RearTireWidth = value; }
            }

            [Browsable(true)]
            public override string RearAxleTrackWidth
            {
                get { return base.RearAxleTrackWidth; }
                set { base.RearAxleTrackWidth = value; }
            }

            [Browsable(true)]
            public override string RearAxleCenterToRearConnector
            {
                get { return base.RearAxleCenterToRearConnector; }
                set { base.RearAxleCenterToRearConnector = value; }
            }

            /// <summary>
            /// Adds no logic; the base constructor fills every value before the grid sees the
            /// object.
            /// </summary>
            public TsTractorF11R11(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Tractor with 1 front axle and 2 front tires, and 1 rear axle with more than 2 rear
        /// tires; adds the rear tire spacing row.
        /// </summary>
        public class TsTractorF11R12 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }

            #region Construction
            public TsTractorF11R12(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Tractor with 1 front axle and 2 front tires, and more than 1 rear axle with 2 rear
        /// tires; adds the rear axle spacing row.
        /// </summary>
        public class TsTractorF11R21 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }

            #region Construction
            public TsTractorF11R21(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Tractor with 1 front axle and 2 front tires, and more than 1 rear axle with more than 2
        /// rear tires; adds both rear spacing rows.
        /// </summary>
        public class TsTractorF11R22 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }

            #region Construction
            public TsTractorF11R22(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Tractor with 1 front axle and more than 2 front tires, and a 1-axle, 2-tire rear group;
        /// adds the front tire spacing row.
        /// </summary>
        public class TsTractorF12R11 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }

            #region Construction
            public TsTractorF12R11(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Front group of 1 axle with more than 2 tires, rear group of 1 axle with more than 2
        /// tires. It derives from TsTractorF11R11 directly, so it repeats the RearTireSpacing
        /// override rather than inheriting it, and adds front tire spacing.
        /// </summary>
        public class TsTractorF12R12 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }

            #region Construction
            public TsTractorF12R12(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Front group of 1 axle with more than 2 tires, rear group of more than 1 axle with 2
        /// tires; shows front tire spacing and rear axle spacing.
        /// </summary>
        public class TsTractorF12R21 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }
            #region Construction
            public TsTractorF12R21(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Front group of 1 axle with more than 2 tires, rear group of more than 1 axle with more
        /// than 2 tires; shows front tire spacing and both rear spacings.
        /// </summary>
        public class TsTractorF12R22 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }
            #region Construction
            public TsTractorF12R22(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// More than 1 front axle with 2 front tires, and a 1-axle, 2-tire rear group; adds the
        /// front axle spacing row.
        /// </summary>
        public class TsTractorF21R11 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            #region Construction
            public TsTractorF21R11(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// More than 1 front axle with 2 front tires, and 1 rear axle with more than 2 tires; shows
        /// front axle spacing and rear tire spacing.
        /// </summary>
        public class TsTractorF21R12 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }
            #region Construction
            public TsTractorF21R12(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// More than 1 front axle with 2 front tires, and more than 1 rear axle with 2 tires; shows
        /// front and rear axle spacing.
        /// </summary>
        public class TsTractorF21R21 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }
            #region Construction
            public TsTractorF21R21(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// More than 1 front axle with 2 front tires, and more than 1 rear axle with more than 2
        /// tires; shows front axle spacing and both rear spacings.
        /// </summary>
        public class TsTractorF21R22 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }
            #region Construction
            public TsTractorF21R22(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// More than 1 front axle with more than 2 tires, and a 1-axle, 2-tire rear group; shows
        /// both front spacing rows.
        /// </summary>
        public class TsTractorF22R11 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            #region Construction
            public TsTractorF22R11(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// More than 1 front axle with more than 2 tires, and 1 rear axle with more than 2 tires;
        /// shows both front spacings and rear tire spacing.
        /// </summary>
        public class TsTractorF22R12 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }
            #region Construction
            public TsTractorF22R12(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// More than 1 front axle with more than 2 tires, and more than 1 rear axle with 2 tires;
        /// shows both front spacings and rear axle spacing.
        /// </summary>
        public class TsTractorF22R21 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }
            #region Construction
            public TsTractorF22R21(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// More than 1 axle and more than 2 tires in both groups; all four spacing rows are shown.
        /// </summary>
        public class TsTractorF22R22 : TsTractorF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }
            #region Construction
            public TsTractorF22R22(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }

        /// <summary>
        /// Chosen for any non-tractor index with no front axles, whatever its front tire count,
        /// when the rear group has 1 axle and 2 tires. It is the base of every trailer class, shows
        /// the trailer type rows and the rear group rows except the spacings, and leaves the front
        /// group and tractor rows hidden.
        /// </summary>
        public class TsTrailerF00R11 : TsVehicle
        {
            #region Construction
            /// <summary>
            /// Same forwarding pattern as the tractor overrides; only the Browsable attribute
            /// changes.
            /// </summary>
            [Browsable(true)]
            public override string TrailerType
            {
                get { return base.TrailerType; }
                set { base.TrailerType = value; }
            }

            [Browsable(true)]
            public override string TrailerSteeringType
            {
                get { return base.TrailerSteeringType; }
                set { base.TrailerSteeringType = value; }
            }

            [Browsable(true)]
            public override int RearAxleNumber
            {
                get { return base.RearAxleNumber; }
                set { base.RearAxleNumber = value; }
            }

            [Browsable(true)]
            public override int RearTireNumber
            {
                get { return base.RearTireNumber; }
                set { base.RearTireNumber = value; }
            }

            [Browsable(true)]
            public override string RearAxleType
            {
                get { return base.RearAxleType; }
                set { base.RearAxleType = value; }
            }

            [Browsable(true)]
            public override string RearTireDiameter
            {
                get { return base.RearTireDiameter; }
                set { base.RearTireDiameter = value; }
            }

            [Browsable(true)]
            public override string RearTireWidth
            {
                get { return base.RearTireWidth; }
                set { base.RearTireWidth = value; }
            }

            [Browsable(true)]
            public override string RearAxleTrackWidth
            {
                get { return base.RearAxleTrackWidth; }
                set { base.RearAxleTrackWidth = value; }
            }

            [Browsable(true)]
            public override string RearAxleCenterToRearConnector
            {
                get { return base.RearAxleCenterToRearConnector; }
                set { base.RearAxleCenterToRearConnector = value; }
            }

            public TsTrailerF00R11(
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {                
            }
            #endregion
        }
        /// <summary>
        /// No front axles, 1 rear axle with more than 2 tires; adds the rear tire spacing row.
        /// </summary>
        public class TsTrailerF00R12 : TsTrailerF00R11
        {
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }

            #region Construction
            public TsTrailerF00R12( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }       
        /// <summary>
        /// No front axles, more than 1 rear axle with 2 tires; adds the rear axle spacing row.
        /// </summary>
        public class TsTrailerF00R21 : TsTrailerF00R11
        {
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }

            #region Construction
            public TsTrailerF00R21( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// No front axles, more than 1 rear axle with more than 2 tires; adds both rear spacing
        /// rows.
        /// </summary>
        public class TsTrailerF00R22 : TsTrailerF00R11
        {
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }

            #region Construction
            public TsTrailerF00R22( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Trailer with 1 front axle and 2 front tires and a 1-axle, 2-tire rear group. It inherits
        /// the trailer and rear rows from TsTrailerF00R11 and adds the front group rows except the
        /// spacings. Unlike the tractor classes, the later trailer classes derive along a chain, so
        /// each inherits earlier overrides instead of repeating them.
        /// </summary>
        public class TsTrailerF11R11 : TsTrailerF00R11
        {
            [Browsable(true)]
            public override int FrontAxleNumber
            {
                get { return base.FrontAxleNumber; }
                set { base.FrontAxleNumber = value; }
            }

            [Browsable(true)]
            public override int FrontTireNumber
            {
                get { return base.FrontTireNumber; }
                set { base.FrontTireNumber = value; }
            }

            [Browsable(true)]
            public override string FrontAxleType
            {
                get { return base.FrontAxleType; }
                set { base.FrontAxleType = value; }
            }
            [Browsable(true)]
            public override string FrontTireDiameter
            {
                get { return base.FrontTireDiameter; }
                set { base.FrontTireDiameter = value; }
            }

            [Browsable(true)]
            public override string FrontTireWidth
            {
                get { return base.FrontTireWidth; }
                set { base.FrontTireWidth = value; }
            }

            [Browsable(true)]
            public override string FrontAxleTrackWidth
            {
                get { return base.FrontAxleTrackWidth; }
                set { base.FrontAxleTrackWidth = value; }
            }

            [Browsable(true)]
            public override string FrontAxleCenterToRearConnector
            {
                get { return base.FrontAxleCenterToRearConnector; }
                set { base.FrontAxleCenterToRearConnector = value; }
            }

            #region Construction
            public TsTrailerF11R11( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// 1 front axle with 2 tires, 1 rear axle with more than 2 tires; adds rear tire spacing.
        /// </summary>
        public class TsTrailerF11R12 : TsTrailerF11R11
        {
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }

            #region Construction
            public TsTrailerF11R12( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// 1 front axle with 2 tires, more than 1 rear axle with 2 tires; adds rear axle spacing.
        /// </summary>
        public class TsTrailerF11R21 : TsTrailerF11R11
        {
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }

            #region Construction
            public TsTrailerF11R21( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// 1 front axle with 2 tires, more than 1 rear axle with more than 2 tires; adds both rear
        /// spacings.
        /// </summary>
        public class TsTrailerF11R22 : TsTrailerF11R11
        {
            [Browsable(true)]
            public override string RearAxleSpacing
            {
                get { return base.RearAxleSpacing; }
                set { base.RearAxleSpacing = value; }
            }
            [Browsable(true)]
            public override string RearTireSpacing
            {
                get { return base.RearTireSpacing; }
                set { base.RearTireSpacing = value; }
            }

            #region Construction
            public TsTrailerF11R22( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// 1 front axle with more than 2 tires, and a 1-axle, 2-tire rear group; adds front tire
        /// spacing.
        /// </summary>
        public class TsTrailerF12R11 : TsTrailerF11R11
        {
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }

            #region Construction
            public TsTrailerF12R11( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Derives from TsTrailerF11R12, so rear tire spacing is inherited and only front tire
        /// spacing is added; picked for 1 front axle and 1 rear axle, each with more than 2 tires.
        /// </summary>
        public class TsTrailerF12R12 : TsTrailerF11R12
        {
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            #region Construction
            public TsTrailerF12R12( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Derives from TsTrailerF11R21, inheriting rear axle spacing and adding front tire
        /// spacing, for 1 front axle with more than 2 tires and more than 1 rear axle with 2 tires.
        /// </summary>
        public class TsTrailerF12R21 : TsTrailerF11R21
        {
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            #region Construction
            public TsTrailerF12R21( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Derives from TsTrailerF11R22, inheriting both rear spacings and adding front tire
        /// spacing.
        /// </summary>
        public class TsTrailerF12R22 : TsTrailerF11R22
        {
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            #region Construction
            public TsTrailerF12R22( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// More than 1 front axle with 2 tires, and a 1-axle, 2-tire rear group; adds front axle
        /// spacing.
        /// </summary>
        public class TsTrailerF21R11 : TsTrailerF11R11
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            #region Construction
            public TsTrailerF21R11( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Inherits rear tire spacing from TsTrailerF11R12 and adds front axle spacing, for more
        /// than 1 front axle with 2 tires.
        /// </summary>
        public class TsTrailerF21R12 : TsTrailerF11R12
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            #region Construction
            public TsTrailerF21R12( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }    
        /// <summary>
        /// Inherits rear axle spacing from TsTrailerF11R21 and adds front axle spacing.
        /// </summary>
        public class TsTrailerF21R21 : TsTrailerF11R21
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            #region Construction
            public TsTrailerF21R21( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Inherits both rear spacings from TsTrailerF11R22 and adds front axle spacing.
        /// </summary>
        public class TsTrailerF21R22 : TsTrailerF11R22
        {
            [Browsable(true)]
            public override string FrontAxleSpacing
            {
                get { return base.FrontAxleSpacing; }
                set { base.FrontAxleSpacing = value; }
            }
            #region Construction
            public TsTrailerF21R22( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Inherits front axle spacing from TsTrailerF21R11 and adds front tire spacing, for more
        /// than 1 front axle with more than 2 tires and a 1-axle, 2-tire rear group.
        /// </summary>
        public class TsTrailerF22R11 : TsTrailerF21R11
        {
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            #region Construction
            public TsTrailerF22R11( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Inherits front axle spacing and rear tire spacing through TsTrailerF21R12 and adds front
        /// tire spacing.
        /// </summary>
        public class TsTrailerF22R12 : TsTrailerF21R12
        {
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            #region Construction
            public TsTrailerF22R12( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Inherits front axle spacing and rear axle spacing through TsTrailerF21R21 and adds front
        /// tire spacing.
        /// </summary>
        public class TsTrailerF22R21 : TsTrailerF21R21
        {
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            #region Construction
            public TsTrailerF22R21( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        /// <summary>
        /// Every spacing row is shown: front axle spacing and both rear spacings come from
        /// TsTrailerF21R22, and front tire spacing is added here.
        /// </summary>
        public class TsTrailerF22R22 : TsTrailerF21R22
        {
            [Browsable(true)]
            public override string FrontTireSpacing
            {
                get { return base.FrontTireSpacing; }
                set { base.FrontTireSpacing = value; }
            }
            #region Construction
            public TsTrailerF22R22( 
                CAsmDetailsRef vehicleData,
                int currentUnitIndex,
                CAsmUnitDetailsRef unitData,
                int displayUnit)
                : base(vehicleData, currentUnitIndex, unitData, displayUnit)
            {
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Name and library from the constructor; every later RetrieveVehicleUnitData call passes
        /// them again together with the new part index.
        /// </summary>
        private string m_vehicleName;
		private string m_libraryName;
		/// <summary>
		/// Index of the unit shown in the part canvas and the grid. It is 0 at start, which
		/// CreateVehicle treats as the tractor, and takes the plan view's selected unit on each
		/// click.
		/// </summary>
		private int m_currentPartIndex;

		// Class libarary
		private CAtRevitGuiViewRef m_detailView;
		/// <summary>
		/// Filled once in the constructor with the whole vehicle's data and reused for every grid
		/// object CreateVehicle builds.
		/// </summary>
		private CAsmDetailsRef m_vehicleData;
		/// <summary>
		/// Refilled in place by RetrieveVehicleUnitData whenever a unit is clicked; grid objects
		/// built earlier keep their own copied strings.
		/// </summary>
		private CAsmUnitDetailsRef m_partData;		
		/// <summary>
		/// Draws the whole vehicle into vehicleView and vehicleText and reports the hovered and
		/// selected unit.
		/// </summary>
		private CPlanViewRef m_planView;
		/// <summary>
		/// Draws the single selected unit into detailedVehicleView and detailedVehicleText.
		/// </summary>
		private CUnitPlanViewRef m_partPlanView;
		/// <summary>
		/// Filled by GetDrawContext from the previous and current property names and passed to
		/// every part paint, so a repaint after a resize keeps the last highlight.
		/// </summary>
		private CDrawContextRef m_detailDrawContext;
		/// <summary>
		/// Used only to bracket part painting with SetLocale and RestoreLocale.
		/// </summary>
		private CSettingsRef m_settings;

		/// <summary>
		/// The two names shift on each grid selection: the old current name becomes the previous
		/// one.
		/// </summary>
		private string m_previousPropertyName;
		private string m_currentPropertyName;

		// Unit display information
		protected int m_displayUnitCode;
		/// <summary>
		/// Label shown in txtDisplayUnit; it is replaced together with the code when the document
		/// reports an out-of-range unit.
		/// </summary>
		private string m_displayUnitString;
		
		// The mouse pointer position throughout the vehicle canvas.
		private System.Windows.Point m_cursorPt;
		
		// Articulation display variable for the vehicle template
		private bool m_articulate;
		/// <summary>
		/// The ctor for the window, initializing all members and generating the canvas paintings.
		/// </summary>
		/// <param name="vehicle">
		/// The name of the vehicle selected.
		/// </param>
		/// <param name="library">
		/// The name of the library the vehcile is located in.
		/// </param>
		public VehicleDetails(string vehicle, string library)
		{
			// The icon path is built from RevitApp.m_imagePath, and UriKind.RelativeOrAbsolute
			// accepts the result in either form.
			Uri iconUri = new Uri(RevitApp.m_imagePath + "ATicon.ico", UriKind.RelativeOrAbsolute);
			this.Icon = BitmapFrame.Create(iconUri);
			// Upgrade carries an earlier version's saved settings forward once; after that the
			// position restored at the end of the constructor is the last one saved.
			WPF.Properties.Settings.Default.UpgradeOnce();
			// Must run before any member touches vehicleView, vehicleText, the detailed canvases,
			// the text boxes or VehicleProperties, since those XAML elements are created here.
			this.InitializeComponent();
			
			this.m_vehicleName = vehicle;
			this.m_libraryName = library;

			// p. 1 - default part to tractor
			
			this.m_currentPartIndex = 0;

			// p. 2 - inintiallize member data

			this.m_detailView = new CAtRevitGuiViewRef();
			// These wrappers start empty and are filled by the Retrieve calls below through
			// m_detailView.
			this.m_vehicleData = new CAsmDetailsRef();
			this.m_partData = new CAsmUnitDetailsRef();
			// Each plan view is bound to a shape canvas and a text canvas and initialized once;
			// later paints clear both canvases before drawing.
			this.m_planView = new CPlanViewRef(this.vehicleView, this.vehicleText);
			this.m_planView.Init();
			this.m_detailDrawContext = new CDrawContextRef();
			this.m_settings = new CSettingsRef();
			this.m_partPlanView = new CUnitPlanViewRef(this.detailedVehicleView, this.detailedVehicleText);
			this.m_partPlanView.Init();

			// p. 3 - collect the active documents display code and string
			CDocumentRef activeDoc = new CDocumentRef();

			// This code goes to CreateVehicle and PaintPartCanvas; a code outside 0 through 5 is
			// replaced below.
			this.m_displayUnitCode = activeDoc.CurrentUnitType();
			this.m_displayUnitString = activeDoc.CurrentUnitTypeStr();

			// An out-of-range code shows a warning and falls back to code 3 with the UNIT_METERS
			// label, so m_displayUnitCode always lies within 0 to 5 afterwards. TsVehicle reads
			// the document's unit type itself for its formatting, so its format choice does not
			// pass through this fallback.
			if (m_displayUnitCode < 0 || m_displayUnitCode > 5)
			{
				// p. 3 - unit error
				MessageBox.Show(TS.Properties.Resources.UNIT_ERR, TS.Properties.Resources.VIEW_VEHICLE_DETAILS,
					MessageBoxButton.OK, MessageBoxImage.Warning);

				m_displayUnitCode = 3;
				m_displayUnitString = TS.Properties.Resources.UNIT_METERS;
			}

			// p. 4 - initialize members
			this.m_previousPropertyName = string.Empty;
			// Both names start empty and are passed as such to the first GetDrawContext call
			// below.
			this.m_currentPropertyName = string.Empty;
			// Articulation starts off; ArticulationChanged later sets it from checkArticulated.
			this.m_articulate = false;

			// p. 4 - create vehicle details
			RetrieveVehicleData(this.m_vehicleName, this.m_libraryName, this.m_vehicleData);
			// Unit data for part 0 must be loaded before CreateVehicle, which reads its axle and
			// tire counts to choose the grid class.
			RetrieveVehicleUnitData(this.m_vehicleName, this.m_libraryName, this.m_currentPartIndex, this.m_partData);

			// p. 5 - change the various display items
			txtName.Text = this.m_vehicleData.GetName();
			// The header boxes come from the whole vehicle's data and are not refreshed when
			// another unit is selected.
			txtLibrary.Text = this.m_vehicleData.GetLibrary();
			txtRegion.Text = this.m_vehicleData.GetRegion();
			txtType.Text = this.m_vehicleData.GetType();
			txtClass.Text = this.m_vehicleData.GetClass();
			// The part count shown here, for example 3, is also what TsVehicle uses to find the
			// last index, 2.
			txtNumParts.Text = this.m_vehicleData.GetNumberOfParts().ToString();

			// p. 6 - get the drawing context and set the ui
			this.m_detailView.GetDrawContext(this.m_previousPropertyName, this.m_currentPropertyName, true, this.m_detailDrawContext);			

			// The draw context requested just above from two empty names is used by every part
			// paint until the first grid selection replaces it. txtDisplayUnit shows the label
			// kept after the range check.
			txtDisplayUnit.Text = this.m_displayUnitString;

			// p. 7 - define the vehicle data object and associate it with the xctk propertygrid
			this.VehicleProperties.SelectedObject = 
				CreateVehicle(this.m_vehicleData, this.m_currentPartIndex, this.m_partData, this.m_displayUnitCode);

			// p. 8 - set the propertygrid settings

			VehicleProperties.ShowSortOptions = false;
			// Sorting and search are turned off, so users cannot switch away from the category
			// grouping and PropertyOrder ranks set by the TsVehicle attributes.
			VehicleProperties.ShowSearchBox = false;
			VehicleProperties.FilterWatermark = TS.Properties.Resources.CHAR_SEARCH;
			// An opaque light gray, alpha 255 with red, green and blue all at 224, behind the
			// grid.
			VehicleProperties.Background = new SolidColorBrush(Color.FromArgb(255, 224, 224, 224));

			// p. 9 - restore last window settings
			RestoreWindowSettings();
		}
		/// <summary>
		/// Registers the mouse button handler of the vehicle canvas.
		/// 
		/// Decided not to paint the canvas here, but to allow the resizing event
		/// handler to do the same.
		/// </summary>
		private void VehicleDetails_Loaded(object sender, RoutedEventArgs e)
		{
			// Attaches left-click selection to vehicleView. The click copies the plan view's
			// hovered unit, so it acts on the unit found by the last mouse move.
			vehicleView.MouseLeftButtonUp += MouseLeftButtonUpHandler;
		}
		/// <summary>
		/// Clears both vehicle canvases before regenerating, so drawings do not pile up across
		/// repaints. pos is forwarded to GenerateVehicle: callers pass the cursor X, 0 after a
		/// resize or an articulation change, and -1 when the mouse leaves.
		/// </summary>
		private void PaintVehicleCanvas(double pos, bool isArticulated)
		{
      		vehicleView.Children.Clear();
			vehicleText.Children.Clear();
			
			m_planView.GenerateVehicle(pos, isArticulated);
			m_planView.Draw();			
		}
		/// <summary>
		/// Repaints the selected unit. SetLocale and RestoreLocale are paired around the drawing,
		/// so any new exit path between them should restore the locale first.
		/// </summary>
		private void PaintPartCanvas(int partIndex, int unitCode,
			bool dimHilight, CDrawContextRef context)
		{
			// p. 1 - prepare the display values
			m_settings.SetLocale();
			// Both detail canvases are cleared so the new drawing replaces, rather than overlays,
			// the old one.
			this.detailedVehicleView.Children.Clear();
			this.detailedVehicleText.Children.Clear();

			// p. 2 - generate a single unit, that will not be articulated
			this.m_partPlanView.GenerateUnit(partIndex, unitCode, dimHilight, context);

			// p. 3 - draw the canvases
			this.m_partPlanView.Draw();

			// p. 4 - restore the display values
			m_settings.RestoreLocale();
		}

        /// <summary>
        /// Returns a grid object whose class matches the unit's axle and tire counts. Index 0 is a
        /// tractor and any other index a trailer. Each group is tested as axles == 1 or &gt; 1 and
        /// tires == 2 or &gt; 2, and a trailer may also have 0 front axles. For example, a tractor
        /// with 1 front axle, 2 front tires, 2 rear axles and 4 rear tires gets TsTractorF11R22.
        /// Counts no branch matches, such as a tractor with 0 front axles or a group with fewer
        /// than 2 tires, leave the result null.
        /// </summary>
        private TsVehicle CreateVehicle(CAsmDetailsRef vehicleData,
            int partIndex, CAsmUnitDetailsRef partData, int unitCode)
        {
            // Stays null unless a branch below assigns it; that null is returned as is and becomes
            // the grid's SelectedObject.
            TsVehicle vehicle = null;

            // create a tractor
            if (partIndex == 0)
            {
                // The front group is tested first and the rear group inside it, so 16 tractor
                // classes cover four front cases times four rear cases.
                if (partData.GetFrontAxleNumber() == 1 && partData.GetFrontTireNumber() == 2)
                {
                    if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTractorF11R11(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTractorF11R12(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTractorF11R21(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTractorF11R22(vehicleData, partIndex, partData, unitCode);
                    }
                }
                else if (partData.GetFrontAxleNumber() == 1 && partData.GetFrontTireNumber() > 2)
                {
                    if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTractorF12R11(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTractorF12R12(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTractorF12R21(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTractorF12R22(vehicleData, partIndex, partData, unitCode);
                    }
                }
                else if (partData.GetFrontAxleNumber() > 1 && partData.GetFrontTireNumber() == 2)
                {
                    if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTractorF21R11(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTractorF21R12(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTractorF21R21(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTractorF21R22(vehicleData, partIndex, partData, unitCode);
                    }
                }
                else if (partData.GetFrontAxleNumber() > 1 && partData.GetFrontTireNumber() > 2)
                {
                    if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTractorF22R11(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTractorF22R12(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTractorF22R21(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTractorF22R22(vehicleData, partIndex, partData, unitCode);
                    }
                }
            }
                // create a trailer
            else
            {
                // create a single axle trailer
                if (partData.GetFrontAxleNumber() == 0)
                {
                    // For a trailer with no front axles the front tire count is not checked; only
                    // the rear group picks among the four TsTrailerF00 classes.
                    if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTrailerF00R11(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTrailerF00R12(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTrailerF00R21(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTrailerF00R22(vehicleData, partIndex, partData, unitCode);
                    }
                }
                else if (partData.GetFrontAxleNumber() == 1 && partData.GetFrontTireNumber() == 2)
                {
                    // Trailers with front axles use the same four front tests and four rear tests
                    // as tractors, mapped to the TsTrailer classes.
                    if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTrailerF11R11(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTrailerF11R12(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTrailerF11R21(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTrailerF11R22(vehicleData, partIndex, partData, unitCode);
                    }                                        
                }
                else if (partData.GetFrontAxleNumber() == 1 && partData.GetFrontTireNumber() > 2)
                {
                    if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTrailerF12R11(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTrailerF12R12(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTrailerF12R21(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTrailerF12R22(vehicleData, partIndex, partData, unitCode);
                    }
                }
                else if (partData.GetFrontAxleNumber() > 1 && partData.GetFrontTireNumber() == 2)
                {
                    if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTrailerF21R11(vehicleData, partIndex, partData, unitCode);
                    }

                    else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTrailerF21R12(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTrailerF21R21(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTrailerF21R22(vehicleData, partIndex, partData, unitCode);
                    }
                }
                else if (partData.GetFrontAxleNumber() > 1 && partData.GetFrontTireNumber() > 2)
                {
                    if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTrailerF22R11(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTrailerF22R12(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2)
                    {
                        vehicle = new TsTrailerF22R21(vehicleData, partIndex, partData, unitCode);
                    }
                    else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)
                    {
                        vehicle = new TsTrailerF22R22(vehicleData, partIndex, partData, unitCode);
                    }
                }
            }

            return vehicle;
        }
		/// <summary>
		/// Retreive the parts contained in a given vehicle.
		/// </summary>
		/// <param name="vehicleName">
		/// The name of the vehicle.
		/// </param>
		/// <param name="libraryName">
		/// The library the vehcile is located in.
		/// </param>
		/// <param name="vehicleData">
		/// The object handling the interface with the AmDetail class in the TurnAPI.
		/// </param>
		public void RetrieveVehicleData(string vehicleName, string libraryName,
			CAsmDetailsRef vehicleData)
		{					
			// p.1 - retrieve data from the underlying API class			
			this.m_detailView.RetrieveVehicleData(vehicleName, libraryName, vehicleData);
		}
		/// <summary>
		/// Retreive a vehicle's parts as specified by the user using the previous window. This
		/// information is used to correctly retrieve the necessary information from the vehicle
		/// details property grid
		/// </summary>
		/// <param name="vehicleName">
		/// The name of the vehicle.
		/// </param>
		/// <param name="libraryName">
		/// The name of the library the vehicle is under
		/// </param>
		/// <param name="currentUnitIndex">
		/// The unit the user wishes to displaying during property grid modification event.
		/// </param>
		/// <param name="unitData">
		/// The data structure to handle the bindable notifications from the T.Turn API
		/// </param>
		public void RetrieveVehicleUnitData(string vehicleName, string libraryName,
			int currentUnitIndex, CAsmUnitDetailsRef unitData)
		{
			// p.1 - retrieve data from the underlying API class
			this.m_detailView.RetrieveVehicleUnitData(vehicleName, libraryName,
					currentUnitIndex, unitData);			
		}
		/// <summary>
		/// Controls the redrawing of the part canvas, preventing menu dialogs, and
		/// retrieving the correct data during a property value modification event.
		/// </summary>
		private void OnPropertyItemChanged(object sender, RoutedEventArgs e)
		{
			// The shift must happen before the new selection is read; otherwise both names would
			// hold the new property and GetDrawContext would lose the previous one.
			this.m_previousPropertyName = this.m_currentPropertyName;
			// The selected property is cast to a string. The new name and the previous one
			// together drive the draw context for dimension highlighting.
			this.m_currentPropertyName = (string)this.VehicleProperties.SelectedProperty;

			// The fourth argument is filled by the call and then drives the highlight in the
			// repaint below; the third argument is true at every call site in this window.
			this.m_detailView.GetDrawContext(this.m_previousPropertyName,
												this.m_currentPropertyName, true,
												this.m_detailDrawContext);


			// Only the part canvas repaints; the vehicle canvas and the grid object stay as they
			// are.
			PaintPartCanvas(m_currentPartIndex, this.m_displayUnitCode, true, m_detailDrawContext);
		}
		/// <summary>
		/// The line graphics need to display accurately during the current scaling
		/// operation, so we simply delete one canvas graphics and redraw them.
		/// </summary>
		private void OnPartViewSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The canvases have fixed sizes in the XAML, so each size change is applied as a
			// delta. For example, if the border grows from 440 to 500, 60 is added to both part
			// canvases. The same width delta widens the vehicle canvases, whose height stays
			// fixed. At the first layout the previous size is 0 and the canvases keep their sizes.
			double widthChange = e.PreviousSize.Width == 0 ? 0 : e.NewSize.Width - e.PreviousSize.Width;
			double heightChange = e.PreviousSize.Height == 0 ? 0 : e.NewSize.Height - e.PreviousSize.Height;

			// p. 1 - initial resizing works, the canvas dimensions are now predefined
			// and no longer depend on defective, relative scaling			
			this.detailedVehicleView.Width += widthChange;
			this.detailedVehicleView.Height += heightChange;

			this.detailedVehicleText.Width += widthChange;
			this.detailedVehicleText.Height += heightChange;

			// The part canvas is repainted with the current draw context after its new size is
			// set, so the highlight chosen earlier survives the resize.
			PaintPartCanvas(m_currentPartIndex, this.m_displayUnitCode, true, m_detailDrawContext);

			// p. 2 - ensure both canvas are able to scale

			vehicleView.Width += widthChange;
			vehicleText.Width += widthChange;
			// The vehicle canvas is redrawn at pos 0 rather than at the cursor, with the current
			// articulation flag.
			PaintVehicleCanvas(0, m_articulate); 			
		}
		/// <summary>
		/// Closes the window.
		/// </summary>
		private void ButtonOk_Click(object sender, RoutedEventArgs e)
		{           
			// OK only closes the window, and Cancel does the same; every grid row is read-only, so
			// there are no edits to apply or discard.
			this.Close();			
		}

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            // The id for "VD" is mapped to a help topic id, whose string form is passed to
            // HelpProvider.
            int dialogId = m_detailView.GetDialogId("VD");
            HelpProvider.ShowHelpTopic(m_detailView.GetHelpTopicId(dialogId).ToString());
        }

        public void MouseMoveHandler(object sender, MouseEventArgs e)
		{			
			// The position is relative to the sender, the element the handler is attached to, so X
			// is measured along that canvas.
			m_cursorPt = e.GetPosition((IInputElement)sender);

			// Repaint the canvas, and display the unit the mouse is hovering over, highlighted
			PaintVehicleCanvas(m_cursorPt.X, m_articulate);
		
			// HoveredUnit is read after the canvas has been regenerated from the new X. A hand
			// cursor shows only over a unit other than the selected one: with unit 1 hovered and
			// unit 0 selected it shows, while over unit 0 or with a negative HoveredUnit the
			// default cursor returns.
			if (m_planView.HoveredUnit() >= 0)
			{
				if (m_planView.HoveredUnit() != m_planView.SelectedUnit())
				{
					// Mouse.OverrideCursor applies to the whole application, which is why every
					// other path, including MouseLeaveHandler, sets it back to null.
					Mouse.OverrideCursor = Cursors.Hand;
				}
				else
				{
					Mouse.OverrideCursor = null;
				}
			}
            else
            {
                Mouse.OverrideCursor = null;
            }
		}
		public void MouseLeaveHandler(object sender, MouseEventArgs e)
		{
            // Clearing the override here keeps the hand cursor from staying on after the pointer
            // leaves the canvas.
            Mouse.OverrideCursor = null;
            
			// Repaint the canvas, with no hilighted unit
			PaintVehicleCanvas(-1, m_articulate);
		}

		public void MouseLeftButtonUpHandler(object sender, MouseButtonEventArgs e)
		{
			m_cursorPt = e.GetPosition((IInputElement)sender);

			// Selection copies the plan view's hovered unit, so a click picks the unit highlighted
			// by the last mouse move.
			m_planView.SetSelectedUnit(m_planView.HoveredUnit());

			// After the vehicle repaints with the new selection, m_currentPartIndex takes the
			// selected unit. The part canvas is painted from that index before
			// RetrieveVehicleUnitData refills m_partData, so its drawing does not depend on
			// m_partData. The grid object is rebuilt last, because CreateVehicle must read the new
			// unit's axle and tire counts from the refilled data.
			PaintVehicleCanvas(m_cursorPt.X, m_articulate);

			// Update the current part
			m_currentPartIndex = m_planView.SelectedUnit();

            // Repaint the part view canvas
			PaintPartCanvas(m_currentPartIndex, m_displayUnitCode, true, m_detailDrawContext);

			// Retrieve updated view data for the unit currently selected
			RetrieveVehicleUnitData(m_vehicleName, m_libraryName, m_currentPartIndex, m_partData);

			// Update the display labels for the new part before updating the UI properties
			this.VehicleProperties.SelectedObject =
				CreateVehicle(m_vehicleData, m_currentPartIndex, m_partData, m_displayUnitCode);
		}

		private void HighlightDimensionChanged(object sender, RoutedEventArgs e)
		{
			// Requests the context again with the names stored by the last grid selection, then
			// repaints the part canvas with it.
			this.m_detailView.GetDrawContext(this.m_previousPropertyName,
												this.m_currentPropertyName, true,
												this.m_detailDrawContext);

			PaintPartCanvas(m_currentPartIndex, this.m_displayUnitCode, true, m_detailDrawContext);
		}
		private void ArticulationChanged(object sender, RoutedEventArgs e)
		{
			// IsChecked is a nullable bool; comparing it with true maps both unchecked and
			// indeterminate (null) to false.
			m_articulate = checkArticulated.IsChecked == true;

			// The flag is kept in m_articulate, so later hover, leave and resize repaints keep the
			// same articulation.
			PaintVehicleCanvas(0, m_articulate);
		}
		/// <summary>
		/// Restores the saved bounds, window state and left grid column, then, on a single monitor,
		/// clamps the window into the primary work area. With more than one monitor the saved
		/// position is kept as is, since it may lie on another screen.
		/// </summary>
		private void RestoreWindowSettings()
		{
			Top = WPF.Properties.Settings.Default.VehicleDetailsTop;
			Left = WPF.Properties.Settings.Default.VehicleDetailsLeft;
			Width = WPF.Properties.Settings.Default.VehicleDetailsWidth;
			Height = WPF.Properties.Settings.Default.VehicleDetailsHeight;
			WindowState = WPF.Properties.Settings.Default.VehicleDetailsState;
			// The column width is restored as a pixel GridLength from the ActualWidth saved on
			// closing.
			gridColumnOne.Width = new GridLength(WPF.Properties.Settings.Default.VehicleDetailsLeftGridWidth);

			// The monitor count comes from Windows Forms SystemInformation, so this WPF window
			// also relies on that assembly.
			int numOfMonitors = System.Windows.Forms.SystemInformation.MonitorCount;

			if (numOfMonitors == 1)
			{
				// Top
				if (Top < 0)
					Top = 0;

				// The primary screen's working area, in device-independent units like Top and
				// Height.
				double bottom = System.Windows.SystemParameters.WorkArea.Bottom - Height;

				// Top is clamped at 0 before the bottom check, so for a window taller than the
				// work area the bottom check wins and Top ends negative; for example a 1200-high
				// window in a work area with Bottom 1040 gets Top -160.
				if (Top > bottom)
					Top = bottom;

				// Left
				if (Left < 0)
					Left = 0;

				// Left follows the same rule: with a WorkArea.Right of 1920 and a width of 800, a
				// saved Left of 1500 becomes 1120.
				double right = System.Windows.SystemParameters.WorkArea.Right - Width;

				if (Left > right)
					Left = right;
			}
		}

		private void OnWindowClosing(object sender, CancelEventArgs e)
		{
			// These are the values RestoreWindowSettings reads when the next VehicleDetails window
			// is constructed.
			WPF.Properties.Settings.Default.VehicleDetailsTop = Top;
			WPF.Properties.Settings.Default.VehicleDetailsLeft = Left;
			WPF.Properties.Settings.Default.VehicleDetailsWidth = Width;
			WPF.Properties.Settings.Default.VehicleDetailsHeight = Height;
			WPF.Properties.Settings.Default.VehicleDetailsState = WindowState;
			// ActualWidth is stored because the column's Width may be a star or auto length;
			// restoring wraps the number in a pixel GridLength.
			WPF.Properties.Settings.Default.VehicleDetailsLeftGridWidth = gridColumnOne.ActualWidth;

			// Save persists the user settings; without it the new values would last only for the
			// running process.
			WPF.Properties.Settings.Default.Save();
		}
	}
}
