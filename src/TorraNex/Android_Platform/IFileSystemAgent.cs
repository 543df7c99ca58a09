/*
 * Keeps string key-value settings in a plain text file under the documents folder and offers typed
 * get and put methods over them. All values live in one in-memory dictionary: the constructor can
 * fill it from disk, each Put call replaces an entry and marks the store dirty, and Save writes
 * the whole dictionary back as key|value lines only when something changed. Ints, longs and bools
 * are stored as their ToString text and parsed on read, and DateTime values are stored as tick
 * counts through the long methods. Reset empties the dictionary and deletes the file.
 */
using System;
using System.Collections.Generic;

namespace TorraNex.Android_Platform
{
    public interface IFileSystemAgent : TorraNex.IFileSystemAgent
    {
        string FileName { get; set; }
        string AppDirectory { get; }
        string FullFilePath { get; }

        void Save();
        void Reset();
    }

    public class CFileSystem : IFileSystemAgent, IBundleAgent
    {

        /// <summary>
        /// Separates the key from the value on each line of the file.
        /// </summary>
        private const char DELIMITER = '|';
        /// <summary>
        /// Set by every Put call and cleared after a successful Save or load; Save returns at once
        /// while it is false.
        /// </summary>
        private bool _bIsDirty = false;
        public string FileName { get; set; }
        public string AppDirectory
        {
            get
            {
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            }
        } // End of AppDirectory

        public string FullFilePath
        {
            get
            {
                return System.IO.Path.Combine(AppDirectory, FileName);
            }
        } // End of FullFilePath

        private Dictionary<string, string> _dict = new Dictionary<string, string>();

        /// <summary>
        /// With IsToLoad false the store starts empty and the file is left alone until a Put
        /// followed by Save, which then replaces it.
        /// </summary>
        public CFileSystem(string FileName, bool IsToLoad = true)
        {
            this.FileName = FileName;
            if (IsToLoad)
                load();

        } // End of Constructor

        public void Save()
        {
            // Nothing is written until a Put call has changed the dictionary, so calling Save
            // right after construction leaves the file as it is.
            if (!_bIsDirty)
                return;

            System.IO.StreamWriter sw = null;
            try
            {
                // StreamWriter opens the path for overwrite, so each save rewrites the file from
                // the dictionary in its enumeration order.
                sw = new System.IO.StreamWriter(FullFilePath);
                foreach (KeyValuePair<string, string> entry in _dict)
                {
                    // Write each entry as one line
                    sw.WriteLine(string.Format("{0}{1}{2}", entry.Key, DELIMITER, entry.Value));

                } // End of foreach

                // Cleared only after every line was written; if a write throws, the flag stays set
                // and a later Save tries again.
                _bIsDirty = false;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The writer is closed on both success and failure, which flushes any buffered
                // lines.
                if (sw != null)
                    sw.Close();

            }
        }

        private void load()
        {
            _dict.Clear();
            // A missing file leaves the store empty, and that is not treated as an error.
            if (!System.IO.File.Exists(FullFilePath))
                return;

            System.IO.StreamReader sr = null;
            try
            {
                sr = new System.IO.StreamReader(FullFilePath);
                string line;
                while (!sr.EndOfStream)
                {
                    // Read one entry per line
                    line = sr.ReadLine();
                    // Splits at the first delimiter only: "a|b|c" gives key "a" and value "b|c". A
                    // line with no delimiter yields one part and is skipped.
                    String[] parts = line.Split(DELIMITER, 2);
                    if (parts.Length == 2)
                    {
                        string key = parts[0];
                        string val = parts[1];
                        // When a key repeats in the file, the later line replaces the earlier one.
                        if (_dict.ContainsKey(key))
                        {
                            _dict.Remove(key);

                        }
                        _dict.Add(key, val);
                    }

                } // End of while
                _bIsDirty = false;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (sr != null)
                    sr.Close();

            }
        }
        public void Reset()
        {

            _dict.Clear();
            System.IO.File.Delete(FullFilePath);
        }
        #region IBundleAgent Methods
        public void PutString(string Key, string Value)
        {
            if (_dict.ContainsKey(Key))
                _dict.Remove(Key);
            _dict.Add(Key, Value);
            _bIsDirty = true;
        }

        public string GetString(string Key, string DefaultValue)
        {
            string val = DefaultValue;
            // On a miss TryGetValue sets val to null, so the default is returned explicitly
            // instead of val.
            if (_dict.TryGetValue(Key, out val))
            {
                return val;
            }
            return DefaultValue;
        }

        public string GetString(string Key)
        {
            // Throws KeyNotFoundException when the key is absent.
            return _dict[Key];
        }

        public void PutInt(string Key, int Value)
        {
            if (_dict.ContainsKey(Key))
                _dict.Remove(Key);
            _dict.Add(Key, Value.ToString());
            _bIsDirty = true;
        }

        /// <summary>
        /// On a miss the default's text is parsed back. A stored value that is not an integer, such
        /// as "abc", still makes int.Parse throw FormatException even though a default was given.
        /// </summary>
        public int GetInt(string Key, int DefaultValue)
        {
            string val = DefaultValue.ToString();
            if (!_dict.TryGetValue(Key, out val))
                val = DefaultValue.ToString();
            return int.Parse(val);
        }

        public int GetInt(string Key)
        {
            return int.Parse(_dict[Key]);
        }

        public void PutLong(string Key, long Value)
        {
            if (_dict.ContainsKey(Key))
                _dict.Remove(Key);
            _dict.Add(Key, Value.ToString());
            _bIsDirty = true;
        }

        public long GetLong(string Key, long DefaultValue)
        {
            string val = DefaultValue.ToString();
            if (!_dict.TryGetValue(Key, out val))
                val = DefaultValue.ToString();
            return long.Parse(val);
        }

        public long GetLong(string Key)
        {
            return long.Parse(_dict[Key]);
        }

        public void PutBool(string Key, bool Value)
        {
            if (_dict.ContainsKey(Key))
                _dict.Remove(Key);
            _dict.Add(Key, Value.ToString());
            _bIsDirty = true;
        }

        public bool GetBool(string Key, bool DefaultValue)
        {
            string val = DefaultValue.ToString();
            if (!_dict.TryGetValue(Key, out val))
                val = DefaultValue.ToString();
            // bool.ToString writes "True" or "False", and bool.Parse reads either back regardless
            // of case.
            return bool.Parse(val);
        }

        public bool GetBool(string Key)
        {
            return bool.Parse(_dict[Key]);
        }

        public void PutDateTime(string Key, DateTime Value)
        {
            // The value is stored as Ticks through PutLong, so DateTime.MinValue, whose tick count
            // is 0, reads back as the default in GetDateTime.
            PutLong(Key, Value.Ticks);
        }

        public DateTime GetDateTime(string Key, DateTime DefaultValue)
        {
            // A missing key and a stored 0 both give 0 here, so both return DefaultValue. Any
            // other tick count is rebuilt as a DateTime whose Kind is Unspecified.
            long lTick = GetLong(Key, 0);
            DateTime dt;
            if (lTick == 0)
            {
                dt = DefaultValue;
            }
            else
            {
                dt = new DateTime(lTick);
            }

            return dt;
        }

        #endregion IBundleAgent Methods

    }
}
