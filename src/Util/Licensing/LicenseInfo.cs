/*
 * Carries the result of one license check for a type and, for unlicensed types, works out how many
 * evaluation days have passed. ProviderInfo creates these objects and reads IsValid, GetStop and
 * EvaluationDaysLeft to decide whether to show a dialog, save an evaluation key or throw.
 * EvaluationDaysElapsed caches its result in evalDaysElapsed, and ProviderInfo.ValidateRuntime may
 * also set that field directly; Int32.MaxValue there means not yet computed. GetStop is a
 * three-state latch that both the day computation and the provider write, so the order of these
 * reads changes the outcome.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;

namespace C1.Util.Licensing
{
    // License class returned from GetLicense.
    class LicenseInfo : License
    {
        // the evaluation period
        internal const int EVAL_DURATION = 30;

        /// <summary>
        /// The status and optional ProductLicense are stored as given; LicenseKey is read from the
        /// ProductLicense, so it is null when none is passed.
        /// </summary>
        internal LicenseInfo(Type type, LicenseStatus licenseStatus, ProductLicense license)
        {
            this.Type = type;
            this.LicenseStatus = licenseStatus;
            this.License = license;
        }

        internal LicenseInfo(Type type, LicenseStatus licenseStatus)
            : this(type, licenseStatus, null) { }
        internal LicenseStatus LicenseStatus { get; set; }
        internal ProductLicense License { get; set; }
        internal Type Type { get; set; }

        /// <summary>
        /// Int32.MaxValue marks a value not yet computed; EvaluationDaysElapsed returns the cached
        /// value only when it differs from this, and ValidateRuntime writes this field directly.
        /// </summary>
        internal int evalDaysElapsed = Int32.MaxValue;
        internal int EvaluationDaysElapsed
        {
            get
            {
                // A valid license reports -1, so EvaluationDaysLeft becomes 30 - (-1) = 31 and
                // never goes negative.
                if (LicenseStatus == LicenseStatus.Valid)
                    return -1;
                
                bool getStop = this.GetStop;

                DateTime today = DateTime.Today;
                DateTime licStart = DateTime.MinValue;
                // Entered while getStop is still -1 (never assigned) or already latched to 1; once
                // GetStop has been set false, later calls go straight to the per-user first-use
                // date below.
                if (getStop || this.getStop < 0) // latch if valid - .IsValid() checked twice!
                {
                    // A value set earlier by ValidateRuntime or by a previous call is returned
                    // without reading storage again.
                    if (evalDaysElapsed != Int32.MaxValue)
                        return evalDaysElapsed;

                    GetStop = false;

                    licStart = DateTime.MinValue; // storage in registry

                    bool needsToday = false;
                    string todayGUID = null;

                    C1ProductInfoAttribute[] piAttrs = C1ProductInfoAttribute.GetProductInfoAttributes(Type);

                    if (piAttrs != null && piAttrs.Length > 0)
                    {
                        DateTime latestKnownDTUtc = DateTime.MinValue;
                        string latestGUID = null;
                        // Among the non-primary product entries, the one with the newest stored
                        // UTC date becomes the evaluation start; an entry with no date but with a
                        // "today" record only sets needsToday.
                        foreach (C1ProductInfoAttribute piAttr in piAttrs)
                        {
                            if (!piAttr.Primary)
                            {
                                string PGUID = piAttr.ProductGUID.ToUpper();
                                DateTime dateTimeUtc;
                                if (DTStorage.GetUtcDateTime(PGUID, out dateTimeUtc))
                                {
                                    if (dateTimeUtc > latestKnownDTUtc)
                                    {
                                        latestKnownDTUtc = dateTimeUtc;
                                        latestGUID = PGUID;
                                    }
                                }
                                else
                                {
                                    if (!needsToday && DTStorage.GetUtcDateTime("today" + PGUID, out dateTimeUtc))
                                        needsToday = true;
                                }
                            }
                        }
                        if (latestGUID != null)
                        {
                            todayGUID = latestGUID;
                            licStart = latestKnownDTUtc;
                            GetStop = true; // semaphore - at least one of these is in the registry
                        }
                        else // believable source not found
                        {
                            // With no dated secondary entry, the primary product's stored date is
                            // used, and GetStop records whether that date exists.
                            C1ProductInfoAttribute piAttr = C1ProductInfoAttribute.GetPrimary(piAttrs);
                            if (piAttr != null)
                            {
                                latestGUID = piAttr.ProductGUID.ToUpper();
                                GetStop = DTStorage.GetUtcDateTime(latestGUID, out licStart);
                                if (GetStop)
                                    todayGUID = latestGUID;
                                if (!GetStop && !needsToday)
                                {
                                    DateTime dummyDT;
                                    needsToday = DTStorage.GetUtcDateTime("today" + latestGUID, out dummyDT);
                                }
                            }
                        }
                        // If no start date was found but some "today" record exists, GetStop is
                        // forced on while licStart is still DateTime.MinValue.
                        if (!GetStop & needsToday) // if at least someone has chimed in then stop spinning our wheels and indicate over
                            GetStop = true; // the user can not just delete the storage, by setting to true we force a 'fail'
                    }
                    // hack for too many copies per day - otherwise we default to true if one already recorded (as opposed to the first time)
                    if (GetStop)
                    {
                        // When todayGUID is null (the forced case), today becomes
                        // DateTime.MaxValue, so the elapsed count is in the millions of days and
                        // EvaluationDaysLeft is far below zero.
                        today
                            = todayGUID == null ?
                            DateTime.MaxValue :
                            DTStorage.GetCurrentUtcDateTime("today" + todayGUID, DateTime.MaxValue);
                    }
                }
                if (!GetStop)
                {
                    licStart = DateTime.Today;
                    try
                    {
                        // On a type's first call, today's date is written under a value named from
                        // the hash of the type name; later calls read that date back. Any registry
                        // error leaves licStart as today, giving zero elapsed days.
                        RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\VelteNor\UsageData");
                        if (rk != null)
                        {
                            string key = Type.ToString().GetHashCode().ToString();
                            object start = rk.GetValue(key);
                            if (start == null)
                            {
                                rk.SetValue(key, DateTime.Today.ToBinary().ToString());
                            }
                            else if (start is string)
                            {
                                licStart = DateTime.FromBinary(long.Parse((string) start));
                            }
                        }
                    }
                    catch { }
                    today = DateTime.Today;
                }
                // ReSharper disable LocalizableElement
                string sTestDate = Environment.GetEnvironmentVariable("LicenseTestDate");
                // ReSharper restore LocalizableElement
                if (sTestDate != null)
                {
                    // A LicenseTestDate environment variable that parses replaces today so that a
                    // later date can be simulated; a value that does not parse leaves today
                    // unchanged.
                    DateTime today_ = today;
                    if (DateTime.TryParse(sTestDate, out today_))
                    {
                        today = today_;
                    }
                }

                // Whole days are truncated toward zero: a start ten days and a few hours ago gives
                // 10, and EvaluationDaysLeft is then 20.
                evalDaysElapsed = (int)today.Subtract(licStart).TotalDays;
                return evalDaysElapsed;
            }
        }

        /// <summary>
        /// Saves a license key made of this object's ToString() text followed by the current UTC
        /// tick count; ValidateRuntime recognizes that prefix and counts days from the ticks. Once
        /// the evaluation has run out, the stamp is moved back 60 days so that the rebuilt count
        /// lands well past the 30-day limit.
        /// </summary>
        internal void SaveEvalRuntimeLicense(Type type)
        {
            DateTime expDT = DateTime.UtcNow;
            if (EvaluationDaysLeft < 0)
                expDT = expDT.AddDays(-2 * EVAL_DURATION);
            string expiredKey = ToString() + expDT.Ticks.ToString();
            LicenseManager.CurrentContext.SetSavedLicenseKey(type, expiredKey);
        }
        /// <summary>
        /// 30 minus the elapsed days: 12 elapsed gives 18, 31 gives -1. Each read reruns
        /// EvaluationDaysElapsed.
        /// </summary>
        internal int EvaluationDaysLeft
        {
            get { return EVAL_DURATION - EvaluationDaysElapsed; }
        }


        // turn on or off nagging:
        // context says we need to do a visual nag
        // > the nag dialog uses this property to suppress showing every standard run
        private int getStop = -1;
        /// <summary>
        /// getStop is -1 until first assigned; the getter treats -1 as false, but
        /// EvaluationDaysElapsed checks for the raw -1 to know that nothing has been decided yet.
        /// </summary>
        internal bool GetStop
        {
            get { return getStop > 0; }
            set { getStop = value ? 1 : 0; }
        }

        // we do not pre-nag because the module unload
        // ruins the nag (has our dialog or at least our tooltip).
        internal bool ShouldNag { get; set; }

        public override void Dispose()
        {
        }

        // the compiled adaptation of the LicenseKey
        public override String LicenseKey
        {
            get { return (License != null ? License.Key : null); }
        }

        internal bool IsValid
        {
            get { return LicenseStatus == LicenseStatus.Valid; }
        }

        internal bool IsExpired
        {
            get { return LicenseStatus == LicenseStatus.Expired; }
        }

        internal bool IsLocalHost { get; set; }
    }
}
