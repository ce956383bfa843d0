/*
 * Acts as the file returned when a lookup finds nothing: it reports invalid, reads nothing, gives
 * size and position zero and exposes a zero native pointer, so callers need no null check.
 */
using System;

public class FileWfNull : AFileBase {
  private DLLFile.Data data_ = new DLLFile.Data();

  public FileWfNull() {
    data_.object_pointer = IntPtr.Zero;
  }

  public override bool IsValid() {
    return false;
  }
  public override int Read( ref byte[] f_byBuf, int f_unReadSize ) {
    return 0;
  }
  public override byte[] ReadAll() {
    return null;
  }
  public override int Seek( int f_unPos, bool absolute_move ) {
    return 0;
  }
  public override int Tell() {
    return 0;
  }
  public override int GetSize() {
    return 0;
  }
  public override DLLFile.Data object_data { get { return data_; } }

  protected override void Dispose( bool is_release_managed_code ) {
  }
}
