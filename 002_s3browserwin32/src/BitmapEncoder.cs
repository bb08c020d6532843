/// <summary>
/// Encodes a bitmap in the given image format by saving it to a memory stream and returning the
/// stream's bytes.
/// </summary>
public static class BitmapEncoder {
    public static byte[] EncodeBitmap(System.Drawing.Bitmap bitmap, System.Drawing.Imaging.ImageFormat format) {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
            bitmap.Save(stream, format);
            return stream.ToArray();
        }
    }
}
