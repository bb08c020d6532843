/*
 * Packs the log directory into a zip file in the settings folder at maximum Deflate compression
 * and returns its path. Complete stores a label and notifies Completed subscribers. The
 * constructor keeps the reference, contact, subject and body it is given, then sets the status
 * text.
 */
using System;
using System.IO;

using Ionic.Zip;


public class ArchiveJob : NoRetryCommand
{
	public event AsyncOperation.OperationHandler? Completed = null;


	public string Label = null!;
	string reference = null!;
	private string contact = null!;
	private string subject = null!;
	private string body = null!;


	protected override void AssignStatus()
	{
		Status = StringTable.Get(119346);
	}


	public ArchiveJob(string reference, string contact, string subject, string body)
	{
		this.reference = reference;

		this.contact = contact;
		this.subject = subject;
		this.body = body;
		AssignStatus();
	}


	private static string CreateArchive()
	{
		// A GUID string is 36 characters long, so Remove(0, 19) keeps its last 17 characters. That
		// random part sits beside the year, month and day to keep same-day names apart.
		var archivePath = string.Format(StringTable.Get(119522), XmlSettingsBase.SettingsFolder, Path.DirectorySeparatorChar, Guid.NewGuid().ToString().Remove(0, 19), DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

		var zip = new ZipFile();
		zip.CompressionLevel = Ionic.Zlib.CompressionLevel.BestCompression;
		zip.CompressionMethod = CompressionMethod.Deflate;
		zip.AddDirectory(Logger.LogDirectory);
		zip.Save(archivePath);
		return archivePath;
	}


	private void Complete(string? label)
	{
		// Label is set before the event fires, so handlers that read it see the new value.
		this.Label = label!;
		this.Completed?.Invoke(this);
	}
}
