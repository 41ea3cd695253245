using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Kernel32 imports for reading INI values and for loading a native library and its exports at run
/// time.
/// </summary>
public sealed class NativeMethods
{

	/// <summary>
	/// CharSet.Unicode binds the wide-character variant of GetPrivateProfileString.
	/// </summary>
	[DllImport("kernel32", CharSet = CharSet.Unicode)]
	private static extern int GetPrivateProfileString(string section, string key, string val, StringBuilder retVal, int size, string filePath);
	[DllImport("Kernel32.dll")]
	private static extern IntPtr LoadLibrary(string path);
	[DllImport("Kernel32.dll")]
	private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
	[DllImport("kernel32.dll")]
	private static extern bool FreeLibrary(IntPtr hModule);
	/// <summary>
	/// These callback delegates are marshalled with the stdcall calling convention.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate uint UIntCallback(uint p1);
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void VoidUIntCallback(uint p1);
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate ulong ULongCallback(ulong p1);
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	private delegate void VoidULongCallback(ulong p1);
	private IntPtr libraryHandle;
	private Byte[] buffer;

	private NativeMethods.UIntCallback uintCallback;
	private NativeMethods.ULongCallback ulongCallback;
	private NativeMethods.VoidUIntCallback voidUIntCallback;
	private NativeMethods.VoidULongCallback voidULongCallback;
}
