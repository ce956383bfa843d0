/*
 * Wraps native parsing of animation data and native plugin-enable checks. AnmParse creates native
 * parse state when constructed and opens it from a file object or a byte array. CreateAnmClip then
 * copies each native curve and its keyframes into a legacy Unity AnimationClip before clearing the
 * native data. PluginData creates a native object from a file system's native pointer and caches
 * each IsEnabled answer per type. Both classes free their native state once, through Dispose or
 * their finalizer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class AnmParse : IDisposable
{
	public  Cm3D2Dll                dll_           = null;
	public  DLLAnmParse             dll_anm_parse_ = null;
	public  DLLAnmParse.Data        data_          = new DLLAnmParse.Data();
	private bool                    is_disposed_   = false;

	/// <summary>
	/// Indexed by curve component id minus 100: id 100 is m_LocalRotation.x and id 106 is
	/// m_LocalPosition.z. Any other id throws IndexOutOfRangeException in CreateAnmClip.
	/// </summary>
	private static string[] properties =
	{
		"m_LocalRotation.x",
		"m_LocalRotation.y",
		"m_LocalRotation.z",
		"m_LocalRotation.w",
		"m_LocalPosition.x",
		"m_LocalPosition.y",
		"m_LocalPosition.z"
	};

	public AnmParse()
	{
		dll_ = DLLManager.cm3d2dll;
		if (dll_ == null)
		{
			throw new System.ArgumentNullException();
		}
		dll_anm_parse_ = dll_.call.anm_parse;
		dll_anm_parse_.Create(ref data_);
	}

	~AnmParse()
	{
		Dispose( false );
	}

	/// <summary>
	/// Returns null if opening fails or the parsed data is invalid. Each call parses again into the
	/// same native data held in data_.
	/// </summary>
	public AnimationClip LoadAnmClip( AFileBase file, bool load_l_mune_anime, bool load_r_mune_anime )
	{
		if (false == Open( file, load_l_mune_anime, load_r_mune_anime ))
		{
			return null;
		}

		return CreateAnmClip();
	}

	public AnimationClip LoadAnmClip( byte[] src, bool load_l_mune_anime, bool load_r_mune_anime )
	{
		if (false == Open( src, load_l_mune_anime, load_r_mune_anime ))
		{
			return null;
		}

		return CreateAnmClip();
	}

	private AnimationClip CreateAnmClip()
	{
		// Invalid data returns null before Clear runs, so the native data is cleared only after a
		// clip is built.
		if (false == dll_anm_parse_.IsValid( ref data_ ))
		{
			return null;
		}

		// animation curve 生成
		AnimationClip clip = new AnimationClip();

		if (clip != null)
		{
			// SetCurve at runtime works only on legacy clips, so the clip is marked legacy before
			// any curve is added.
			clip.legacy = true;
		}

		Type trans_type = typeof( Transform );

		IntPtr curve_list_ptr   = dll_anm_parse_.GetAnimationCurveDataList( ref data_ );
		int    curve_list_count = dll_anm_parse_.animation_curve_data_list.Size( curve_list_ptr );
		
		AnimationCurve[] curve_list = new AnimationCurve[curve_list_count];

		// One buffer is reused for every keyframe, and each At call overwrites it before its
		// fields are copied.
		DLLAnmParse.AnmKeyFrame src_key_frame = new DLLAnmParse.AnmKeyFrame();
		
		for (int curve_index=0; curve_index<curve_list_count; ++curve_index)
		{
			IntPtr curve_ptr        = dll_anm_parse_.animation_curve_data_list.At( curve_list_ptr, curve_index );
			int    curve_com_id     = dll_anm_parse_.animation_curve_data.GetComID( curve_ptr );
			IntPtr key_frame_list   = dll_anm_parse_.animation_curve_data.KeyFrameList( curve_ptr );
			int    key_frame_count  = dll_anm_parse_.key_frame_list.Size( key_frame_list );
			
			Keyframe[] unity_key_frames = new Keyframe[key_frame_count];

			for (int key_index=0; key_index<key_frame_count; ++key_index)
			{
				dll_anm_parse_.key_frame_list.At( key_frame_list, key_index, ref src_key_frame );

				// Only the time, the value and both tangents are copied; other Keyframe fields
				// keep their defaults.
				unity_key_frames[key_index].time         = src_key_frame.time;
				unity_key_frames[key_index].value        = src_key_frame.value;
				unity_key_frames[key_index].inTangent    = src_key_frame.in_tangent;
				unity_key_frames[key_index].outTangent   = src_key_frame.out_tangent;
			}
			
			curve_list[curve_index] = new AnimationCurve( unity_key_frames );
			
			// The bone path is read from a native ANSI string, and the curve animates one
			// Transform property chosen from properties.
			clip.SetCurve
			(
				Marshal.PtrToStringAnsi( dll_anm_parse_.animation_curve_data.GetPath( curve_ptr ) ),
				trans_type,
				properties[curve_com_id-100],
				curve_list[curve_index]
			);
		}
		
		// db削除
		dll_anm_parse_.Clear( ref data_ );

		return clip;
	}

	private IntPtr GetAnimationCurveDataList()
	{
		return dll_anm_parse_.GetAnimationCurveDataList( ref data_ );
	}
	
    public void Dispose()
	{
		Dispose( true );
		GC.SuppressFinalize( this );
	}

	protected void Dispose( bool is_release_managed_code )
	{
		if (is_disposed_)
		{
			return ;
		}
		
		if (dll_anm_parse_ != null)
		{
			// Deletes the native parse state that Create made in the constructor.
			dll_anm_parse_.Delete( ref data_ );
		}

		dll_            = null;
		dll_anm_parse_  = null;

		is_disposed_    = true;
	}

	private bool Open( AFileBase file, bool load_l_mune_anime, bool load_r_mune_anime )
	{
		return dll_anm_parse_.Open( ref data_, file.object_data.object_pointer, load_l_mune_anime, load_r_mune_anime );
	}
	
	unsafe
	private bool Open( byte[] src, bool load_l_mune_anime, bool load_r_mune_anime )
	{
		bool is_set = true;

		// The array is pinned only while OpenByte runs, and its length is passed along with the
		// pointer.
		fixed (byte* src_ptr = src)
		{
			is_set = dll_anm_parse_.OpenByte( ref data_, (IntPtr)src_ptr, src.Length, load_l_mune_anime, load_r_mune_anime );
		}

		return is_set;
	}
}

public class PluginData : IDisposable
{
	public enum Type : int
	{
		/// <summary>
		/// NON is -1 and the rest count up from 0, so VP001 is 0 and PP001 is 2. IsEnabled passes
		/// this int to native code.
		/// </summary>
		NON = -1,
		VP001,
		PERSONAL001,
		PP001,
		DENKIGAI2015W_VOICE_CD,
		DENKIGAI2015W,
		EVENT001,
		PERSONAL002,
		PP002,
		VR,
		PERSONAL003,
		PP003,
		MAGAZINE002,
		VRCOM,
		PERSONAL004,
		KARAOKE001,
		KARAOKE002
	}

	protected bool		is_disposed_;

	private DLLPluginData dll_plugin_data_;
	private IntPtr class_ptr_;

	private Dictionary<Type, bool> enabled_result_cache_dic_ = new Dictionary<Type, bool>();

	public PluginData( AFileSystemBase file_system )
	{
		dll_plugin_data_ = DLLManager.cm3d2dll.call.plugin_data;
		class_ptr_ = dll_plugin_data_.CreatePluginData( file_system.object_data.object_pointer );
	}

	~PluginData()
	{
		Dispose(false);
	}
	public bool IsEnabled( PluginData.Type type )
	{
		// NON is always enabled and never reaches native code or the cache.
		if (type == PluginData.Type.NON)
		{
			return true;
		}

		// The first query for a type asks native code and caches the result. Later queries for
		// that type return the cached answer until Dispose clears the cache.
		if (enabled_result_cache_dic_.ContainsKey(type) == false)
		{
			enabled_result_cache_dic_.Add(type, dll_plugin_data_.IsEnabled( class_ptr_, (int)type ));
		}

		return enabled_result_cache_dic_[type];
	}

	public void Dispose()
	{
		Dispose(true);

		GC.SuppressFinalize(this);
	}
	unsafe protected void Dispose( bool is_release_managed_code )
	{
		if (is_disposed_)
		{
			return ;
		}

		enabled_result_cache_dic_.Clear();

		// Deletes the native object once; class_ptr_ is then zeroed so it is never deleted again.
		if (class_ptr_ != IntPtr.Zero)
		{
			dll_plugin_data_.DeletePluginData( class_ptr_ );
		}
		class_ptr_ = IntPtr.Zero;

		dll_plugin_data_ = null;

		is_disposed_ = true;
	}
}
