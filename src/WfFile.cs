/*
 * Wraps one open native file handle handed over by a file system, reading, seeking and sizing
 * through the library's file functions, and closes the handle on disposal.
 */
using System;
using UnityEngine;

public partial class WfFile : AFileBase {
  private DLLFile.Data data_;
  private Cm3D2Dll dll_;

  public WfFile( DLLFile.Data file_data ) {
    dll_ = DLLManager.cm3d2dll;
    if (dll_ == null) {
      throw new ArgumentNullException();
    }
    data_ = file_data;
  }

  public override bool IsValid() {
    return dll_.call.file.IsValid( ref data_ );
  }

  /// <summary>
  /// Reads the whole file without moving the caller's position: with size 100 and position 40, it
  /// seeks to 0, reads 100 bytes into a pinned array, then seeks back to 40.
  /// </summary>
  public override byte[] ReadAll() {
    if (IsValid() == false) {
      return null;
    }
    int current_pos = Tell();
    Seek( 0, true );
    byte[] file_data = new byte[GetSize()];
    unsafe {
      fixed (byte* tmp = file_data) {
        dll_.call.file.Read( ref data_, (IntPtr)tmp, GetSize() );
      }
    }
    Seek( current_pos, true );
    return file_data;
  }

  public override int Seek( int f_unPos, bool absolute_move ) {
    dll_.call.file.SetSeek( ref data_, f_unPos, absolute_move );
    return Tell();
  }
  public override int Tell() {
    return (int)dll_.call.file.GetTell( ref data_ );
  }
  public override int GetSize() {
    return (int)dll_.call.file.GetSize( ref data_ );
  }
  public override DLLFile.Data object_data { get { return data_; } }

  /// <summary>
  /// Closes the handle once and zeroes the pointer so object_data no longer exposes it.
  /// </summary>
  protected override void Dispose( bool is_release_managed_code ) {
    if (is_disposed_) {
      return;
    }
    if (dll_ != null) {
      dll_.call.file.Close( ref data_ );
    }
    dll_ = null;
    data_.object_pointer = IntPtr.Zero;
    is_disposed_ = true;
  }
}
