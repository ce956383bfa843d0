/*
 * Builds a pack folder of three files and runs the same checks on it as a folder file system and
 * as a tar archive made from it. The checks cover case-insensitive lookup that accepts
 * backslashes, listings with forward slashes, a missing name that opens as FileWfNull, and lookup
 * by bare name once an auto path is added. A last test reads, seeks and reads to the end of one
 * ten-byte file.
 */
using System.Formats.Tar;
using System.IO;
using System.Text;
using Xunit;

public class FileSystemTests : DllTest
{
	private readonly string pack_;

	public FileSystemTests()
	{
		// The constructor runs before each test, so each test gets its own copy of the pack under
		// folder_.
		pack_ = Path.Combine( folder_, "pack" );
		Write( "pack/data/a.txt", Encoding.ASCII.GetBytes( "hello" ) );
		Write( "pack/data/sub/b.bin", new byte[] { 1, 2, 3 } );
		Write( "pack/top.txt", Encoding.ASCII.GetBytes( "0123456789" ) );
	}

	private static string ReadText( AFileSystemBase file_system, string name )
	{
		using (AFileBase file = file_system.FileOpen( name ))
		{
			return Encoding.ASCII.GetString( file.ReadAll() );
		}
	}

	/// <summary>
	/// What both systems hold once the pack is added: names by path, lists, and a missing name.
	/// </summary>
	private static void CheckPack( AFileSystemBase file_system )
	{
		Assert.True( file_system.IsValid() );
		Assert.Equal( "hello", ReadText( file_system, "DATA\\A.txt" ) );
		Assert.Equal( new[] { "data/a.txt", "data/sub/b.bin", "top.txt" }, file_system.GetList( "", AFileSystemBase.ListType.AllFile ) );
		Assert.Equal( new[] { "top.txt" }, file_system.GetList( "", AFileSystemBase.ListType.TopFile ) );
		Assert.Equal( new[] { "data", "data/sub" }, file_system.GetList( "", AFileSystemBase.ListType.AllFolder ) );
		Assert.Equal( new[] { "data/sub" }, file_system.GetList( "data", AFileSystemBase.ListType.TopFolder ) );

		using (AFileBase file = file_system.FileOpen( "missing.txt" ))
		{
			Assert.IsType<FileWfNull>( file );
			Assert.False( file.IsValid() );
			Assert.Null( file.ReadAll() );
		}
		Assert.False( file_system.IsExistentFile( "missing.txt" ) );
	}

	[Fact]
	public void FolderSystemFindsFilesByPathAndThroughAnAutoPath()
	{
		using (FileSystemWindows file_system = new FileSystemWindows())
		{
			Assert.False( file_system.AddFolder( Path.Combine( folder_, "nowhere" ) ) );
			Assert.True( file_system.SetBaseDirectory( folder_ ) );
			Assert.True( file_system.AddFolder( "pack" ) );
			CheckPack( file_system );

			// Before any auto path is added, only full paths resolve.
			Assert.False( file_system.IsExistentFile( "b.bin" ) );
			Assert.False( file_system.AddAutoPath( "nowhere" ) );
			Assert.True( file_system.AddAutoPath( "data/sub" ) );
			Assert.True( file_system.IsExistentFile( "B.BIN" ) );
			// The auto path covers data/sub alone, so a.txt, which sits in data, is still not
			// found.
			Assert.False( file_system.IsExistentFile( "a.txt" ) );
		}
	}

	[Fact]
	public void ArchiveSystemFindsFilesByPathAndThroughEveryFolder()
	{
		string archive = Path.Combine( folder_, "pack.tar" );
		// Passing false leaves the pack folder itself out, so entry names such as data/a.txt match
		// the folder system's paths and CheckPack holds for both.
		TarFile.CreateFromDirectory( pack_, archive, false );

		using (FileSystemArchive file_system = new FileSystemArchive())
		{
			Assert.False( file_system.AddArchive( "nowhere.tar" ) );
			Assert.True( file_system.SetBaseDirectory( folder_ ) );
			Assert.True( file_system.AddArchive( "pack.tar" ) );
			CheckPack( file_system );

			Assert.False( file_system.IsExistentFile( "a.txt" ) );
			file_system.AddAutoPathForAllFolder();
			Assert.Equal( "hello", ReadText( file_system, "a.txt" ) );
			Assert.True( file_system.IsExistentFile( "b.bin" ) );
		}
	}

	[Fact]
	public void FileReadsSeeksAndKeepsItsPositionThroughReadAll()
	{
		using (FileSystemWindows file_system = new FileSystemWindows())
		{
			file_system.AddFolder( pack_ );
			using (AFileBase file = file_system.FileOpen( "top.txt" ))
			{
				Assert.Equal( 10, file.GetSize() );
				byte[] buff = new byte[2];
				// Asked for 4 bytes into a 2-byte buffer, Read returns 4, and the buffer then
				// holds the four bytes 0123.
				Assert.Equal( 4, file.Read( ref buff, 4 ) );
				Assert.Equal( "0123", Encoding.ASCII.GetString( buff ) );
				Assert.Equal( 4, file.Tell() );

				// ReadAll returns the whole file from its start and leaves the position at 4.
				Assert.Equal( "0123456789", Encoding.ASCII.GetString( file.ReadAll() ) );
				Assert.Equal( 4, file.Tell() );

				// With false, Seek moves from the current position (4 + 2 = 6); with true, it
				// moves from the start. The Read after it asks for 20 bytes but gets the 9 left,
				// and a further Read gets 0.
				Assert.Equal( 6, file.Seek( 2, false ) );
				Assert.Equal( 1, file.Seek( 1, true ) );
				Assert.Equal( 9, file.Read( ref buff, 20 ) );
				Assert.Equal( "123456789", Encoding.ASCII.GetString( buff, 0, 9 ) );
				Assert.Equal( 0, file.Read( ref buff, 1 ) );
			}
		}
	}
}
