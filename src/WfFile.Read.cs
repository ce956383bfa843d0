using System;

public partial class WfFile {
  /// <summary>
  /// Reads up to f_nReadSize bytes from the position into f_byBuf, growing it when it is too small,
  /// and returns how many were read. The position moves past them.
  /// </summary>
  public override int Read( ref byte[] f_byBuf, int f_nReadSize ) {
    if (f_byBuf == null || f_byBuf.Length < f_nReadSize) {
      f_byBuf = new byte[f_nReadSize];
    }
    unsafe {
      fixed (byte* tmp = f_byBuf) {
        return dll_.call.file.Read( ref data_, (IntPtr)tmp, f_nReadSize );
      }
    }
  }
}
