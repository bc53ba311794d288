/*
 * Finds the runtime license key saved for a type, first through the LicenseContext's own
 * GetSavedLicenseKey and, when that gives nothing or throws, by parsing a .licenses resource or
 * file itself. Every key found is kept in _savedLicenseKeys by assembly-qualified type name, and
 * one parsed file fills the cache for every type it lists, so later lookups for those types return
 * without reading again. GetSavedLicenseKeySafer chooses the source (the AppDomain's license file,
 * a given assembly, the entry assembly, or a scan of loaded assemblies), Deserialize runs
 * LicensesFileReader over it, and the result is read back from the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Safe code for accessing the dynamic license context.
    /// </summary>
    static class SafeLicenseContext
    {
        /// <summary>
        /// Maps assembly-qualified type names to keys; entries are never removed, so a key found
        /// once is reused for the rest of the process.
        /// </summary>
        private static Hashtable _savedLicenseKeys = new Hashtable();

        // some found resource methods have not been reliable - we always delegate on failure to be sure
        static Dictionary<Assembly, bool> _regularMethodFailed = new Dictionary<Assembly, bool>();
        // ReSharper disable ParameterHidesMember
        internal static string GetSavedLicenseKey(LicenseContext context, Type type, Assembly resAsm)
        // ReSharper restore ParameterHidesMember
        {
            string key = (string)_savedLicenseKeys[type.AssemblyQualifiedName];
            if (key != null) return key;
            // The context's own lookup runs when resAsm is null or has not thrown before; an
            // assembly whose lookup once threw is afterwards searched only by the fallback parser.
            if (resAsm == null || !_regularMethodFailed.TryGetValue(resAsm, out bool retry))
            {
                try
                {
                    // A null or empty key from the context is not cached and falls through to the
                    // fallback.
                    key = context.GetSavedLicenseKey(type, resAsm); 

                    // note VBnet's VS productivity power pack returns key == null and designer runs as trial version
                    if (!String.IsNullOrEmpty(key))
                    {
                        _savedLicenseKeys[type.AssemblyQualifiedName] = key;
                        return key;
                    }
                }
                catch (Exception x)
                {
                    Debug.WriteLine(x.Message);
                    if (resAsm != null)
                    {
                        _regularMethodFailed[resAsm] = true;
                    }
                }
            }
            try
            {
                // Exceptions from the fallback are logged and the method returns null.
                key = GetSavedLicenseKeySafer(context, type, resAsm);
                if (!String.IsNullOrEmpty(key))
                {
                    _savedLicenseKeys[type.AssemblyQualifiedName] = key;
                    return key;
                }
            }
            catch (Exception x)
            {
                Debug.WriteLine(x.Message);
            }
            return null;
        }
        /// <summary>
        /// Parses a serialized licenses table whose bytes sit at fixed positions, producing
        /// parallel arrays of names and keys. The constructor reads the whole stream, parses it and
        /// drops the buffer, so all parsing happens before IsValid or GetHashtable is used.
        /// </summary>
        class LicensesFileReader
        {
            private string[] _controlNames;
            private string[] _licenseKeys;
            private string _assemblyName;
            private byte[] _buffer;
            private int _bufferLength;
            private int _position;
            private bool _isValid = true;
            private Dictionary<int, Object> _loadedObjects = new Dictionary<int, object>();

            public LicensesFileReader(Stream stream)
            {
                // The stream must report its Length; a single Read is expected to fill the buffer,
                // which is checked only by Debug.Assert, and _bufferLength is what parsing
                // compares against at the end.
                int len = (int) stream.Length;
                _buffer = new byte[len];
                _bufferLength = stream.Read(_buffer, 0, _buffer.Length);
                Debug.Assert(_bufferLength == len);
                ParseLicenses();
                _buffer = null;
            }

            public bool IsValid { get { return _isValid; } }

            public Hashtable GetHashtable()
            {
                Hashtable result = null;

                if (_isValid)
                {
                    result = new Hashtable();

                    for (int index = 0; index < _controlNames.Length; index++)
                    {
                        // Pairs names[i] with keys[i]; Hashtable.Add throws if a name appears
                        // twice.
                        result.Add(_controlNames[index], _licenseKeys[index]);
                    }
                }
                return result;
            }

            private void Expect(string hexdump)
            {
                // Spaces are removed and every two hex digits stand for one byte, with "??"
                // accepting any byte. Mismatches are reported only through Debug.Assert, and the
                // position advances by the byte count either way; for example, "0a0a ??00"
                // advances 4 bytes.
                string cleanup = hexdump.Replace(" ", String.Empty);
                Debug.Assert((cleanup.Length & 1) == 0);
                // hexdump must be "cleaned up", i.e., no extra spaces [formatting]
                for (int i = 0; i < cleanup.Length / 2; i++)
                {
                    string next = cleanup.Substring(i * 2, 2);
                    if (next != "??")
                    {
                        byte value = byte.Parse(next,System.Globalization.NumberStyles.HexNumber);
                        byte check = _buffer[_position + i];
                        Debug.Assert(value == check,cleanup.Substring(0,(i+1)*2) + " vs " + check);
                    }
                }
                _position += cleanup.Length/2;
            }

            private int ReadVariableLengthInteger()
            {
                // Reads one byte, then a second and a third only while the byte just read is above
                // 127, ORing each later byte in 7 and then 14 bits higher.
                int value = ReadByte();
                if (value > 127)
                {
                    int LSB = ReadByte();
                    value |= LSB << 7;
                    if (LSB > 127)
                    {
                        int LLSB = ReadByte();
                        value |= LLSB << 14;
                    }
                }
                return value;
            }

            private byte ReadByte()
            {
                byte result = _buffer[_position];
                ++_position;
                return result;
            }

            private int ReadInt()
            {
                Debug.Assert(_buffer.Length >= _position + 4);
                // Little-endian: the bytes 01 02 00 00 give 0x0201, which is 513.
                int retval = (_buffer[_position] | (_buffer[_position+1] << 8) |
                    (_buffer[_position+2] << 16) | (_buffer[_position+3] << 24));
                _position += 4;
                return retval;
            }

            private void RegisterLoadedObject(int objectid, object obj)
            {
                // Ids are expected to be unique within a file; a repeated id trips the assert and
                // overwrites the earlier object.
                Debug.Assert(!_loadedObjects.ContainsKey(objectid));
                _loadedObjects[objectid] = obj;
            }

            private object GetObjectReference(int objectid)
            {
                object result = _loadedObjects[objectid];
                Debug.Assert(result != null);
                return result;
            }

            private string ReadString()
            {
                // A leading 9 returns the string already read under the id that follows it. A
                // leading 6 reads a length and that many UTF-8 bytes, then registers the new
                // string under its id. Any other byte aborts parsing.
                int saved = ReadByte();
                int objid = ReadInt();
                if (saved == 9)
                {
                    string result = (string)GetObjectReference(objid);
                    return result;
                }
                else if (saved == 6)
                {
                    int nchar = ReadVariableLengthInteger();
                    // The length is a byte count, so _position moves by nchar bytes rather than by
                    // the number of decoded characters.
                    char[] chars = System.Text.Encoding.UTF8.GetChars(_buffer, _position, nchar);
                    string result = new string(chars);
                    _position += nchar;
                    RegisterLoadedObject(objid, result);
                    return result;
                }
                else
                {
                    throw new Exception("invalid file");
                }
            }

            private string[] ReadStringArray()
            {
                // After the marker byte, an id and a count are read; the strings may refer back to
                // earlier ones, and the array itself is registered under its id.
                Expect("10");
                int objid = ReadInt();
                int objcount = ReadInt();
                List<string> result = new List<string>();
                for (int i = 0; i < objcount; ++i)
                {
                    string substring = ReadString();
                    result.Add(substring);
                }
                string[] retval = result.ToArray();
                RegisterLoadedObject(objid, retval);
                return retval;
            }

            private void ParseLicenses()
            {
                // Fixed header bytes surround the assembly name; names are read before keys, so
                // _controlNames[i] pairs with _licenseKeys[i], and any byte left after the final
                // marker throws.
                Expect("00010000 00ffffff ff010000 00000000");
                Expect("00100100 00000200 0000             ");

                _assemblyName = ReadString();

                Expect("           090300 00000403 0000001c");
                Expect("53797374 656d2e43 6f6c6c65 6374696f");
                Expect("6e732e48 61736874 61626c65 07000000");
                Expect("0a4c6f61 64466163 746f7207 56657273");
                Expect("696f6e08 436f6d70 61726572 10486173");
                Expect("68436f64 6550726f 76696465 72084861");
                Expect("73685369 7a65044b 65797306 56616c75");
                Expect("65730000 03030005 050b081c 53797374");
                Expect("656d2e43 6f6c6c65 6374696f 6e732e49");
                Expect("436f6d70 61726572 24537973 74656d2e");
                Expect("436f6c6c 65637469 6f6e732e 49486173");
                Expect("68436f64 6550726f 76696465 7208ec51");
                Expect("383f??00 00000a0a ??000000 09040000");
                Expect("00090500 0000");

                _controlNames = ReadStringArray();
                _licenseKeys = ReadStringArray();

                Expect("0b");

                if (_position != _bufferLength)
                {
                    Debug.Assert(_position == _bufferLength);
                    throw new Exception("LicenseFileReader5");
                }
            }
        }

        // Safer method, though one has to sort through possible "issues" with selecting
        // the correct resource.
        private static string GetSavedLicenseKeySafer(LicenseContext context, Type type, Assembly resAsm)
        {
            // Start by trying the resource file for each .exe or .dll since the type can't identify
            // the "right" file.  Typically, each .licenses file will have only 1 for the runtime instance.

            Uri resourceUri = null;

            // Technically, if the resAsm is null and the app setup information specifies a .licenses Uri,
            // then that file will be the one used to generate runtime licensing keys.
            if (resAsm == null)
            {
                // Used only when no assembly is given: a LicenseFile set on the AppDomain,
                // resolved against ApplicationBase, takes priority over embedded resources.
                AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
                string licenseFile = setup.LicenseFile;
                string appBase = setup.ApplicationBase;
                if (licenseFile != null && appBase != null)
                {
                    resourceUri = new Uri(new Uri(appBase), licenseFile);
                }
            }

            if (resourceUri == null)
            {
                if (resAsm == null)
                {
                    // Otherwise the entry assembly is searched; only when there is none are the
                    // loaded assemblies scanned in reverse of GetAssemblies order, stopping at the
                    // first one with a matching resource.
                    resAsm = Assembly.GetEntryAssembly();
                }

                if (resAsm == null)
                {
                    Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
                    Array.Reverse(asms);
                    foreach (Assembly asm in asms)
                    {
                        if (!ProviderInfo.IsDynamicAssembly(asm))
                        {
                            try
                            {
                                // The resource name comes from the file name in the assembly's
                                // code base, so a code base ending in app.exe looks for
                                // app.exe.licenses; a failure on one assembly is ignored and the
                                // scan continues.
                                string codebase = GetLocalPath(asm.EscapedCodeBase);
                                codebase = new FileInfo(codebase).Name;
                                Stream s = CaseInsensitiveManifestResourceStreamLookup(asm, codebase + ".licenses");
                                if (s != null)
                                {
                                    Deserialize(s, codebase);
                                    break;
                                }
                            }
                            catch { }
                        }
                    }
                }
                else
                {
                    if (!ProviderInfo.IsDynamicAssembly(resAsm))
                    {
                        Stream s = null;
                        // For a given assembly, the manifest module's file name determines the
                        // resource name.
                        string assemblyFile = resAsm.ManifestModule.Name;
                        string resourceName = assemblyFile + ".licenses";
                        s = CaseInsensitiveManifestResourceStreamLookup(resAsm, resourceName);
                        if (s != null)
                        {
                            Deserialize(s, assemblyFile);
                        }
                    }
                }

            }
            else
            {
                // The key is the last URI segment without its final extension; a name with no dot
                // makes Substring throw, which GetSavedLicenseKey catches.
                Stream s = OpenRead(resourceUri);
                if (s != null)
                {
                    string[] segments = resourceUri.Segments;
                    string fileName = segments[segments.Length - 1];
                    string key = fileName.Substring(0, fileName.LastIndexOf("."));
                    Deserialize(s, key);
                }
            }

            // Returns whatever the cache now holds for the type, which an earlier file may have
            // filled even when nothing was read here; null if there is no entry.
            return (string)_savedLicenseKeys[type.AssemblyQualifiedName];
        }

        private static string GetLocalPath(string fileName)
        {
            // Uri moves any text after '#' into Fragment, so it is appended back to keep file
            // paths that contain '#'.
            Uri u = new Uri(fileName);
            return u.LocalPath + u.Fragment;
        }

        //do a few obvious variations (in case all characters in names are upper-case)
        private static Stream CaseInsensitiveManifestResourceStreamLookup(Assembly satellite, string name)
        {
            // Accepts a resource matching the name with case ignored, or the assembly's simple
            // name followed by .exe.licenses or .dll.licenses; if none matches, the original name
            // is requested and GetManifestResourceStream returns null when it is absent.
            string canonicalName = satellite.FullName.Split(',')[0];
            foreach (string existingResourceName in satellite.GetManifestResourceNames())
            {
                if (String.Compare(existingResourceName, name, StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(existingResourceName, canonicalName + ".exe.licenses", StringComparison.OrdinalIgnoreCase) == 0 ||
                    String.Compare(existingResourceName, canonicalName + ".dll.licenses", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    name = existingResourceName;
                    break;
                }
            }
            return satellite.GetManifestResourceStream(name);
        }

        private static void Deserialize(Stream stream, string key)
        {
            // Copies every name and key pair into the shared cache, replacing any earlier key
            // stored under the same name.
            LicensesFileReader reader = new LicensesFileReader(stream);
            if (reader != null)
            {
                if (reader.IsValid)
                {
                    System.Collections.Hashtable hashtable = reader.GetHashtable();
                    foreach (string keyy in hashtable.Keys)
                    {
                        _savedLicenseKeys[keyy] = hashtable[keyy];
                    }
                }
            }
        }

        private static Stream OpenRead(Uri resourceUri)
        {
            // The current user's default credentials are sent so that a license file on a server
            // requiring authentication can be read.
            WebClient wc = new WebClient();
            wc.Credentials = CredentialCache.DefaultCredentials;
            return wc.OpenRead(resourceUri.ToString());
        }
    }
}
