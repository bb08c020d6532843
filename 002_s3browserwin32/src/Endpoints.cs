/*
 * Nearly every address here passes through BuildUrl, which fills one format string with BaseUrl, a
 * section key, ClientId, LanguageSuffix and an optional tail, in that order. Properties differ
 * only in which StringTable entries they pass as section and tail, and several share a section key
 * and vary the tail. The three readonly fields are set by the static constructor before any member
 * is used. ReportUrl and ContactUrl format their own strings instead of using BuildUrl, and the
 * methods with parameters splice caller values into the tail.
 */
using System;

/// <summary>
/// Builds product web addresses. Every property is recomputed on each read, so a change in
/// LicenseActivator.IsTrial or LanguageSuffix shows up at once.
/// </summary>
public class Endpoints
{
    /// <summary>
    /// These are assigned only in the static constructor and stay fixed for the life of the
    /// process.
    /// </summary>
    public static readonly string ClientId;
    public static readonly string ProductName;
    public static readonly string BaseUrl;

    public static string LanguageSuffix
    {
        get
        {
            // The choice is made on every read from the boolean result of this call, and nothing
            // is cached.
            if (!NativeFileMethods.ad())
            {
                return StringTable.a(39113);
            }

            return StringTable.a(39117);
        }
    }

    public static string ReportUrl
    {
        get
        {
            // IsTrial is read again when the extra tail is appended, so a trial build gets both
            // the trial edition string and that tail, and a licensed one gets neither.
            string edition = LicenseActivator.IsTrial ? StringTable.a(39109) : StringTable.a(39105);

            return String.Format(StringTable.a(39128), ProductName, ClientId, edition) + (LicenseActivator.IsTrial ? StringTable.a(39138) : "");
        }
    }

    public static string ContactUrl
    {
        get
        {
            // This address skips BuildUrl, so no LanguageSuffix value is passed into it.
            string result = String.Format(StringTable.a(38915), ProductName, ClientId, BaseUrl);
            return result;
        }
    }

    public static string BuildUrl(string a, string b)
    {
        // b fills the fifth slot; an empty tail and a null one both format to nothing, because
        // String.Format renders null arguments as empty text.
        string expression = StringTable.a(38928);
        string temp_path = String.Format(expression, BaseUrl, a, ClientId, LanguageSuffix, b);

        return temp_path;
    }

    public static string HomeUrl
    {
        get
        {
            // An empty tail makes the address the section alone; most properties below follow the
            // same pattern.
            return BuildUrl(StringTable.a(38960), "");
        }
    }
    public static string AccountUrl
    {
        get
        {
            return BuildUrl(StringTable.a(38991), "");
        }
    }
    public static string LoginUrl
    {
        get
        {
            return BuildUrl(StringTable.a(38999), "");
        }
    }
    public static string LoginUrlReturn
    {
        get
        {
            // LoginUrl, LoginUrlReturn and LoginUrlAlternate share one section key and differ only
            // in the tail entry.
            return BuildUrl(StringTable.a(38999), StringTable.a(39032));
        }
    }
    public static string LoginUrlAlternate
    {
        get
        {
            return BuildUrl(StringTable.a(38999), StringTable.a(40833));
        }
    }
    public static string RegisterUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40852), "");
        }
    }
    public static string RegisterUrlReturn
    {
        get
        {
            return BuildUrl(StringTable.a(40886), "");
        }
    }
    public static string ResetPasswordUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40928), StringTable.a(40709));
        }
    }
    public static string ChangePasswordUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40748), "");
        }
    }
    public static string ProfileUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40770), "");
        }
    }
    public static string ProfileEditUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40827), "");
        }
    }
    public static string DownloadUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40595), "");
        }
    }
    public static string DownloadUrlNamed
    {
        get
        {
            // This shares its section with DownloadUrl; only the tail differs.
            return BuildUrl(StringTable.a(40595), StringTable.a(40648));
        }
    }
    public static string UploadUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40684), "");
        }
    }
    public static string SupportUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40476), "");
        }
    }
    public static string SupportUrlNamed
    {
        get
        {
            return BuildUrl(StringTable.a(40476), StringTable.a(40520));
        }
    }
    public static string FaqUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40537), "");
        }
    }
    public static string ForumUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40575), "");
        }
    }
    public static string ForumUrlNamed
    {
        get
        {
            // ForumUrl, ForumUrlNamed and ForumUrlAlternate use the same section key, so changing
            // that table entry moves all three at once.
            return BuildUrl(StringTable.a(40575), StringTable.a(40338));
        }
    }

    public static string ForumUrlAlternate
    {
        get
        {
            return BuildUrl(StringTable.a(40575), StringTable.a(40381));
        }
    }

    public static string NewsUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40411), "");
        }
    }

    public static string ErrorNotifier
    {
        get
        {
            // ErrorNotifier, NewsFeedUrlNamed and NewsArchiveUrl build on one section key, and
            // ErrorNotifier is that section with no tail.
            return BuildUrl(StringTable.a(40421), "");
        }
    }
    public static string NewsFeedUrlNamed
    {
        get
        {
            return BuildUrl(StringTable.a(40421), StringTable.a(40218));
        }
    }
    public static string NewsArchiveUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40421), StringTable.a(40212));
        }
    }

    public static string BlogUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40229), "");
        }
    }

    public static string BlogUrlNamed
    {
        get
        {
            return BuildUrl(StringTable.a(40229), StringTable.a(40282));
        }
    }

    public static string BlogUrlAlternate
    {
        get
        {
            return BuildUrl(StringTable.a(40229), StringTable.a(40273));
        }
    }

    public static string EventsUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40303), "");
        }
    }

    public static string EventsUrlNamed
    {
        get
        {
            return BuildUrl(StringTable.a(40303), StringTable.a(40078));
        }
    }

    public static string TermsUrl
    {
        get
        {
            // TermsUrl, PrivacyUrl and LicenseUrl share one section and differ only by tail; none
            // of them has a bare-section form.
            return BuildUrl(StringTable.a(40095), StringTable.a(40123));
        }
    }

    public static string PrivacyUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40095), StringTable.a(40134));
        }
    }

    public static string LicenseUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40095), StringTable.a(40160));
        }
    }

    public static string AboutUrl
    {
        get
        {
            return BuildUrl(StringTable.a(39951), StringTable.a(39952));
        }
    }

    public static string CreditsUrl
    {
        get
        {
            return BuildUrl(StringTable.a(39972), StringTable.a(40027));
        }
    }

    public static string StatusUrl
    {
        get
        {
            return BuildUrl(StringTable.a(40037), StringTable.a(33690));
        }
    }
    public static string ApiUrl
    {
        get
        {
            return BuildUrl(StringTable.a(33722), "");
        }
    }
    public static string ApiV1Url
    {
        get
        {
            // ApiV1Url, ApiV1UrlNamed, ApiV2Url, ApiV2UrlNamed and ApiV3Url share a section, and
            // ApiV1UrlNamed reuses the tail key of NewsFeedUrlNamed.
            return BuildUrl(StringTable.a(33749), StringTable.a(33778));
        }
    }

    public static string ApiV1UrlNamed
    {
        get
        {
            return BuildUrl(StringTable.a(33749), StringTable.a(40218));
        }
    }

    public static string ApiV2Url
    {
        get
        {
            return BuildUrl(StringTable.a(33749), StringTable.a(33538));
        }
    }

    public static string ApiV2UrlNamed
    {
        get
        {
            return BuildUrl(StringTable.a(33749), StringTable.a(33567));
        }
    }

    public static string ApiV3Url
    {
        get
        {
            return BuildUrl(StringTable.a(33749), StringTable.a(33571));
        }
    }

    public static string ApiStatusUrl
    {
        get
        {
            // ApiStatusUrl and ApiStatusUrlNamed share a section and differ only in tail.
            return BuildUrl(StringTable.a(33588), StringTable.a(33619));
        }
    }

    public static string ApiStatusUrlNamed
    {
        get
        {
            return BuildUrl(StringTable.a(33588), StringTable.a(33656));
        }
    }

    public static string ApiKeyUrl
    {
        get
        {
            return BuildUrl(StringTable.a(33652), "");
        }
    }

    public static string ErrorContext
    {
        get
        {
            // ErrorContext, MirrorUrlNamed, CdnUrl and CdnUrlNamed each use their own section key
            // with an empty tail, so "Named" here adds no tail.
            return BuildUrl(StringTable.a(33449), "");
        }
    }

    public static string MirrorUrlNamed
    {
        get
        {
            return BuildUrl(StringTable.a(33467), "");
        }
    }

    public static string CdnUrl
    {
        get
        {
            return BuildUrl(StringTable.a(33457), "");
        }
    }

    public static string CdnUrlNamed
    {
        get
        {
            return BuildUrl(StringTable.a(33472), "");
        }
    }

    public static string UpdateUrl
    {
        get
        {
            // The device identifier from LicenseActivator is formatted into the tail on each read,
            // so the address follows any change to that value.
            return BuildUrl(StringTable.a(33523), string.Format(StringTable.a(33311), LicenseActivator.DeviceId));
        }
    }

    public static string ForUpdateUrl(string a)
    {
        // The caller's string is appended to a fixed prefix by plain concatenation: a null
        // argument adds nothing, and no escaping is applied.
        return BuildUrl(StringTable.a(33342), StringTable.a(33352) + a);
    }

    public static string PartnerUrl
    {
        get
        {
            // A null tail yields the same address an empty one would.
            return BuildUrl(StringTable.a(33356), null);
        }
    }

    public static string PartnerUrlNamed
    {
        get
        {
            return BuildUrl(StringTable.a(33373), null);
        }
    }

    public static string AffiliateUrl
    {
        get
        {
            return BuildUrl(StringTable.a(33389), "");
        }
    }

    public static string ShopUrl
    {
        get
        {
            return BuildUrl(StringTable.a(33163), "");
        }
    }

    public static string DatedUrl(string a, string b)
    {
        // DateTime's constructor takes year, month and day in that order, and the values come from
        // the two fixed report properties. ToBinary then turns the date into a 64-bit integer that
        // includes its Unspecified Kind, so every call produces the same number.
        DateTime date_ticks = new DateTime(ReportMonthStart, ReportYearStart, 1);
        return BuildUrl(StringTable.a(33173), String.Format(StringTable.a(33207), a, b, date_ticks.ToBinary()));
    }

    public static string SearchUrl(string a, string b)
    {
        // Both caller values go into the tail unchanged, and nothing encodes them, so characters
        // that are special in addresses pass through as given.
        return BuildUrl(StringTable.a(33245), String.Format(StringTable.a(33278), a, b));
    }

    public static string ItemUrl(string a)
    {
        // One caller value is formatted into the tail the same way as in SearchUrl.
        return BuildUrl(StringTable.a(33027), String.Format(StringTable.a(33064), a));
    }

    public static string CartUrl
    {
        get
        {
            return BuildUrl(StringTable.a(33062), "");
        }
    }

    public static string CheckoutUrl
    {
        get
        {
            return BuildUrl(StringTable.a(33090), "");
        }
    }

    public static string OrdersUrl
    {
        get
        {
            return BuildUrl(StringTable.a(33105), "");
        }
    }

    public static string InvoicesUrl
    {
        get
        {
            return BuildUrl(StringTable.a(33148), "");
        }
    }

    public static string SupportTicketsUrl
    {
        get
        {
            return BuildUrl(StringTable.a(32926), "");
        }
    }

    public static string SupportTicketsUrlNamed
    {
        get
        {
            // SupportTicketsUrl and SupportTicketsUrlNamed share a section key and differ only by
            // tail.
            return BuildUrl(StringTable.a(32926), StringTable.a(32934));
        }
    }

    public static string SupportChatUrl
    {
        get
        {
            return BuildUrl(StringTable.a(32973), "");
        }
    }

    public static int ReportYearStart
    {
        get
        {
            // This is a fixed constant that DatedUrl passes as the month argument of its DateTime.
            return 8;
        }
    }

    public static int ReportMonthStart
    {
        get
        {
            // This is a fixed constant that DatedUrl passes as the year argument of its DateTime.
            return 2015;
        }
    }

    static Endpoints()
    {
        // This runs once, before the first access to any static member, and the fields must be set
        // here because BuildUrl and EventLogWriter's source name both read them.
        ClientId = StringTable.a(33000);
        ProductName = StringTable.a(32994);
        BaseUrl = StringTable.a(33023);
    }
}
