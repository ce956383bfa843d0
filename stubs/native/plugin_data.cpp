// Stand-in for the game's native library: the content-pack check. Packs are bought, and this
// stand-in answers every type not enabled.
#include "native.h"

namespace {

struct PluginData {
  void* file_system;
};

}  // namespace

EXPORT PluginData* DLL_PluginData_CreatePluginData(void* file_system) { return new PluginData{file_system}; }
EXPORT void DLL_PluginData_DeletePluginData(PluginData* data) { delete data; }
EXPORT int DLL_PluginData_IsEnabled(PluginData*, int) { return 0; }
