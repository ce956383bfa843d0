// Stand-in for the game's native library: the graphics device (a plain stand-in: nothing is drawn)
// and the colour editing. A texture is the engine stand-in's block: int32 width, int32 height, then
// width*height RGBA8 pixels.
#include "native.h"

#include <algorithm>
#include <cmath>
#include <cstdlib>

namespace {

struct HslParam {
  int hue, sat, brightness, contrast;
};

struct Rect {
  int left, top, right, bottom;
};

int Width(void* tex) { return ((int32_t*)tex)[0]; }
int Height(void* tex) { return ((int32_t*)tex)[1]; }
unsigned char* Pixels(void* tex) { return (unsigned char*)tex + 8; }

double Lightness(const unsigned char* rgb) {
  int high = std::max({rgb[0], rgb[1], rgb[2]});
  int low = std::min({rgb[0], rgb[1], rgb[2]});
  return (high + low) / 2.0;
}

double HueToChannel(double p, double q, double t) {
  t -= std::floor(t);
  if (t < 1.0 / 6) return p + (q - p) * 6 * t;
  if (t < 1.0 / 2) return q;
  if (t < 2.0 / 3) return p + (q - p) * (2.0 / 3 - t) * 6;
  return p;
}

// Lightness L = (max+min)/2; contrast c: L' = (L-128)*(100+c)/100+128; brightness b: L'' = L'+b,
// clamped to 0..255; the result is the HSL colour of hue (0..255 a full turn), sat and L''.
void ConvertPixel(const HslParam& param, const unsigned char* src, unsigned char* dest) {
  double l = (Lightness(src) - 128) * (100 + param.contrast) / 100.0 + 128 + param.brightness;
  l = std::min(std::max(l, 0.0), 255.0) / 255.0;
  double h = param.hue / 255.0;
  double s = param.sat / 255.0;
  double q = (l < 0.5) ? l * (1 + s) : l + s - l * s;
  double p = 2 * l - q;
  double rgb[3] = {HueToChannel(p, q, h + 1.0 / 3), HueToChannel(p, q, h), HueToChannel(p, q, h - 1.0 / 3)};
  for (int i = 0; i < 3; ++i) dest[i] = (unsigned char)(rgb[i] * 255 + 0.5);
  dest[3] = src[3];
}

// The shadow parameters where the lightness is below the threshold; only pixels inside rect change,
// the rest are copied.
void Convert(const HslParam* normal, const HslParam* shadow, int threshold, const unsigned char* src,
             const Rect* rect, void* dest_tex) {
  int width = Width(dest_tex);
  int height = Height(dest_tex);
  unsigned char* dest = Pixels(dest_tex);
  for (int y = 0; y < height; ++y) {
    for (int x = 0; x < width; ++x) {
      size_t i = ((size_t)y * width + x) * 4;
      if (rect && !(rect->left <= x && x < rect->right && rect->top <= y && y < rect->bottom)) {
        memcpy(dest + i, src + i, 4);
      } else {
        ConvertPixel((shadow && Lightness(src + i) < threshold) ? *shadow : *normal, src + i, dest + i);
      }
    }
  }
}

// Column x of every row: what a grey of x*255/(width-1) becomes.
void WriteTable(const HslParam* normal, const HslParam* shadow, int threshold, void* dest_tex) {
  int width = Width(dest_tex);
  std::vector<unsigned char> greys((size_t)width * Height(dest_tex) * 4);
  for (size_t i = 0; i < greys.size(); i += 4) {
    int x = (int)(i / 4 % width);
    unsigned char grey = (unsigned char)(width > 1 ? x * 255 / (width - 1) : 0);
    greys[i] = greys[i + 1] = greys[i + 2] = grey;
    greys[i + 3] = 255;
  }
  Convert(normal, shadow, threshold, greys.data(), nullptr, dest_tex);
}

}  // namespace

EXPORT void UnitySetGraphicsDevice(void*, int, int) {}
EXPORT void* CreateDeviceData() { return calloc(1, 16); }
EXPORT void DeleteDeviceData(void* device_data) { free(device_data); }

EXPORT void DLL_ColorPalette_WriteColorTableToTexture(void*, HslParam* normal, void* dest_tex) {
  WriteTable(normal, nullptr, 0, dest_tex);
}
EXPORT void DLL_ColorPalette_WriteColorShadowTableToTexture(void*, HslParam* normal, HslParam* shadow,
                                                            int threshold, void* dest_tex) {
  WriteTable(normal, shadow, threshold, dest_tex);
}

EXPORT void DLL_ColorPalette_ConvertColor(void*, HslParam* normal, unsigned char* src, void* dest_tex) {
  Convert(normal, nullptr, 0, src, nullptr, dest_tex);
}
EXPORT void DLL_ColorPalette_ConvertColorShadow(void*, HslParam* normal, HslParam* shadow, int threshold,
                                                unsigned char* src, void* dest_tex) {
  Convert(normal, shadow, threshold, src, nullptr, dest_tex);
}
EXPORT void DLL_ColorPalette_ConvertColorRect(void*, HslParam* normal, unsigned char* src, Rect* rect,
                                              void* dest_tex) {
  Convert(normal, nullptr, 0, src, rect, dest_tex);
}
EXPORT void DLL_ColorPalette_ConvertColorShadowRect(void*, HslParam* normal, HslParam* shadow, int threshold,
                                                    unsigned char* src, Rect* rect, void* dest_tex) {
  Convert(normal, shadow, threshold, src, rect, dest_tex);
}

// Returns ErrorCode.OK (1).
EXPORT int DLL_ColorPalette_CreateByteDataFromTexture(void*, void* src_tex, void* dest) {
  memcpy(dest, Pixels(src_tex), (size_t)Width(src_tex) * Height(src_tex) * 4);
  return 1;
}
