/*
 * Checks a demo license kept in the local machine registry and keeps a trial from running past its
 * end date. isDemo reads an encoded expiry date from one registry subkey and an encoded
 * last-startup date from another. It rejects a trial that is absent, expired or whose clock was
 * set back, then writes today's date back as the new last startup. Both values share one text
 * form: five GUID-like groups, where groups two to four start with a two-digit year, month and
 * day. Each of those numbers is offset by 17 and by the first hex digit of group one.
 */
using System;
using PortalBuilder.Base;
using Microsoft.Win32;
using PortalBuilderTV_Demo_Licence_Generator;


namespace PortalBuilder.License.DemoLicenseService
{
    enum ShowMsgTypeEnum
    {
        MESSAGE_BOX = 0,
        EVENT_LOG = 1,
        NONE = 2
    }



    /// <summary>
    /// service checking the demo license stored in registry
    /// </summary>
    class DemoLicenseService : AbstractService
    {

        /// <summary>
        /// Service Controller constructor.
        /// </summary>
        public DemoLicenseService()
        {
        }

        #region ILicenseService Members


        /// <summary>
        /// Returns true only while the trial is stored and unexpired, the clock is not behind the
        /// recorded last startup, and at least one whole day is left. msgTitle stays empty on the
        /// early exits and gets the days-left suffix otherwise.
        /// </summary>
        public bool isDemo(Base.License.LicenseRequstAtribute licenseReqAtribute, out string msgTitle)
        {
            bool retvalue = false;

            msgTitle = "";


            DateTime DemoExpiationData = GetAppDemoDate(licenseReqAtribute); // data vypršania platnosti z registru

            // A missing or unreadable value comes back as DateTime.MaxValue, so the clock check
            // below rejects the trial instead of skipping it.
            DateTime LastAppStartupTime = GetAppLastStartupDate(licenseReqAtribute); // najvyšší dátum posledného spúšťania aplikácie 

            if (DemoExpiationData == DateTime.MinValue)
            {
                return false;

            }

            DateTime currentDate = DateTime.Now; //  ' aktuálny dátum

            if (DemoExpiationData < currentDate) // čas skončenia platnosti vypršal
            {
                return false;
            }


            // The stored last startup has only a date (midnight), so a later start on the same day
            // still passes; only a clock set back before that day is caught.
            if (LastAppStartupTime > currentDate) // manipulácia s hodinami
            {
                return false;
            }


            // Written only after the checks pass, so a rejected start never moves the recorded
            // date.
            SetDateFromLastStart(licenseReqAtribute); // ulož aktuálne dáta LST 

            retvalue = true;

            System.TimeSpan diff = DemoExpiationData.Subtract(currentDate);
            // diff.Days counts whole days, so 36 hours left gives 1 and true, while 20 hours left
            // gives 0, false, and the title " - Demo, 0 days left.".
            int dnows = Math.Max(0, diff.Days);
            if (dnows == 0)
            {
                retvalue = false;
            }
            msgTitle = string.Format(" - Demo, {0} days left.", Math.Max(0, diff.Days));

            return retvalue;
        }

        /// <summary>
        /// /// Výtiahne z demo licencie demo verziu aplikácie 
        /// </summary>
        private DateTime DateFromDemoString(string License)
        {

            int DemoYear = 1900;
            int DemoMonth = 1;
            int DemoDay = 1;

            DateTime mLic = DateTime.MinValue;

            try
            {


                // Expects exactly five dash-separated groups; any other shape throws, and the
                // catch turns it into MinValue.
                string[] Buff = License.Split('-');

                if (Buff == null)
                {
                    throw new Exception();
                }

                if (Buff.Length != 5)
                {
                    throw new Exception();
                }

                string strReg = Buff[0].Substring(0, 1);

                // This hex digit (0 to 15) is the per-string shift that DateToDemoString added to
                // all three date parts.
                int iReg = int.Parse(strReg, System.Globalization.NumberStyles.AllowHexSpecifier);  //  náhodné číslo , z úvodneho radu 

                // Example with shift 10: year group "52" gives 52 - 17 - 10 = 25 years past 2000,
                // and month group "30" gives 30 - 17 - 10 = 3.
                DemoYear = int.Parse(Buff[1].Substring(0, 2)) - 17 + 2000;
                DemoMonth = int.Parse(Buff[2].Substring(0, 2)) - 17;
                DemoDay = int.Parse(Buff[3].Substring(0, 2)) - 17;

                DemoYear -= iReg;
                DemoMonth -= iReg;
                DemoDay -= iReg;

                // An out-of-range month or day makes the constructor throw, which becomes
                // MinValue, the "no date" marker that callers test for.
                mLic = new DateTime(DemoYear, DemoMonth, DemoDay);
            }
            catch (Exception)
            {

                mLic = DateTime.MinValue;
            }

            return mLic;


        }

        private string DateToDemoString(System.DateTime date)
        {

            // Only the calendar date is encoded, so the time of day is lost on decoding.
            int demoYear = date.Year;
            int demoMonth = date.Month;
            int demoDay = date.Day;

            demoYear -= 2000;
            demoYear += 17;
            demoMonth += 17;
            demoDay += 17;

            // A fresh GUID supplies both the random shift and the filler characters, so the same
            // date encodes differently on each call.
            System.Guid gui = Guid.NewGuid();

            string[] Buff = gui.ToString().Split('-');


            string strReg = Buff[0].Substring(0, 1);
            int iReg = int.Parse(strReg, System.Globalization.NumberStyles.AllowHexSpecifier); // náhodné číslo , z úvodneho radu 

            demoYear += iReg;
            demoMonth += iReg;
            demoDay += iReg;

            string Polozka1 = Buff[1];
            // Puts the two-digit encoded number over the group's first two characters; for year
            // 25, month 3 and shift 10 these are "52" and "30".
            Polozka1 = Polozka1.Replace(Polozka1.Substring(0, 2), string.Format("{0:D2}", demoYear));

            string Polozka2 = Buff[2];
            Polozka2 = Polozka2.Replace(Polozka2.Substring(0, 2), string.Format("{0:D2}", demoMonth));

            string Polozka3 = Buff[3];
            Polozka3 = Polozka3.Replace(Polozka3.Substring(0, 2), string.Format("{0:D2}", demoDay));



            // Rejoins the groups in their original order so that DateFromDemoString's five-group
            // split and positional reads line up.
            return string.Format("{0}-{1}-{2}-{3}-{4}", Buff[0], Polozka1, Polozka2, Polozka3, Buff[4]);

        }

        // <summary>
        // Získa dátum vypršania demo licencie z registrov
        // </summary>
        // <param name="licenseReqAtribute"></param>
        // <returns></returns>
        private System.DateTime GetAppDemoDate(Base.License.LicenseRequstAtribute licenseReqAtribute)
        {

            Microsoft.Win32.RegistryKey currentLM_Key = null;
            Microsoft.Win32.RegistryKey nowKey = null;

            DateTime DemoDate = DateTime.MinValue;

            try
            {

                currentLM_Key = Registry.LocalMachine;

                // Opening under HKEY_LOCAL_MACHINE with write access can throw without enough
                // rights; any exception here yields MinValue.
                nowKey = currentLM_Key.OpenSubKey(@"Software\" + CRegistered.REGISTERED, true);

                if (currentLM_Key == null)
                {

                    throw new Exception();

                }

                // The value name is the request's DemoID, so each product has its own expiry
                // entry; a missing value reads as empty and counts as no trial.
                string DemoLicense = (string)nowKey.GetValue(licenseReqAtribute.DemoID, String.Empty);

                if (DemoLicense == String.Empty)
                {

                    throw new Exception();

                }

                DemoDate = DateFromDemoString(DemoLicense);

            }
            catch (Exception)
            {
                DemoDate = DateTime.MinValue;
            }
            finally
            {

                if (currentLM_Key != null)
                {
                    currentLM_Key.Close();
                }

                if (nowKey != null)
                {
                    nowKey.Close();
                }

            }

            return DemoDate;
        }

        /// <summary>
        /// Získá poslední čas daného sestavení programu z registrů...
        /// </summary>
        /// <returns></returns>
        private DateTime GetAppLastStartupDate(Base.License.LicenseRequstAtribute licenseReqAtribute)
        {

            Microsoft.Win32.RegistryKey currentLM_Key = null;
            Microsoft.Win32.RegistryKey nowKey = null;


            // Defaults to MaxValue, which isDemo reads as a clock rollback, so every failure below
            // rejects the trial.
            DateTime lastAppStartupDate = DateTime.MaxValue;

            try
            {

                currentLM_Key = Registry.LocalMachine;

                nowKey = currentLM_Key.OpenSubKey(@"Software\" + CLST.LST, true);

                if (currentLM_Key == null)
                {
                    throw new Exception();
                }

                string LST = (string)nowKey.GetValue(licenseReqAtribute.LstID, string.Empty);

                if (LST == string.Empty)
                {
                    throw new Exception();
                }

                // A first-run marker counts as starting now, so the first check passes before any
                // real date has been stored.
                if (LST == PortalBuilderTV_Demo_Licence_Generator.CLST.LST_FIRSTTIMEVALUE)
                {
                    lastAppStartupDate = DateTime.Now; // dnesná hodota 
                }
                else
                {

                    lastAppStartupDate = DateFromDemoString(LST);

                }

                // An undecodable stored date is treated like a missing one.
                if (lastAppStartupDate == DateTime.MinValue)
                {
                    lastAppStartupDate = DateTime.MaxValue;
                }



            }
            catch (Exception)
            {
                lastAppStartupDate = DateTime.MaxValue;

            }
            finally
            {

                if (currentLM_Key != null)
                {
                    currentLM_Key.Close();
                }

                if (nowKey != null)
                {
                    nowKey.Close();
                }

            }

            return lastAppStartupDate;
        }




        // '------------------------------
        // ' Uloží aktuálny dátum do registrov
        // '------------------------------
        private void SetDateFromLastStart(Base.License.LicenseRequstAtribute licenseReqAtribute)
        {

            Microsoft.Win32.RegistryKey currentLM_Key = null;
            Microsoft.Win32.RegistryKey nowKey = null;

            DateTime now = DateTime.Now; // aktuálny dátum

            // Failures are swallowed, so the start still succeeds when the date cannot be
            // recorded.
            try
            {

                currentLM_Key = Registry.LocalMachine;

                nowKey = currentLM_Key.OpenSubKey(@"Software\" + CLST.LST, true);

                if (currentLM_Key == null)
                {
                    throw new Exception();
                }


                // Stores today's date in the same encoded form under the request's LstID, for the
                // next isDemo call to compare against.
                string LST = DateToDemoString(now);

                nowKey.SetValue(licenseReqAtribute.LstID, LST);

            }
            catch (Exception)
            {
            }
            finally
            {

                if (currentLM_Key != null)
                {
                    currentLM_Key.Close();
                }

                if (nowKey != null)
                {
                    nowKey.Close();
                }

            }

        }

        #endregion



    }
}
