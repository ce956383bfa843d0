// Stand-in for the game's native library: the item menu parser, for this stand-in's own layout.
// Strings as .NET's BinaryWriter writes them: magic "MENU", int32 version, source file name, item
// name, category name, info text; then commands, each a byte n and n strings (the command's word,
// then its arguments); a byte 0 ends.
#include "native.h"

#include <strings.h>

namespace {

// The numbers of parts and part colours are this stand-in's own; the game's lists are not here.
const char* const kParts[] = {"body", "head", "hair", "wear", "skirt", "shoes"};
const char* const kPartColors[] = {"skin", "hair", "eye_l", "eye_r"};

template <size_t N>
int IndexOf(const char* const (&table)[N], const std::string& name) {
  for (size_t i = 0; i < N; ++i) {
    if (strcasecmp(table[i], name.c_str()) == 0) return (int)i;
  }
  return -1;
}

struct Menu {
  bool header_ok = false;
  int version = 0;
  std::string src_file_name, item_name, category_name, info_text;
  std::string menu_name, item_info_text, category_mpn, color_set_mpn, color_set_menu_name;
  std::string multi_color, icon, save_item, priority;
  bool del_only = false;
  bool is_man = false;
};

int Open(Menu** data, const void* src, size_t src_size) {
  Menu* menu = *data;
  *menu = Menu();
  if (!src) return 0;
  Reader in(src, src_size);
  if (in.String() != "MENU") return 1;
  menu->header_ok = true;
  menu->version = in.Int();
  menu->src_file_name = in.String();
  menu->item_name = in.String();
  menu->category_name = in.String();
  menu->info_text = in.String();
  for (int n = in.Byte(); in.ok && n > 0; n = in.Byte()) {
    std::vector<std::string> a(n + 1);  // one spare, so a missing argument reads empty
    for (int i = 0; i < n; ++i) a[i] = in.String();
    const std::string& word = a[0];
    if (word == "name") menu->menu_name = a[1];
    else if (word == "info") menu->item_info_text = a[1];
    else if (word == "category") menu->category_mpn = a[1];
    else if (word == "color_set") menu->color_set_mpn = a[1], menu->color_set_menu_name = n > 2 ? a[2] : "";
    else if (word == "multicolor") menu->multi_color = n > 2 ? a[2] : "";
    else if (word == "icon") menu->icon = a[1];
    else if (word == "saveitem") menu->save_item = a[1];
    else if (word == "delonly") menu->del_only = true;
    else if (word == "priority") menu->priority = a[1];
    else if (word == "man") menu->is_man = true;
  }
  return 1;
}

}  // namespace

EXPORT void DLL_MenuParse_New(Menu** dest) { *dest = new Menu(); }
EXPORT void DLL_MenuParse_Delete(Menu** data) {
  delete *data;
  *data = nullptr;
}

EXPORT int DLL_MenuParse_Open(Menu** data, NativeFile* file) {
  return file ? Open(data, file->data.data(), file->data.size()) : Open(data, nullptr, 0);
}
EXPORT int DLL_MenuParse_OpenByte(Menu** data, const void* src, int src_size) {
  return Open(data, src ? src : "", src_size);
}

EXPORT int DLL_MenuParse_GetHeaderCheck(Menu** data) { return (*data)->header_ok; }
EXPORT int DLL_MenuParse_GetVersion(Menu** data) { return (*data)->version; }
EXPORT const char* DLL_MenuParse_GetSrcFileName(Menu** data) { return (*data)->src_file_name.c_str(); }
EXPORT const char* DLL_MenuParse_GetItemName(Menu** data) { return (*data)->item_name.c_str(); }
EXPORT const char* DLL_MenuParse_GetCategoryName(Menu** data) { return (*data)->category_name.c_str(); }
EXPORT const char* DLL_MenuParse_GetInfoText(Menu** data) { return (*data)->info_text.c_str(); }
EXPORT const char* DLL_MenuParse_GetMenuName(Menu** data) { return (*data)->menu_name.c_str(); }
EXPORT const char* DLL_MenuParse_GetItemInfoText(Menu** data) { return (*data)->item_info_text.c_str(); }
EXPORT const char* DLL_MenuParse_GetCategoryMpnText(Menu** data) { return (*data)->category_mpn.c_str(); }
EXPORT int DLL_MenuParse_GetCategoryMpn(Menu** data) { return IndexOf(kParts, (*data)->category_mpn); }
EXPORT int DLL_MenuParse_GetColorSetMpn(Menu** data) { return IndexOf(kParts, (*data)->color_set_mpn); }
EXPORT const char* DLL_MenuParse_GetMenuNameInColorSet(Menu** data) {
  return (*data)->color_set_menu_name.c_str();
}
EXPORT int DLL_MenuParse_GetMultiColorId(Menu** data) { return IndexOf(kPartColors, (*data)->multi_color); }
EXPORT const char* DLL_MenuParse_GetIconS(Menu** data) { return (*data)->icon.c_str(); }
EXPORT const char* DLL_MenuParse_GetSaveItem(Menu** data) { return (*data)->save_item.c_str(); }
EXPORT int DLL_MenuParse_GetBoDelOnly(Menu** data) { return (*data)->del_only; }
EXPORT const char* DLL_MenuParse_GetPriorityText(Menu** data) { return (*data)->priority.c_str(); }
EXPORT int DLL_MenuParse_GetIsMan(Menu** data) { return (*data)->is_man; }
