using UnityEngine;

namespace MisaTix.Example
{
    /// <summary>The main game scene.</summary>
    public static class MainScene
    {
        public static void Build()
        {
        }
    }
}
