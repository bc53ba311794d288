/*
 * Attaches a product code and a product GUID to an assembly or class, with any entry optionally
 * flagged primary, and reads these entries back for a type's assembly. For the executing assembly,
 * the attributes are read directly, and the same happens for an assembly that has no type with
 * this attribute's full name. When another assembly defines such a type, its values are copied by
 * reflection into local instances, but only if both assemblies have identical public key tokens.
 * GetPrimary then picks the first entry flagged primary.
 */
namespace C1.Util.Licensing
{
  using System;
  using System.Diagnostics;
  using System.Reflection;

  [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class,
    Inherited = false, AllowMultiple = true)]
  [global::System.Reflection.ObfuscationAttribute(Exclude = true,
    ApplyToMembers = true)]
  internal class C1ProductInfoAttribute : Attribute
  {
    private String _productCode;
    private String _productGUID;
    private bool _primary = false;

    /// <summary>
    /// The Debug-only checks expect a two-character code and a 36-character GUID string; release
    /// builds store whatever is passed.
    /// </summary>
    public C1ProductInfoAttribute(String productCode, String productGUID)
    {
      Debug.Assert(productCode.Length == 2 || productCode == null, "Invalid productCode");
      Debug.Assert(productGUID.Length == 36, "Invalid productGUID");
      _productCode = productCode;
      _productGUID = productGUID;
    }

    public String ProductCode
    {
      get { return this._productCode; }
    }

    public String ProductGUID
    {
      get { return this._productGUID; }
    }

    public bool Primary
    {
      get { return this._primary; }
    }

    public C1ProductInfoAttribute(String productCode, 
      String productGUID, bool primary)
    {
      Debug.Assert(productCode.Length == 2 || productCode == null, "Invalid productCode");
      Debug.Assert(productGUID.Length == 36, "Invalid productGUID");
      _productCode = productCode;
      _productGUID = productGUID;
      _primary = primary;
    }

    public static C1ProductInfoAttribute[] GetProductInfoAttributes(
      Type type)
    {
      C1ProductInfoAttribute[] rv = null;
      // A null type means the executing assembly.
      Assembly a = type == null ? Assembly.GetExecutingAssembly() : type.Assembly;
      if (a == Assembly.GetExecutingAssembly())
      {
        rv = a.GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as 
          C1ProductInfoAttribute[];
      }
      else // may be some other copy with other keys
      {
        type = a.GetType("C1.Util.Licensing.C1ProductInfoAttribute", false);
        if (type == null) // no such type
        {
          rv = a.GetCustomAttributes(typeof(C1ProductInfoAttribute), false) as
            C1ProductInfoAttribute[];
        }
        else if (Convert.ToBase64String(a.GetName().GetPublicKeyToken()) ==
          Convert.ToBase64String(
            Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()))
        { // same keys
          // Reached only when both public key tokens give the same Base64 text; with different
          // tokens rv stays null.
          Attribute[] ats = a.GetCustomAttributes(type, false) as Attribute[];
          if (ats != null && ats.Length > 0)
          {
            try
            {
              // An entry whose code or GUID reads as null stays null in rv; a reflection failure
              // leaves rv filled only up to that point.
              rv = new C1ProductInfoAttribute[ats.Length];
              rv.Initialize(); // initialize to nulls.
              for (int i = 0; i < rv.Length; i++)
              {
                string productCode = type.GetProperty("ProductCode").
                  GetValue(ats[i], null) as String;
                string productGUID = type.GetProperty("ProductGUID").
                  GetValue(ats[i], null) as String;
                if (productCode != null && productGUID != null)
                {
                  bool primary = (bool)type.GetProperty("Primary").
                    GetValue(ats[i], null);
                  rv[i] = new C1ProductInfoAttribute(productCode, productGUID,
                    primary);
                }
              }
            }
            catch
            {
            }
          }
        }
      }
      return rv;
    }

    public static C1ProductInfoAttribute GetPrimary(Type type)
    {
      return GetPrimary(GetProductInfoAttributes(type));
    }
    /// <summary>
    /// Returns the first element with Primary set, or null for a null or empty array or one with no
    /// primary entry.
    /// </summary>
    public static C1ProductInfoAttribute GetPrimary(C1ProductInfoAttribute[] cpis)
    {
      C1ProductInfoAttribute rv = null;
      if (cpis != null && cpis.Length > 0)
      {
        foreach (C1ProductInfoAttribute cpi in cpis)
        {
          if (cpi.Primary)
          {
            rv = cpi;
            break;
          }
        }
      }
      return rv;
    }
  }
}
