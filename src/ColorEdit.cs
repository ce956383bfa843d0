/*
 * Adjusts texture colours through the native colour-palette functions. Status keeps a shadow
 * threshold and two clamped sets of hue, saturation, brightness and contrast: one for the base
 * colour and one for the shadow colour. Each static entry point converts Status to native
 * parameters with DllHslSet, creates device data, makes one native call that writes into the
 * destination texture's native pointer, and then deletes the device data. A threshold above zero
 * selects the shadow variant of each call. The byte-array overloads take pixels in the layout that
 * GetPixelArrayNativeFromRGBA8 returns.
 */
using System;
using UnityEngine;

// カラー系
public class ColorEdit
{
	public class Status
	{
		public class Common
		{
			private int hue_;			// 色相
			private int sat_;			// 彩度
			private int brightness_;	// 明度
			private int contrast_;		// コントラスト

			public Common()
			{
				SetDefault();
			}
			public int hue
			{
				get
				{
					return hue_;
				}
				set
				{
					// Clamped to 0–255, so 300 is stored as 255 and -5 is stored as 0.
					hue_ = Math.Min(Math.Max(0, value), 255);
				}
			}
			public int sat
			{
				get
				{
					return sat_;
				}
				set
				{
					sat_ = Math.Min(Math.Max(0, value), 255);
				}
			}
			public int brightness
			{
				get
				{
					return brightness_;
				}
				set
				{
					// The range 0–510 is centred on 255, and DllHslSet turns it into a signed
					// offset from -255 to 255.
					brightness_ = Math.Min(Math.Max(0, value), 510);
				}
			}
			public int contrast
			{
				get
				{
					return contrast_;
				}
				set
				{
					// The range 0–200 is centred on 100, which gives a signed offset from -100 to
					// 100 after DllHslSet.
					contrast_ = Math.Min(Math.Max(0, value), 200);
				}
			}

			/// <summary>
			/// Brightness 255 maps to native 0. Contrast 100 maps to native 0.
			/// </summary>
			public void SetDefault()
			{
				hue			= 0;
				sat			= 0;
				brightness	= 255;
				contrast	= 100;
			}
		}

		private int shadow_threshold_;	// 影の閾値
		private Common base_color_		= new Common();		// 影より明るい部分カラー
		private Common shadow_color_	= new Common();	// 影カラー

		public Status()
		{
			shadow_threshold	= 0;
		}

		public int shadow_threshold
		{
			get
			{
				return shadow_threshold_;
			}
			set
			{
				// Zero means no shadow split, and every converter tests this value.
				shadow_threshold_ = Math.Min(Math.Max(0, value), 255);
			}
		}
		public Common base_color
		{
			get
			{
				return base_color_;
			}
		}
		public Common shadow_color
		{
			get
			{
				return shadow_color_;
			}
		}

		/// <summary>
		/// True for any threshold from 1 to 255. It decides whether DllHslSet fills the shadow
		/// parameters and which native call runs.
		/// </summary>
		public bool IsShadow()
		{
			return (0 < shadow_threshold);
		}
	}

	/// <summary>
	/// A plain rectangle that ConvertColorRect copies field by field into DLLColorPalette.Rect
	/// before the native call.
	/// </summary>
	public struct Rect
	{
		public int left;
		public int top;
		public int right;
		public int bottom;
	}

	public ColorEdit()
	{
	}

	public static void    WriteColorTableTexture( ColorEdit.Status status, ref Texture2D dest_tex )
    {
		Cm3D2Dll dll = DLLManager.cm3d2dll;

		// A null manager, meaning DLLManager.Initialize has not run or Finalizer has run, also
		// throws ArgumentNullException here.
		if (dll == null || status == null || dest_tex == null)
		{
            throw new System.ArgumentNullException();
		}

		DLLColorPalette.DllHslParam     normal      = new DLLColorPalette.DllHslParam();
		DLLColorPalette.DllHslParam     shadow      = new DLLColorPalette.DllHslParam();
		
		DllHslSet( status, ref normal, ref shadow );

		IntPtr device_data = StaticDll.CreateDeviceData();

        // Same test as IsShadow. Threshold 0 writes the plain table; 1–255 writes the table split
        // into shadow and base at that value.
        if (0 < status.shadow_threshold)
        {
            dll.call.color_palette.WriteColorShadowTableToTexture( device_data, ref normal, ref shadow, status.shadow_threshold, dest_tex.GetNativeTexturePtr() );
        }
        else
        {
            dll.call.color_palette.WriteColorTableToTexture( device_data, ref normal, dest_tex.GetNativeTexturePtr() );
        }

		StaticDll.DeleteDeviceData( device_data );
	}

	public static void ConvertColor( ColorEdit.Status status, Texture2D src, ref Texture2D dest )
	{
		// Reads src through the native reader, so its pixels arrive in the layout the byte-array
		// overload expects.
		byte[] pixel_data = ColorEdit.GetPixelArrayNativeFromRGBA8( src );

		ConvertColor( status, pixel_data, ref dest );
	}
	unsafe
	public static void ConvertColor( ColorEdit.Status status, byte[] pixel_data, ref Texture2D dest )
	{
		Cm3D2Dll dll = DLLManager.cm3d2dll;

		// dest is not part of this check, so a null dest throws NullReferenceException at
		// GetNativeTexturePtr.
		if (dll == null || status == null)
		{
            throw new System.ArgumentNullException();
		}

		DLLColorPalette.DllHslParam     normal      = new DLLColorPalette.DllHslParam();
		DLLColorPalette.DllHslParam     shadow      = new DLLColorPalette.DllHslParam();
		
		DllHslSet( status, ref normal, ref shadow );

		IntPtr device_data = StaticDll.CreateDeviceData();

		// Pinning keeps the array from moving while native code reads it through the raw pointer.
		// The pointer is valid only inside this block.
		fixed (byte* pixel_data_ptr = pixel_data)
		{
			if (status.IsShadow() == false)
			{
                dll.call.color_palette.ConvertColor( device_data, ref normal, (IntPtr)pixel_data_ptr, dest.GetNativeTexturePtr() );
			}
			else
			{
                dll.call.color_palette.ConvertColorShadow( device_data, ref normal, ref shadow, status.shadow_threshold, (IntPtr)pixel_data_ptr, dest.GetNativeTexturePtr() );
			}
		}

		StaticDll.DeleteDeviceData( device_data );
		dll = null;
	}

	public static void ConvertColorRect( ColorEdit.Status status, Texture2D src, ColorEdit.Rect rect, ref Texture2D dest )
	{
		byte[] pixel_data = ColorEdit.GetPixelArrayNativeFromRGBA8( src );

		ConvertColorRect( status, pixel_data, rect, ref dest );
	}
	unsafe
	public static void ConvertColorRect( ColorEdit.Status status, byte[] pixel_data, ColorEdit.Rect rect, ref Texture2D dest )
	{
		Cm3D2Dll dll = DLLManager.cm3d2dll;

		if (dll == null || status == null)
		{
            throw new System.ArgumentNullException();
		}

		DLLColorPalette.Rect dll_rect = new DLLColorPalette.Rect();
		// Copied field by field because the native call takes its own Rect type.
		dll_rect.left = rect.left; dll_rect.top = rect.top; dll_rect.right = rect.right; dll_rect.bottom = rect.bottom;

		DLLColorPalette.DllHslParam     normal      = new DLLColorPalette.DllHslParam();
		DLLColorPalette.DllHslParam     shadow      = new DLLColorPalette.DllHslParam();
		
		DllHslSet( status, ref normal, ref shadow );

		IntPtr device_data = StaticDll.CreateDeviceData();

		fixed (byte* pixel_data_ptr = pixel_data)
		{
			if (status.IsShadow() == false)
			{
				dll.call.color_palette.ConvertColorRect( device_data, ref normal, (IntPtr)pixel_data_ptr, ref dll_rect, dest.GetNativeTexturePtr() );
			}
			else
			{
				dll.call.color_palette.ConvertColorShadowRect( device_data, ref normal, ref shadow, status.shadow_threshold, (IntPtr)pixel_data_ptr, ref dll_rect, dest.GetNativeTexturePtr() );
			}
		}

		StaticDll.DeleteDeviceData( device_data );
		dll = null;
	}

	/// <summary>
	/// Maps Status to signed native values: brightness 300 becomes 45 and contrast 80 becomes -20,
	/// while hue and saturation pass through unchanged. With no shadow, shadow keeps the zeros of
	/// its freshly created struct.
	/// </summary>
	private static void DllHslSet( ColorEdit.Status src, ref DLLColorPalette.DllHslParam normal, ref DLLColorPalette.DllHslParam shadow )
	{
		normal.brightness	= src.base_color.brightness - 255;
		normal.contrast		= src.base_color.contrast - 100;
		normal.hue			= src.base_color.hue;
		normal.sat			= src.base_color.sat;

		if (src.IsShadow())
		{
			shadow.brightness	= src.shadow_color.brightness - 255;
			shadow.contrast		= src.shadow_color.contrast - 100;
			shadow.hue			= src.shadow_color.hue;
			shadow.sat			= src.shadow_color.sat;
		}
	}

	unsafe
	public static byte[] GetPixelArrayNativeFromRGBA8(Texture2D tex)
	{
		Cm3D2Dll dll = DLLManager.cm3d2dll;

		if (dll == null || tex == null)
		{
            throw new System.ArgumentNullException();
		}

		// Four bytes per pixel, so a 256×256 texture gives 262,144 bytes, and native code fills
		// the whole buffer.
		int size = tex.width * tex.height * 4;

		IntPtr device_data = StaticDll.CreateDeviceData();

		byte[] pixel_data = new byte[size];

		fixed (byte* pixel_data_ptr = pixel_data)
		{
			dll.call.color_palette.CreateByteDataFromTexture( device_data, tex.GetNativeTexturePtr(), (System.IntPtr)pixel_data_ptr );
		}

		StaticDll.DeleteDeviceData( device_data );
		dll = null;

		return pixel_data;
	}

	public static byte[] GetPixelArrayFromAllFormat(Texture2D tex)
	{
		if (tex == null)
		{
            throw new System.ArgumentNullException();
		}

		// Copies through GetPixels32 instead of native code, giving RGBA bytes in the same pixel
		// order that GetPixels32 returns.
		int size = tex.width * tex.height * 4;

		byte[] pixel_data = new byte[size];

		Color32[] pixels = tex.GetPixels32();

		int index  = 0;
		int index2 = 0;

		for (int y=0; y<tex.height; ++y)
		{
			// index2 advances one Color32 per pixel and index advances four bytes, so pixel 1
			// lands in bytes 4–7.
			for (int x=0; x<tex.width; ++x, ++index2)
			{
				pixel_data[index]   = pixels[index2].r;
				pixel_data[index+1] = pixels[index2].g;
				pixel_data[index+2] = pixels[index2].b;
				pixel_data[index+3] = pixels[index2].a;

				index += 4;
			}
		}

		return pixel_data;
	}
}
