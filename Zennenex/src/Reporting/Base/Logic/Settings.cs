using Zennenex.Utility;

namespace Zennenex.Reporting.Base.Logic
{
    public static class Settings
    {
        private static string _connectionString;

        /// <summary>
        /// The SQL Server connection string: the appSetting "ConnectionString", unless set here.
        /// </summary>
        public static string ConnectionString
        {
            get { return _connectionString ?? ConfigFileUtility.GetStringValue("ConnectionString", null); }
            set { _connectionString = value; }
        }
    }
}
