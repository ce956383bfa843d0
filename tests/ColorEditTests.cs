/*
 * Checks ColorEdit's native colour conversion against an HSL rule computed here, on a 5x2 texture
 * holding a grey ramp and a red ramp. Each test builds the same Status, runs a conversion into a
 * fresh or reused destination texture, and compares every pixel with Expected, or with the source
 * outside a rect. Both texture and byte-array inputs are exercised, and Status is checked to clamp
 * its fields.
 */
using System;
using UnityEngine;
using Xunit;

public class ColorEditTests : DllTest
{
	private const int kWidth = 5;
	private const int kHeight = 2;

	/// <summary>
	/// Row 0 a grey ramp, row 1 reds of the same steps: lightness g, then g/2.
	/// </summary>
	private static Color32[] MakePixels( byte alpha )
	{
		Color32[] pixels = new Color32[kWidth * kHeight];
		for (int x=0; x<kWidth; ++x)
		{
			// Integer division gives greys 0, 63, 127, 191 and 255.
			byte grey = (byte)(x * 255 / (kWidth - 1));
			pixels[x] = new Color32( grey, grey, grey, alpha );
			pixels[kWidth + x] = new Color32( grey, 0, 0, alpha );
		}
		return pixels;
	}

	private static Texture2D MakeTexture( Color32[] pixels )
	{
		Texture2D tex = new Texture2D( kWidth, kHeight );
		tex.SetPixels32( pixels );
		return tex;
	}

	/// <summary>
	/// Hue 85 and sat 255 for the base colour; sat 0, brightness 245, contrast 100 (no change but
	/// brightness -10) for the shadow.
	/// </summary>
	private static ColorEdit.Status MakeStatus( int shadow_threshold )
	{
		ColorEdit.Status status = new ColorEdit.Status();
		status.base_color.hue = 85;
		status.base_color.sat = 255;
		status.base_color.brightness = 275;
		status.base_color.contrast = 150;
		status.shadow_color.brightness = 245;
		status.shadow_color.contrast = 100;
		status.shadow_threshold = shadow_threshold;
		return status;
	}

	/// <summary>
	/// The rule, for the status above: a third of a turn puts q in green and p in red and blue.
	/// </summary>
	private static Color32 Expected( Color32 src, int shadow_threshold )
	{
		// HSL lightness is the mean of the largest and smallest channel: red (127, 0, 0) gives
		// 63.5.
		double lightness = (Math.Max( src.r, Math.Max( src.g, src.b ) ) + Math.Min( src.r, Math.Min( src.g, src.b ) )) / 2.0;
		bool is_shadow = lightness < shadow_threshold;
		int brightness = is_shadow ? -10 : 20;
		int contrast = is_shadow ? 0 : 50;
		double s = is_shadow ? 0 : 1;
		// Contrast stretches around 128, brightness shifts, and the result is clamped and scaled
		// to 0..1. Grey 127 without shadow gives (127-128)*1.5+148 = 146.5, l about 0.575 and q 1,
		// so the pixel becomes (38, 255, 38).
		double l = Math.Clamp( (lightness - 128) * (100 + contrast) / 100.0 + 128 + brightness, 0, 255 ) / 255;
		// With s 0, as for a shadow pixel, q and p both equal l, so shadows come out grey: red 127
		// under threshold 100 gives l 53.5/255 and (54, 54, 54).
		double q = (l < 0.5) ? l * (1 + s) : l + s - l * s;
		byte p = (byte)((2 * l - q) * 255 + 0.5);
		return new Color32( p, (byte)(q * 255 + 0.5), p, src.a );
	}

	private static void CheckConverted( Color32[] src, Texture2D dest, int shadow_threshold, ColorEdit.Rect rect )
	{
		Color32[] pixels = dest.GetPixels32();
		for (int index=0; index<pixels.Length; ++index)
		{
			int x = index % kWidth;
			int y = index / kWidth;
			bool is_inside = rect.left <= x && x < rect.right && rect.top <= y && y < rect.bottom;
			// Outside the rect the destination must hold the source unchanged, not the zeroes a
			// new Texture2D starts with, so the Rect calls write those pixels too.
			Assert.Equal( is_inside ? Expected( src[index], shadow_threshold ) : src[index], pixels[index] );
		}
	}

	private static readonly ColorEdit.Rect kAll = new ColorEdit.Rect { left = 0, top = 0, right = kWidth, bottom = kHeight };

	[Fact]
	public void ConvertColorGivesTheColoursOfTheRule()
	{
		Color32[] src = MakePixels( 200 );
		Texture2D dest = new Texture2D( kWidth, kHeight );

		ColorEdit.ConvertColor( MakeStatus( 0 ), ColorEdit.GetPixelArrayFromAllFormat( MakeTexture( src ) ), ref dest );
		CheckConverted( src, dest, 0, kAll );

		// dest is reused, so the second call must overwrite every pixel of the first; threshold
		// 100 makes greys 0 and 63 and reds up to 191 shadows.
		ColorEdit.ConvertColor( MakeStatus( 100 ), MakeTexture( src ), ref dest );
		CheckConverted( src, dest, 100, kAll );
	}

	[Fact]
	public void ConvertColorRectChangesOnlyTheRect()
	{
		Color32[] src = MakePixels( 255 );
		ColorEdit.Rect rect = new ColorEdit.Rect { left = 1, top = 1, right = 3, bottom = 2 };
		Texture2D dest = new Texture2D( kWidth, kHeight );

		ColorEdit.ConvertColorRect( MakeStatus( 0 ), MakeTexture( src ), rect, ref dest );
		CheckConverted( src, dest, 0, rect );

		ColorEdit.ConvertColorRect( MakeStatus( 100 ), ColorEdit.GetPixelArrayFromAllFormat( MakeTexture( src ) ), rect, ref dest );
		CheckConverted( src, dest, 100, rect );
	}

	[Fact]
	public void ColorTableAgreesWithConvertColorOfTheGreys()
	{
		Color32[] greys = MakePixels( 255 );
		// Row 1 is overwritten with the grey row, so the table must hold the rule for greys 0, 63,
		// 127, 191 and 255 in both rows.
		Array.Copy( greys, 0, greys, kWidth, kWidth );

		foreach (int shadow_threshold in new[] { 0, 100 })
		{
			Texture2D table = new Texture2D( kWidth, kHeight );
			ColorEdit.WriteColorTableTexture( MakeStatus( shadow_threshold ), ref table );
			CheckConverted( greys, table, shadow_threshold, kAll );
		}
	}

	[Fact]
	public void NativePixelArrayAgreesWithAllFormat()
	{
		Texture2D tex = MakeTexture( MakePixels( 128 ) );
		Assert.Equal( ColorEdit.GetPixelArrayFromAllFormat( tex ), ColorEdit.GetPixelArrayNativeFromRGBA8( tex ) );
	}

	[Fact]
	public void StatusClampsAndANullStatusThrows()
	{
		ColorEdit.Status status = new ColorEdit.Status();
		status.base_color.hue = 300;
		status.base_color.sat = -5;
		status.shadow_color.brightness = 600;
		status.shadow_color.contrast = -1;
		status.shadow_threshold = 256;
		// Out-of-range values are clamped on set: 300 to 255, -5 to 0, 600 to 510, -1 to 0 and 256
		// to 255.
		Assert.Equal( 255, status.base_color.hue );
		Assert.Equal( 0, status.base_color.sat );
		Assert.Equal( 510, status.shadow_color.brightness );
		Assert.Equal( 0, status.shadow_color.contrast );
		Assert.Equal( 255, status.shadow_threshold );
		Assert.True( status.IsShadow() );

		Texture2D tex = new Texture2D( kWidth, kHeight );
		Assert.Throws<ArgumentNullException>( () => ColorEdit.ConvertColor( null, new byte[kWidth * kHeight * 4], ref tex ) );
		Assert.Throws<ArgumentNullException>( () => ColorEdit.WriteColorTableTexture( null, ref tex ) );
	}
}
