using System;

/// <summary>
/// Binds the native file that a file system's GetFile opens. WfFile wraps these calls.
/// </summary>
public class DLLFile : DLLClass {
  // ====================================================================================================
  // struct
  // ====================================================================================================

  public struct Data {
    /// <summary>
    /// Native file set by DLLFileSystem.GetFile and released by Close. Zero when no file is open.
    /// </summary>
    public IntPtr object_pointer;
  }

  // ====================================================================================================
  // delegate
  // ====================================================================================================

  public DelegateType.DLL_File_IsValid IsValid;
  /// <summary>
  /// Read copies up to the given size from the position into the buffer, moves the position past
  /// it and returns how much it copied.
  /// </summary>
  public DelegateType.DLL_File_Read Read;
  public DelegateType.DLL_File_SetSeek SetSeek;
  public DelegateType.DLL_File_GetTell GetTell;
  public DelegateType.DLL_File_GetSize GetSize;
  public DelegateType.DLL_File_Close Close;

  public DLLFile() {
  }

  public override void ConnectFunction( BaseDllPack dll ) {
    ConnectSupport( dll, out IsValid );
    ConnectSupport( dll, out Read );
    ConnectSupport( dll, out SetSeek );
    ConnectSupport( dll, out GetTell );
    ConnectSupport( dll, out GetSize );
    ConnectSupport( dll, out Close );
  }

  public struct DelegateType {
    public delegate bool DLL_File_IsValid(
      ref Data data );
    public delegate int DLL_File_Read(
      ref Data data, IntPtr dest, int read_size );
    public delegate void DLL_File_SetSeek(
      ref Data data, int pos, bool absolute_move );
    public delegate long DLL_File_GetTell(
      ref Data data );
    public delegate long DLL_File_GetSize(
      ref Data data );
    public delegate void DLL_File_Close(
      ref Data data );
  }
}
