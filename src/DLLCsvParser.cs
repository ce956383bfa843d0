/*
 * Holds one delegate per native CSV parser call, each filled by ConnectFunction from the loaded
 * library. A parser's life runs CreateCsvParser, Open with a native file, any number of cell
 * reads, then DeleteCsvParser; the pointer must not be passed again after that. Cells are
 * addressed by column cell_x and row cell_y, and GetMaxCellX and GetMaxCellY give the counts that
 * PrintCsv in Program uses as exclusive loop bounds.
 */
using System;

/// <summary>
/// Binds the native CSV parser. CsvParser wraps these calls; every call after CreateCsvParser takes
/// the parser pointer it returned.
/// </summary>
public class DLLCsvParser : DLLClass {
  // ====================================================================================================
  // delegate
  // ====================================================================================================

  public DelegateType.DLL_CsvParser_CreateCsvParser CreateCsvParser;
  public DelegateType.DLL_CsvParser_DeleteCsvParser DeleteCsvParser;
  /// <summary>
  /// Open takes the native file pointer from AFileBase.object_data.
  /// </summary>
  public DelegateType.DLL_CsvParser_Open Open;
  public DelegateType.DLL_CsvParser_IsValid IsValid;
  /// <summary>
  /// The sizes are a cell's stored bytes, without a terminator. The Get calls copy at most the
  /// size given.
  /// </summary>
  public DelegateType.DLL_CsvParser_GetDataSizeBinary GetDataSizeBinary;
  public DelegateType.DLL_CsvParser_GetCellAsBinary GetCellAsBinary;
  /// <summary>
  /// A destination sized from this count fits the whole cell: a cell of 5 bytes gives 5, and
  /// GetCellAsString with dest_size 5 copies all of it.
  /// </summary>
  public DelegateType.DLL_CsvParser_GetDataSizeString GetDataSizeString;
  public DelegateType.DLL_CsvParser_GetCellAsString GetCellAsString;
  /// <summary>
  /// The typed reads convert one cell each and return the value directly, with no buffer to size.
  /// </summary>
  public DelegateType.DLL_CsvParser_GetCellAsInteger GetCellAsInteger;
  public DelegateType.DLL_CsvParser_GetCellBool GetCellBool;
  public DelegateType.DLL_CsvParser_GetCellAsReal GetCellAsReal;
  public DelegateType.DLL_CsvParser_IsCellToExistData IsCellToExistData;
  public DelegateType.DLL_CsvParser_GetMaxCellX GetMaxCellX;
  public DelegateType.DLL_CsvParser_GetMaxCellY GetMaxCellY;

  public DLLCsvParser() {
  }

  /// <summary>
  /// Each ConnectSupport call assigns one field through its out parameter; a field not listed here
  /// stays null, and invoking it throws NullReferenceException.
  /// </summary>
  public override void ConnectFunction( BaseDllPack dll ) {
    ConnectSupport( dll, out CreateCsvParser );
    ConnectSupport( dll, out DeleteCsvParser );
    ConnectSupport( dll, out Open );
    ConnectSupport( dll, out IsValid );
    ConnectSupport( dll, out GetDataSizeBinary );
    ConnectSupport( dll, out GetCellAsBinary );
    ConnectSupport( dll, out GetDataSizeString );
    ConnectSupport( dll, out GetCellAsString );
    ConnectSupport( dll, out GetCellAsInteger );
    ConnectSupport( dll, out GetCellBool );
    ConnectSupport( dll, out GetCellAsReal );
    ConnectSupport( dll, out IsCellToExistData );
    ConnectSupport( dll, out GetMaxCellX );
    ConnectSupport( dll, out GetMaxCellY );
  }

  /// <summary>
  /// These signatures must match the native exports; a bool here is marshaled by default as a
  /// 4-byte Win32 BOOL, so the native side has to return an int-sized value.
  /// </summary>
  public struct DelegateType {
    public delegate IntPtr DLL_CsvParser_CreateCsvParser();
    public delegate void DLL_CsvParser_DeleteCsvParser(
      IntPtr class_ptr );
    public delegate bool DLL_CsvParser_Open(
      IntPtr class_ptr, IntPtr file_obj_ptr );
    public delegate bool DLL_CsvParser_IsValid(
      IntPtr class_ptr );

    public delegate int DLL_CsvParser_GetDataSizeBinary(
      IntPtr class_ptr, int cell_x, int cell_y );
    public delegate void DLL_CsvParser_GetCellAsBinary(
      IntPtr class_ptr, int cell_x, int cell_y, IntPtr dest, int dest_size );
    public delegate int DLL_CsvParser_GetDataSizeString(
      IntPtr class_ptr, int cell_x, int cell_y );
    public delegate void DLL_CsvParser_GetCellAsString(
      IntPtr class_ptr, int cell_x, int cell_y, IntPtr dest, int dest_size );
    public delegate int DLL_CsvParser_GetCellAsInteger(
      IntPtr class_ptr, int cell_x, int cell_y );
    public delegate bool DLL_CsvParser_GetCellBool(
      IntPtr class_ptr, int cell_x, int cell_y );
    public delegate float DLL_CsvParser_GetCellAsReal(
      IntPtr class_ptr, int cell_x, int cell_y );
    public delegate bool DLL_CsvParser_IsCellToExistData(
      IntPtr class_ptr, int cell_x, int cell_y );
    public delegate int DLL_CsvParser_GetMaxCellX(
      IntPtr class_ptr );
    public delegate int DLL_CsvParser_GetMaxCellY(
      IntPtr class_ptr );
  }
}
