using System.Runtime.InteropServices;

namespace WELROFEN
{
	/// <summary>
	/// WELROFEN Union. 같은 메모리를 int/uint/float/double 로 보는 구조체 (LCInt, LCFloat, LCDouble 의 XOR 보안용).
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct LCUnion
	{
		[FieldOffset(0)]
		public int unionInt;
		[FieldOffset(0)]
		public uint unionUInt;
		[FieldOffset(0)]
		public float unionFloat;
		[FieldOffset(0)]
		public double unionDouble;

		[FieldOffset(4)]
		public uint unionUInt2;
		[FieldOffset(4)]
		public float unionFloat2;
	}
}
