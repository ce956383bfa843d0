/*
 * Gives managed access to one native menu parser object. The constructor creates the native
 * parser, Open loads a menu from an open file or a byte array, and the getters read fields of the
 * parsed result, turning native string pointers into strings. Dispose or the finalizer deletes the
 * native object once. After that every Open and getter call throws NullReferenceException.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

public class MenuParse : IDisposable {
  public Cm3D2Dll dll_ = null;
  public DLLMenuParse dll_menu_parse_ = null;
  public DLLMenuParse.Data data_ = new DLLMenuParse.Data();
  bool is_disposed_ = false;

  /// <summary>
  /// Throws ArgumentNullException if the shared library instance is missing, so no native parser is
  /// created.
  /// </summary>
  public MenuParse() {
    dll_ = DLLManager.cm3d2dll;
    if (dll_ == null) {
      throw new ArgumentNullException();
    }
    dll_menu_parse_ = dll_.call.menu_parse;
    dll_menu_parse_.Create( ref data_ );
  }

  ~MenuParse() {
    Dispose( false );
  }

  public void Dispose() {
    Dispose( true );
    GC.SuppressFinalize( this );
  }

  protected void Dispose( bool is_release_managed_code ) {
    if (is_disposed_) {
      return;
    }
    if (dll_menu_parse_ != null) {
      dll_menu_parse_.Delete( ref data_ );
    }
    dll_ = null;
    dll_menu_parse_ = null;
    is_disposed_ = true;
  }

  // return : success or failure
  public bool Open( AFileBase file ) {
    // Passes the file's native pointer; a FileWfNull passes zero.
    return dll_menu_parse_.Open( ref data_, file.object_data.object_pointer );
  }
  // return : success or failure
  public bool Open( byte[] src ) {
    bool result = true;
    // The array is pinned only inside fixed, so the native parser must be done with the bytes when
    // OpenByte returns. An empty array pins as a null pointer with length 0; a null array throws
    // when Length is read.
    unsafe {
      fixed (byte* p_src = src) {
        result = dll_menu_parse_.OpenByte( ref data_, (IntPtr)p_src, src.Length );
      }
    }
    return result;
  }

  public bool IsHeaderCheck() {
    return dll_menu_parse_.GetHeaderCheck( ref data_ );
  }
  public int GetVersion() {
    return dll_menu_parse_.GetVersion( ref data_ );
  }
  public string GetSrcFileName() {
    // PtrToStringAnsi turns a zero pointer into null, so each string getter can return null.
    return Marshal.PtrToStringAnsi( dll_menu_parse_.GetSrcFileName( ref data_ ) );
  }
  public string GetItemName() {
    return Marshal.PtrToStringAnsi( dll_menu_parse_.GetItemName( ref data_ ) );
  }
  public string GetCategoryName() {
    return Marshal.PtrToStringAnsi( dll_menu_parse_.GetCategoryName( ref data_ ) );
  }
  public string GetInfoText() {
    return Marshal.PtrToStringAnsi( dll_menu_parse_.GetInfoText( ref data_ ) );
  }
  public string GetMenuName() {
    return Marshal.PtrToStringAnsi( dll_menu_parse_.GetMenuName( ref data_ ) );
  }
  public string GetItemInfoText() {
    return Marshal.PtrToStringAnsi( dll_menu_parse_.GetItemInfoText( ref data_ ) );
  }
  public string GetCategoryMpnText() {
    // Lowercased with the current culture, so "Hair" yields "hair".
    return Marshal.PtrToStringAnsi( dll_menu_parse_.GetCategoryMpnText( ref data_ ) ).ToLower();
  }
  public int GetCategoryMpn() {
    return dll_menu_parse_.GetCategoryMpn( ref data_ );
  }
  public int GetColorSetMpn() {
    return dll_menu_parse_.GetColorSetMpn( ref data_ );
  }
  public string GetMenuNameInColorSet() {
    string item_name = Marshal.PtrToStringAnsi( dll_menu_parse_.GetMenuNameInColorSet( ref data_ ) );
    // Empty text becomes null, so callers test a single case for a missing colour-set name.
    if(string.IsNullOrEmpty(item_name)) {
      item_name = null;
    }
    return item_name;
  }
  public int GetMultiColorId() {
    return dll_menu_parse_.GetMultiColorId( ref data_ );
  }
  public string GetIconS () {
    return Marshal.PtrToStringAnsi( dll_menu_parse_.GetIconS( ref data_ ) );
  }
  public string GetSaveItem() {
    return Marshal.PtrToStringAnsi( dll_menu_parse_.GetSaveItem( ref data_ ) );
  }
  public bool GetBoDelOnly() {
    return dll_menu_parse_.GetBoDelOnly( ref data_ );
  }
  public float GetPriority() {
    string text = Marshal.PtrToStringAnsi( dll_menu_parse_.GetPriorityText( ref data_ ) );
    // Missing or empty text counts as priority 0. "1.5" gives 1.5 whatever the culture, and
    // malformed text throws FormatException.
    return (string.IsNullOrEmpty( text )) ? 0 : float.Parse( text, CultureInfo.InvariantCulture );
  }
  public bool GetIsMan() {
    return dll_menu_parse_.GetIsMan( ref data_ );
  }
}
