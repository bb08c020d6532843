/// <summary>
/// Encodes an image in the given format, for callers that embed it as Base64 text.
/// </summary>
internal static class BitmapEncoder
{
    public static byte[] ToBytes(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
    {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
            image.Save(stream, format);
            return stream.ToArray();
        }
    }
}
