// Stand-in for the game's native library: the animation parser, for this stand-in's own layout.
// Magic "ANIM" (a string as .NET's BinaryWriter writes it), int32 version, then records: byte 1 and
// a string, the bone path for the curves after it; a byte 100..106, the property, then int32 n and
// n x (time, value, in_tangent, out_tangent) float32; byte 0 ends.
#include "native.h"

namespace {

struct KeyFrame {
  float time, value, in_tangent, out_tangent;
};

struct Curve {
  std::string path;
  int com_id;
  std::vector<KeyFrame> keys;
};

struct Anm {
  bool valid = false;
  std::vector<Curve> curves;
};

// A bone whose last path part begins Mune_L (Mune_R) is kept only with its flag.
bool IsKept(const std::string& path, int load_l_mune_anime, int load_r_mune_anime) {
  std::string name = path.substr(path.rfind('/') == std::string::npos ? 0 : path.rfind('/') + 1);
  if (name.rfind("Mune_L", 0) == 0) return load_l_mune_anime;
  if (name.rfind("Mune_R", 0) == 0) return load_r_mune_anime;
  return true;
}

int Open(Anm** data, const void* src, size_t src_size, int load_l, int load_r) {
  Anm* anm = *data;
  *anm = Anm();
  if (!src) return 0;
  Reader in(src, src_size);
  if (in.String() != "ANIM") return 0;
  in.Int();  // version
  std::string path;
  for (int record = in.Byte(); in.ok && record != 0; record = in.Byte()) {
    if (record == 1) {
      path = in.String();
      continue;
    }
    int count = in.Int();
    if (record < 100 || record > 106 || count < 0 || (size_t)count > (in.size - in.pos) / 16) break;
    Curve curve{path, record, std::vector<KeyFrame>(count)};
    for (KeyFrame& key : curve.keys) {
      key.time = in.Float();
      key.value = in.Float();
      key.in_tangent = in.Float();
      key.out_tangent = in.Float();
    }
    if (in.ok && IsKept(path, load_l, load_r)) anm->curves.push_back(curve);
  }
  anm->valid = true;
  return 1;
}

}  // namespace

EXPORT void DLL_AnmParse_New(Anm** dest) { *dest = new Anm(); }
EXPORT void DLL_AnmParse_Delete(Anm** data) {
  delete *data;
  *data = nullptr;
}

EXPORT int DLL_AnmParse_Open(Anm** data, NativeFile* file, int load_l, int load_r) {
  return file ? Open(data, file->data.data(), file->data.size(), load_l, load_r) : Open(data, nullptr, 0, 0, 0);
}
EXPORT int DLL_AnmParse_OpenByte(Anm** data, const void* src, int src_size, int load_l, int load_r) {
  return Open(data, src ? src : "", src_size, load_l, load_r);
}
EXPORT void DLL_AnmParse_Clear(Anm** data) { (*data)->curves.clear(); }
EXPORT int DLL_AnmParse_IsValid(Anm** data) { return (*data)->valid; }

EXPORT std::vector<Curve>* DLL_AnmParse_GetAnimationCurveDataList(Anm** data) { return &(*data)->curves; }
EXPORT int DLL_AnmParse_AnimationCurveDataList_Size(std::vector<Curve>* list) { return (int)list->size(); }
EXPORT Curve* DLL_AnmParse_AnimationCurveDataList_At(std::vector<Curve>* list, int pos) { return &list->at(pos); }

EXPORT int DLL_AnmParse_AnimationCurveData_ComID(Curve* curve) { return curve->com_id; }
EXPORT const char* DLL_AnmParse_AnimationCurveData_GetPath(Curve* curve) { return curve->path.c_str(); }
EXPORT std::vector<KeyFrame>* DLL_AnmParse_AnimationCurveData_KeyFrameList(Curve* curve) { return &curve->keys; }

EXPORT int DLL_AnmParse_KeyFrameList_Size(std::vector<KeyFrame>* list) { return (int)list->size(); }
EXPORT void DLL_AnmParse_KeyFrameList_At(std::vector<KeyFrame>* list, int pos, KeyFrame* dest) { *dest = list->at(pos); }
