using System.Runtime.InteropServices;

public partial class FileSystemWindows {
  /// <summary>
  /// Folders or files under f_str_path, relative to the system's root: directly under it for the
  /// Top types, at any depth for the All types.
  /// </summary>
  public override string[] GetList( string f_str_path, ListType type ) {
    string[] list = new string[file_system_.GetList( ref data_, f_str_path, (int)type )];
    for (int index = 0; index < list.Length; ++index) {
      list[index] = Marshal.PtrToStringAnsi( file_system_.GetListAt( ref data_, index ) );
    }
    return list;
  }
}
