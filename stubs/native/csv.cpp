// Stand-in for the game's native library: the CSV parser. Cells split at commas, rows at line ends
// (CRLF or LF); a double-quoted cell may hold commas, line ends and "". Cells keep their bytes as
// stored (Shift_JIS).
#include "native.h"

#include <algorithm>
#include <cstdlib>
#include <strings.h>

namespace {

struct Csv {
  bool valid = false;
  std::vector<std::vector<std::string>> rows;
  int max_x = 0;
};

// nullptr out of range.
const std::string* Cell(const Csv* csv, int x, int y) {
  if (y < 0 || y >= (int)csv->rows.size() || x < 0 || x >= (int)csv->rows[y].size()) return nullptr;
  return &csv->rows[y][x];
}

int Size(const Csv* csv, int x, int y) {
  const std::string* cell = Cell(csv, x, y);
  return cell ? (int)cell->size() : 0;
}

void Copy(const Csv* csv, int x, int y, void* dest, int dest_size) {
  const std::string* cell = Cell(csv, x, y);
  if (cell) memcpy(dest, cell->data(), std::min(dest_size, (int)cell->size()));
}

// 0 when the text isn't a number.
double Number(const Csv* csv, int x, int y) {
  const std::string* cell = Cell(csv, x, y);
  if (!cell) return 0;
  char* end = nullptr;
  double value = strtod(cell->c_str(), &end);
  return end == cell->c_str() ? 0 : value;
}

}  // namespace

EXPORT Csv* DLL_CsvParser_CreateCsvParser() { return new Csv(); }
EXPORT void DLL_CsvParser_DeleteCsvParser(Csv* csv) { delete csv; }

EXPORT int DLL_CsvParser_Open(Csv* csv, NativeFile* file) {
  *csv = Csv();
  if (!file) return 0;
  const std::vector<unsigned char>& d = file->data;
  std::vector<std::string> row;
  std::string cell;
  bool quoted = false;
  for (size_t i = 0; i < d.size(); ++i) {
    char c = (char)d[i];
    if (quoted) {
      if (c != '"') {
        cell += c;
      } else if (i + 1 < d.size() && d[i + 1] == '"') {
        cell += '"';
        ++i;
      } else {
        quoted = false;
      }
    } else if (c == '"') {
      quoted = true;
    } else if (c == ',') {
      row.push_back(cell);
      cell.clear();
    } else if (c == '\r' || c == '\n') {
      if (c == '\r' && i + 1 < d.size() && d[i + 1] == '\n') ++i;
      row.push_back(cell);
      csv->rows.push_back(row);
      row.clear();
      cell.clear();
    } else {
      cell += c;
    }
  }
  if (!cell.empty() || !row.empty()) {
    row.push_back(cell);
    csv->rows.push_back(row);
  }
  for (const auto& r : csv->rows) csv->max_x = std::max(csv->max_x, (int)r.size());
  csv->valid = true;
  return 1;
}

EXPORT int DLL_CsvParser_IsValid(Csv* csv) { return csv->valid; }

EXPORT int DLL_CsvParser_GetDataSizeBinary(Csv* csv, int x, int y) { return Size(csv, x, y); }
EXPORT int DLL_CsvParser_GetDataSizeString(Csv* csv, int x, int y) { return Size(csv, x, y); }

EXPORT void DLL_CsvParser_GetCellAsBinary(Csv* csv, int x, int y, void* dest, int dest_size) {
  Copy(csv, x, y, dest, dest_size);
}
EXPORT void DLL_CsvParser_GetCellAsString(Csv* csv, int x, int y, void* dest, int dest_size) {
  Copy(csv, x, y, dest, dest_size);
}

EXPORT int DLL_CsvParser_GetCellAsInteger(Csv* csv, int x, int y) { return (int)Number(csv, x, y); }
EXPORT float DLL_CsvParser_GetCellAsReal(Csv* csv, int x, int y) { return (float)Number(csv, x, y); }

EXPORT int DLL_CsvParser_GetCellBool(Csv* csv, int x, int y) {
  const std::string* cell = Cell(csv, x, y);
  return (cell && strcasecmp(cell->c_str(), "true") == 0) || Number(csv, x, y) != 0;
}

EXPORT int DLL_CsvParser_IsCellToExistData(Csv* csv, int x, int y) { return Size(csv, x, y) > 0; }

EXPORT int DLL_CsvParser_GetMaxCellX(Csv* csv) { return csv->max_x; }
EXPORT int DLL_CsvParser_GetMaxCellY(Csv* csv) { return (int)csv->rows.size(); }
