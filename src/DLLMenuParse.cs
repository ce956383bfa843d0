/*
 * Binds the native menu parser's functions as delegate fields for MenuParse to call. Create fills
 * a Data handle, Open reads from a native file handle or OpenByte from a byte buffer, and each Get
 * delegate then reads one field of the parsed result. Text fields come back as IntPtr pointers to
 * native strings, which the caller converts; numeric fields come back as int and flags as bool.
 * Delete frees the handle. ConnectFunction must run before any delegate is called, since it is the
 * only place they are assigned.
 */
using System;

public class DLLMenuParse : DLLClass {
  // ====================================================================================================
  // struct
  // ====================================================================================================

  public struct Data {
    public IntPtr object_ptr;
  }

  // ====================================================================================================
  // delegate
  // ====================================================================================================

  public DelegateType.DLL_MenuParse_New Create;
  public DelegateType.DLL_MenuParse_Delete Delete;
  public DelegateType.DLL_MenuParse_Open Open;
  public DelegateType.DLL_MenuParse_OpenByte OpenByte;
  public DelegateType.DLL_MenuParse_GetHeaderCheck GetHeaderCheck;
  public DelegateType.DLL_MenuParse_GetVersion GetVersion;
  public DelegateType.DLL_MenuParse_GetSrcFileName GetSrcFileName;
  public DelegateType.DLL_MenuParse_GetItemName GetItemName;
  public DelegateType.DLL_MenuParse_GetCategoryName GetCategoryName;
  public DelegateType.DLL_MenuParse_GetInfoText GetInfoText;
  public DelegateType.DLL_MenuParse_GetMenuName GetMenuName;
  public DelegateType.DLL_MenuParse_GetItemInfoText GetItemInfoText;
  public DelegateType.DLL_MenuParse_GetCategoryMpnText GetCategoryMpnText;
  public DelegateType.DLL_MenuParse_GetCategoryMpn GetCategoryMpn;
  public DelegateType.DLL_MenuParse_GetColorSetMpn GetColorSetMpn;
  public DelegateType.DLL_MenuParse_GetMenuNameInColorSet GetMenuNameInColorSet;
  public DelegateType.DLL_MenuParse_GetMultiColorId GetMultiColorId;
  public DelegateType.DLL_MenuParse_GetIconS GetIconS;
  public DelegateType.DLL_MenuParse_GetSaveItem GetSaveItem;
  public DelegateType.DLL_MenuParse_GetBoDelOnly GetBoDelOnly;
  public DelegateType.DLL_MenuParse_GetPriorityText GetPriorityText;
  public DelegateType.DLL_MenuParse_GetIsMan GetIsMan;

  public DLLMenuParse() {
  }

  /// <summary>
  /// Assigns every delegate field declared above, one ConnectSupport call each with the field as an
  /// out argument; a new delegate must be added here too or it remains null.
  /// </summary>
  public override void ConnectFunction( BaseDllPack dll ) {
    ConnectSupport( dll, out Create );
    ConnectSupport( dll, out Delete );
    ConnectSupport( dll, out Open );
    ConnectSupport( dll, out OpenByte );
    ConnectSupport( dll, out GetHeaderCheck );
    ConnectSupport( dll, out GetVersion );
    ConnectSupport( dll, out GetSrcFileName );
    ConnectSupport( dll, out GetItemName );
    ConnectSupport( dll, out GetCategoryName );
    ConnectSupport( dll, out GetInfoText );
    ConnectSupport( dll, out GetMenuName );
    ConnectSupport( dll, out GetItemInfoText );
    ConnectSupport( dll, out GetCategoryMpnText );
    ConnectSupport( dll, out GetCategoryMpn );
    ConnectSupport( dll, out GetColorSetMpn );
    ConnectSupport( dll, out GetMenuNameInColorSet );
    ConnectSupport( dll, out GetMultiColorId );
    ConnectSupport( dll, out GetIconS );
    ConnectSupport( dll, out GetSaveItem );
    ConnectSupport( dll, out GetBoDelOnly );
    ConnectSupport( dll, out GetPriorityText );
    ConnectSupport( dll, out GetIsMan );
  }

  public struct DelegateType {
    public delegate void DLL_MenuParse_New(
      ref Data dest );
    public delegate void DLL_MenuParse_Delete(
      ref Data data );
    /// <summary>
    /// file_obj_ptr is the object_pointer of an open file handle, as MenuParse passes from
    /// AFileBase.object_data.
    /// </summary>
    public delegate bool DLL_MenuParse_Open(
      ref Data data, IntPtr file_obj_ptr );
    /// <summary>
    /// src points at src_size bytes that the caller keeps pinned for the duration of the call.
    /// </summary>
    public delegate bool DLL_MenuParse_OpenByte(
      ref Data data, IntPtr src, int src_size );

    public delegate bool DLL_MenuParse_GetHeaderCheck(
      ref Data data );
    public delegate int DLL_MenuParse_GetVersion(
      ref Data data );
    /// <summary>
    /// Returns a pointer the managed side reads as an ANSI string; the other IntPtr getters below
    /// follow the same convention.
    /// </summary>
    public delegate IntPtr DLL_MenuParse_GetSrcFileName(
      ref Data data );
    public delegate IntPtr DLL_MenuParse_GetItemName(
      ref Data data );
    public delegate IntPtr DLL_MenuParse_GetCategoryName(
      ref Data data );
    public delegate IntPtr DLL_MenuParse_GetInfoText(
      ref Data data );
    public delegate IntPtr DLL_MenuParse_GetMenuName(
      ref Data data );
    public delegate IntPtr DLL_MenuParse_GetItemInfoText(
      ref Data data );
    public delegate IntPtr DLL_MenuParse_GetCategoryMpnText(
      ref Data data );
    public delegate int DLL_MenuParse_GetCategoryMpn(
      ref Data data );
    public delegate int DLL_MenuParse_GetColorSetMpn(
      ref Data data );
    public delegate IntPtr DLL_MenuParse_GetMenuNameInColorSet(
      ref Data data );
    public delegate int DLL_MenuParse_GetMultiColorId(
      ref Data data );
    public delegate IntPtr DLL_MenuParse_GetIconS(
      ref Data data );
    public delegate IntPtr DLL_MenuParse_GetSaveItem(
      ref Data data );
    public delegate bool DLL_MenuParse_GetBoDelOnly(
      ref Data data );
    /// <summary>
    /// Priority arrives as text, not a number; MenuParse parses it with the invariant culture.
    /// </summary>
    public delegate IntPtr DLL_MenuParse_GetPriorityText(
      ref Data data );
    public delegate bool DLL_MenuParse_GetIsMan(
      ref Data data );
  }
}
