using System;

/// <summary>
/// Binds the native file systems. FileSystemWindows reads folders, FileSystemArchive reads archives;
/// both open files by name into a DLLFile.Data.
/// </summary>
public class DLLFileSystem : DLLClass {
  // ====================================================================================================
  // struct
  // ====================================================================================================

  public struct Data {
    /// <summary>
    /// Native file system set by one of the Create calls and released by DeleteFileSystem.
    /// </summary>
    public IntPtr object_pointer;
  }

  // ====================================================================================================
  // delegate
  // ====================================================================================================

  public DelegateType.DLL_FileSystem_CreateWindowsSystem CreateWindowsSystem;
  public DelegateType.DLL_FileSystem_CreateArchiveSystem CreateArchiveSystem;
  public DelegateType.DLL_FileSystem_DeleteFileSystem DeleteFileSystem;
  public DelegateType.DLL_FileSystem_IsValid IsValid;
  /// <summary>
  /// The Add calls and SetBaseDirectory answer false for a path that is not there.
  /// </summary>
  public DelegateType.DLL_FileSystem_SetBaseDirectory SetBaseDirectory;
  public DelegateType.DLL_FileSystem_AddFolder AddFolder;
  public DelegateType.DLL_FileSystem_AddArchive AddArchive;
  public DelegateType.DLL_FileSystem_AddAutoPath AddAutoPath;
  public DelegateType.DLL_FileSystem_AddAutoPathForAllFolder AddAutoPathForAllFolder;
  /// <summary>
  /// GetFile leaves the file's pointer zero when the name is not found.
  /// </summary>
  public DelegateType.DLL_FileSystem_GetFile GetFile;
  public DelegateType.DLL_FileSystem_IsExistentFile IsExistentFile;
  /// <summary>
  /// GetList makes the list and returns its length. GetListAt reads one name of the list last made.
  /// </summary>
  public DelegateType.DLL_FileSystem_GetList GetList;
  public DelegateType.DLL_FileSystem_GetListAt GetListAt;

  public DLLFileSystem() {
  }

  public override void ConnectFunction( BaseDllPack dll ) {
    ConnectSupport( dll, out CreateWindowsSystem );
    ConnectSupport( dll, out CreateArchiveSystem );
    ConnectSupport( dll, out DeleteFileSystem );
    ConnectSupport( dll, out IsValid );
    ConnectSupport( dll, out SetBaseDirectory );
    ConnectSupport( dll, out AddFolder );
    ConnectSupport( dll, out AddArchive );
    ConnectSupport( dll, out AddAutoPath );
    ConnectSupport( dll, out AddAutoPathForAllFolder );
    ConnectSupport( dll, out GetFile );
    ConnectSupport( dll, out IsExistentFile );
    ConnectSupport( dll, out GetList );
    ConnectSupport( dll, out GetListAt );
  }

  public struct DelegateType {
    public delegate void DLL_FileSystem_CreateWindowsSystem(
      ref Data dest );
    public delegate void DLL_FileSystem_CreateArchiveSystem(
      ref Data dest );
    public delegate void DLL_FileSystem_DeleteFileSystem(
      ref Data data );
    public delegate bool DLL_FileSystem_IsValid(
      ref Data data );

    public delegate bool DLL_FileSystem_SetBaseDirectory(
      ref Data data, string path );
    public delegate bool DLL_FileSystem_AddFolder(
      ref Data data, string path );
    public delegate bool DLL_FileSystem_AddArchive(
      ref Data data, string path );
    public delegate bool DLL_FileSystem_AddAutoPath(
      ref Data data, string path );
    public delegate void DLL_FileSystem_AddAutoPathForAllFolder(
      ref Data data );

    public delegate void DLL_FileSystem_GetFile(
      ref Data data, string file_name, ref DLLFile.Data dest );
    public delegate bool DLL_FileSystem_IsExistentFile(
      ref Data data, string file_name );
    public delegate int DLL_FileSystem_GetList(
      ref Data data, string path, int list_type );
    public delegate IntPtr DLL_FileSystem_GetListAt(
      ref Data data, int pos );
  }
}
