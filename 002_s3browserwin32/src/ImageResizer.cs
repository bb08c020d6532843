/// <summary>
/// Loads an image from a stream and, if it exceeds the width or height limit, returns a thumbnail
/// that fits both and keeps the aspect ratio, disposing the original.
/// </summary>
public static class ImageResizer {
    public static System.Drawing.Image CreateThumbnail(System.IO.Stream stream, int width, int maxHeight) {
        System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
        if (image.Width <= width && image.Height <= maxHeight) {
            return image;
        }
        image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
        image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
        // The image is fitted to the width first, then to the height. For example, a 500x1000
        // image with limits 200 and 150 first gets height 400, so it becomes 75x150.
        int height = image.Height * width / image.Width;
        if (height > maxHeight) {
            width = image.Width * maxHeight / image.Height;
            height = maxHeight;
        }
        System.Drawing.Image thumbnail = image.GetThumbnailImage(width, height, null, System.IntPtr.Zero);
        image.Dispose();
        return thumbnail;
    }
}
