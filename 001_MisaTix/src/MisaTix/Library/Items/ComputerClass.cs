namespace MisaTix.Library.Items
{
    /// <summary>
    /// Cast from the class byte the server sends; the code names no values.
    /// </summary>
    public enum ComputerClass
    {
    }
}
