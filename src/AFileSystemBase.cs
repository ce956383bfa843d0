/*
 * Defines the file system contract: opening files by name, listing folders or files, testing
 * existence and exposing the native handle. Disposal runs the subclass hook whether it comes from
 * Dispose or the finalizer.
 */
using System;

public abstract class AFileSystemBase : IDisposable {
  public enum ListType { TopFolder, AllFolder, TopFile, AllFile };

  protected bool is_disposed_ = false;

  public abstract bool IsValid();
  abstract public AFileBase FileOpen( string f_strFileName );
  public abstract void AddAutoPathForAllFolder();
  public abstract string[] GetList( string f_str_path, ListType type );
  public abstract bool IsExistentFile( string f_strFileName );
  public abstract DLLFileSystem.Data object_data { get; }

  // ====================================================================================================
  // destructor
  // ====================================================================================================

  ~AFileSystemBase() {
    // The finalizer skips the hook if disposal already ran, and marks the object disposed either
    // way.
    if (is_disposed_ == false) {
      Dispose( false );
    }
    is_disposed_ = true;
  }

  public void Dispose() {
    // release managed code.
    Dispose( true );
    GC.SuppressFinalize( this );
  }

  protected abstract void Dispose( bool is_release_managed_code );
}
