using System;

/// <summary>
/// Binds the native colour editing that ColorEdit drives. Each call takes the device data from
/// StaticDll.CreateDeviceData and a texture from Texture2D.GetNativeTexturePtr.
/// </summary>
public class DLLColorPalette : DLLClass {
  // ====================================================================================================
  // struct
  // ====================================================================================================

  /// <summary>
  /// Filled by ColorEdit.DllHslSet: hue and sat 0..255, brightness -255..255, contrast -100..100.
  /// </summary>
  public struct DllHslParam {
    public int hue;
    public int sat;
    public int brightness;
    public int contrast;
  }

  /// <summary>
  /// Pixels with left &lt;= x &lt; right and top &lt;= y &lt; bottom are converted.
  /// </summary>
  public struct Rect {
    public int left;
    public int top;
    public int right;
    public int bottom;
  }

  // ====================================================================================================
  // delegate
  // ====================================================================================================

  public DelegateType.DLL_ColorPalette_WriteColorTableToTexture WriteColorTableToTexture;
  public DelegateType.DLL_ColorPalette_WriteColorShadowTableToTexture WriteColorShadowTableToTexture;
  /// <summary>
  /// The Convert calls read RGBA8 bytes and write the converted pixels into the texture.
  /// </summary>
  public DelegateType.DLL_ColorPalette_ConvertColor ConvertColor;
  public DelegateType.DLL_ColorPalette_ConvertColorShadow ConvertColorShadow;
  public DelegateType.DLL_ColorPalette_ConvertColorRect ConvertColorRect;
  public DelegateType.DLL_ColorPalette_ConvertColorShadowRect ConvertColorShadowRect;
  public DelegateType.DLL_ColorPalette_CreateByteDataFromTexture CreateByteDataFromTexture;

  public DLLColorPalette() {
  }

  public override void ConnectFunction( BaseDllPack dll ) {
    ConnectSupport( dll, out WriteColorTableToTexture );
    ConnectSupport( dll, out WriteColorShadowTableToTexture );
    ConnectSupport( dll, out ConvertColor );
    ConnectSupport( dll, out ConvertColorShadow );
    ConnectSupport( dll, out ConvertColorRect );
    ConnectSupport( dll, out ConvertColorShadowRect );
    ConnectSupport( dll, out CreateByteDataFromTexture );
  }

  public struct DelegateType {
    public delegate void DLL_ColorPalette_WriteColorTableToTexture(
      IntPtr device_data, ref DllHslParam normal, IntPtr dest_tex );
    public delegate void DLL_ColorPalette_WriteColorShadowTableToTexture(
      IntPtr device_data, ref DllHslParam normal, ref DllHslParam shadow, int shadow_threshold,
      IntPtr dest_tex );

    public delegate void DLL_ColorPalette_ConvertColor(
      IntPtr device_data, ref DllHslParam normal, IntPtr src, IntPtr dest_tex );
    public delegate void DLL_ColorPalette_ConvertColorShadow(
      IntPtr device_data, ref DllHslParam normal, ref DllHslParam shadow, int shadow_threshold,
      IntPtr src, IntPtr dest_tex );
    public delegate void DLL_ColorPalette_ConvertColorRect(
      IntPtr device_data, ref DllHslParam normal, IntPtr src, ref Rect rect, IntPtr dest_tex );
    public delegate void DLL_ColorPalette_ConvertColorShadowRect(
      IntPtr device_data, ref DllHslParam normal, ref DllHslParam shadow, int shadow_threshold,
      IntPtr src, ref Rect rect, IntPtr dest_tex );

    public delegate ErrorCode DLL_ColorPalette_CreateByteDataFromTexture(
      IntPtr device_data, IntPtr src_tex, IntPtr dest );
  }
}
