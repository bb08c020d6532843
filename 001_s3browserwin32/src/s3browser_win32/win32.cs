/*
 * Declares enums that select a storage kind and a file filter's property and comparison.
 */
using System.Windows.Forms;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Drawing;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Resources;
using Ionic.Zip;
using System.Web;

namespace s3browser_win32 {
public enum StorageType
{
  AmazonS3 = 0,
  S3Compatible = 1,
    AmazonChina = 2,
    AmazonGovCloud = 3,
     AmazonS3ViaIAMRole = 4,
  /// <summary>
  /// Unknown is -1, so default(StorageType) is AmazonS3 (0), not Unknown.
  /// </summary>
  Unknown = -1

}

public enum FileFilterType
{
 Name = 0,
 /// <summary>
 /// Values count up from Name = 0, so Size is 1 and ModificationTime is 4.
 /// </summary>
 Size,
 Attributes,
 CreationTime,
 ModificationTime
}


public enum FileFilterComparisonType
{
 GreaterThan = 0,
 LessThan,
 Equals,
 NotEquals
}
}
