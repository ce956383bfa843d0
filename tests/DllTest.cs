using System;
using System.IO;

[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test runs behind DLLManager.Initialize, as the game does, in a temporary folder of its own,
/// and ends with DLLManager.Finalizer.
/// </summary>
public abstract class DllTest : IDisposable
{
	protected readonly string folder_ = Directory.CreateTempSubdirectory().FullName;

	protected DllTest()
	{
		DLLManager.Initialize();
	}

	public void Dispose()
	{
		DLLManager.Finalizer();
		Directory.Delete( folder_, true );
	}

	protected void Write( string name, byte[] data )
	{
		string path = Path.Combine( folder_, name );
		Directory.CreateDirectory( Path.GetDirectoryName( path ) );
		File.WriteAllBytes( path, data );
	}

	/// <summary>
	/// The temporary folder as a folder file system, every folder an auto path.
	/// </summary>
	protected FileSystemWindows OpenFolder()
	{
		FileSystemWindows file_system = new FileSystemWindows();
		file_system.AddFolder( folder_ );
		file_system.AddAutoPathForAllFolder();
		return file_system;
	}
}
