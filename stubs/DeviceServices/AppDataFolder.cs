// Stand-in support (not a served library): the app data folder the device stand-ins keep their files in.
using System;
using System.IO;

namespace DeviceServices
{
    /// <summary>
    /// MELDABEX_APP_DATA when set, else the user's local application data folder + "/Meldabex".
    /// Read on every use, so a changed variable moves the files.
    /// </summary>
    public static class AppDataFolder
    {
        public static string Path
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("MELDABEX_APP_DATA");
                if (string.IsNullOrEmpty(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Meldabex");
                return path;
            }
        }
    }
}
