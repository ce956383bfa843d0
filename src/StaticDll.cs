using System;
using System.Runtime.InteropServices;

/// <summary>
/// Loads the native library for BaseDllPack and imports the graphics device calls from it. The
/// library BaseDllPack has loaded carries this import's name, so the import finds that library.
/// </summary>
public static class StaticDll
{
	private const string kDllName = "cm3d2_x64.dll";

	/// <summary>
	/// Returns zero when nothing loads from path.
	/// </summary>
	public static IntPtr LoadLibrary( string path )
	{
		IntPtr handle;
		NativeLibrary.TryLoad( path, out handle );
		return handle;
	}

	/// <summary>
	/// Returns zero when the library has no export of that name.
	/// </summary>
	public static IntPtr GetProcAddress( IntPtr handle, string name )
	{
		IntPtr address = IntPtr.Zero;
		if (handle != IntPtr.Zero)
		{
			NativeLibrary.TryGetExport( handle, name, out address );
		}
		return address;
	}

	public static bool FreeLibrary( IntPtr handle )
	{
		if (handle == IntPtr.Zero)
		{
			return false;
		}
		NativeLibrary.Free( handle );
		return true;
	}

	[DllImport( kDllName )]
	public static extern void UnitySetGraphicsDevice( IntPtr device, int device_type, int event_type );

	[DllImport( kDllName )]
	public static extern IntPtr CreateDeviceData();

	[DllImport( kDllName )]
	public static extern void DeleteDeviceData( IntPtr device_data );
}
