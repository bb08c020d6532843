using System;

/// <summary>
/// A named item created by a PromptMessage task; kind holds the location the task reports back.
/// </summary>
public class FeedItem
{
	public String title;

	public String path;

	public String document;

	public String kind;

	public FeedItem(String title, String path, String document)
	{
		this.title = title;
		this.path = path;
		this.document = document;
	}
}
