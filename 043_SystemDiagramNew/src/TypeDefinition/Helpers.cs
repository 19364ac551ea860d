/*
 * Declares a generic two-argument bool equality delegate and a two-value ForceType enum.
 */
namespace SystemDiagramNew.TypeDefinition
{
    public delegate bool EqualsComparer<T>(T x, T y);
    public enum ForceType {Pressure,Gravity}
}
