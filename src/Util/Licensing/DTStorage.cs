/*
 * Stores a UTC date per key in two places and reads it back only when both copies agree: a value
 * under a current-user registry key, and a hidden file under the local application data folder.
 * Each record is the Base64 text of the volume serial (or machine name), an optional payload and
 * the date's binary form. The file copy places the record, reversed, inside filler text, and the
 * file's creation time is set to the stored date. GetUtcDateTime rejects records from another
 * volume and dates earlier than the file's creation time. GetCurrentUtcDateTime moves a valid
 * stored date forward to now, or writes a first date when neither copy exists; otherwise it
 * returns the caller's default. Marvin deletes a product's entries when given one specific date.
 */
namespace C1.Util.Licensing
{
  using System;
  using System.IO;
  using Microsoft.Win32;
  using System.Text;
  using System.Threading;
  using System.Runtime.InteropServices;

  // Now we simply store all data in user's registy in HKEY_CURRENT_USER, which is readable and storable
  // without admin privilege (HKEY_LOCAL_MACHINE is not). This scheme can handle data safe to user / machine
  // changes.

  // Please to be noted, we change this class to store data in user registry and profile in one single call.

  internal static class DTStorage
  {
    /// <summary>
    /// The offset in the file text where the reversed record begins; makeFileContent and
    /// parseFileContent both depend on it.
    /// </summary>
    private const int trigger = 201;

    private const string KeyPath = @"Software\VelteNor\UsageData";
    private const string FilePath = @"\GrapeCity\Entropy"; // for safe reference

    [DllImport("Kernel32.dll", EntryPoint = "GetVolumeInformation", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern bool GetVolumeInformation(
       string RootPathName,
       StringBuilder VolumeNameBuffer,
       int VolumeNameSize,
       out uint VolumeSerialNumber,
       out uint MaximumComponentLength,
       out uint FileSystemFlags,
       StringBuilder FileSystemNameBuffer,
       int nFileSystemNameSize
    );

    /// <summary>
    /// Uses the system drive's volume serial in hex, or the machine name when the call fails or
    /// throws, so that stored records are tied to this volume.
    /// </summary>
    private static String getVolumeId()
    {
      uint serialNumber = 0;
      uint maxLen = 0;
      string rootPath = Directory.GetDirectoryRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
      String volumeId = null;
      try
      {
        volumeId = GetVolumeInformation(rootPath, null, 0, out serialNumber,
          out maxLen, out maxLen, null, 0) ? serialNumber.ToString("X") :
          Environment.MachineName;
      }
      catch
      {
        volumeId = Environment.MachineName;
      }
      return volumeId;
    }

    private static String userFilePath(String key)
    {
      return userFilePath(key, false);
    }

    /// <summary>
    /// Returns the folder path plus the key even when the folder is missing; the folder is created,
    /// hidden, only when create is true. Any exception gives null.
    /// </summary>
    private static String userFilePath(String key, bool create)
    {
      String path = Environment.GetFolderPath(
        Environment.SpecialFolder.LocalApplicationData) + FilePath;
      try
      {
        DirectoryInfo di = new DirectoryInfo(path);
        if (!di.Exists)
        {
          if (create)
          {
            di.Create();
            di.Attributes = FileAttributes.Hidden | 
              FileAttributes.Directory | FileAttributes.NotContentIndexed;
          }
        }
        path += "\\" + key;
      }
      catch
      {
        path = null;
      }
      return path;
    }

    private static String keyString(String key)
    {
      return Convert.ToBase64String(Encoding.UTF8.GetBytes(key)).TrimEnd('=');
    }

    private static String valueString(String key, String value)
    {
      return Convert.ToBase64String(Encoding.UTF8.GetBytes(value)).TrimEnd('=');
    }

    private static String valueStringParse(String key, String value)
    {
      // Restores the padding removed by keyString and valueString: a 10-character value pads to
      // (10+3)&~3 = 12, adding two '='.
      value = value.PadRight((value.Length + 3) & ~0x03, '=');
      return Encoding.UTF8.GetString(Convert.FromBase64String(value));
    }

    /// <summary>
    /// Concatenates text taken from successive multiples of PI, starting at an offset based on the
    /// current second, until minlen is reached. The result is then Base64-encoded, so it is longer
    /// than minlen.
    /// </summary>
    private static String junk(int minlen)
    {
      double pi = System.Math.PI;
      StringBuilder sb = new StringBuilder();
      int c = DateTime.UtcNow.Second;
      while (sb.Length < minlen)
      {
        String p = pi.ToString();
        int i = c % 15;
        if (i > p.Length - 3)
          i = p.Length - 3;
        sb.Append(pi.ToString().Substring(i));
        pi += System.Math.PI;
        c++;
      }
      return keyString(sb.ToString());
    }

    /// <summary>
    /// Reverses the string, and an odd-length middle character stays in place; applying it twice
    /// gives back the input.
    /// </summary>
    private static String swab(String value)
    {
      char[] chars = value.ToCharArray();
      for (int i = 0; i < value.Length / 2; i++)
      {
        char c = chars[i];
        chars[i] = chars[chars.Length - 1 - i];
        chars[chars.Length - 1 - i] = c;
      }
      return new String(chars);
    }

    private static String makeFileContent(String content)
    {
      // Example: a 40-character record gets "040" plus filler built for 741 characters; the output
      // is the first 201 characters of that, then the reversed record, then the rest of the
      // filler.
      String j = content.Length.ToString("000") + junk(content.Length + trigger + 500);
      content = j.Substring(0, trigger) + swab(content) + j.Substring(trigger);
      return content;
    }

    private static String parseFileContent(String content)
    {
      int l = 0;
      if (content.Length < 3)
        return null;
      // The three leading digits are used only when the text is longer than that length plus 201;
      // otherwise the text is returned unchanged.
      if (Int32.TryParse(content.Substring(0, 3), out l) && content.Length > l + trigger)
      {
        content = content.Substring(trigger, l);
        content = swab(content);
      }
      return content;
    }

    /// <summary>
    /// Interest is either a Type (or null, meaning the executing assembly), whose primary product
    /// info is used, or a "code;GUID" string. Only when the date part equals the fixed date are the
    /// registry values and files for both the GUID key and the "today" + GUID key removed, and each
    /// failure is ignored.
    /// </summary>
    internal static void Marvin(DateTime marvin, Object interest)
    {
      C1ProductInfoAttribute cpi = null;
      if (interest is Type || interest == null)
      {
        cpi = C1ProductInfoAttribute.GetPrimary(interest as Type);
      }
      else if (interest is string)
      {
        String[] sa = (interest as String).Split(';');
        cpi = new C1ProductInfoAttribute(sa[0], sa[1]);
      }
      if (cpi != null)
      {
        if (marvin.Date == DateTime.FromBinary(616881312000000000L))
        {
          String[] kvp = { keyString(cpi.ProductGUID), keyString("today" + cpi.ProductGUID) };
          try
          {
            using (RegistryKey hkr = Registry.CurrentUser.OpenSubKey(KeyPath, true))
            {
              if (hkr != null)
                foreach (String k in kvp)
                {
                  try
                  {
                    hkr.DeleteValue(k);
                  }
                  catch
                  {
                  }
                }
            }
          }
          catch
          {
          }
          foreach (String k in kvp)
          {
            try
            {
              String fp = userFilePath(k);
              if (File.Exists(fp))
                File.Delete(fp);
            }
            catch
            {
            }
          }
        }
      }
    }

    /// <summary>
    /// Retries up to five times, 100 ms apart, while the IOException message mentions another
    /// process; other IO errors, and the last failed retry, are rethrown.
    /// </summary>
    private static void WriteAllText(String filename, String text)
    {
      int retryCount = 5;
      do
      {
        try
        {
          FileMode mode = FileMode.OpenOrCreate;
          // OpenOrCreate combined with Truncate yields Truncate, so a shorter record leaves no old
          // bytes behind.
          if (File.Exists(filename))
            mode |= FileMode.Truncate;
          FileStream fs = File.Open(filename,
            mode, FileAccess.ReadWrite, FileShare.None);
          if (fs != null)
          {
            // The retry count is cleared before writing, so an IOException during the write is
            // rethrown rather than retried.
            retryCount = 0; // be pessimistic, it's safer.
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
          }
        }
        catch (IOException ioe)
        {
          retryCount = ioe.Message.Contains("another process") ?
            retryCount - 1 : 0;
          if (retryCount > 0)
            Thread.Sleep(100); // wait for a while
          else
            throw ioe;
        }
      } while (retryCount > 0);
    }

    /// <summary>
    /// Uses the same retry rule as WriteAllText for sharing errors, and stops once some text has
    /// been read.
    /// </summary>
    private static String ReadAllText(String filename)
    {
      String text = null;
      int retryCount = 5;
      do
      {
        try
        {
          text = File.ReadAllText(filename);
          if (text != null && text.Length > 0)
            retryCount = 0;
        }
        catch (IOException ioe)
        {
          retryCount = ioe.Message.Contains("another process") ?
            retryCount - 1 : 0;
          if (retryCount > 0)
            Thread.Sleep(100); // wait for a while
          else
            throw ioe;
        }
      } while (retryCount > 0);
      return text;
    }

    internal static bool SaveUtcDateTime(String key,
      DateTime timeData) // save UTC DateTime in registry as string
    {
      return SaveUtcDateTime(key, timeData, null);
    }
    internal static bool SaveUtcDateTime(String key,
      DateTime timeData, String payload)
    {
      return SaveUtcDateTime(key, timeData, payload, false);
    }
    /// <summary>
    /// The record is "volumeId;binary" or "volumeId:payload;binary", in Base64. The file's creation
    /// time is set to timeData only for a new file or when forced, so later saves keep the first
    /// date.
    /// </summary>
    internal static bool SaveUtcDateTime(String key,
      DateTime timeData, String payload, bool forceCreationTime) // save UTC DateTime in registry as string
    {
      bool rval = false;
      String skey = keyString(key);
      String data = valueString(skey,
        getVolumeId() + (payload == null ? ";" : ":" + payload + ";") +
        timeData.ToBinary().ToString());
      try
      {
        using (RegistryKey hkr = Registry.CurrentUser.CreateSubKey(KeyPath))
        {
          if (hkr != null)
          {
            hkr.SetValue(skey, data);
            String path = userFilePath(skey, true);
            bool createdTime = !File.Exists(path) | forceCreationTime;
            WriteAllText(path, makeFileContent(data));
            if (createdTime)
              File.SetCreationTimeUtc(path, timeData);
            rval = true;
          }
        }
      }
      catch
      {
        rval = false;
      }
      return rval;
    }

    internal static bool GetUtcDateTime(String key,
      out DateTime timeData) // get UTC DateTime from registry
    {
      String payload = null;
      return GetUtcDateTime(key, out timeData, out payload);
    }
    /// <summary>
    /// Returns true when either copy exists, or after an exception, rather than when a date was
    /// read. timeData stays MinValue unless both copies are equal, the volume matches, the number
    /// parses, and the date is not before the file's creation time.
    /// </summary>
    internal static bool GetUtcDateTime(String key,
      out DateTime timeData, out String payload) // get UTC DateTime from registry
    {
      bool err = true;
      DateTime ct = DateTime.MaxValue;
      timeData = DateTime.MinValue;
      payload = null;
      String skey = keyString(key);
      String data = null;
      try
      {
        String reg = null;
        String file = null;
        using (RegistryKey hkr = Registry.CurrentUser.OpenSubKey(KeyPath))
        {
          if (hkr != null)
            reg = hkr.GetValue(skey) as String;
        }
        String path = userFilePath(skey);
        FileInfo fi = new FileInfo(path);
        // The file counts only if its creation time is not later than its last write time.
        if (fi.Exists && fi.CreationTimeUtc <= fi.LastWriteTimeUtc)
        {
          file = parseFileContent(ReadAllText(path));
          ct = fi.CreationTimeUtc;
        }
        err = reg != null || file != null;
        if (reg == file)
          data = reg;
        if (data != null && data.Length > 0)
        {
          data = valueStringParse(skey, data);
          String volumeId = getVolumeId();
          if (data != null && data.Length > volumeId.Length + 1)
          {
            // Exactly one ';' is expected; a ':' in the first part splits off the payload before
            // the volume comparison.
            String[] tokens = data.Split(';');
            data = null;
            if (tokens.Length == 2)
            {
              String[] pl = tokens[0].Split(':');
              if (pl.Length == 2)
              {
                payload = pl[1];
                tokens[0] = pl[0];
              }
              if (tokens[0] == volumeId)
              {
                data = tokens[1];
              }
            }
          }
          if (data != null && data.Length > 0)
          {
            long t = Int64.MinValue;
            if (Int64.TryParse(data, out t))
            {
              DateTime rt = DateTime.FromBinary(t);
              if (rt >= ct)
              {
                timeData = rt;
              }
            }
          }
        }
      }
      catch
      {
        timeData = DateTime.MinValue;
        err = true;
      }
      return err;
    }

    /// <summary>
    /// When UTCNOW is set and parses, its value replaces the clock. A valid stored date not later
    /// than now is replaced by now, which is saved and returned.
    /// </summary>
    internal static DateTime GetCurrentUtcDateTime(String key, DateTime defaultTime)
    {
      DateTime timeData = DateTime.MinValue;
      DateTime utcNow = DateTime.UtcNow;
      String env = Environment.GetEnvironmentVariable("UTCNOW");
      if (env != null && env.Length > 0)
      {
        DateTime t = DateTime.MinValue;
        if (DateTime.TryParse(env, out t))
          utcNow = t;
      }
      if (GetUtcDateTime(key, out timeData) && timeData <= utcNow &&
        timeData > DateTime.MinValue)
      {
        SaveUtcDateTime(key, utcNow);
        timeData = utcNow;
        return timeData;
      }
      timeData = defaultTime;
      bool rfound = true;
      bool ffound = true;
      String skey = keyString(key);
      try
      {
        using (RegistryKey hkr = Registry.CurrentUser.OpenSubKey(KeyPath))
        {
          rfound = false;
          if (hkr != null)
          {
            String s = hkr.GetValue(skey) as String;
            rfound = s != null && s.Length > 0;
          }
        }
        String path = userFilePath(skey);
        ffound = File.Exists(path);
      }
      catch
      {
        rfound = true;
        ffound = true;
      }
      // Now is saved and returned only when neither copy exists; a read error counts as both
      // found, so the default is returned.
      if (!rfound && !ffound)
      {
        timeData = utcNow;
        SaveUtcDateTime(key, timeData);
      }
      return timeData;
    }
  }
}
