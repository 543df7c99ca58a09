/*
 * Describes an identified integer change, typed as add, remove or change, plus shared enums for
 * orientation and display value kinds.
 */
namespace TorraNex
{
    public interface IDelta
    {
        int DeltaID { get; set; }
        enDeltaType DeltaType { get; set; }
        int DeltaValue { get; set; }
    }

    public enum enDeltaType
    {
        Add, Remove, Change
    }

    public enum enOrentation
    {
        Undefined, Horizonal, Vertical
    }

    public enum enValueType
    {
        DensityDPI, ScaledDensity, ScaledVirtualScreenWidth, ScaledVirtualScreenHeight
    }
}
