/*
 * Assembles the application's display and message text from strings that StringTable decodes by
 * number. Most members are read-only properties that rebuild their text on every get. Each one
 * passes a decoded page string and an optional suffix to BuildMessage, which merges them with
 * ProductFolder, ProductVersion and PlatformSuffix through one decoded format. DetailsText and
 * SummaryText format the name and version directly, and the Build methods also take values from
 * the caller. The three static readonly fields are decoded once, when the type initializes, so
 * every message shares the same name, version and folder.
 */
using System;

public class AppStrings
{
	public static string PlatformSuffix
	{

		get
        {

            // Nothing is cached, so NativeFileApi is asked again on each get, and that includes
            // every BuildMessage call, which reads this property.
            if (NativeFileApi.Is64BitOperatingSystem())
            {
                return StringTable.Decode(37532);
            }
            else
            {
                return StringTable.Decode(37520);
            }
		}
	}

    public static string DetailsText
	{
		get
        {
			// The trial flag is read here and again on the next line. For a trial, a further
			// decoded text is appended after the formatted part; a full licence appends nothing.
			string text = (LicenseActivator.IsTrial) ? StringTable.Decode(37508) : StringTable.Decode(37528);
			return string.Format(StringTable.Decode(37507), ProductName, ProductVersion, text) + ((LicenseActivator.IsTrial) ? StringTable.Decode(37561) : "");
		}
	}

	public static string SummaryText
	{
		get
		{
			// Fills a decoded format with name, version and folder only; unlike BuildMessage it
			// adds no page or platform suffix.
			return string.Format(StringTable.Decode(37598), ProductName, ProductVersion, ProductFolder);
		}
	}

    /// <summary>
    /// Every MessageNN property and every Build helper ends here. The decoded format receives
    /// ProductFolder as argument 0, page as 1, ProductVersion as 2, PlatformSuffix as 3 and suffix
    /// as 4. A null suffix, as Message50 and Message51 pass, prints the same as an empty one,
    /// because string.Format writes nothing for a null argument. If the decoded format names an
    /// index above 4, string.Format throws FormatException.
    /// </summary>
    public static string BuildMessage(string page, string suffix)
    {
        return string.Format(StringTable.Decode(37579), ProductFolder, page, ProductVersion, PlatformSuffix, suffix);
    }

	/// <summary>
	/// Each numbered property pairs a decoded page with an empty suffix or a second decoded string.
	/// Several share one page and differ only in suffix; for example, Message03 to Message05 all
	/// use the same page.
	/// </summary>
	public static string Message01
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(37611), "");
		}
	}

	public static string Message02
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38162), "");
		}
	}

	public static string Message03
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38154), "");
		}
	}

	public static string Message04
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38154), StringTable.Decode(38179));
		}
	}

	public static string Message05
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38154), StringTable.Decode(38232));
		}
	}

	public static string Message06
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38263), "");
		}
	}

	public static string Message07
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38293), "");
		}
	}

	public static string Message08
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38331), StringTable.Decode(38340));
		}
	}

	public static string Message09
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38399), "");
		}
	}

	public static string Message10
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(37913), "");
		}
	}

	public static string Message11
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(37926), "");
		}
	}

	public static string Message12
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(37966), "");
		}
	}

	public static string Message13
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(37966), StringTable.Decode(38035));
		}
	}

    public static string Message14
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38079), "");
		}
	}

    public static string Message15
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38095), "");
		}
	}

    public static string Message16
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38095), StringTable.Decode(38675));
		}
	}

    public static string Message17
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38656), "");
		}
	}

    public static string Message18
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38690), "");
		}
	}

    public static string Message19
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38690), StringTable.Decode(38729));
		}
	}

    public static string Message20
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38690), StringTable.Decode(38764));
		}
	}

    public static string Message21
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38790), "");
		}
	}

	/// <summary>
	/// Built like the numbered messages; Message23 and Message24 reuse its page with two different
	/// suffixes.
	/// </summary>
	public static string FallbackLogger
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38820), "");
		}
	}

	public static string Message23
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38820), StringTable.Decode(38849));
		}
	}

	public static string Message24
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38820), StringTable.Decode(38903));
		}
	}

	public static string Message25
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38884), "");
		}
	}

	public static string Message26
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38884), StringTable.Decode(38401));
		}
	}

	public static string Message27
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38884), StringTable.Decode(38408));
		}
	}

	public static string Message28
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38450), "");
		}
	}

	public static string Message29
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38450), StringTable.Decode(38493));
		}
	}

	public static string Message30
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38466), StringTable.Decode(38502));
		}
	}

	public static string Message31
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38466), StringTable.Decode(38533));
		}
	}

	public static string Message32
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38466), StringTable.Decode(38587));
		}
	}

	public static string Message33
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38610), StringTable.Decode(38603));
		}
	}

	public static string Message34
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(38631), StringTable.Decode(35078));
		}
	}

	public static string Message35
	{
        get
        {
            return AppStrings.BuildMessage(StringTable.Decode(35108), StringTable.Decode(35137));
        }
    }

    public static string Message36
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35169), "");
		}
	}

	public static string Message37
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35252), StringTable.Decode(35241));
		}
	}

	public static string Message38
	{
		get
		{
			// Reuses the suffix decoded for Message23, so the same suffix text appears under two
			// different pages.
			return AppStrings.BuildMessage(StringTable.Decode(35252), StringTable.Decode(38849));
		}
	}

	public static string Message39
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35252), StringTable.Decode(35289));
		}
	}

	public static string Message40
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35252), StringTable.Decode(35266));
		}
	}

	public static string Message41
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35252), StringTable.Decode(35326));
		}
	}

	public static string Message42
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(34839), StringTable.Decode(34830));
		}
	}

	public static string Message43
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(34839), StringTable.Decode(34851));
		}
	}

	public static string Message44
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(34903), "");
		}
	}

	public static string Message45
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(34928), "");
		}
	}

	public static string Message46
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(34918), "");
		}
	}

	public static string Message47
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(34920), "");
		}
	}

	public static string Message48
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(34971), "");
		}
	}

	public static string Message49
	{
		get
		{
			// The suffix is itself formatted first, placing LicenseActivator.DeviceId into a
			// decoded pattern, so the result changes with the device identifier.
			return AppStrings.BuildMessage(StringTable.Decode(34990), String.Format(StringTable.Decode(35010), LicenseActivator.DeviceId));
		}
	}

	/// <summary>
	/// The key is appended straight after a decoded prefix, and the joined string becomes the
	/// suffix; a null key adds nothing, because string concatenation treats null as empty.
	/// </summary>
	public static string BuildLink(string key)
	{
		return AppStrings.BuildMessage(StringTable.Decode(35053), StringTable.Decode(35603) + key);
	}

	public static string Message50
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35615), null);
		}
	}

	public static string Message51
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35596), null);
		}
	}

	public static string Message52
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35644), "");
		}
	}

	public static string Message53
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35670), "");
		}
	}

	/// <summary>
	/// Builds a DateTime for the first day of the month given by BuildYear and BuildMonth, and
	/// inserts its 64-bit ToBinary value after first and second in the suffix. Both properties
	/// return constants, so that value is the same on every call.
	/// </summary>
	public static string BuildDatedText(string first, string second)
	{
		DateTime dateTime = new DateTime(AppStrings.BuildYear, AppStrings.BuildMonth, 1);
		return AppStrings.BuildMessage(StringTable.Decode(35700), string.Format(StringTable.Decode(35690), first, second, dateTime.ToBinary()));
	}

	/// <summary>
	/// Both caller values go into a decoded pattern, and the result serves as the suffix of a
	/// decoded page; BuildSingle does the same with one value.
	/// </summary>
	public static string BuildPair(string first, string second)
	{
		return AppStrings.BuildMessage(StringTable.Decode(35724), string.Format(StringTable.Decode(35757), first, second));
	}

	public static string BuildSingle(string value)
	{
		return AppStrings.BuildMessage(StringTable.Decode(35806), string.Format(StringTable.Decode(35827), value));
	}

	public static string CodeHelper
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35813), "");
		}
	}

	public static string Message55
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35353), "");
		}
	}

	public static string Message56
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35336), "");
		}
	}

	public static string Message57
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35375), "");
		}
	}

	public static string Message58
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35405), "");
		}
	}

	public static string Message59
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35405), StringTable.Decode(35429));
		}
	}

	public static string Message60
	{
		get
		{
			return AppStrings.BuildMessage(StringTable.Decode(35484), "");
		}
	}

	/// <summary>
	/// Only BuildDatedText reads this constant month and the year below; changing either changes
	/// the binary value placed in its text.
	/// </summary>
	public static int BuildMonth
	{
		get
		{
			return 8;
		}
	}

	public static int BuildYear
	{
		get
		{
			return 2015;
		}
	}

	/// <summary>
	/// Decoded once at type initialization and read by most messages here, by CrashReporter's
	/// report header and by EventLogWriter.EventSourceName, whereas the properties above are
	/// recomputed on every call.
	/// </summary>
	public static readonly string ProductVersion = StringTable.Decode(35507);
    public static readonly string ProductName = StringTable.Decode(35513);
	public static readonly string ProductFolder = StringTable.Decode(35490);
}
