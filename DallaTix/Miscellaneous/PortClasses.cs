/*
 * Declares a sequentially laid-out port record, with auto-charset string pointers for marshalling,
 * and a bit-flag enum for its port type.
 */
using System;
using System.Runtime.InteropServices;

namespace DallaTix.Miscellaneous
{
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	internal struct PORT_INFO_2
	{
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pPortName; 

		[MarshalAs(UnmanagedType.LPTStr)]
		public string pMonitorName; 

		[MarshalAs(UnmanagedType.LPTStr)]
		public string pDescription; 

		public PortType fPortType; 

		internal uint Reserved;
	}

	/// <summary>
	/// Bits combine, so Write|Read gives 0x3.
	/// </summary>
	[Flags]
	internal enum PortType
	{
		Write     = 0x1,
		Read      = 0x2,
		Redirected = 0x4,
		NetAttached = 0x8

	}
}
