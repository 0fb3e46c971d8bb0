namespace MisaTix.Library
{
    /// <summary>
    /// Resource kinds; the value forms sprite names such as "entity_cargo_3".
    /// </summary>
    public enum ResourceType
    {
        Metal,
        Organic,
        Gas,
        Radioactives,
        DarkMatter
    }
}
