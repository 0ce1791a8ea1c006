namespace mset
{
    /// <summary>
    /// Four corner names, with top-left first at zero.
    /// </summary>
    public enum Corner { TopLeft, TopRight, BottomLeft, BottomRight };
}
