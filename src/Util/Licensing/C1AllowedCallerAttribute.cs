/*
 * Decides whether the current call stack contains an outside assembly that the executing assembly
 * lists as an allowed caller. Token strings are gathered from every instance of this attribute on
 * the executing assembly. IsAllowedAssembly then walks the stack, skipping frames from the
 * executing assembly and from assemblies with the same public key token. It returns true as soon
 * as another frame's assembly full name contains, in order, every semicolon-separated piece of
 * some allowed string. With no attributes, no tokens, no public key token in the executing
 * assembly's name, or no match, the result is false.
 */
namespace C1.Util.Licensing
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Reflection;

  /// <example>
  ///   [assembly: C1.Util.Licensing.C1AllowedCaller("Aacme.Main")]
  /// </example>
  [AttributeUsage(AttributeTargets.Assembly,
    Inherited = false, AllowMultiple = true)]
  [global::System.Reflection.ObfuscationAttribute(Exclude = true,
    ApplyToMembers = true)]
  internal sealed class C1AllowedCallerAttribute : Attribute
  {
    /// <param name="tokens">
    ///   a series of assembly qualified names, each name can 
    ///   be composed of series of sub names separate by ";".  
    ///   sub names can be parts of full assembly name like "FullName.MultiSelect.2", 
    ///   "Version=2.2.20022.58", "Culture=neutral",
    ///   so ";Version=2.2.20022.58;" means full name with version "2.2.20022.58" 
    ///   only while ";Culture=neutral" means all assemblies of neutral culture.
    /// </param>
    public C1AllowedCallerAttribute(params string[] tokens)
    {
      this.AllowedAssemblies = tokens;
    }

    private string[] AllowedAssemblies { get; set; }

    /// <summary>
    /// Returns the full name of the assembly whose type declares the frame's method, or null when
    /// the method, its reflected type or its assembly is missing, or reflection throws.
    /// </summary>
    private static string GetStackframeAssemblyName(StackFrame sf)
    {
      string name = null;
      try
      {
        MethodBase mi = sf.GetMethod();
        if (mi != null)
        {
          Type t = mi.ReflectedType;
          if (t != null)
          {
            Assembly a = t.Assembly;
            if (a != null)
              name = a.FullName;
          }
        }
      }
      catch
      {
        name = null;
      }
      return name;
    }

    internal static bool IsAllowedAssembly()
    {
      C1AllowedCallerAttribute[] obj = null;
      try
      {
        // Only attributes applied to the executing assembly are read; if this yields null or
        // nothing, the method returns false.
        obj = Assembly.GetExecutingAssembly()
          .GetCustomAttributes(typeof(C1AllowedCallerAttribute), false) as
          C1AllowedCallerAttribute[];
      }
      catch
      {
        obj = null;
      }
      if (obj != null && obj.Length > 0)
      {
        List<string> allowedAssemblies = new List<string>();
        foreach (var obj1 in obj)
        {
          string[] s = obj1.AllowedAssemblies;
          if (s != null && s.Length > 0)
            allowedAssemblies.AddRange(s);
        }
        if (allowedAssemblies != null && allowedAssemblies.Count > 0)
        {
          String fullname = Assembly.GetExecutingAssembly().FullName;
          int pos = fullname.LastIndexOf("PublicKeyToken=",
            StringComparison.OrdinalIgnoreCase);
          // The executing assembly's name must contain a public key token somewhere after its
          // start, or no caller is allowed; pkt is the text from that token to the end of the
          // name.
          if (pos > 0)
          {
            String pkt = fullname.Substring(pos);
            StackFrame[] sfs = new StackTrace().GetFrames();
            if (sfs != null && sfs.Length > 0)
            {
              foreach (StackFrame sf in sfs)
              {
                string name = GetStackframeAssemblyName(sf);
                // Frames inside this assembly are skipped, and so are frames from assemblies whose
                // token suffix matches; only outside code is tested.
                if (name == fullname)
                  continue;
                if (name != null)
                {
                  int pos1 = name.LastIndexOf("PublicKeyToken=", StringComparison.OrdinalIgnoreCase);

                  String pkt1 = name.Substring(pos1);
                  if (pkt == pkt1)
                    continue;
                  foreach (string str in allowedAssemblies)
                  {
                    string[] tokens = str.Split(';');
                    if (tokens != null && tokens.Length > 0)
                    {
                      // An empty piece, such as one produced by a leading ";", matches at the
                      // current position and adds nothing.
                      int ok = 0;
                      foreach (string token in tokens)
                      {
                        ok = name.IndexOf(token, ok, StringComparison.OrdinalIgnoreCase);
                        if (ok < 0)
                          break;
                        ok += token.Length;
                      }
                      if (ok >= 0)
                      {
                        Debug.WriteLine("License Calling Assembly: " + name);
                        return true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }
  }
}
