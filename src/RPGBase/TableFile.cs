/*
 * Reads a comma-separated table from Resources via ResLoader, keeping each CRLF-separated line as
 * an array of cells, and serves typed cell reads that fall back to a caller default. The
 * constructor loads at once; Height counts lines with at least as many cells as the first, while
 * the getters index raw lines.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace RPGBase
{
    public class TableFile
    {
        public const char CSV_Semicolon = ';';//列
        public const char CSV_Wavy = '~';
        public const char CSV_Split = '|';//行
        public const char CSV_Dollar = '$';//KV

        /// <summary>
        /// Lines with fewer cells than the first line, such as the empty string after a final CRLF.
        /// </summary>
        int _invalidLines = 0;//无效行(void/empty)
        string[][] _Items;
        string _fileName;

        public TableFile(string fileName)
        {
            _fileName = fileName;
            Load(fileName);
        }

        public int Height
        {
            // E.g. a header, three rows and a trailing CRLF give 5 lines, one short, so Height is
            // 4. A short line in the middle still holds its index, so Height is then not the last
            // usable index plus one.
            get { return _Items != null ? _Items.Length - _invalidLines : 0; }
        }

        public bool Load(string fileName)
        {
            TextAsset tx = ResLoader.Load<TextAsset>(fileName);
            if (!tx)
            {
                Debug.LogError(String.Format("配置文件不存在![{0}]", fileName));
                return false;
            }
            // Splits on CRLF only; a file with bare LF endings becomes one line.
            string[] txs = tx.text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            // Width comes from the first line; a comma inside a cell is not escaped and adds a
            // column.
            int Width = txs[0].Split(',').Length;
            _Items = new string[txs.Length][];
            _invalidLines = 0;
            for (int i = 0; i < txs.Length; i++)
            {
                _Items[i] = txs[i].Split(',');
                if (_Items[i].Length < Width) _invalidLines++;
            }

            return true;
        }

        public bool Save(StringBuilder builder)
        {
            // Writes the builder's text, not _Items, to the path given at construction;
            // FileMode.Create truncates any existing file.
            using (FileStream fs = new FileStream(_fileName, FileMode.Create))
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes(builder.ToString());
                fs.Write(data, 0, data.Length);
                fs.Close();
            }
            return true;
        }

        public float GetFloat(int line, int colum, float defaultValue)
        {
            // An out-of-range line or column throws IndexOutOfRangeException; an empty cell
            // returns the default.
            if (_Items[line][colum].Length == 0) return defaultValue;

            try
            {
                // float.Parse uses the current culture, so 1.5 can fail where comma is the decimal
                // separator and yield the default.
                return float.Parse(_Items[line][colum]);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
        public int GetInt(int line, int colum, int defaultValue)
        {
            if (_Items[line][colum].Length == 0) return defaultValue;
            int value;
            // An unparseable cell such as 2.5 logs an error and returns the default.
            if (!int.TryParse(_Items[line][colum], out value))
            {
                Debug.LogError(_Items[line][colum] + " can't convert to int.");
                return defaultValue;
            }
            return value;
        }

        public bool GetBool(int line, int colum, bool defaultValue)
        {
            if (_Items[line][colum].Length == 0) return defaultValue;
            int i;
            if (int.TryParse(_Items[line][colum], out i))
            {
                // Only 1 gives true; 0, 2 or -1 give false.
                defaultValue = i == 1;
            }
            else
            {
                Debug.LogError(_Items[line][colum] + " can't convert to bool.");
            }
            return defaultValue;
        }

        public string GetString(int line, int colum)
        {
            return _Items[line][colum];
        }
    }
}
