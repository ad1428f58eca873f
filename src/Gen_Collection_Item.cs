/// <summary>
/// Pairs a general's data with a flag; Equals reports a match when any one of image index, grade or
/// twins value is equal.
/// </summary>
public class Gen_Collection_Item
{
    public TGeneralData pTGen;
    public bool bGet;

    public bool Equals(TGeneralData pGen)
    {
        if (pTGen.shImgIdx == pGen.shImgIdx)
            return true;
        if (pTGen.eGrade == pGen.eGrade)
            return true;
        if (pTGen.shTwins == pGen.shTwins)
            return true;
        return false;
    }
}
