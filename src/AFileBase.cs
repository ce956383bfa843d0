/*
 * Defines the file handle contract shared by native-backed files and the empty file returned on
 * failed lookups: reading, seeking, size and the raw native handle. Both explicit disposal and
 * finalization go to one subclass hook.
 */
using System;

public abstract class AFileBase : IDisposable {
  protected bool is_disposed_ = false;

  public abstract bool IsValid();
  public abstract int Seek( int f_unPos, bool absolute_move );
  public abstract int Read( ref byte[] f_byBuf, int f_nReadSize );
  public abstract byte[] ReadAll();
  public abstract int Tell();
  public abstract int GetSize();
  public abstract DLLFile.Data object_data { get; }

  // ====================================================================================================
  // destructor
  // ====================================================================================================

  ~AFileBase() {
    Dispose( false );
  }

  public void Dispose() {
    // release managed code.
    Dispose( true );
    GC.SuppressFinalize( this );
  }

  protected abstract void Dispose( bool is_release_managed_code );
}
