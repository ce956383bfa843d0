/*
 * Wraps a native file system that reads from folders on disk. The constructor caches the library's
 * file system function table and creates the native object, folders and search paths are
 * registered through that table, and FileOpen returns files read from them.
 */
using System;

public partial class FileSystemWindows : AFileSystemBase {
  private Cm3D2Dll dll_;
  private DLLFileSystem file_system_;
  private DLLFileSystem.Data data_ = new DLLFileSystem.Data();

  public FileSystemWindows() {
    dll_ = DLLManager.cm3d2dll;
    if (dll_ == null) {
      throw new ArgumentNullException();
    }
    file_system_ = dll_.call.file_system;
    file_system_.CreateWindowsSystem( ref data_ );
  }

  public override bool IsValid() {
    return file_system_.IsValid( ref data_ );
  }
  public override void AddAutoPathForAllFolder() {
    file_system_.AddAutoPathForAllFolder( ref data_ );
  }
  public bool AddFolder( string path ) {
    return file_system_.AddFolder( ref data_, path );
  }
  public bool AddAutoPath( string path ) {
    return file_system_.AddAutoPath( ref data_, path );
  }
  public bool SetBaseDirectory( string f_strPathFileName ) {
    return file_system_.SetBaseDirectory( ref data_, f_strPathFileName );
  }
  /// <summary>
  /// When GetFile leaves the pointer at zero, a FileWfNull is returned instead, so callers check
  /// IsValid rather than null; a WfFile takes ownership of a found handle.
  /// </summary>
  public override AFileBase FileOpen( string file_name ) {
    DLLFile.Data file_data = new DLLFile.Data();
    file_system_.GetFile( ref data_, file_name, ref file_data );
    if (file_data.object_pointer == IntPtr.Zero) {
      return new FileWfNull();
    }
    return new WfFile( file_data );
  }
  public override bool IsExistentFile( string file_name ) {
    return file_system_.IsExistentFile( ref data_, file_name );
  }

  /// <summary>
  /// Deletes the native object only once; the cached table is cleared afterwards, so later calls on
  /// this instance throw NullReferenceException.
  /// </summary>
  protected override void Dispose( bool is_release_managed_code ) {
    if (is_disposed_) {
      return;
    }
    if (file_system_ != null) {
      file_system_.DeleteFileSystem( ref data_ );
    }
    dll_ = null;
    file_system_ = null;
    is_disposed_ = true;
  }
  public override DLLFileSystem.Data object_data { get { return data_; } }
}
