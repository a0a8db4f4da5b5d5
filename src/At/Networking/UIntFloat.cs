using System.Runtime.InteropServices;

namespace At.Networking
{
  /// <summary>
  /// Overlays a float with a uint and a double with a ulong, to get at their raw bits.
  /// </summary>
  [StructLayout(LayoutKind.Explicit)]
  public struct UIntFloat
  {
    [FieldOffset(0)]
    public float floatValue;

    [FieldOffset(0)]
    public uint intValue;

    [FieldOffset(0)]
    public double doubleValue;

    [FieldOffset(0)]
    public ulong longValue;
  }
}
