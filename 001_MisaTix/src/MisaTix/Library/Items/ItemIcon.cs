namespace MisaTix.Library.Items
{
    /// <summary>
    /// Names an item picture; ToString gives the resource name under "items/".
    /// </summary>
    public class ItemIcon
    {
        private readonly string _tag;

        public ItemIcon(string tag)
        {
            _tag = tag;
        }

        public override string ToString()
        {
            return _tag;
        }
    }
}
