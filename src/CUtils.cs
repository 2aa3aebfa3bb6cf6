using Ts.Math;

/// <summary>
/// Length units: conversion between the unit codes of CUnitConverter (Ts.Math.enumLengthUnitsType), done by the
/// graphics units' ConvertLength, and the mapping between the two unit enums.
/// </summary>
public class CUtils
{
    /// <summary>A code outside the five units leaves the value unchanged, as ConvertLength does.</summary>
    public static double ConvertLengthBetweenUnits(double value, enumLengthUnitsType fromUnit, enumLengthUnitsType toUnit)
    {
        return Module1.ConvertLength(GraphicsUnit(fromUnit), value, GraphicsUnit(toUnit));
    }

    internal static CGrUnits.eUnitType GraphicsUnit(enumLengthUnitsType unit)
    {
        switch (unit)
        {
            case enumLengthUnitsType.lutInch: return CGrUnits.eUnitType.Inches;
            case enumLengthUnitsType.lutMM: return CGrUnits.eUnitType.Millimeters;
            case enumLengthUnitsType.lutFoot: return CGrUnits.eUnitType.Feet;
            case enumLengthUnitsType.lutMeter: return CGrUnits.eUnitType.Meters;
            case enumLengthUnitsType.lutCM: return CGrUnits.eUnitType.Centimeters;
            default: return (CGrUnits.eUnitType)(-1);
        }
    }

    internal static enumLengthUnitsType LengthUnit(CGrUnits.eUnitType unit)
    {
        switch (unit)
        {
            case CGrUnits.eUnitType.Inches: return enumLengthUnitsType.lutInch;
            case CGrUnits.eUnitType.Millimeters: return enumLengthUnitsType.lutMM;
            case CGrUnits.eUnitType.Feet: return enumLengthUnitsType.lutFoot;
            case CGrUnits.eUnitType.Meters: return enumLengthUnitsType.lutMeter;
            case CGrUnits.eUnitType.Centimeters:
            default: return enumLengthUnitsType.lutCM;
        }
    }
}
