/*
 * Builds the full set of native wrapper objects and binds each one to the main native library.
 * Field initializers run first: ClassSet creates every wrapper and records it in object_list, and
 * MainDllPack loads the library. The constructor then adds the pack to dll_list_ and calls
 * ConnectFunction on each Main-typed wrapper in list order. Callers reach the wrappers through
 * call, which returns null once Dispose has emptied dll_list_.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Cm3D2Dll : System.IDisposable
{
	public class ClassSet
	{
		public enum DLLType
		{
			Main,
		}

		private DLLFileSystem				file_system_		= null;
		private DLLFile						file_				= null;
		private DLLColorPalette				color_palette_		= null;
		private DLLCsvParser				csv_parser_			= null;
		private DLLTJSVariant				tjs_variant_		= null;
		private DLLTJSScript				tjs_script_			= null;
		private DLLTJSParamAccess			tjs_param_access_	= null;
		private DLLKagTagSupport			kag_tag_support_	= null;
		private DLLKagScript				kag_script_			= null;
		private DLLSoundReaderOGG			sound_reader_ogg_	= null;
		private DLLNativeArray				native_array_		= null;
		private DLLPluginData				plugin_data_		= null;
		private DLLAnmParse					anm_parse_			= null;
		private DLLMenuParse				menu_parse_			= null;

		/// <summary>
		/// Every wrapper made by Create, in creation order, paired with the library it binds to.
		/// The Cm3D2Dll constructor walks this list to connect them.
		/// </summary>
		public	List<KeyValuePair<DLLClass, DLLType>>	object_list = new List<KeyValuePair<DLLClass, DLLType>>();

		public ClassSet()
		{
			// 入れ替えた場合は読み込み 各ライブラリのConnectFunction も続けて入れ替える必要がある

			Create<DLLFileSystem>				( ref file_system_,			DLLType.Main );

			Create<DLLFile>						( ref file_,				DLLType.Main );
			Create<DLLColorPalette>				( ref color_palette_,		DLLType.Main );
			Create<DLLCsvParser>				( ref csv_parser_,			DLLType.Main );
			Create<DLLTJSVariant>				( ref tjs_variant_,			DLLType.Main );
			Create<DLLTJSScript>				( ref tjs_script_,			DLLType.Main );
			Create<DLLTJSParamAccess>			( ref tjs_param_access_,	DLLType.Main );
			Create<DLLKagTagSupport>			( ref kag_tag_support_,		DLLType.Main );
			Create<DLLKagScript>				( ref kag_script_,			DLLType.Main );
			Create<DLLSoundReaderOGG>			( ref sound_reader_ogg_,	DLLType.Main );
			Create<DLLNativeArray>				( ref native_array_,		DLLType.Main );
			Create<DLLPluginData>				( ref plugin_data_,			DLLType.Main );
			Create<DLLAnmParse>					( ref anm_parse_,			DLLType.Main );
			Create<DLLMenuParse>				( ref menu_parse_,			DLLType.Main );
		}

		/// <summary>
		/// Creates a wrapper with its parameterless constructor, stores it in the backing field
		/// through ref, and appends it to object_list. This keeps the list order the same as the
		/// call order in ClassSet().
		/// </summary>
		private void Create<Type>( ref Type dest, DLLType dll_type ) where Type : DLLClass, new()
		{
			dest = new Type();

			object_list.Add( new KeyValuePair<DLLClass, DLLType>(dest, dll_type) );
		}

		public DLLFileSystem file_system
		{
			get { return file_system_; }
		}
		public DLLFile file
		{
			get { return file_; }
		}
		public DLLColorPalette color_palette
		{
			get { return color_palette_; }
		}
		public DLLCsvParser csv_parser
		{
			get { return csv_parser_; }
		}
		public DLLTJSVariant tjs_variant
		{
			get { return tjs_variant_; }
		}
		public DLLTJSScript tjs_script
		{
			get { return tjs_script_; }
		}
		public DLLTJSParamAccess tjs_param_access
		{
			get { return tjs_param_access_; }
		}
		public DLLKagTagSupport kag_tag_support
		{
			get { return kag_tag_support_; }
		}
		public DLLKagScript kag_script
		{
			get { return kag_script_; }
		}
		public DLLSoundReaderOGG sound_reader_ogg
		{
			get { return sound_reader_ogg_; }
		}
		public DLLNativeArray native_array
		{
			get { return native_array_; }
		}
		public DLLPluginData plugin_data
		{
			get { return plugin_data_; }
		}
		public DLLAnmParse anm_parse
		{
			get { return anm_parse_; }
		}
		public DLLMenuParse menu_parse
		{
			get { return menu_parse_; }
		}
	}
	
	public		const	int			kBuffSize	= 8192;

	private		bool				is_disposed_;
	private		ClassSet			function_				= new ClassSet();

	/// <summary>
	/// A public scratch buffer of kBuffSize (8192) bytes, allocated once per instance.
	/// </summary>
	public		byte[]				tmp_buff = new byte[kBuffSize];

	private		List<BaseDllPack>	dll_list_ = new List<BaseDllPack>();

	private		MainDllPack			dll_mgr_ = new MainDllPack();

	public Cm3D2Dll()
	{
		StaticDll.UnitySetGraphicsDevice( IntPtr.Zero, 0, 0 );

		dll_list_.Add( dll_mgr_ );

		foreach (KeyValuePair<DLLClass, ClassSet.DLLType> data in function_.object_list)
		{
			DLLClass		in_class	= data.Key;
			ClassSet.DLLType	data_type	= data.Value;

			// Main is the only DLLType, so every wrapper binds to dll_mgr_. A new DLLType would
			// need its own branch here and its own pack in dll_list_.
			if (data_type == ClassSet.DLLType.Main)
			{
				in_class.ConnectFunction( dll_mgr_ );
			}
		}
	}

	~Cm3D2Dll()
	{
		Dispose(false);
	}

	public void Dispose()
	{
		Dispose(true);

		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose( bool is_release_managed_code )
	{
		// A second Dispose, or the finalizer after an explicit Dispose, does nothing.
		if (is_disposed_)
		{
			return ;
		}

		// Only the managed path drops the wrappers. The finalizer path leaves function_ alone but
		// still disposes the packs, and each pack frees its library once.
		if (is_release_managed_code)
		{
			function_ = null;
		}

		for (int index=0; index<dll_list_.Count; ++index)
		{
			if (dll_list_[index] != null)
			{
				dll_list_[index].Dispose();
			}
			// Each entry is nulled and the list is then cleared. The empty list is what makes call
			// return null afterwards.
			dll_list_[index] = null;
		}

		dll_list_.Clear();

		is_disposed_  = true;
	}

	public ClassSet call
	{
		get
		{
			// Returns null once Dispose has cleared dll_list_, so code that reaches wrappers
			// through call cannot use them after disposal.
			return (0 < dll_list_.Count) ? function_ : null;
		}
	}
}
