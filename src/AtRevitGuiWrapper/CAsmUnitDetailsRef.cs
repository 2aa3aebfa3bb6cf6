/*
 * Keeps one vehicle unit's type names, body dimensions, articulation limit and front and rear
 * axle-group measurements as plain managed fields. Every field except the ready flag has its own
 * Get method, which returns the stored value with no computation. The constructor sets every
 * string to empty and every number to zero, so callers reading before SetDetails get those values
 * and not null. The front and rear axle groups use matching field sets, with counts as int and
 * sizes as double. Dispose follows the usual pattern, but the Dispose(bool) in this class has an
 * empty body.
 */
using System;
using System.Linq;

namespace AtRevitGuiWrapper
{
	/// <summary>
	/// Read-only detail record for one vehicle unit, covering body, articulation and the front and
	/// rear axle groups. The getters return the defaults until SetDetails fills the fields from
	/// the library's details.
	/// </summary>
	public unsafe partial class CAsmUnitDetailsRef : IDisposable
	{
        #region Data Members
        /// <summary>
        /// Starts false and SetDetails sets it; nothing reads it, so it gates nothing.
        /// </summary>
        private bool m_isUnitDataReady;
        
        /// <summary>
        /// These type names are strings, and the constructor starts each one empty.
        /// </summary>
        private string m_tractorType;
        private string m_tractorSteeringType;
        private string m_trailerType;
        private string m_trailerSteeringType;
        /// <summary>
        /// This is a separate value from m_trailerSteeringType: GetTrailerSteerType returns this
        /// field, while GetTrailerSteeringType returns the other.
        /// </summary>
        private string m_IrsTrailerSteerType;
        private string m_bodyShapeType;

        /// <summary>
        /// These are the body measurements, all doubles, and m_maxArticulationAngle is kept among
        /// them in the same form.
        /// </summary>
        private double m_bodyFrontToPivot;
        private double m_bodyWidth;
        private double m_bodyLength;
        private double m_bodyOverallLength;
        private double m_bodyWheelBase;
        private double m_bodyTailLength;
        private double m_bodyTailWidth;
        private double m_bodyRearConnectorToPivot;
        private double m_maxArticulationAngle;
        private double m_towbarLength;
        
        /// <summary>
        /// m_axleGroupNumber is an int. m_maxTrackWidth is a double kept apart from the front and
        /// rear track widths below, and this class does not derive one from the other.
        /// </summary>
        private int m_axleGroupNumber;
        private double m_maxTrackWidth;
        
        /// <summary>
        /// The front group fields and the rear group fields match name for name after the
        /// front/rear prefix. Each is set in the constructor and read by a getter in the same
        /// order.
        /// </summary>
        private int m_frontAxleNumber;
        private int m_frontTireNumber;
        private string m_frontAxleType;

        private double m_frontTireSpacing;
        private double m_frontTireDiameter;
        private double m_frontTireWidth;
        private double m_frontAxleTrackWidth;
        private double m_frontAxleSpacing;
        private double m_distanceFrontAxleGroupCenterToPivot;
        private double m_distanceFrontAxleGroupCenterToRearConnector;
        
        private int m_rearAxleNumber;
        private int m_rearTireNumber;
        private string m_rearAxleType;

        private double m_rearTireSpacing;
        private double m_rearTireDiameter;
        private double m_rearTireWidth;
        private double m_rearAxleTrackWidth;
        private double m_rearAxleSpacing;
        private double m_distanceRearAxleGroupCenterToPivot;
        private double m_distanceRearAxleGroupCenterToRearConnector;
        
        /// <summary>
        /// These two ints have no front-group counterpart.
        /// </summary>
        private int m_rearAxleStart;
        private int m_rearAxleFixedNum;
        #endregion

		/// <summary>
		/// Every field is set explicitly. Numbers would default to zero anyway, but strings would
		/// default to null, so the empty-string assignments are what keep the string getters from
		/// returning null before SetDetails.
		/// </summary>
		public CAsmUnitDetailsRef ()
		{
            m_isUnitDataReady = false;
        
            // All string fields share one empty string instance. Strings are immutable, so a later
            // assignment to one field cannot change the others.
            string strTemp = "";
            m_tractorType = strTemp;
            m_tractorSteeringType = strTemp;
            m_trailerType = strTemp;
            m_trailerSteeringType = strTemp;
            m_IrsTrailerSteerType = strTemp;
            m_bodyShapeType = strTemp;
        
            // Zero is both the starting value and a value SetDetails could store, so a zero from
            // any numeric getter cannot show whether SetDetails ran.
            m_bodyFrontToPivot = 0.0;
            m_bodyWidth = 0.0;
            m_bodyLength = 0.0;
            m_bodyOverallLength = 0.0;
            m_bodyWheelBase = 0.0;
            m_bodyTailLength = 0.0;
            m_bodyTailWidth = 0.0;
            m_bodyRearConnectorToPivot = 0.0;
            m_maxArticulationAngle = 0.0;
            m_towbarLength = 0.0;
            
            m_axleGroupNumber = 0;
            m_maxTrackWidth = 0.0;
            
            m_frontAxleNumber = 0;
            m_frontTireNumber = 0;
            m_frontAxleType = strTemp;

            m_frontTireSpacing = 0.0;
            m_frontTireDiameter = 0.0;
            m_frontTireWidth = 0.0;
            m_frontAxleTrackWidth = 0.0;
            m_frontAxleSpacing = 0.0;
            m_distanceFrontAxleGroupCenterToPivot = 0.0;
            m_distanceFrontAxleGroupCenterToRearConnector = 0.0;
            
            m_rearAxleNumber = 0;
            m_rearTireNumber = 0;
            m_rearAxleType = strTemp;

            m_rearTireSpacing = 0.0;
            m_rearTireDiameter = 0.0;
            m_rearTireWidth = 0.0;
            m_rearAxleTrackWidth = 0.0;
            m_rearAxleSpacing = 0.0;
            m_distanceRearAxleGroupCenterToPivot = 0.0;
            m_distanceRearAxleGroupCenterToRearConnector = 0.0;
            
            m_rearAxleStart = 0;
            m_rearAxleFixedNum = 0;
		}
        // Accessors
        public string GetTractorType()
        {
            // Getters hand back the stored reference or value directly. A string returned here is
            // immutable, so a caller cannot change the field through it.
            return m_tractorType;
        }
        public string GetTractorSteeringType()
        {
            return m_tractorSteeringType;
        }
        public string GetTrailerType()
        {
            return m_trailerType;
        }
        public string GetTrailerSteeringType()
        {
            return m_trailerSteeringType;
        }
        public string GetTrailerSteerType()
        {
            return m_IrsTrailerSteerType;
        }
        public string GetBodyShapeType()
        {
            return m_bodyShapeType;
        }
        public double GetBodyFrontToPivot()
        {
            return m_bodyFrontToPivot;
        }
        public double GetBodyWidth()
        {
            return m_bodyWidth;
        }
        public double GetBodyLength()
        {
            return m_bodyLength;
        }
        public double GetBodyOverallLength()
        {
            return m_bodyOverallLength;
        }
        public double GetBodyWheelBase()
        {
            return m_bodyWheelBase;
        }
        public double GetBodyTailLength()
        {
            return m_bodyTailLength;
        }
        public double GetBodyTailWidth()
        {
            return m_bodyTailWidth;
        }
        public double GetBodyRearConnectorToPivot()
        {
            return m_bodyRearConnectorToPivot;
        }
        public double GetMaxArticulationAngle()
        {
            return m_maxArticulationAngle;
        }
        public double GetTowbarLength()
        {
            return m_towbarLength;
        }
        /// <summary>
        /// This returns the stored group count as is and does not check it against the front and
        /// rear axle numbers.
        /// </summary>
        public int GetAxleGroupNumber()
        {
            return m_axleGroupNumber;
        }
        public double GetMaxTrackWidth()
        {
            return m_maxTrackWidth;
        }
        public int GetFrontAxleNumber()
        {
            return m_frontAxleNumber;
        }
        public int GetFrontTireNumber()
        {
            return m_frontTireNumber;
        }
        public string GetFrontAxleType()
        {
            return m_frontAxleType;
        }
        public double GetFrontTireSpacing()
        {
            return m_frontTireSpacing;
        }
        public double GetFrontTireDiameter()
        {
            return m_frontTireDiameter;
        }
        public double GetFrontTireWidth()
        {
            return m_frontTireWidth;
        }
        public double GetFrontAxleTrackWidth()
        {
            return m_frontAxleTrackWidth;
        }
        public double GetFrontAxleSpacing()
        {
            return m_frontAxleSpacing;
        }
        public double GetDistanceFrontAxleGroupCenterToPivot()
        {
            return m_distanceFrontAxleGroupCenterToPivot;
        }
        public double GetDistanceFrontAxleGroupCenterToRearConnector()
        {
            return m_distanceFrontAxleGroupCenterToRearConnector;
        }
        public int GetRearAxleNumber()
        {
            return m_rearAxleNumber;
        }
        public int GetRearTireNumber()
        {
            return m_rearTireNumber;
        }
        public string GetRearAxleType()
        {
            return m_rearAxleType;
        }
        public double GetRearTireSpacing()
        {
            return m_rearTireSpacing;
        }
        public double GetRearTireDiameter()
        {
            return m_rearTireDiameter;
        }
        public double GetRearTireWidth()
        {
            return m_rearTireWidth;
        }
        public double GetRearAxleTrackWidth()
        {
            return m_rearAxleTrackWidth;
        }
        public double GetRearAxleSpacing()
        {
            return m_rearAxleSpacing;
        }
        public double GetDistanceRearAxleGroupCenterToPivot()
        {
            return m_distanceRearAxleGroupCenterToPivot;
        }
        public double GetDistanceRearAxleGroupCenterToRearConnector()
        {
            return m_distanceRearAxleGroupCenterToRearConnector;
        }
        public int GetRearAxleStart()
        {
            return m_rearAxleStart;
        }
        public int GetRearAxleFixedNum()
        {
            return m_rearAxleFixedNum;
        }

        #region IDisposableMembers
        /// <summary>
        /// The Dispose(bool) below has an empty body, so unless a subclass overrides it, calling
        /// Dispose only tells the garbage collector to skip finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
		#endregion
        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
		
        protected virtual void Dispose(bool disposing)
		{
		}
	}
}
