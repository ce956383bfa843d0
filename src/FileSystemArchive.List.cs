using System.Runtime.InteropServices;

public partial class FileSystemArchive {
  /// <summary>
  /// Folders or files under f_str_path, relative to the archives' roots: directly under it for the
  /// Top types, at any depth for the All types.
  /// </summary>
  public override string[] GetList( string f_str_path, ListType type ) {
    string[] list = new string[dll_.call.file_system.GetList( ref file_system_, f_str_path, (int)type )];
    for (int index = 0; index < list.Length; ++index) {
      list[index] = Marshal.PtrToStringAnsi( dll_.call.file_system.GetListAt( ref file_system_, index ) );
    }
    return list;
  }
}
