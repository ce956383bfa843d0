/*
 * Loads one native library from the Unity data folder's Plugins directory and hands out typed
 * delegates to its exports. A subclass supplies the module names: the x86 name is tried first,
 * then the x64 name. The handle in module_handle_ is freed once, either by Dispose or by the
 * finalizer, and both go through ExecDispose.
 */
using System;
using System.Runtime.InteropServices;

using UnityEngine;

public abstract class BaseDllPack : IDisposable
{
    protected abstract string module_name_x86{ get; }
    protected abstract string module_name_x64{ get; }

	public const string kUseDllPath_x86 = "Plugins/";
	public const string kUseDllPath_x64 = "Plugins/";

	/// <summary>
	/// Application.dataPath plus a slash. The constructor appends the Plugins folder and the module
	/// name, so MainDllPack loads from &lt;dataPath&gt;/Plugins/cm3d2_x86.dll first.
	/// </summary>
	public readonly string kAppDataPath = Application.dataPath + '/';

	protected IntPtr		module_handle_ = IntPtr.Zero;
	private   bool			is_disposed_;

    public BaseDllPack()
    {
		// These subclass overrides are called from the base constructor, before any subclass
		// constructor body runs, so they must return values that need no subclass state.
		module_handle_ = StaticDll.LoadLibrary( kAppDataPath + kUseDllPath_x86 + this.module_name_x86 );

		if (module_handle_ == System.IntPtr.Zero)
		{
			module_handle_ = StaticDll.LoadLibrary( kAppDataPath + kUseDllPath_x86 + this.module_name_x64 );
		}

		if (module_handle_ == System.IntPtr.Zero)
		{
			UnityEngine.Debug.LogError( "loaded dll : " + this.module_name_x86 + " & " + this.module_name_x64 );
		}
    }
    
    ~BaseDllPack()
    {
        ExecDispose();
    }

	public void GetProcDelegate<T>( out T dest, string method ) where T : class
	{
		// A missing export yields IntPtr.Zero, which makes GetDelegateForFunctionPointer throw.
		// The catch turns that into a null dest plus a log line, so callers must test dest.
		IntPtr ptr = StaticDll.GetProcAddress( module_handle_, method );

		try
		{
			dest = Marshal.GetDelegateForFunctionPointer( ptr, typeof(T) ) as T; 
		}
		catch
		{
            dest = null;

			UnityEngine.Debug.LogError( "not found method => " + method );
		}
	}

	public void Dispose()
	{
		ExecDispose();
		GC.SuppressFinalize( this );
	}

	virtual protected void ExecDispose()
	{
		// This guard makes repeat calls from Dispose and the finalizer harmless.
		if (is_disposed_)
		{
			return ;
		}

        if (module_handle_ != System.IntPtr.Zero)
        {
            bool is_freed = StaticDll.FreeLibrary( module_handle_ );

            if (is_freed)
            {
                UnityEngine.Debug.Log( "DllPack::FreeLibrary success!!" );
            }
            else
            {
                UnityEngine.Debug.Log( "DllPack::FreeLibrary failed" );
            }
        }

        module_handle_ = System.IntPtr.Zero;

		is_disposed_ = true;
	}
}
