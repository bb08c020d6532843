/*
 * Wraps an integer state that is meant to be 0 or 1 and maps it to and from fixed table strings.
 * FromXml loads a document and parses one child element of its root. StateName turns the number
 * into text, and Describe formats that name as the body UploadStateTask sends.
 */
using System.IO;

using System.Xml;



public class StateReport

{

	public int StateValue

	{

		get

		{

			return this.state;

		}

	}



	public StateReport(int state)

	{

		this.state = state;

	}



	public string Describe()

	{

		return string.Format(StringTable.a(98776), StateReport.StateName(this.state));

	}



	public static StateReport FromXml(Stream stream)

	{

		XmlDocument xmlDocument = new XmlDocument();

		// With XmlResolver set to null, the document doesn't resolve external resources while
		// loading.
		xmlDocument.XmlResolver = null;

		xmlDocument.Load(stream);

		XmlElement documentElement = xmlDocument.DocumentElement;

		return new StateReport(StateReport.ParseState(documentElement[StringTable.a(98650)].InnerText));

	}



	public static string StateName(int state)

	{

		int num = state;

		string result;

		// Any value other than 0 or 1 is logged as an error and given the same name as 0.
		if (num != 0)

		{

			if (num != 1)

			{

				Logger.Log.Error(StringTable.a(98662));

				result = StringTable.a(98652);

			}

			else

			{

				result = StringTable.a(98664);

			}

		}

		else

		{

			result = StringTable.a(98652);

		}

		return result;

	}



	private static int ParseState(string text)

	{

		string value = text;

		if (value != null)

		{

			if (text == StringTable.a(98652))

			{

				return 0;

			}

			if (text == StringTable.a(98664))

			{

				return 1;

			}

		}

		// Null or unrecognised text is logged and treated as 0, matching the fallback in
		// StateName.
		Logger.Log.Error(StringTable.a(98477));

		return 0;

	}



	private int state;

}
