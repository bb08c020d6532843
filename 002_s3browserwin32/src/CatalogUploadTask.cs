/*
 * Serializes a caller-supplied UpdateCatalog to UTF-8 text and uploads it for one bucket. Do
 * encodes the body once and derives the MD5 header and hex SHA-256 from those bytes. It then
 * writes the bytes to the request stream and processes the response.
 */
using System.IO;
using System.Net;
using System.Text;

public class CatalogUploadTask : AsyncOperation
{
	public UpdateCatalog Catalog;

	protected override void AssignStatus()
	{
		Status = string.Format(StringTable.a(105620), BucketName);
	}

	public CatalogUploadTask(string bucketName, UpdateCatalog catalog)
	{
		BucketName = bucketName;
		AssignStatus();
		this.AddEmptyParameter(StringTable.a(25314));
		Catalog = catalog;
	}

	public override bool Do()
	{
		if (!base.Do())
		{
			return false;
		}
		if (isCancelled)
		{
			return true;
		}
		LogStatus();
		// Encoding once means the hashes, the declared length and the written bytes all describe
		// identical content.
		byte[] array = Encoding.UTF8.GetBytes(Catalog.ToText());
		SetContentMd5Header(array);
		HttpWebRequest httpWebRequest = GetRequest(StringTable.a(104210), SignatureHelper.HexSha256Bytes(array));
		// HttpWebRequest requires ContentLength to be set before GetRequestStream is called.
		httpWebRequest.ContentLength = array.Length;
		using (Stream stream = httpWebRequest.GetRequestStream())
		{
			stream.Write(array, 0, array.Length);
		}
		// Returning inside the using block still disposes the response.
		using (ProcessResponse(httpWebRequest))
		{
			SetStatusAndLogInfo(string.Format(StringTable.a(105676), BucketName));
			return true;
		}
	}
}
