namespace PELDEBEX.Client.Config
{
    public partial class SoftPhoneConfig
    {
        // The user registry sections and value names the soft phone takes its settings from once;
        // mode, account and password are where Telephony keeps them.
        private const string HKCUsoftwarevfc = @"Software\Welvifen Vision\InfoFlo\Telephony";
        private const string Telephony = "Mode";
        private const string HKCUSoftwarePELDEBEXTelephonyProxy = @"Software\Welvifen Vision\InfoFlo\Telephony\SIP";
        private const string AccountKey = "Account";
        private const string Password = "Password";
        private const string ShowPhoneDialerWhenIncomingHKCU = "ShowPhoneDialerWhenIncoming";
        private const string ShowTaskBarNotificationWhenIncomingHKCU = "ShowTaskBarNotificationWhenIncoming";
        private const string InternationalCallPrefixOfSoftPhone = "InternationalCallPrefix";
        private const string CurrentCountryCodeOfSoftPhone = "CurrentCountryCode";
    }
}
