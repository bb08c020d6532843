/*
 * Maps a file name to a string from a lazily built extension table, and keeps a list of entries,
 * each four strings and an enabled flag, in an XML file in the settings folder. GetContentType
 * takes the file's extension, lowercases it and strips dots, then looks it up in the table that
 * the Types getter builds on first use, falling back to DefaultType when there is no match.
 * AllTypes exposes the table's values. AuthEntry turns one entry into an XML fragment and parses
 * it back. ItemStore joins those fragments into one document, caches the parsed list after the
 * first Load, and replaces both the cache and the file on Save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;

/// <summary>
/// All state is static, so the table is built once per process and shared by every caller.
/// </summary>
public class MimeTypeMap
{
	/// <summary>
	/// Returned by GetContentType whenever the normalized extension is not a key or the work inside
	/// its try throws; set once in the static constructor.
	/// </summary>
	private static readonly string DefaultType;

	/// <summary>
	/// Guards only the null check and fill inside the Types getter; the finished dictionary is
	/// handed out and read outside the lock.
	/// </summary>
	private static object SyncRoot;

	/// <summary>
	/// Null until the first Types access, then filled in place and never rebuilt or cleared.
	/// </summary>
	private static Dictionary<string, string> types;

	/// <summary>
	/// Cache behind AllTypes, built once from the table's values the first time AllTypes is read.
	/// </summary>
	private static List<string> allTypes;

	private static Dictionary<string, string> Types
	{
		get
		{
			// Taking the lock before the null test means two threads touching the table for the
			// first time cannot both build it; the second waits and then finds it already filled.
			lock (SyncRoot)
			{
				if (types == null)
				{
					// The default comparer matches keys ordinally and case-sensitively, so an
					// input matches only when its case equals the key's, which is why
					// GetContentType lowercases before the lookup. Add throws ArgumentException on
					// a repeated key, so every key produced by StringTable.a here must be
					// distinct, while values may repeat.
					types = new Dictionary<string, string>();
					types.Add(StringTable.a(46054), StringTable.a(46074));
					types.Add(StringTable.a(46070), StringTable.a(45834));
					types.Add(StringTable.a(45831), StringTable.a(46074));
					types.Add(StringTable.a(45850), StringTable.a(45834));
					types.Add(StringTable.a(45853), StringTable.a(45842));
					types.Add(StringTable.a(45868), StringTable.a(45856));
					types.Add(StringTable.a(45876), StringTable.a(45896));
					types.Add(StringTable.a(45906), StringTable.a(45946));
					types.Add(StringTable.a(45738), StringTable.a(45740));
					types.Add(StringTable.a(45755), StringTable.a(45856));
					types.Add(StringTable.a(45759), StringTable.a(45856));
					types.Add(StringTable.a(45746), StringTable.a(45751));
					types.Add(StringTable.a(45784), StringTable.a(45788));
					types.Add(StringTable.a(45801), StringTable.a(45788));
					types.Add(StringTable.a(45804), StringTable.a(45788));
					types.Add(StringTable.a(45799), StringTable.a(45811));
					// The same value index is paired with many keys, 36085 among them, so distinct
					// extensions can map to one identical value.
					types.Add(StringTable.a(45598), StringTable.a(36085));
					types.Add(StringTable.a(45585), StringTable.a(36085));
					types.Add(StringTable.a(45588), StringTable.a(45608));
					types.Add(StringTable.a(45625), StringTable.a(36085));
					types.Add(StringTable.a(45628), StringTable.a(36085));
					types.Add(StringTable.a(45623), StringTable.a(36085));
					types.Add(StringTable.a(45642), StringTable.a(45608));
					types.Add(StringTable.a(45646), StringTable.a(45635));
					types.Add(StringTable.a(36291), StringTable.a(36295));
					types.Add(StringTable.a(36173), StringTable.a(36161));
					types.Add(StringTable.a(35845), StringTable.a(35871));
					types.Add(StringTable.a(36317), StringTable.a(36331));
					types.Add(StringTable.a(36063), StringTable.a(36049));
					types.Add(StringTable.a(36106), StringTable.a(36097));
					types.Add(StringTable.a(36216), StringTable.a(36209));
					types.Add(StringTable.a(35987), StringTable.a(35991));
					types.Add(StringTable.a(36147), StringTable.a(36144));
					types.Add(StringTable.a(36191), StringTable.a(36179));
					types.Add(StringTable.a(36092), StringTable.a(36085));
					types.Add(StringTable.a(36017), StringTable.a(36041));
					types.Add(StringTable.a(41915), StringTable.a(41919));
					types.Add(StringTable.a(41922), StringTable.a(36179));
					types.Add(StringTable.a(41926), StringTable.a(36144));
					types.Add(StringTable.a(41947), StringTable.a(36144));
					types.Add(StringTable.a(41948), StringTable.a(41936));
					types.Add(StringTable.a(41967), StringTable.a(46695));
					types.Add(StringTable.a(41955), StringTable.a(36085));
					types.Add(StringTable.a(41976), StringTable.a(36179));
					types.Add(StringTable.a(41980), StringTable.a(36161));
					types.Add(StringTable.a(41968), StringTable.a(48201));
					types.Add(StringTable.a(41972), StringTable.a(47107));
					types.Add(StringTable.a(41736), StringTable.a(41731));
					types.Add(StringTable.a(48463), StringTable.a(48450));
					types.Add(StringTable.a(48282), StringTable.a(47107));
					types.Add(StringTable.a(48286), StringTable.a(48273));
					types.Add(StringTable.a(48320), StringTable.a(48347));
					types.Add(StringTable.a(48147), StringTable.a(48151));
					types.Add(StringTable.a(48187), StringTable.a(45740));
					types.Add(StringTable.a(48177), StringTable.a(45751));
					types.Add(StringTable.a(48181), StringTable.a(48201));
					types.Add(StringTable.a(48208), StringTable.a(48212));
					types.Add(StringTable.a(48248), StringTable.a(48252));
					types.Add(StringTable.a(41863), StringTable.a(41883));
					types.Add(StringTable.a(41873), StringTable.a(41899));
					types.Add(StringTable.a(46940), StringTable.a(46928));
					types.Add(StringTable.a(46770), StringTable.a(46774));
					types.Add(StringTable.a(46821), StringTable.a(46841));
					types.Add(StringTable.a(46963), StringTable.a(46967));
					types.Add(StringTable.a(46829), StringTable.a(46745));
					types.Add(StringTable.a(46726), StringTable.a(46745));
					types.Add(StringTable.a(46801), StringTable.a(36085));
					types.Add(StringTable.a(46805), StringTable.a(36085));
					types.Add(StringTable.a(46743), StringTable.a(46763));
					types.Add(StringTable.a(46813), StringTable.a(36085));
					types.Add(StringTable.a(46817), StringTable.a(36085));
					types.Add(StringTable.a(46825), StringTable.a(46763));
					types.Add(StringTable.a(49032), StringTable.a(46763));
					types.Add(StringTable.a(49036), StringTable.a(36085));
					types.Add(StringTable.a(49024), StringTable.a(46763));
					types.Add(StringTable.a(49028), StringTable.a(46763));
					types.Add(StringTable.a(49048), StringTable.a(46763));
					types.Add(StringTable.a(49052), StringTable.a(36085));
					types.Add(StringTable.a(49040), StringTable.a(36085));
					types.Add(StringTable.a(49044), StringTable.a(46763));
					types.Add(StringTable.a(49064), StringTable.a(49068));
					types.Add(StringTable.a(49087), StringTable.a(49075));
					types.Add(StringTable.a(49101), StringTable.a(49089));
					types.Add(StringTable.a(49128), StringTable.a(49132));
					types.Add(StringTable.a(41372), StringTable.a(41367));
					types.Add(StringTable.a(41405), StringTable.a(41393));
					types.Add(StringTable.a(41411), StringTable.a(36144));
					types.Add(StringTable.a(41415), StringTable.a(41435));
					types.Add(StringTable.a(41442), StringTable.a(41445));
					types.Add(StringTable.a(41219), StringTable.a(41222));
					types.Add(StringTable.a(41260), StringTable.a(41255));
					types.Add(StringTable.a(41293), StringTable.a(41280));
					types.Add(StringTable.a(41326), StringTable.a(47574));
					types.Add(StringTable.a(41313), StringTable.a(41316));
					types.Add(StringTable.a(41095), StringTable.a(47574));
					types.Add(StringTable.a(41115), StringTable.a(47574));
					types.Add(StringTable.a(47570), StringTable.a(47574));
					types.Add(StringTable.a(47587), StringTable.a(47584));
					types.Add(StringTable.a(47369), StringTable.a(47363));
					types.Add(StringTable.a(47383), StringTable.a(47404));
					types.Add(StringTable.a(47436), StringTable.a(46021));
					types.Add(StringTable.a(47424), StringTable.a(46999));
					types.Add(StringTable.a(47428), StringTable.a(46999));
					types.Add(StringTable.a(47455), StringTable.a(46021));
					types.Add(StringTable.a(47443), StringTable.a(47447));
					types.Add(StringTable.a(47457), StringTable.a(47460));
					types.Add(StringTable.a(47476), StringTable.a(47240));
					types.Add(StringTable.a(47238), StringTable.a(47258));
					types.Add(StringTable.a(35898), StringTable.a(35902));
					types.Add(StringTable.a(35892), StringTable.a(35912));
					types.Add(StringTable.a(35908), StringTable.a(35928));
					types.Add(StringTable.a(35924), StringTable.a(35949));
					types.Add(StringTable.a(35952), StringTable.a(35956));
					types.Add(StringTable.a(45980), StringTable.a(36085));
					types.Add(StringTable.a(45973), StringTable.a(45993));
					types.Add(StringTable.a(46010), StringTable.a(45993));
					types.Add(StringTable.a(46012), StringTable.a(46000));
					types.Add(StringTable.a(46030), StringTable.a(46000));
					types.Add(StringTable.a(46017), StringTable.a(46021));
					types.Add(StringTable.a(46034), StringTable.a(46038));
					types.Add(StringTable.a(48907), StringTable.a(48911));
					types.Add(StringTable.a(48900), StringTable.a(46021));
					types.Add(StringTable.a(48927), StringTable.a(48911));
					types.Add(StringTable.a(48915), StringTable.a(48919));
					types.Add(StringTable.a(48941), StringTable.a(48919));
					types.Add(StringTable.a(48928), StringTable.a(46021));
					types.Add(StringTable.a(48932), StringTable.a(46021));
					types.Add(StringTable.a(48952), StringTable.a(46021));
					types.Add(StringTable.a(48947), StringTable.a(48951));
					types.Add(StringTable.a(48983), StringTable.a(46021));
					types.Add(StringTable.a(49003), StringTable.a(46021));
					types.Add(StringTable.a(49006), StringTable.a(46999));
					types.Add(StringTable.a(45663), StringTable.a(45651));
					types.Add(StringTable.a(45677), StringTable.a(45665));
					types.Add(StringTable.a(45469), StringTable.a(45457));
					types.Add(StringTable.a(45506), StringTable.a(45510));
					types.Add(StringTable.a(45558), StringTable.a(45322));
					types.Add(StringTable.a(45371), StringTable.a(45375));
					types.Add(StringTable.a(45399), StringTable.a(45419));
					types.Add(StringTable.a(45214), StringTable.a(45202));
					types.Add(StringTable.a(45262), StringTable.a(45250));
					types.Add(StringTable.a(45066), StringTable.a(45070));
					types.Add(StringTable.a(45117), StringTable.a(45105));
					types.Add(StringTable.a(45148), StringTable.a(45136));
					types.Add(StringTable.a(47763), StringTable.a(47767));
					types.Add(StringTable.a(47823), StringTable.a(47811));
					types.Add(StringTable.a(47824), StringTable.a(46296));
					types.Add(StringTable.a(47828), StringTable.a(47848));
					types.Add(StringTable.a(47631), StringTable.a(47619));
					types.Add(StringTable.a(47636), StringTable.a(47619));
					types.Add(StringTable.a(47656), StringTable.a(47660));
					types.Add(StringTable.a(47692), StringTable.a(47680));
					types.Add(StringTable.a(47724), StringTable.a(47718));
					types.Add(StringTable.a(47496), StringTable.a(47500));
					types.Add(StringTable.a(47516), StringTable.a(47509));
					types.Add(StringTable.a(47536), StringTable.a(47540));
					types.Add(StringTable.a(46276), StringTable.a(46296));
					types.Add(StringTable.a(46307), StringTable.a(46311));
					types.Add(StringTable.a(46092), StringTable.a(46080));
					types.Add(StringTable.a(46108), StringTable.a(46096));
					types.Add(StringTable.a(46126), StringTable.a(46114));
					types.Add(StringTable.a(46156), StringTable.a(46151));
					types.Add(StringTable.a(48008), StringTable.a(48003));
					types.Add(StringTable.a(48069), StringTable.a(46114));
					types.Add(StringTable.a(48089), StringTable.a(48092));
					types.Add(StringTable.a(47872), StringTable.a(46114));
					types.Add(StringTable.a(47876), StringTable.a(47903));
					types.Add(StringTable.a(47943), StringTable.a(47962));
					types.Add(StringTable.a(42639), StringTable.a(46114));
					types.Add(StringTable.a(42627), StringTable.a(42630));
					types.Add(StringTable.a(42691), StringTable.a(42694));
					types.Add(StringTable.a(42524), StringTable.a(42512));
					types.Add(StringTable.a(42553), StringTable.a(45751));
					types.Add(StringTable.a(42558), StringTable.a(42545));
					types.Add(StringTable.a(42586), StringTable.a(46114));
					types.Add(StringTable.a(42590), StringTable.a(36144));
					types.Add(StringTable.a(42579), StringTable.a(36144));
					types.Add(StringTable.a(42583), StringTable.a(42603));
					types.Add(StringTable.a(42622), StringTable.a(36144));
					types.Add(StringTable.a(42611), StringTable.a(36144));
					types.Add(StringTable.a(48564), StringTable.a(36144));
					types.Add(StringTable.a(48584), StringTable.a(36085));
					types.Add(StringTable.a(48579), StringTable.a(36085));
					types.Add(StringTable.a(48582), StringTable.a(46000));
					types.Add(StringTable.a(48602), StringTable.a(48606));
					types.Add(StringTable.a(48626), StringTable.a(48630));
					types.Add(StringTable.a(48384), StringTable.a(47107));
					types.Add(StringTable.a(48388), StringTable.a(46428));
					types.Add(StringTable.a(48408), StringTable.a(36085));
					types.Add(StringTable.a(48407), StringTable.a(46745));
					types.Add(StringTable.a(48425), StringTable.a(48429));
					types.Add(StringTable.a(48439), StringTable.a(36085));
					types.Add(StringTable.a(41046), StringTable.a(36085));
					types.Add(StringTable.a(41065), StringTable.a(41068));
					types.Add(StringTable.a(42896), StringTable.a(42923));
					types.Add(StringTable.a(42984), StringTable.a(46695));
					types.Add(StringTable.a(42988), StringTable.a(36144));
					types.Add(StringTable.a(42976), StringTable.a(43006));
					types.Add(StringTable.a(42757), StringTable.a(45635));
					types.Add(StringTable.a(42777), StringTable.a(36085));
					types.Add(StringTable.a(42769), StringTable.a(47848));
					types.Add(StringTable.a(42773), StringTable.a(45740));
					types.Add(StringTable.a(42814), StringTable.a(42802));
					types.Add(StringTable.a(42833), StringTable.a(42837));
					types.Add(StringTable.a(41778), StringTable.a(41782));
					types.Add(StringTable.a(41832), StringTable.a(41836));
					types.Add(StringTable.a(41609), StringTable.a(41613));
					types.Add(StringTable.a(41637), StringTable.a(41657));
					types.Add(StringTable.a(41675), StringTable.a(41679));
					types.Add(StringTable.a(41706), StringTable.a(41710));
					types.Add(StringTable.a(41481), StringTable.a(41485));
					types.Add(StringTable.a(41511), StringTable.a(41531));
					types.Add(StringTable.a(41540), StringTable.a(41560));
					types.Add(StringTable.a(41556), StringTable.a(41583));
					types.Add(StringTable.a(41352), StringTable.a(41356));
					types.Add(StringTable.a(41369), StringTable.a(41356));
					types.Add(StringTable.a(45171), StringTable.a(46987));
					types.Add(StringTable.a(46994), StringTable.a(46999));
					types.Add(StringTable.a(47039), StringTable.a(46999));
					types.Add(StringTable.a(47027), StringTable.a(36144));
					types.Add(StringTable.a(47031), StringTable.a(36144));
					types.Add(StringTable.a(47050), StringTable.a(36144));
					types.Add(StringTable.a(47055), StringTable.a(47042));
					types.Add(StringTable.a(47084), StringTable.a(47103));
					types.Add(StringTable.a(46865), StringTable.a(36144));
					types.Add(StringTable.a(46890), StringTable.a(46894));
					types.Add(StringTable.a(46905), StringTable.a(46909));
					types.Add(StringTable.a(46936), StringTable.a(36144));
					types.Add(StringTable.a(41118), StringTable.a(36144));
					types.Add(StringTable.a(41111), StringTable.a(41131));
					types.Add(StringTable.a(41142), StringTable.a(41161));
					types.Add(StringTable.a(41195), StringTable.a(41199));
					types.Add(StringTable.a(40963), StringTable.a(36085));
					types.Add(StringTable.a(40985), StringTable.a(40989));
					types.Add(StringTable.a(40994), StringTable.a(36085));
					types.Add(StringTable.a(41017), StringTable.a(36085));
					types.Add(StringTable.a(41013), StringTable.a(36144));
					types.Add(StringTable.a(41038), StringTable.a(36144));
					types.Add(StringTable.a(41024), StringTable.a(45740));
					types.Add(StringTable.a(41053), StringTable.a(36144));
					types.Add(StringTable.a(47248), StringTable.a(45740));
					types.Add(StringTable.a(47277), StringTable.a(47264));
					types.Add(StringTable.a(47306), StringTable.a(47310));
					types.Add(StringTable.a(47317), StringTable.a(47337));
					types.Add(StringTable.a(47335), StringTable.a(47337));
					types.Add(StringTable.a(47354), StringTable.a(47358));
					types.Add(StringTable.a(47119), StringTable.a(47107));
					types.Add(StringTable.a(47120), StringTable.a(47124));
					types.Add(StringTable.a(47161), StringTable.a(47153));
					types.Add(StringTable.a(47193), StringTable.a(47107));
					types.Add(StringTable.a(47197), StringTable.a(47185));
					types.Add(StringTable.a(47225), StringTable.a(47230));
					types.Add(StringTable.a(46534), StringTable.a(46554));
					types.Add(StringTable.a(46571), StringTable.a(46575));
					types.Add(StringTable.a(46578), StringTable.a(46582));
					types.Add(StringTable.a(46343), StringTable.a(46363));
					types.Add(StringTable.a(46356), StringTable.a(46376));
					types.Add(StringTable.a(46387), StringTable.a(46391));
					types.Add(StringTable.a(46424), StringTable.a(46428));
					types.Add(StringTable.a(46445), StringTable.a(36085));
					types.Add(StringTable.a(46432), StringTable.a(46436));
					types.Add(StringTable.a(46220), StringTable.a(46208));
					types.Add(StringTable.a(46225), StringTable.a(46228));
					types.Add(StringTable.a(46271), StringTable.a(46258));
					types.Add(StringTable.a(46601), StringTable.a(46605));
					types.Add(StringTable.a(46639), StringTable.a(36085));
					types.Add(StringTable.a(46627), StringTable.a(46630));
					types.Add(StringTable.a(46659), StringTable.a(46663));
					types.Add(StringTable.a(46697), StringTable.a(46663));
					types.Add(StringTable.a(46691), StringTable.a(46695));
					types.Add(StringTable.a(46478), StringTable.a(46465));
					types.Add(StringTable.a(46514), StringTable.a(46695));
					types.Add(StringTable.a(46518), StringTable.a(46695));
					types.Add(StringTable.a(46538), StringTable.a(46695));
					types.Add(StringTable.a(46542), StringTable.a(46695));
					types.Add(StringTable.a(46530), StringTable.a(46695));
					types.Add(StringTable.a(48994), StringTable.a(48997));
					types.Add(StringTable.a(48815), StringTable.a(48802));
					types.Add(StringTable.a(48851), StringTable.a(48854));
					types.Add(StringTable.a(48660), StringTable.a(46695));
					types.Add(StringTable.a(48680), StringTable.a(48675));
					types.Add(StringTable.a(48721), StringTable.a(48724));
					types.Add(StringTable.a(48559), StringTable.a(46695));
					types.Add(StringTable.a(48547), StringTable.a(45740));
					types.Add(StringTable.a(48551), StringTable.a(45740));
					types.Add(StringTable.a(48568), StringTable.a(36085));
					types.Add(StringTable.a(48572), StringTable.a(36085));
					types.Add(StringTable.a(48560), StringTable.a(45740));
					types.Add(StringTable.a(42615), StringTable.a(36085));
					types.Add(StringTable.a(42378), StringTable.a(36085));
				}
			}
			// Returned after the lock is released; once built, the dictionary is never modified,
			// so callers only read it and concurrent reads of an unchanged Dictionary are
			// supported.
			return types;
		}
	}

	/// <summary>
	/// Holds one value per key, in the dictionary's enumeration order, with no de-duplication: a
	/// value shared by several keys, such as the one at 36085, appears once for each of them.
	/// </summary>
	public static string[] AllTypes
	{
		get
		{
			// Built only on first access; Types never changes after its build, so the cached list
			// stays in step with the table.
			if (allTypes == null)
			{
				allTypes = new List<string>();
				// Reading Types here also triggers the table build if nothing has touched it yet.
				foreach (string item in Types.Keys)
				{
					allTypes.Add(Types[item]);
				}
			}
			// ToArray returns a new array on each call, so a caller editing the result cannot
			// alter the cached list.
			return allTypes.ToArray();
		}
	}

	/// <summary>
	/// Any exception raised inside the try, whether from extension parsing, the table build or the
	/// lookup, is logged as a warning and answered with DefaultType instead of reaching the caller.
	/// </summary>
	public static string GetContentType(string fileName)
	{
		try
		{
			string extension = LongPathFileSystem.GetExtension(fileName);
			// A null or empty extension skips normalization. A null one then makes ContainsKey
			// throw ArgumentNullException, which the catch turns into DefaultType; an empty one
			// goes to the lookup unchanged.
			if (!string.IsNullOrEmpty(extension))
			{
				// For example, ".TXT" becomes ".txt" after ToLower and "txt" after Trim('.'). Trim
				// strips dots from both ends, so "..gz." gives "gz". ToLower uses the current
				// culture's casing rules.
				extension = extension.ToLower().Trim('.');
			}
			// ContainsKey followed by the indexer looks the key up twice; both read the same
			// unchanging dictionary, so the indexer cannot miss a key that ContainsKey found.
			return (Types.ContainsKey(extension) ? Types[extension] : DefaultType);
		}
		catch (Exception ex)
		{
			// The warning carries the message prefix plus the exception's full ToString text,
			// which includes its type, message and stack trace.
			Logger.Instance.LogWarning(StringTable.a(36260) + ex.ToString());
			return DefaultType;
		}
	}

	/// <summary>
	/// Runs before the first use of any static member, so SyncRoot exists before the Types getter
	/// locks on it and DefaultType is set before GetContentType can return it.
	/// </summary>
	static MimeTypeMap()
	{
		DefaultType = StringTable.a(46763);
		SyncRoot = new object();
		// Null marks both tables as not yet built; each is filled on its first access.
		types = null;
		allTypes = null;
	}
}
/// <summary>
/// Holds one entry as four public, mutable strings and a flag, and converts it to and from an XML
/// fragment; ItemStore serializes and parses whole lists of these.
/// </summary>
public class AuthEntry
{
	public string Name;

	public string Label;

	public string Host;

	public string Port;

	/// <summary>
	/// A new BucketItem is constructed from the current Host and Port on every read, so changes to
	/// those fields show up on the next access, and callers never share one instance.
	/// </summary>
	public BucketItem Address
	{
		get
		{
			return new BucketItem(Host, Port);
		}
	}

	/// <summary>
	/// Defaults to true, and FromXml keeps that default when the XML has no element for the flag.
	/// </summary>
	public bool Enabled = true;

	/// <summary>
	/// Stores the four strings exactly as given, nulls included; Enabled keeps its initializer
	/// value of true.
	/// </summary>
	public AuthEntry(string name, string label, string host, string port)
	{
		Name = name;
		Label = label;
		Host = host;
		Port = port;
	}

	/// <summary>
	/// Appends an opening piece, one formatted piece per field and a closing piece. The four string
	/// fields pass through SecurityElement.Escape, which replaces &lt;, &gt;, &amp;, double quote
	/// and apostrophe with entity references so their text cannot break the surrounding markup.
	/// </summary>
	public string ToXml()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.a(42463));
		// Enabled is formatted without escaping: a bool prints as "True" or "False", text that
		// bool.Parse in FromXml accepts regardless of case.
		stringBuilder.AppendFormat(StringTable.a(42261), Enabled);
		stringBuilder.AppendFormat(StringTable.a(42382), SecurityElement.Escape(Name));
		stringBuilder.AppendFormat(StringTable.a(42467), SecurityElement.Escape(Label));
		stringBuilder.AppendFormat(StringTable.a(42409), SecurityElement.Escape(Host));
		stringBuilder.AppendFormat(StringTable.a(42484), SecurityElement.Escape(Port));
		stringBuilder.Append(StringTable.a(42420));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Reads the four strings from child elements looked up by name. XmlNode's string indexer
	/// returns the first child element with that name, or null, so a missing element makes
	/// InnerText throw NullReferenceException and fails the whole load.
	/// </summary>
	public static AuthEntry FromXml(XmlNode node)
	{
		AuthEntry result = new AuthEntry(node[StringTable.a(42302)].InnerText, node[StringTable.a(42315)].InnerText, node[StringTable.a(42307)].InnerText, node[StringTable.a(42328)].InnerText);
		// The flag element is optional: when it is absent, Enabled stays true. When it is present,
		// bool.Parse accepts only true or false in any case, allowing surrounding whitespace, and
		// throws FormatException for any other text.
		XmlElement enabledNode = node[StringTable.a(36476)];
		if (enabledNode != null)
		{
			result.Enabled = bool.Parse(node[StringTable.a(36476)].InnerText);
		}
		return result;
	}
}
/// <summary>
/// Keeps the entry list in a static cache backed by one XML file. Load fills the cache on its first
/// call, and Save replaces the cache and the file together.
/// </summary>
public static class ItemStore
{
	/// <summary>
	/// Null until the first successful Load or any Save. After that, Load serves from it and does
	/// not reread the file, so changes made to the file from outside are not seen.
	/// </summary>
	private static List<AuthEntry> endpoints;

	/// <summary>
	/// Recomputed on every access from the settings folder and a fixed file name, so Load and Save
	/// use whatever value XmlSettingsBase.SettingsFolder has at the time of the call.
	/// </summary>
	private static string FilePath
	{
		get
		{
			return LongPathFileSystem.ResolveRelativePath(XmlSettingsBase.SettingsFolder, StringTable.a(42324));
		}
	}

	/// <summary>
	/// Wraps each entry's ToXml output, in array order, between one opening piece and one closing
	/// piece; an empty array yields only the wrapper.
	/// </summary>
	public static string Serialize(AuthEntry[] items)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(StringTable.a(42336));
		foreach (AuthEntry endpoint in items)
		{
			stringBuilder.Append(endpoint.ToXml());
		}
		stringBuilder.Append(StringTable.a(42123));
		return stringBuilder.ToString();
	}

	public static AuthEntry[] Deserialize(string xml)
	{
		XmlDocument xmlDocument = new XmlDocument();
		// With XmlResolver set to null, LoadXml does not fetch external resources, such as an
		// external DTD, that the document refers to.
		xmlDocument.XmlResolver = null;
		// Malformed text makes LoadXml throw XmlException, which propagates to the caller, Load
		// included.
		xmlDocument.LoadXml(xml);
		List<AuthEntry> list = new List<AuthEntry>();
		// Every child node of the root is passed to AuthEntry.FromXml whatever its name, so the
		// result keeps document order and has one entry per child. A root with no children yields
		// an empty array.
		if (xmlDocument.DocumentElement.HasChildNodes)
		{
			// The explicit enumerator, with a finally that disposes it when it implements
			// IDisposable, behaves like a foreach over the root element.
			IEnumerator enumerator = xmlDocument.DocumentElement.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					XmlNode node = (XmlNode)enumerator.Current;
					list.Add(AuthEntry.FromXml(node));
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// When the file does not exist, the cache becomes an empty list and no file is created; the
	/// file first appears on Save.
	/// </summary>
	public static AuthEntry[] Load()
	{
		if (endpoints == null)
		{
			// If reading or parsing throws, endpoints stays null because it is assigned only after
			// Deserialize returns, so the next call tries the file again.
			if (File.Exists(FilePath))
			{
				endpoints = new List<AuthEntry>(Deserialize(File.ReadAllText(FilePath)));
			}
			else
			{
				endpoints = new List<AuthEntry>();
			}
		}
		// Returns a copy of the list, so callers cannot change the cache by editing the array; the
		// AuthEntry objects themselves are shared.
		return endpoints.ToArray();
	}

	/// <summary>
	/// Replaces the whole cache and rewrites the whole file with the given items. Copying into a
	/// new list means later edits to the caller's array do not reach the cache, though the
	/// AuthEntry objects themselves are shared.
	/// </summary>
	public static void Save(AuthEntry[] items)
	{
		// The cache is set before the write, so if WriteAllText throws, Load still returns these
		// items for the rest of the process.
		endpoints = new List<AuthEntry>(items);
		File.WriteAllText(FilePath, Serialize(items));
	}
}
