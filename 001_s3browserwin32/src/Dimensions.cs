/// <summary>
/// Holds a width and a height as two public, mutable integer fields.
/// </summary>
internal struct Dimensions {
 public int Width;
 public int Height;
};
