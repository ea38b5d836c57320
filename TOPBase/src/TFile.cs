using System;
using System.IO;
using System.Text;

namespace TOPBase
{
    /// <summary>
    /// Wraps one FileStream. Failures return false and leave the message in LastError instead of
    /// throwing.
    /// </summary>
    public sealed class TFile : IDisposable
    {
        #region Constructor
        public TFile()
        {
        }
        #endregion

        #region Public Methods

        public static bool IsFile(string fileName)
        {
            return File.Exists(fileName);
        }

        // Opens a file with the specified name, mode and access.
        private bool privateOpen(string name, FileMode nMode, FileAccess nAccess)
        {
            try
            {
                // Any open failure, such as a missing path or denied access, is kept in lastError.
                file = new FileStream(name, nMode, nAccess);
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                return false;
            }
            return true;
        }

        // Creates a file with the specified name and mode.
        public bool Create(string name)
        {
            return privateOpen(name, FileMode.Create, FileAccess.ReadWrite);
        }

        // Opens a file with the specified file name, creating it if it does not exist.
        public bool Open(string name)
        {
            return privateOpen(name, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        }

        // Flushes and closes the file stream if it is open.
        public void Close()
        {
            // Calling Close or Dispose before any successful open does nothing.
            if (file == null)
            {
                return;
            }
            file.Flush();
            file.Close();
            file = null;
        }

        // Writes a character string to a file
        public bool Write(string data)
        {
            if (data == null)
            {
                return false;
            }
            // Characters outside ASCII are written as '?'.
            Encoding enc = Encoding.ASCII;
            byte[] buffer = new byte[data.Length];
            buffer = enc.GetBytes(data);
            return Write(buffer, buffer.Length);
        }

        // Writes a string of bytes to a file.
        public bool Write(byte[] data, int length)
        {
            // Throws NullReferenceException if no file was opened.
            if (!file.CanWrite)
            {
                lastError = "Write access denied.";
                return false;
            }
            try
            {
                file.Write(data, 0, length);
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                return false;
            }
            return true;
        }

        // Reads a string from a file
        public bool Read(out string data)
        {
            data = null;

            byte[] buffer = null;
            int l = 0;

            if (Read(out buffer, out l))
            {
                Encoding enc = Encoding.ASCII;
                data = enc.GetString(buffer, 0, l);
                return true;
            }
            return false;
        }

        // Reads a string of bytes from a file
        public bool Read(out byte[] data, out int length)
        {
            data = null;
            length = 0;

            if (!file.CanRead)
            {
                lastError = "Read access denied.";
                return false;
            }

            try
            {
                // Reads the whole file into one buffer, so files must be under 2 GB. Reading starts
                // at the beginning and repeats until the buffer is full or the stream ends.
                length = (int)file.Length;
                data = new byte[file.Length];
                file.Seek(0, SeekOrigin.Begin);
                int total = 0;
                while (total < length)
                {
                    int n = file.Read(data, total, length - total);
                    if (n == 0)
                    {
                        break;
                    }
                    total += n;
                }
                length = total;
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                return false;
            }
            return true;
        }

        public static string ConvertToBase64(string sIn)
        {
            if (sIn != null)
            {
                byte[] buffer = new byte[sIn.Length];
                int i = 0;
                foreach (char c in sIn)
                {
                    // Keeps only the low byte of each character, so characters above 255 lose
                    // data. For example, 'A' becomes 0x41.
                    buffer[i++] = (byte)c;
                }
                return Convert.ToBase64String(buffer);
            }
            return null;
        }
        public static string ConvertFromBase64(string sIn)
        {
            string sOut = null;

            if (sIn != null)
            {
                byte[] buffer = Convert.FromBase64String(sIn);
                StringBuilder sb = new StringBuilder(buffer.Length);
                foreach (byte b in buffer)
                {
                    // Each byte maps back to the character with the same code, which undoes
                    // ConvertToBase64 for Latin-1 text.
                    sb.Append((char)b);
                }
                sOut = sb.ToString();
            }
            return sOut;
        }
        #endregion

        #region Public Properties

        public string LastError
        {
            get
            {
                return lastError;
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Close();
        }
        #endregion

        #region Private Data Members

        private FileStream file;
        private string lastError;
        #endregion
    }
}
