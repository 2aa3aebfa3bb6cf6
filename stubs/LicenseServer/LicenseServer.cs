// Stand-in for the license server that the security presenter asks (the real server cannot be had). It holds no
// license for any installation and refuses every request: no key, request, setting or date changes its answer.
using System;

namespace Ts.Authorization
{
    public enum LicenseType { None, Rental, Evaluation }

    public enum LicenseRequest { Authorization, Evaluation, Purchase, MapRenewal }

    /// <summary>What the server answers about one installation.</summary>
    public sealed class LicenseAnswer
    {
        public bool Authorized;
        public LicenseType Type;
        public bool Network;
        public int LicenseNumber;
        public int InstallationCode;
        public int DaysLeft;
        public string MapExpiryMonth;
    }

    public static class LicenseServer
    {
        /// <summary>Whether the client may update its license from the server by itself.</summary>
        public static bool AutomaticUpdate { get; set; }

        /// <summary>No license is held, so the answer is always "not authorized".</summary>
        public static LicenseAnswer Query(string productName, string version)
        {
            return new LicenseAnswer { Authorized = false, Type = LicenseType.None, InstallationCode = InstallationCode(productName, version) };
        }

        /// <summary>Every request is refused, whatever it carries.</summary>
        public static bool Request(LicenseRequest request, int installationCode, params string[] details)
        {
            return false;
        }

        /// <summary>The code that names this installation to the server: a hash of the machine, product and version.</summary>
        private static int InstallationCode(string productName, string version)
        {
            uint hash = 2166136261;
            foreach (char c in Environment.MachineName + "|" + productName + "|" + version)
                hash = (hash ^ c) * 16777619;
            return (int)(hash & 0x7fffffff);
        }
    }
}
