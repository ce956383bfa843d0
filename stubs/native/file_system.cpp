// Stand-in for the game's native library: the file systems and their files. A folder system holds
// every file below each folder added; an archive system every file of each archive added, which
// here is an uncompressed POSIX tar in place of the game's own archive format.
#include "native.h"

#include <algorithm>
#include <filesystem>
#include <fstream>
#include <map>
#include <set>

namespace fs = std::filesystem;

namespace {

struct Entry {
  std::string name;    // path relative to its folder or archive, as stored
  std::string source;  // the file, or the archive, that holds the bytes
  long offset;
  long size;
};

struct FileSystem {
  std::string base;
  std::map<std::string, Entry> entries;  // by Key(name)
  std::set<std::string> auto_paths;      // folder keys whose files are found by bare name
  bool all_auto = false;
  std::vector<std::string> list;         // the list GetList made last
};

// '/' separators, no leading "./" or '/', no trailing '/'.
std::string Clean(std::string path) {
  std::replace(path.begin(), path.end(), '\\', '/');
  while (path.rfind("./", 0) == 0) path.erase(0, 2);
  size_t first = path.find_first_not_of('/');
  path.erase(0, first == std::string::npos ? path.size() : first);
  while (!path.empty() && path.back() == '/') path.pop_back();
  return path;
}

// Case and '/' or '\' don't matter.
std::string Key(const std::string& path) {
  std::string key = Clean(path);
  for (char& c : key) c = (char)tolower((unsigned char)c);
  return key;
}

std::string Parent(const std::string& key) {
  size_t slash = key.rfind('/');
  return slash == std::string::npos ? std::string() : key.substr(0, slash);
}

std::string Resolve(const FileSystem* system, const char* path) {
  fs::path p(path ? path : "");
  return (p.is_relative() && !system->base.empty()) ? (fs::path(system->base) / p).string() : p.string();
}

const Entry* Find(const FileSystem* system, const char* file_name) {
  if (!system || !file_name) return nullptr;
  std::string key = Key(file_name);
  auto found = system->entries.find(key);
  if (found != system->entries.end()) return &found->second;
  if (key.find('/') != std::string::npos) return nullptr;
  // A bare name: a file of that name in a folder made an auto path.
  for (const auto& item : system->entries) {
    std::string parent = Parent(item.first);
    std::string name = item.first.substr(parent.empty() ? 0 : parent.size() + 1);
    if (name == key && (system->all_auto || system->auto_paths.count(parent))) return &item.second;
  }
  return nullptr;
}

// Under folder: directly under it, or at any depth.
bool IsUnder(const std::string& key, const std::string& folder, bool any_depth) {
  if (any_depth) return folder.empty() || key.rfind(folder + "/", 0) == 0;
  return Parent(key) == folder;
}

}  // namespace

// ----------------------------------------------------------------------------------------------------
// file system
// ----------------------------------------------------------------------------------------------------

EXPORT void DLL_FileSystem_CreateWindowsSystem(FileSystem** dest) { *dest = new FileSystem(); }
EXPORT void DLL_FileSystem_CreateArchiveSystem(FileSystem** dest) { *dest = new FileSystem(); }

EXPORT void DLL_FileSystem_DeleteFileSystem(FileSystem** data) {
  delete *data;
  *data = nullptr;
}

EXPORT int DLL_FileSystem_IsValid(FileSystem** data) { return *data != nullptr; }

EXPORT int DLL_FileSystem_SetBaseDirectory(FileSystem** data, const char* path) {
  std::string folder = Resolve(*data, path);
  std::error_code error;
  if (!fs::is_directory(folder, error)) return 0;
  (*data)->base = folder;
  return 1;
}

EXPORT int DLL_FileSystem_AddFolder(FileSystem** data, const char* path) {
  fs::path folder = Resolve(*data, path);
  std::error_code error;
  if (!fs::is_directory(folder, error)) return 0;
  for (const auto& item : fs::recursive_directory_iterator(folder, error)) {
    if (!item.is_regular_file()) continue;
    std::string name = Clean(fs::relative(item.path(), folder).generic_string());
    (*data)->entries[Key(name)] = Entry{name, item.path().string(), 0, (long)item.file_size()};
  }
  return 1;
}

EXPORT int DLL_FileSystem_AddArchive(FileSystem** data, const char* path) {
  std::string archive = Resolve(*data, path);
  std::ifstream in(archive, std::ios::binary);
  if (!in) return 0;
  char header[512];
  long pos = 0;
  while (in.read(header, sizeof(header)) && header[0] != '\0') {
    std::string name(header, strnlen(header, 100));
    if (memcmp(header + 257, "ustar", 5) == 0 && header[345] != '\0') {
      name = std::string(header + 345, strnlen(header + 345, 155)) + "/" + name;
    }
    long size = strtol(std::string(header + 124, 12).c_str(), nullptr, 8);
    char type = header[156];
    pos += 512;
    name = Clean(name);
    if ((type == '0' || type == '\0') && !name.empty()) {
      (*data)->entries[Key(name)] = Entry{name, archive, pos, size};
    }
    pos += (size + 511) / 512 * 512;
    in.seekg(pos);
  }
  return 1;
}

EXPORT int DLL_FileSystem_AddAutoPath(FileSystem** data, const char* path) {
  std::string folder = Key(path ? path : "");
  for (const auto& item : (*data)->entries) {
    if (IsUnder(item.first, folder, true)) {
      (*data)->auto_paths.insert(folder);
      return 1;
    }
  }
  return 0;
}

EXPORT void DLL_FileSystem_AddAutoPathForAllFolder(FileSystem** data) { (*data)->all_auto = true; }

EXPORT void DLL_FileSystem_GetFile(FileSystem** data, const char* file_name, NativeFile** dest) {
  const Entry* entry = Find(*data, file_name);
  if (!entry) return;
  std::ifstream in(entry->source, std::ios::binary);
  NativeFile* file = new NativeFile();
  file->data.resize(entry->size);
  in.seekg(entry->offset);
  in.read((char*)file->data.data(), entry->size);
  *dest = file;
}

EXPORT int DLL_FileSystem_IsExistentFile(FileSystem** data, const char* file_name) {
  return Find(*data, file_name) != nullptr;
}

// list_type: 0 TopFolder, 1 AllFolder, 2 TopFile, 3 AllFile.
EXPORT int DLL_FileSystem_GetList(FileSystem** data, const char* path, int list_type) {
  FileSystem* system = *data;
  std::string folder = Key(path ? path : "");
  bool any_depth = (list_type == 1 || list_type == 3);
  std::map<std::string, std::string> found;  // key -> name as stored
  for (const auto& item : system->entries) {
    if (list_type >= 2) {
      if (IsUnder(item.first, folder, any_depth)) found[item.first] = item.second.name;
      continue;
    }
    std::string key = Parent(item.first);
    std::string name = Parent(item.second.name);
    for (; !key.empty(); key = Parent(key), name = Parent(name)) {
      if (IsUnder(key, folder, any_depth)) found[key] = name;
    }
  }
  system->list.clear();
  for (const auto& item : found) system->list.push_back(item.second);
  return (int)system->list.size();
}

EXPORT const char* DLL_FileSystem_GetListAt(FileSystem** data, int pos) {
  const std::vector<std::string>& list = (*data)->list;
  return (0 <= pos && pos < (int)list.size()) ? list[pos].c_str() : nullptr;
}

// ----------------------------------------------------------------------------------------------------
// file
// ----------------------------------------------------------------------------------------------------

EXPORT int DLL_File_IsValid(NativeFile** data) { return *data != nullptr; }

EXPORT int DLL_File_Read(NativeFile** data, void* dest, int read_size) {
  NativeFile* file = *data;
  long size = std::max(0L, std::min((long)read_size, (long)file->data.size() - file->pos));
  if (size > 0) memcpy(dest, file->data.data() + file->pos, size);
  file->pos += size;
  return (int)size;
}

EXPORT void DLL_File_SetSeek(NativeFile** data, int pos, int absolute_move) {
  NativeFile* file = *data;
  long target = absolute_move ? pos : file->pos + pos;
  file->pos = std::max(0L, std::min(target, (long)file->data.size()));
}

EXPORT int64_t DLL_File_GetTell(NativeFile** data) { return (*data)->pos; }
EXPORT int64_t DLL_File_GetSize(NativeFile** data) { return (int64_t)(*data)->data.size(); }

EXPORT void DLL_File_Close(NativeFile** data) {
  delete *data;
  *data = nullptr;
}
