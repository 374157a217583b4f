/*
 * Derives a configuration type from the user-level one that reports the machine-wide common
 * application data folder as its special folder.
 */
using System;

namespace EvbeTor.ReusableCode.AppConfig
{
    public class ApplicationGlobalConfig : ApplicationUserConfig
    {
        public ApplicationGlobalConfig() { }

        public ApplicationGlobalConfig(string companyName, string applicationName)
            : base(companyName, applicationName)
        { }

        /// <summary>
        /// CommonApplicationData is shared by all user accounts on the machine, so each account
        /// gets the same folder.
        /// </summary>
        protected override Environment.SpecialFolder SpecialFolder
        {
            get { return Environment.SpecialFolder.CommonApplicationData; }
        }
    }
}
