/*
 * Bit flags for the kinds of registry change to watch; combine them with OR, e.g. Key | Value
 * gives 0x0005.
 */
using System;

namespace RegistryUtils
{
	[Flags]
	public enum RegChangeNotifyFilter : int
	{
		Key = 0x0001,
		Attribute = 0x0002,
		Value = 0x0004,
		Security = 0x0008,
	}
}
