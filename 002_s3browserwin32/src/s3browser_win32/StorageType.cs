/*
 * Identifies the storage backend; Unknown is -1, so a default-initialized value means AmazonS3.
 */
using s3browser_win32.Properties;

namespace s3browser_win32 {
	public enum StorageType {
		Unknown = -1,
		AmazonS3 = 0,
		S3Compatible,
		AmazonChina,
		AmazonGovCloud,
		AmazonS3ViaIAMRole
	}
}
