// Stand-in for the game's native library (cm3d2_x64.dll), which is not had here: what its parts
// share. Bools are 4-byte ints, strings UTF-8.
#pragma once
#include <cstdint>
#include <cstring>
#include <string>
#include <vector>

#define EXPORT extern "C" __attribute__((visibility("default")))

// A file that a file system opened: its whole content and the read position.
struct NativeFile {
  std::vector<unsigned char> data;
  long pos = 0;
};

// Reads little-endian values, and strings as .NET's BinaryWriter writes them. After the end, ok
// turns false and every read gives zero or empty.
struct Reader {
  const unsigned char* p;
  size_t size;
  size_t pos = 0;
  bool ok = true;

  Reader(const void* src, size_t src_size) : p((const unsigned char*)src), size(src_size) {}

  bool Take(void* dest, size_t n) {
    if (!ok || size - pos < n) {
      ok = false;
      memset(dest, 0, n);
      return false;
    }
    memcpy(dest, p + pos, n);
    pos += n;
    return true;
  }
  uint8_t Byte() { uint8_t v; Take(&v, 1); return v; }
  int32_t Int() { int32_t v; Take(&v, 4); return v; }
  float Float() { float v; Take(&v, 4); return v; }
  std::string String() {
    size_t length = 0;
    for (int shift = 0; shift < 35; shift += 7) {
      uint8_t b = Byte();
      length |= (size_t)(b & 0x7f) << shift;
      if (!(b & 0x80)) break;
    }
    if (!ok || length > size - pos) {
      ok = false;
      return std::string();
    }
    std::string s((const char*)p + pos, length);
    pos += length;
    return s;
  }
};
