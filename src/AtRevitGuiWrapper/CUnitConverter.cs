/*
 * Converts lengths between the five unit codes through CUtils, either per call or with one
 * precomputed factor. It also picks how many decimals a length is shown with in a given unit.
 */
using System;

namespace AtRevitGuiWrapper
{
	public class CUnitConverter
	{
	    private enum enumLengthUnitsType
	    {
	        lutInch,
	        lutMM,
	        lutFoot,
	        lutMeter,
	        lutCM
	    }

	    private double m_scalingFactor;

		public CUnitConverter(int fromUnitCode, int toUnitCode)
		{
            m_scalingFactor = 1.0;
            // The factor is whatever 1.0 becomes when converted from the first unit to the second.
            m_scalingFactor = CUtils.ConvertLengthBetweenUnits(1.0, (Ts.Math.enumLengthUnitsType)fromUnitCode, (Ts.Math.enumLengthUnitsType)toUnitCode);
		}
	    public CUnitConverter()
	    {
            m_scalingFactor = 1.0;
	    }

        // Accessors
		public double GetScalingFactor()
		{
			return m_scalingFactor;
		}

        /// <summary>
        /// The private enum numbers from zero in declaration order, so these return 0 for inch, 1
        /// for mm, 2 for foot, 3 for metre and 4 for cm.
        /// </summary>
        public uint Inches()
        { 
            return (uint)enumLengthUnitsType.lutInch; 
        }
        public uint MM()
        { 
            return (uint)enumLengthUnitsType.lutMM; 
        }
        public uint Feet() 
        {
            return (uint)enumLengthUnitsType.lutFoot; 
        }
        public uint Meters()
        { 
            return (uint)enumLengthUnitsType.lutMeter; 
        }
        public uint CM() 
        {
            return (uint)enumLengthUnitsType.lutCM; 
        }

		public double Convert(int fromUnit, int toUnit, double value)
		{
            return CUtils.ConvertLengthBetweenUnits(value, (Ts.Math.enumLengthUnitsType)fromUnit, (Ts.Math.enumLengthUnitsType)toUnit);
		}

		/// <summary>
		/// The decimal places a length shows with in the unit: none in millimetres, one in centimetres and inches,
		/// two otherwise.
		/// </summary>
		public int GetDecimal(int unitCode)
		{
            // An int compared with a uint is compared as long, so a negative code matches nothing
            // and gets 2. For example, code 2 (feet) fails both tests and returns 2.
            if (unitCode == MM())
            {
                return 0;
            }
            if (unitCode == CM() || unitCode == Inches())
            {
                return 1;
            }
            return 2;
		}
	}
}
