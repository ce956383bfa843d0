/*
 * Wraps a native archive-backed file system. Construction creates the native object, archives and
 * search paths are then registered through the library, and FileOpen hands out file objects that
 * read from it. Disposal deletes the native object once.
 */
using System;

public partial class FileSystemArchive : AFileSystemBase {
  private Cm3D2Dll dll_;
  private DLLFileSystem.Data file_system_ = new DLLFileSystem.Data();

  /// <summary>
  /// Throws ArgumentNullException when the shared library instance has not been set, before any
  /// native object exists.
  /// </summary>
  public FileSystemArchive() {
    dll_ = DLLManager.cm3d2dll;
    if (dll_ == null) {
      throw new ArgumentNullException();
    }
    dll_.call.file_system.CreateArchiveSystem( ref file_system_ );
  }

  public override bool IsValid() {
    return dll_.call.file_system.IsValid( ref file_system_ );
  }
  public override void AddAutoPathForAllFolder() {
    dll_.call.file_system.AddAutoPathForAllFolder( ref file_system_ );
  }
  public bool AddArchive( string path ) {
    return dll_.call.file_system.AddArchive( ref file_system_, path );
  }
  public bool AddAutoPath( string path ) {
    return dll_.call.file_system.AddAutoPath( ref file_system_, path );
  }
  public bool SetBaseDirectory( string path ) {
    return dll_.call.file_system.SetBaseDirectory( ref file_system_, path );
  }
  /// <summary>
  /// A zero pointer from GetFile yields a FileWfNull, so callers always get a non-null file and
  /// test IsValid; otherwise the returned WfFile owns the handle and closes it on its own Dispose.
  /// </summary>
  public override AFileBase FileOpen( string file_name ) {
    DLLFile.Data file_data = new DLLFile.Data();
    dll_.call.file_system.GetFile( ref file_system_, file_name, ref file_data );
    if (file_data.object_pointer == IntPtr.Zero) {
      return new FileWfNull();
    }
    return new WfFile( file_data );
  }
  public override bool IsExistentFile( string file_name ) {
    return dll_.call.file_system.IsExistentFile( ref file_system_, file_name );
  }

  protected override void Dispose( bool is_release_managed_code ) {
    if (is_disposed_) {
      return;
    }
    if (dll_ != null) {
      dll_.call.file_system.DeleteFileSystem( ref file_system_ );
    }
    dll_ = null;
    is_disposed_ = true;
  }
  public override DLLFileSystem.Data object_data { get { return file_system_; } }
}
