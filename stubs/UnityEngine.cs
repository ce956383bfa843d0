// Stand-in for the game engine (UnityEngine), which is not had here: only the members the project's
// code uses, plus what the example and tests need to make their input. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// The running program's folder, so the native library is found at its Plugins/ folder.
		/// </summary>
		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd( '/', '\\' ); }
		}
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			Console.Out.WriteLine( message );
		}

		public static void LogError( object message )
		{
			Console.Error.WriteLine( message );
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32( byte r, byte g, byte b, byte a )
		{
			this.r = r; this.g = g; this.b = b; this.a = a;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static Vector3 zero
		{
			get { return new Vector3( 0, 0, 0 ); }
		}

		public Vector3( float x, float y, float z )
		{
			this.x = x; this.y = y; this.z = z;
		}
	}

	/// <summary>
	/// The pixels live in one native block that the native library reads and writes: int32 width,
	/// int32 height, then width*height RGBA8 pixels in GetPixels32 order.
	/// </summary>
	public class Texture2D
	{
		private IntPtr block_;

		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D( int width, int height )
		{
			this.width = width;
			this.height = height;
			int size = 8 + width * height * 4;
			block_ = Marshal.AllocHGlobal( size );
			Marshal.Copy( new byte[size], 0, block_, size );
			Marshal.WriteInt32( block_, 0, width );
			Marshal.WriteInt32( block_, 4, height );
		}

		~Texture2D()
		{
			Marshal.FreeHGlobal( block_ );
		}

		public IntPtr GetNativeTexturePtr()
		{
			return block_;
		}

		public Color32[] GetPixels32()
		{
			Color32[] pixels = new Color32[width * height];
			for (int index=0; index<pixels.Length; ++index)
			{
				int value = Marshal.ReadInt32( block_, 8 + index * 4 );
				pixels[index] = new Color32( (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) );
			}
			return pixels;
		}

		public void SetPixels32( Color32[] pixels )
		{
			for (int index=0; index<pixels.Length && index<width * height; ++index)
			{
				Color32 c = pixels[index];
				Marshal.WriteInt32( block_, 8 + index * 4, c.r | (c.g << 8) | (c.b << 16) | (c.a << 24) );
			}
		}
	}

	public class Transform
	{
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve( params Keyframe[] keys )
		{
			this.keys = keys;
		}
	}

	public class AnimationClip
	{
		public bool legacy;

		/// <summary>
		/// Every SetCurve call, kept in order so that it can be read back.
		/// </summary>
		public List<(string path, Type type, string property_name, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();

		public void SetCurve( string relativePath, Type type, string propertyName, AnimationCurve curve )
		{
			curves.Add( (relativePath, type, propertyName, curve) );
		}
	}
}
