namespace Obmero
{
    /// <summary>
    /// One bird of a pedigree tree, with the nodes of its parents (null when unknown).
    /// </summary>
    public class Node
    {
        public string id;
        public Node male;
        public Node female;
    }
}
