/*
 * Wraps a native engine library that is loaded at run time. Open loads it and opens an environment
 * file, Attach obtains a session token, and Execute sends byte requests through the engine's call
 * export and copies each reply back. The Create methods hand this object and the token to readers
 * and command writers, so the order is Open, Attach, then Create and Execute, and finally Close.
 * Managed allocation callbacks are given to the engine as function pointers during Open. Each
 * export is looked up by name through Export.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

public sealed class NativeMethods
{

	[DllImport("kernel32", CharSet = CharSet.Unicode)]
	private static extern int GetPrivateProfileString(string section, string key, string val, StringBuilder retVal, int size, string filePath);
	[DllImport("Kernel32.dll")]
	private static extern IntPtr LoadLibrary(string path);
	[DllImport("Kernel32.dll")]
	private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
	[DllImport("kernel32.dll")]
	private static extern bool FreeLibrary(IntPtr hModule);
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

	/// <summary>
	/// These are kept in fields so the delegates behind the function pointers given to the engine
	/// are not garbage-collected while the engine may still call them.
	/// </summary>
	private NativeMethods.UIntCallback uintCallback;
	private NativeMethods.ULongCallback ulongCallback;
	private NativeMethods.VoidUIntCallback voidUIntCallback;
	private NativeMethods.VoidULongCallback voidULongCallback;

	/// <summary>
	/// The engine library, loaded from the program's folder.
	/// </summary>
	private const string EngineLibrary = "libhostengine.so";
	private delegate int OpenProc(string envFile, string password, int mode, IntPtr alloc, IntPtr free);
	private delegate int AttachProc(string folder, byte[] token, int size);
	private delegate int CallProc(IntPtr request, int length, out IntPtr reply, out int replyLength);
	private delegate void CloseProc();
	private CallProc call;

	/// <summary>
	/// Cast to int for EngineOpen; its single member, Decrypt, passes 0.
	/// </summary>
	public enum DatabaseMode
	{
		Decrypt
	}

	/// <summary>
	/// Loads the engine and opens the environment file. The engine allocates each reply and frees
	/// each request through the callbacks of the process's pointer size.
	/// </summary>
	public void Open(string envFile, string password, DatabaseMode mode)
	{
		this.libraryHandle = LoadLibrary(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, EngineLibrary));
		if (this.libraryHandle == IntPtr.Zero)
		{
			throw new AppErrorException(ErrorCode.msg_InternalConnectionError, EngineLibrary);
		}
		IntPtr alloc, free;
		// The callback width follows the process: 8-byte pointers use the ulong pair and anything
		// else uses the uint pair, so addresses pass through without truncation.
		if (IntPtr.Size == 8)
		{
			this.ulongCallback = size => (ulong)Marshal.AllocHGlobal((IntPtr)(long)size).ToInt64();
			this.voidULongCallback = address => Marshal.FreeHGlobal(new IntPtr((long)address));
			alloc = Marshal.GetFunctionPointerForDelegate(this.ulongCallback);
			free = Marshal.GetFunctionPointerForDelegate(this.voidULongCallback);
		}
		else
		{
			this.uintCallback = size => (uint)Marshal.AllocHGlobal((IntPtr)(int)size).ToInt32();
			this.voidUIntCallback = address => Marshal.FreeHGlobal(new IntPtr((int)address));
			alloc = Marshal.GetFunctionPointerForDelegate(this.uintCallback);
			free = Marshal.GetFunctionPointerForDelegate(this.voidUIntCallback);
		}
		// call is taken before EngineOpen, so Execute can run as soon as Open returns.
		this.call = this.Export<CallProc>("EngineCall");
		// Any nonzero result from EngineOpen is treated as a failure to open with this file and
		// password.
		if (this.Export<OpenProc>("EngineOpen")(envFile, password, (int)mode, alloc, free) != 0)
		{
			throw new AppErrorException(ErrorCode.msg_CannotAuthorizeConnection, envFile);
		}
	}

	/// <summary>
	/// Attaches to the data folder; the engine's session token goes with every later command.
	/// </summary>
	public void Attach(string folder)
	{
		// The engine fills this 64-byte buffer and returns the token length, and a negative length
		// means failure. Only the first length bytes are kept.
		byte[] token = new byte[64];
		int length = this.Export<AttachProc>("EngineAttach")(folder, token, token.Length);
		if (length < 0)
		{
			throw new AppErrorException(ErrorCode.msg_ConnectionNotOpened, folder);
		}
		this.buffer = new byte[length];
		Array.Copy(token, this.buffer, length);
	}

	/// <summary>
	/// Both readers receive this.buffer, which is null until Attach succeeds.
	/// </summary>
	public NativeWrapper CreateNativeWrapper() => new NativeWrapper(this, this.buffer);

	public SchemaReader CreateSchemaReader() => new SchemaReader(this, this.buffer);

	public EncryptedStreamWriter CreateCommand(string name, byte[] token, bool flag) => new EncryptedStreamWriter(this, name, token, flag);

	/// <summary>
	/// Closes the engine and unloads it; a second call does nothing.
	/// </summary>
	public void Close()
	{
		if (this.libraryHandle == IntPtr.Zero)
		{
			return;
		}
		// EngineClose runs while the library is still loaded, before FreeLibrary unloads it.
		this.Export<CloseProc>("EngineClose")();
		FreeLibrary(this.libraryHandle);
		this.libraryHandle = IntPtr.Zero;
		// Clearing call makes any later Execute throw instead of calling into the unloaded
		// library.
		this.call = null;
	}

	/// <summary>
	/// Hands one request to the engine and returns its reply.
	/// </summary>
	internal byte[] Execute(byte[] request)
	{
		if (this.call == null)
		{
			throw new AppErrorException(ErrorCode.msg_ConnectionNotOpened, string.Empty);
		}
		// The request is copied into unmanaged memory that the engine can read; this method does
		// not free it.
		IntPtr data = Marshal.AllocHGlobal(request.Length);
		Marshal.Copy(request, 0, data, request.Length);
		IntPtr reply;
		int replyLength;
		if (this.call(data, request.Length, out reply, out replyLength) != 0)
		{
			throw new AppErrorException(ErrorCode.msg_InternalConnectionError, string.Empty);
		}
		byte[] result = new byte[replyLength];
		Marshal.Copy(reply, result, 0, replyLength);
		// The reply is freed with FreeHGlobal, which matches the AllocHGlobal in the alloc
		// callback the engine was given.
		Marshal.FreeHGlobal(reply);
		return result;
	}

	/// <summary>
	/// Looks up an export by name and wraps it in a delegate of type T; a missing export throws
	/// with its name. Each call repeats the lookup.
	/// </summary>
	private T Export<T>(string name) where T : class
	{
		IntPtr address = GetProcAddress(this.libraryHandle, name);
		if (address == IntPtr.Zero)
		{
			throw new AppErrorException(ErrorCode.msg_InternalConnectionError, name);
		}
		return Marshal.GetDelegateForFunctionPointer(address, typeof(T)) as T;
	}
}
