/*
 * Decides whether a component type is licensed and, when it is not, whether to show the about
 * dialog, save an evaluation key or throw LicenseException. Validate chooses design-time or
 * run-time checking. ValidateDesigntime then reads the installed ProductLicense, while
 * ValidateRuntime looks for a saved key through SafeLicenseContext and otherwise falls back to an
 * evaluation day count. The static _nagged flag is shared by every check in the AppDomain, and
 * PersistentNagFlag limits design-time dialogs to one per day across processes. LicenseInfo
 * carries the status, the day count and the GetStop latch between these steps.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Win32;
using System.Text;

namespace C1.Util.Licensing
{
    // License Provider
    class ProviderInfo : LicenseProvider
    {
        /// <summary>
        /// Shared by every Validate call in the AppDomain; once it is true, Validate shows no
        /// further dialog, although an expired evaluation with GetStop can still throw.
        /// </summary>
        private static bool _nagged;

        /// <summary>
        /// The context and allowExceptions arguments are ignored; Validate reads
        /// LicenseManager.CurrentContext itself.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            return Validate(type, instance);
        }

        internal static LicenseInfo Validate(Type type, object instance)
        {
            return Validate(type, instance, true);
        }

        internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog)
        {
            return Validate(type, instance, showNagDialog, true);
        }

        internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog, bool useAppDomainTest)
        {
            // Callers accepted by C1AllowedCallerAttribute get a valid result without any key
            // lookup.
            if (C1AllowedCallerAttribute.IsAllowedAssembly())
            {
                Debug.WriteLine("License Caller is allowed for: " + type.FullName);
                return new LicenseInfo(type, LicenseStatus.Valid);
            }
            Debug.WriteLine("License Caller is NOT allowed for: " + type.FullName);

            // Stored in a static field, so the choice also governs IsDesignTime until the next
            // Validate call overwrites it.
            _skipDomainManagerTest = !useAppDomainTest;


            LicenseContext context = LicenseManager.CurrentContext;
            bool isDesignTime = IsDesignTime(context);
            LicenseInfo li = isDesignTime ? ValidateDesigntime(type, context) : ValidateRuntime(type, context);
            if (!li.IsValid)
            {
                // Design time was detected only through the designer's domain manager while the
                // context reports runtime; the dialog is suppressed in that case.
                if (isDesignTime && context.UsageMode == LicenseUsageMode.Runtime)
                {
                    _nagged = true; // avoid having evaluation expired dialog after a valid run time license has been instaled at design time.
                }
                // Only used outside design time; the instance's request URL decides whether this
                // is a local web host.
                if (!isDesignTime && IsLocalHost(instance))
                {
                    _nagged = true; // avoid localhost website (typically debug) showing license popup at runtime
                    li.IsLocalHost = true;
                }

                if (!isDesignTime && !_nagged)
                {
                    // special hack to address tech support problems - if there is no runtime key but the rundesign key exists,
                    // use control designtime validity as runtime.
                    // This setting allows one to avoid all license issues while simply running the app configured via the installer.
                    try
                    {
                        // The presence of this machine-wide key alone turns on the fallback; a
                        // valid installed design-time license then suppresses the dialog for this
                        // run, although li itself stays invalid.
                        string regPath = @"Software\VelteNor\RuntimeLicenseCheck";
                        using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(regPath, false))
                        {
                            if (rk != null)
                            {
                                LicenseInfo designInfo = ValidateDesigntime(type, context);
                                if (designInfo.IsValid)
                                    _nagged = true;
                            }
                        }
                    }
                    catch { }
                }
            }
            if (!li.IsValid)
            {
                if (!_nagged)
                {
                    if (showNagDialog && Environment.UserInteractive)
                    {
                        try
                        {
                            // Set before the dialog opens, so other Validate calls made while it
                            // is showing skip the dialog.
                            _nagged = true;
                            Nag(type, li, isDesignTime);
                        }
                        catch (Exception e)
                        {
                            // respect lic file info
                            if (li.GetStop && e is LicenseException)
                            {
                                // A LicenseException from Nag propagates only when GetStop is set;
                                // any other failure clears _nagged so that the block below runs
                                // instead.
                                _nagged = false;
                                throw e;
                            }
                            _nagged = false; // test not in the gac? give him another chance
                        }
                    }
                    if (!_nagged)
                    {
                        // Reached when no dialog was shown (not interactive, showNagDialog false,
                        // or Nag failed); ShouldNag tells the caller to show the dialog later.
                        li.ShouldNag = true;
                        _nagged = true;
                        // At design time, a latched GetStop saves an evaluation key into the
                        // context so that the built application carries it to runtime.
                        if (isDesignTime && (li.EvaluationDaysLeft < 0 || li.GetStop))
                            if (li.GetStop)
                                li.SaveEvalRuntimeLicense(type);
                        // At runtime, an expired evaluation with GetStop throws instead of showing
                        // anything; for example, 35 elapsed days leave -5.
                        if (!isDesignTime && li.EvaluationDaysLeft < 0 && li.GetStop)
                            throw new LicenseException(li.Type); // in the gac we cannot nag, but we can throw
                    }
                }
                else if (li.EvaluationDaysLeft < 0 || li.GetStop)
                {
                    // always use OLD value of _nagged!!
                    // a scenario where this is here - test in design-time, and then a different assembly reference on the same machine (adding server explorer) will
                    // generate a designtime key.  returning to the first assembly results in an unlicensed state at runtime without this block.
                    if (isDesignTime && li.GetStop)
                        li.SaveEvalRuntimeLicense(type);
                    // Uses the state set before this call: a process that has already nagged still
                    // saves keys and throws for an expired, latched evaluation of another type.
                    if (li.EvaluationDaysLeft < 0 && li.GetStop)
                        throw new LicenseException(li.Type); // in the gac we cannot nag, but we can throw
                }
            }

            // The result is returned even when invalid; callers read ShouldNag, IsLocalHost and
            // EvaluationDaysLeft from it.
            return li;
        }

        /// <summary>
        /// Breaks into an attached debugger, or asks for one to be attached when none is.
        /// </summary>
        internal static void _doBreak()
        {
            if (Debugger.IsAttached)
                Debugger.Break();
            else
                Debugger.Launch();
        }

        internal static void Nag(Type type, LicenseInfo li, bool designTime)
        {
            int left = li.EvaluationDaysLeft;
            // The once-a-day limit applies only while more than Count days remain: with GetStop
            // set, 3 days left gives 3 > 5, which is false, so the dialog shows again; without
            // GetStop, only 0 or fewer days left bypass the limit.
            int Count = li.GetStop ? 5 : 0;
            PersistentNagFlag pnf = new PersistentNagFlag(type);
            if (left > Count && pnf.AlreadyNaggedToday()) // no nag on positive unless last day, or bad key
            {
                return; // only 1 time a day - use a registry stored flag for this
            }
            // The dialog is shown before any exception, so the user sees the message even when a
            // throw follows.
            ShowAboutBox(type, li, designTime);
            // normal license expiration should not throw - message suffices
            if (li != null && !li.IsValid && li.GetStop)
            {
                // Design time persists the evaluation key and throws once the license is expired
                // or no days remain; runtime only throws.
                if (designTime)
                {
                    li.SaveEvalRuntimeLicense(type);
                    if (li.IsExpired || li.EvaluationDaysLeft <= 0)
                        throw new LicenseException(li.Type);
                }
                else
                {
                    // at run-time never persist
                    if (li.EvaluationDaysLeft <= 0)
                        throw new LicenseException(li.Type);
                }
            }
            // set flag for today only if we made it here.
            // We will reset next day so that it nags again (all day or once) - every run time or once a day at design time
            if (designTime)
            {
                // Only design-time runs record the daily flag, so later design-time checks that
                // day skip the dialog.
                pnf.SetNagFlag();
            }
        }

        // called from the the Product License (interop from license utility)
        internal static LicenseInfo Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
        {
            // Only assemblies carrying an attribute named C1ProductInfoAttribute may use this
            // overload; all other callers get Unlicensed.
            if (!IsC1Assembly(callingAsm))
            {
                return new LicenseInfo(type, LicenseStatus.Unlicensed);
            }
            try
            {
                ProductLicense product = new ProductLicense();
                product.RuntimeKey = runtimeKey;
                Assembly typeAssembly = type.Assembly;
                foreach (C1ProductInfoAttribute piAttr in typeAssembly.GetCustomAttributes(typeof(C1ProductInfoAttribute), true))
                {
                    // The key is accepted only when its ProductCode matches a product attribute on
                    // the type's own assembly; any exception while reading the key yields
                    // Unlicensed.
                    if (piAttr.ProductCode == product.ProductCode)
                    {
                        return new LicenseInfo(type, LicenseStatus.Valid, product);
                    }
                }
            }
            catch { }
            return new LicenseInfo(type, LicenseStatus.Unlicensed);
        }

        internal static LicenseInfo ValidateDesigntime(Type type, LicenseContext context)
        {
            ProductLicense license = ProductLicense.GetInstalledLicense(type);
            if (license == null)
                return new LicenseInfo(type, LicenseStatus.Unlicensed);
            else if (license.IsExpired)
                return new LicenseInfo(type, LicenseStatus.Expired, license); // giving expiration as separate from a failure to validate

            // Storing the runtime key in the context lets the design-time license be saved as the
            // runtime key for the built application.
            if (context != null)  // embedded design time license
            {
                context.SetSavedLicenseKey(type, license.RuntimeKey);
            }
            return new LicenseInfo(type, LicenseStatus.Valid, license);
        }

        internal static LicenseInfo ValidateRuntime(Type type, LicenseContext context)
        {
            // The entry assembly is tried first, then each other non-dynamic loaded assembly in
            // reverse of GetAssemblies order, stopping at the first key found.
            Assembly ea = Assembly.GetEntryAssembly();
            string str = SafeLicenseContext.GetSavedLicenseKey(context, type, ea);
            if (str == null)
            {
                Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
                Array.Reverse(asms);
                foreach (Assembly asm in asms)
                {
                    if (!IsDynamicAssembly(asm))
                    {
                        str = SafeLicenseContext.GetSavedLicenseKey(context, type, asm);
                        if (str != null) break;
                    }
                }
            }
            // With no key, evaluation days are counted from the entry executable's last write
            // time; Duration() makes the difference positive even for a file time in the future.
            // For example, a file written 40 days ago gives 40 elapsed days, -10 left, and a
            // latched GetStop.
            if (str == null) // either product runtime missing (interop or missing license), or evaluation
            {
                LicenseInfo li = new LicenseInfo(type, LicenseStatus.Unlicensed);
                if (ea != null)
                {
                    try
                    {
                        if (ea.Location != null && File.Exists(ea.Location))
                        {
                            DateTime aDT = File.GetLastWriteTimeUtc(ea.Location);
                            DateTime bDT = DateTime.UtcNow;
                            // ReSharper disable LocalizableElement
                            string sTestDate = Environment.GetEnvironmentVariable("LicenseTestDate");
                            // ReSharper restore LocalizableElement
                            if (sTestDate != null && sTestDate.Length > 0)
                            {
                                DateTime bDT_ = DateTime.MinValue;
                                if (DateTime.TryParse(sTestDate, out bDT_))
                                {
                                    bDT = bDT_;
                                }
                            }
                            TimeSpan ts = bDT.Subtract(aDT).Duration();
                            // Setting evalDaysElapsed here makes EvaluationDaysElapsed return this
                            // number instead of reading storage.
                            li.evalDaysElapsed = ts.Days;
                            if (li.EvaluationDaysLeft < 0)
                                li.GetStop = true;
                        }
                    }
                    catch { }
                }
                return li;
            }
            // If building a ProductLicense from the key throws, the key is then tested below as an
            // evaluation key.
            try // localization of license file, we may have corruption
            {
                ProductLicense license = new ProductLicense();
                license.RuntimeKey = str;
                return new LicenseInfo(type, LicenseStatus.Valid, license);
            }
            catch { }

            LicenseInfo evalLI = new LicenseInfo(type, LicenseStatus.Unlicensed);
            // Keys written by SaveEvalRuntimeLicense start with the LicenseInfo type text and end
            // with a tick count; GetStop is latched for them.
            if (str.StartsWith(evalLI.ToString()))
            {
                evalLI.GetStop = true; // too many copies - force   - for this version
                // Int32.MaxValue is also the not-computed marker, so if the suffix does not parse,
                // EvaluationDaysElapsed recomputes from storage with GetStop already true.
                evalLI.evalDaysElapsed = Int32.MaxValue; // damaged/damaging assumption
                string fp = str.Substring(evalLI.ToString().Length);
                long lValue = 0;
                if (Int64.TryParse(fp, out lValue))
                {
                    DateTime bDT = DateTime.UtcNow;

                    // ReSharper disable LocalizableElement
                    string sTestDate = Environment.GetEnvironmentVariable("LicenseTestDate");
                    // ReSharper restore LocalizableElement
                    if (sTestDate != null && sTestDate.Length > 0)
                    {
                        DateTime bDT_ = DateTime.MinValue;
                        if (DateTime.TryParse(sTestDate, out bDT_))
                        {
                            bDT = bDT_;
                        }
                    }
                    // The tick count from SaveEvalRuntimeLicense is turned back into a date;
                    // because an expired stamp was moved back 60 days, it yields at least 60
                    // elapsed days.
                    TimeSpan ts = bDT.Subtract(DateTime.FromBinary(lValue));
                    evalLI.evalDaysElapsed = ts.Duration().Days;
                }
            }
            return evalLI;
        }

        // show the AboutBox from a component's context menu
        [Obfuscation(Exclude = true)]
        internal static void ShowAboutBox(object instance)
        {
            // find the most derived non-Object Type; typically closer to user's control
            Type type = GetC1Type(instance);
            // Nothing is shown when no type in the instance's inheritance chain comes from a
            // qualifying assembly.
            if (type != (Type)null)
            {
                ShowAboutBox(type, null);
            }
        }

        private static void ShowAboutBox(Type type, LicenseInfo licInfo)
        {
            using (AboutForm af = new AboutForm(type, licInfo))
            {
                af.ShowDialog();
            }
        }
        internal static void ShowAboutBox(Type type, LicenseInfo licInfo, bool designTime)
        {
            using (AboutForm af = new AboutForm(type, licInfo, designTime))
            {
                af.ShowDialog();
            }
        }

        /// <summary>
        /// Walks from the instance's runtime type through its base classes and returns the first
        /// one whose assembly qualifies, stopping before object.
        /// </summary>
        internal static Type GetC1Type(object instance)
        {
            // find the most derived non-Object Type; typically closer to user's control
            Type type = instance.GetType();
            for (; type != (Type)null; type = type.BaseType)
            {
                if (type == typeof(object))
                    break;
                if (IsC1Assembly(type.Assembly))
                    return type;
            }
            return null;
        }

        /// <summary>
        /// The attribute is matched by its simple type name only, so an attribute class of that
        /// name in any namespace counts.
        /// </summary>
        private static bool IsC1Assembly(Assembly asm)
        {
            const string cpaName = "C1ProductInfoAttribute";
            foreach (Attribute attr in asm.GetCustomAttributes(false))
            {
                Type atype = attr.GetType();
                if (atype.Name == cpaName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Follows Context, then Request, then Url by reflection, including non-public members. A
        /// missing property leaves obj unchanged, so the next name is looked up on the same object;
        /// any exception gives false.
        /// </summary>
        private static bool IsLocalHost(object obj)
        {
            try
            {
                BindingFlags bindingFlags =
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                string[] mbrs = "Context.Request.Url".Split(new char[] { '.' });
                foreach (string mbr in mbrs)
                {
                    if (obj != null)
                    {
                        PropertyInfo pi = obj.GetType().GetProperty(mbr, bindingFlags);
                        if (pi != (PropertyInfo)null)
                        {
                            obj = pi.GetValue(obj, null);
                        }
                    }
                }
                if (obj != null)
                {
                    String uri = obj.ToString();
                    // Only an http URL whose host text begins with localhost matches; case is
                    // ignored.
                    return uri.StartsWith("http://localhost", StringComparison.OrdinalIgnoreCase);
                }
            }
            catch { }
            return false;
        }

        private static bool IsDesignTime(LicenseContext context)
        {
            // The context's usage mode alone decides unless the domain-manager test is enabled, in
            // which case a designer host also counts as design time.
            return context.UsageMode == LicenseUsageMode.Designtime ||
                (!_skipDomainManagerTest && _isMsIdeDomainManager());
        }

        // more reliable method for designtime in VS.NET 2005 and 2008
        private static bool _skipDomainManagerTest = false;
        /// <summary>
        /// Compares the text of the AppDomainManager against the domain-manager names of designer
        /// hosts; an exception switches the test off until the next Validate call resets
        /// _skipDomainManagerTest.
        /// </summary>
        private static bool _isMsIdeDomainManager()
        {
            try
            {
                if (Environment.Version.Major >= 2)
                {
                    AppDomainManager dm = AppDomain.CurrentDomain.DomainManager;
                    if (dm != null)
                    {
                        string fn = dm.ToString();
                        return
                            (fn.StartsWith("Microsoft.VisualStudio.") && fn.EndsWith(".VsAppDomainManager")) ||
                            fn == "Microsoft.Expression.DesignHost.Isolation.Primitives.ProcessAppDomainManager";
                    }
                }
            }
            catch
            {
                _skipDomainManagerTest = true;
            }
            return false;
        }

        /// <summary>
        /// Both AssemblyBuilder and the runtime's internal builder type count as dynamic; callers
        /// skip these assemblies before reading their resources or code bases.
        /// </summary>
        internal static bool IsDynamicAssembly(Assembly asm)
        {
            if (asm is AssemblyBuilder)
                return true;
            return asm.GetType().FullName == "System.Reflection.Emit.InternalAssemblyBuilder";
        }

        private static int ComputeHash(string strval)
        {
            // Null or empty text hashes to 0; any other text is hashed over its UTF-8 bytes.
            if (string.IsNullOrEmpty(strval))
                return 0;
            return ComputeHash(Encoding.UTF8.GetBytes(strval));
        }

        private static int ComputeHash(byte[] val)
        {
            // Each byte is added and then mixed by shifts and XORs in a uint that wraps in the
            // default unchecked context; a final mix spreads the bits, and the cast to int may
            // give a negative number whose ToString carries a minus sign.
            uint hash = 0;
            foreach (byte b in val)
            {
                hash += b;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash << 11;
            hash += hash << 15;
            return (int)hash;
        }

        /// <summary>
        /// Remembers, per type and per day, that the dialog was shown: within the process through
        /// the string intern pool, and across processes through a per-user registry value.
        /// </summary>
        class PersistentNagFlag
        {
            private const string usageKey = @"Software\VelteNor\UsageData";

            bool internPersisted = false;
            bool registryPersisted = false;
            string entry = null;
            string value = null;
            string intern = null;

            internal PersistentNagFlag(Type type, string unique = null)
            {
                // entry names the registry value from a hash of the type's assembly-qualified name
                // and the optional unique suffix; value is a hash of today's date, so on a new day
                // the stored value no longer matches.
                entry = ComputeHash(string.Format("nag_{0}", type.AssemblyQualifiedName)+(unique != null ? unique : "")).ToString();
                value = ComputeHash(DateTime.Today.ToBinary().ToString()).ToString();
                intern = entry + value;
            }

            internal bool AlreadyNaggedToday()
            {
                bool already = false;
                try
                {
                    // String.IsInterned returns a string only if equal text was interned earlier
                    // in this process, which SetNagFlag does.
                    already = internPersisted = !String.IsNullOrEmpty(String.IsInterned(intern));
                    if (!already) // second step
                    {
                        using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(usageKey, false))
                        {
                            if (rk != null)
                            {
                                string testValue = rk.GetValue(entry) as string;
                                // A registry value equal to today's hash also counts; a missing or
                                // different value means not yet shown today, and registry errors
                                // give false.
                                already = registryPersisted = testValue == value;
                            }
                        }
                    }
                }
                catch { }
                return already;
            }

            internal void SetNagFlag()
            {
                // Skipped when the interned copy was already found; otherwise the text is interned
                // and the registry value is written only if it differs, with registry errors
                // ignored.
                if (!internPersisted)
                {
                    String.Intern(intern);
                    if (!registryPersisted) // second step
                    {
                        try
                        {
                            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(usageKey))
                            {
                                if (rk.GetValue(entry) as string != value)
                                    rk.SetValue(entry, value);
                                registryPersisted = true;
                            }
                        }
                        catch { }
                    }
                }
            }
        }
    }
}
