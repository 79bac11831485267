/*
 * Holds a fruit's string id, taken from a random Pineapple id, a Pineapple's name or a given
 * string.
 */
namespace Fruitbol
{
    public struct Fruit
    {
        public string id;

        public Fruit(bool whatEVER)
        {
            id = Pineapple.RandomID().ToString();
        }
        public Fruit(Pineapple pineapple)
        {
            id = pineapple.getName();
        }
        public Fruit(string id)
        {
            this.id = id;
        }
    }
}
