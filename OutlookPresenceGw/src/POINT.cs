/// <summary>
/// Plain pair of integer coordinates X and Y, set by the constructor.
/// </summary>
internal struct POINT
{
    public int X;
    public int Y;

    public POINT(int x, int y)
    {
        X = x;
        Y = y;
    }
}
