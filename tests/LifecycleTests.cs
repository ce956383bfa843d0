/*
 * Checks that DLLManager.Initialize binds the library's wrapper delegates and that Finalizer frees
 * the library. It also checks that binding an export the library lacks throws, and that a pack
 * whose library files are absent logs both file names.
 */
using System;
using System.IO;
using Xunit;

public class LifecycleTests : DllTest
{
	private class MissingExport : DLLClass
	{
		/// <summary>
		/// The library has no such export, so ConnectSupport in ConnectFunction throws
		/// ArgumentNullException.
		/// </summary>
		public delegate void DLL_Missing_Export();
		public DLL_Missing_Export missing;

		public override void ConnectFunction( BaseDllPack dll )
		{
			ConnectSupport( dll, out missing );
		}
	}

	private class AbsentDllPack : BaseDllPack
	{
		protected override string module_name_x86 { get { return "absent_x86.dll"; } }
		protected override string module_name_x64 { get { return "absent_x64.dll"; } }
	}

	[Fact]
	public void InitializeBindsTheWrappersAndFinalizerFreesTheLibrary()
	{
		Cm3D2Dll dll = DLLManager.cm3d2dll;
		Assert.NotNull( dll.call.file_system.GetFile );
		Assert.NotNull( dll.call.color_palette.CreateByteDataFromTexture );
		Assert.NotNull( dll.call.anm_parse.key_frame_list.At );

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut( log );
		DLLManager.Finalizer();
		Console.SetOut( console );

		Assert.Null( dll.call );
		Assert.Null( DLLManager.cm3d2dll );
		Assert.Contains( "FreeLibrary success", log.ToString() );
		// Loads the library again so DllTest.Dispose has one to finalize.
		DLLManager.Initialize();
	}

	[Fact]
	public void AMissingExportThrowsAndAMissingLibraryIsLogged()
	{
		using (MainDllPack dll = new MainDllPack())
		{
			Assert.Throws<ArgumentNullException>( () => new MissingExport().ConnectFunction( dll ) );
		}

		TextWriter console = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError( log );
		// Disposing this pack writes both its file names to Console.Error, which is captured here.
		new AbsentDllPack().Dispose();
		Console.SetError( console );

		Assert.Contains( "absent_x86.dll & absent_x64.dll", log.ToString() );
	}
}
