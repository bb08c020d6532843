/*
 * Data the program writes for a later run or for the service is read back through the program's
 * own readers, and each read value is compared with the one that was written. The transfer list is
 * saved by a TransferBatch and queued again by a ManifestLoader. An account file with one nameless
 * entry is loaded through AccountManager. Website settings and a distribution configuration are
 * written to XML, parsed back and compared property by property. Each test builds its own input,
 * so the tests do not depend on one another's order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Xunit;

// What the program writes for a later run or for the service, read back by its own reader.
public class ReadBackTests
{
    [Fact]
    public void TransferListWrittenByTheRefreshIsQueuedAgainByTheNextStart()
    {
        // The account is saved so that the loader can attach each task it reads to it; the
        // Assert.Same at the end checks that it hands back this very instance.
        StorageProvider account = TestAccounts.SaveWithClosedEndpoint("transfer-list-test");
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "one.txt"), "x");
        File.WriteAllText(Path.Combine(dir, "two.txt"), "x");
        // The two uploads go to different buckets, and one key holds a folder part, so the list
        // has more than one entry and a nested key to carry through.
        AsyncOperation[] uploads = { new ZipSaveJob("bucket-one", "one.txt", Path.Combine(dir, "one.txt")), new ZipSaveJob("bucket-two", "dir/two.txt", Path.Combine(dir, "two.txt")) };
        foreach (AsyncOperation upload in uploads) upload.ClientConfig = account;
        Assert.True(new TransferBatch(uploads).Do());

        List<AsyncOperation> queued = new List<AsyncOperation>();
        ManifestLoader loader = new ManifestLoader();
        // Tasks are collected in the order the loader raises them, and the comparison below is
        // ordered, so the read order must match the written order.
        loader.ItemQueued += queued.Add;
        Assert.True(loader.Do());
        // Each task is joined as bucket|key|text, so one failed assertion shows the whole entry;
        // the first upload's string starts with "bucket-one|one.txt|".
        Assert.Equal(uploads.Select(t => t.BucketName + "|" + t.ObjectKey + "|" + t.AuxiliaryText), queued.Select(t => t.BucketName + "|" + t.ObjectKey + "|" + t.AuxiliaryText));
        Assert.All(queued, t => Assert.Same(account, t.ClientConfig));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ADamagedEntryOfTheAccountFileKeepsTheAccountsAfterIt()
    {
        // The account file as a later start reads it, its element names being the hidden strings; the middle entry has no name.
        string Element(int id, string text) => "<" + StringTable.a(id) + ">" + text + "</" + StringTable.a(id) + ">";
        // A null name leaves out the first element entirely and fills "damaged" into another one,
        // so the middle entry is wrong only in its missing name.
        string Entry(string name) => "<account>" + (name == null ? "" : Element(39482, name)) + Element(39463, "") + Element(39465, "") + Element(39502, name ?? "damaged") + Element(39493, "") + "</account>";
        File.WriteAllText(Path.Combine(XmlSettingsBase.SettingsFolder, "accounts.xml"), "<accounts>" + Entry("first") + Entry(null) + Entry("third") + "</accounts>");
        // The cached account list is cleared, so the assertion below passes only if
        // AccountManager.Accounts loads again from the file written above.
        typeof(AccountManager).GetField("accounts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Assert.Equal(new[] { "first", "third" }, AccountManager.Accounts.Select(a => a.Name));
    }

    [Fact]
    public void WebsiteSettingsReadBackTheDocumentsOrTheRedirectTheyWrite()
    {
        // The error document holds a space and an ampersand, so ToXml must escape it and FromXml
        // must undo the escaping.
        ConnectionSettings documents = new ConnectionSettings("index.html", "errors/404 & more.html", null);
        documents.RoutingRules = "<RoutingRules><RoutingRule><Condition><KeyPrefixEquals>docs/</KeyPrefixEquals></Condition><Redirect><ReplaceKeyPrefixWith>documents/</ReplaceKeyPrefixWith></Redirect></RoutingRule></RoutingRules>";
        // The second case has no documents, only a redirect host, so both forms the settings can
        // take are round-tripped.
        foreach (ConnectionSettings written in new[] { documents, new ConnectionSettings(null, null, "www.example.com") })
        {
            ConnectionSettings read = ConnectionSettings.FromXml(new MemoryStream(Encoding.UTF8.GetBytes(written.ToXml())));
            Assert.Equal(new object[] { written.IndexDocument, written.ErrorDocument, written.RedirectHost, written.IsRedirect, written.RoutingRules }, new object[] { read.IndexDocument, read.ErrorDocument, read.RedirectHost, read.IsRedirect, read.RoutingRules });
        }
    }

    [Fact]
    public void DistributionDetailReadsBackTheConfigurationRenderWrites()
    {
        // The origin is built on an element of a new, empty document, and every numeric field gets
        // a distinct value so that a swapped field would show.
        SizedSetting origin = new SizedSetting(new XmlDocument().CreateElement("origin")) { Value = "origin.example.com", Size = 8080, Offset = 8443, Enabled = 1 };
        ConfigRecord written = new ConfigRecord(0)
        {
            Body = origin, Lines = new[] { "cdn.example.com", "static.example.com" }, Title = "site <main>", Visible = true, Locked = true,
            Caption = "index.html", Details = new ConfigRecord.DetailsInfo { Bucket = "logs", Prefix = "cdn/" },
        };
        XmlDocument reply = new XmlDocument();
        reply.LoadXml("<Distribution>" + written.Render() + "</Distribution>");
        // The reader gets the rendered configuration wrapped in a Distribution element, as a reply
        // would carry it.
        ConfigRecord read = new ItemDetail(0, reply).f;

        SizedSetting readOrigin = Assert.IsType<SizedSetting>(read.Body);
        Assert.Equal(new object[] { origin.Value, origin.Size, origin.Offset, origin.Enabled }, new object[] { readOrigin.Value, readOrigin.Size, readOrigin.Offset, readOrigin.Enabled });
        Assert.Equal(written.Lines, read.Lines);
        Assert.Equal(new object[] { written.Title, written.Visible, written.Locked, written.Caption, written.Details.Bucket, written.Details.Prefix },
            new object[] { read.Title, read.Visible, read.Locked, read.Caption, read.Details.Bucket, read.Details.Prefix });
    }
}
