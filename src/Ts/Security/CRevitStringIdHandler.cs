/*
 * Casts the integer id passed to ConvertStringId to SecurityStringId and switches on it to pick
 * the matching localized string from the program's Resources.
 */
using System;
using TS.Properties;

namespace Ts.Security
{
    /// <summary>
    /// Turns the security core's string ids into the program's resource text; an id it does not
    /// know gives an empty text.
    /// </summary>
    public class CRevitStringIdHandler : IStringIdHandler
    {
        public override string ConvertStringId(int origId)
        {
            // The cast does no range check, so any integer outside the nine listed cases,
            // including values not defined in SecurityStringId, reaches default.
            switch ((SecurityStringId)origId)
            {
                case SecurityStringId.ProductName: return Resources.SECURITY_PRODUCT_NAME;
                case SecurityStringId.Platform: return Resources.SECURITY_PLATFORM;
                case SecurityStringId.NotAuthorized: return Resources.SECURITY_NOT_AUTHORIZED;
                case SecurityStringId.RequestRefused: return Resources.SECURITY_REQUEST_REFUSED;
                case SecurityStringId.EvaluationRefused: return Resources.SECURITY_EVALUATION_REFUSED;
                case SecurityStringId.PurchaseRefused: return Resources.SECURITY_PURCHASE_REFUSED;
                case SecurityStringId.MapRenewalRefused: return Resources.SECURITY_MAP_RENEWAL_REFUSED;
                case SecurityStringId.AuthorizationHelp: return Resources.SECURITY_AUTHORIZATION_HELP;
                case SecurityStringId.RequestAuthHelp: return Resources.SECURITY_REQUEST_AUTH_HELP;
                // An empty string rather than null means callers can use the result as text
                // without checking it.
                default: return "";
            }
        }
    }
}
