/*
 * Binds the native animation parser's functions as delegate fields and declares the types they
 * exchange. A caller creates a parser handle with Create, loads data with Open or OpenByte, then
 * walks the result. GetAnimationCurveDataList yields a list handle, and its Size and At give curve
 * handles. Each curve handle gives a path pointer, an integer id and a key-frame list handle, and
 * At on that list copies one AnmKeyFrame out by reference. The delegates hold nothing until
 * ConnectFunction has run against a loaded library pack.
 */
using System;

public class DLLAnmParse : DLLClass {
  // ====================================================================================================
  // struct
  // ====================================================================================================

  /// <summary>
  /// アニメーション シリアライズオブジェクト
  /// </summary>
  public struct AnmKeyFrame {
    public float time;
    public float value;
    public float in_tangent;
    public float out_tangent;
  };

  /// <summary>
  /// Holds only the native object pointer; Create writes it through ref, and every other parser
  /// call passes it back the same way.
  /// </summary>
  public struct Data {
    public IntPtr object_ptr;
  }

  // ====================================================================================================
  // delegate
  // ====================================================================================================

  public DelegateType.DLL_AnmParse_New Create;
  public DelegateType.DLL_AnmParse_Delete Delete;
  public DelegateType.DLL_AnmParse_Open Open;
  public DelegateType.DLL_AnmParse_OpenByte OpenByte;
  public DelegateType.DLL_AnmParse_Clear Clear;

  public DelegateType.DLL_AnmParse_IsValid IsValid;
  public DelegateType.DLL_AnmParse_GetAnimationCurveDataList GetAnimationCurveDataList;

  // ====================================================================================================
  // class AnimationCurve
  // ====================================================================================================

  public class AnimationCurveDataList {
    public DelegateType.DLL_AnmParse_AnimationCurveDataList_Size Size;
    public DelegateType.DLL_AnmParse_AnimationCurveDataList_At At;
  }
  public class AnimationCurveData {
    public DelegateType.DLL_AnmParse_AnimationCurveData_GetPath GetPath;
    public DelegateType.DLL_AnmParse_AnimationCurveData_ComID GetComID;
    public DelegateType.DLL_AnmParse_AnimationCurveData_KeyFrameList KeyFrameList;
  }
  public class KeyFrameList {
    public DelegateType.DLL_AnmParse_KeyFrameList_Size Size;
    public DelegateType.DLL_AnmParse_KeyFrameList_At At;
  }
  /// <summary>
  /// Shared accessor groups; the handles passed to them come from GetAnimationCurveDataList and the
  /// calls that follow it, not from Data.
  /// </summary>
  public AnimationCurveDataList animation_curve_data_list = new AnimationCurveDataList();
  public AnimationCurveData animation_curve_data = new AnimationCurveData();
  public KeyFrameList key_frame_list = new KeyFrameList();

  public DLLAnmParse() {
  }

  /// <summary>
  /// Assigns each delegate field through ConnectSupport's out parameter, including those inside the
  /// three accessor groups; a delegate declared but not listed here stays null.
  /// </summary>
  public override void ConnectFunction( BaseDllPack dll ) {
    ConnectSupport( dll, out Create );
    ConnectSupport( dll, out Delete );
    ConnectSupport( dll, out Open );
    ConnectSupport( dll, out OpenByte );
    ConnectSupport( dll, out Clear );

    ConnectSupport( dll, out IsValid );
    ConnectSupport( dll, out GetAnimationCurveDataList );

    ConnectSupport( dll, out animation_curve_data_list.Size );
    ConnectSupport( dll, out animation_curve_data_list.At );
    ConnectSupport( dll, out animation_curve_data.GetPath );
    ConnectSupport( dll, out animation_curve_data.GetComID );
    ConnectSupport( dll, out animation_curve_data.KeyFrameList );
    ConnectSupport( dll, out key_frame_list.Size );
    ConnectSupport( dll, out key_frame_list.At );
  }

  public struct DelegateType {
    public delegate void DLL_AnmParse_New(
      ref Data dest );
    public delegate void DLL_AnmParse_Delete(
      ref Data data );
    public delegate bool DLL_AnmParse_Open(
      ref Data data, IntPtr file_obj_ptr,
      bool load_l_mune_anime, bool load_r_mune_anime );
    public delegate bool DLL_AnmParse_OpenByte(
      ref Data data, IntPtr src, int src_size,
      bool load_l_mune_anime, bool load_r_mune_anime );
    public delegate void DLL_AnmParse_Clear(
      ref Data data );

    public delegate bool DLL_AnmParse_IsValid(
      ref Data data );
    public delegate IntPtr DLL_AnmParse_GetAnimationCurveDataList(
      ref Data data );

    public delegate IntPtr DLL_AnmParse_AnimationCurveDataList_At(
      IntPtr curve_datalist, int pos );
    public delegate int DLL_AnmParse_AnimationCurveDataList_Size(
      IntPtr curve_datalist );

    public delegate int DLL_AnmParse_AnimationCurveData_ComID(
      IntPtr curve_data );
    public delegate IntPtr DLL_AnmParse_AnimationCurveData_GetPath(
      IntPtr curve_data );
    public delegate IntPtr DLL_AnmParse_AnimationCurveData_KeyFrameList(
      IntPtr curve_data );

    /// <summary>
    /// Returns nothing; the frame at pos is copied into the caller's AnmKeyFrame, so a caller reads
    /// frame i by passing i and a local struct.
    /// </summary>
    public delegate void DLL_AnmParse_KeyFrameList_At(
      IntPtr key_framelist, int pos, ref AnmKeyFrame dest );
    public delegate int DLL_AnmParse_KeyFrameList_Size(
      IntPtr key_framelist );
  }
}
