/*
 * An object with a weight for Util.GetWeightedRandom. A struct, so that a pick from an empty or
 * unmatched list gives a default whose object is null.
 */
public struct WeightedObject
{
    public object o;
    public int weight;

    public WeightedObject(object o, int weight)
    {
        this.o = o;
        this.weight = weight;
    }
}
