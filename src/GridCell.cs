/// <summary>
/// A grid coordinate stored as two bytes that compares by value. The hash is X XOR Z, so (3, 5) and
/// (5, 3) both hash to 6, and every cell with X equal to Z hashes to 0.
/// </summary>
public class GridCell
{
    public byte X { get; private set; }
    public byte Z { get; private set; }
    
    public GridCell(byte x, byte z) 
    {
        this.X = x;
        this.Z = z;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || !(obj is GridCell))
        {
            return false;
        }

        GridCell gridCell = obj as GridCell;

        return gridCell.X == X && gridCell.Z == Z;
    }

    public override int GetHashCode()
    {
        return X ^ Z;
    }

    public override string ToString()
    {
        return "(GridCell x : " + X + ", z : " + Z + ")";
    }
}
