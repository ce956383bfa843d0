using System;

/// <summary>
/// Binds the native content-pack check that PluginData asks.
/// </summary>
public class DLLPluginData : DLLClass {
  // ====================================================================================================
  // delegate
  // ====================================================================================================

  /// <summary>
  /// Takes the native file system pointer from AFileSystemBase.object_data.
  /// </summary>
  public DelegateType.DLL_PluginData_CreatePluginData CreatePluginData;
  public DelegateType.DLL_PluginData_DeletePluginData DeletePluginData;
  /// <summary>
  /// Takes a PluginData.Type as int.
  /// </summary>
  public DelegateType.DLL_PluginData_IsEnabled IsEnabled;

  public DLLPluginData() {
  }

  public override void ConnectFunction( BaseDllPack dll ) {
    ConnectSupport( dll, out CreatePluginData );
    ConnectSupport( dll, out DeletePluginData );
    ConnectSupport( dll, out IsEnabled );
  }

  public struct DelegateType {
    public delegate IntPtr DLL_PluginData_CreatePluginData(
      IntPtr file_system_ptr );
    public delegate void DLL_PluginData_DeletePluginData(
      IntPtr class_ptr );
    public delegate bool DLL_PluginData_IsEnabled(
      IntPtr class_ptr, int type );
  }
}
