namespace MisaTix.Unity.Map
{
    /// <summary>
    /// The set of layer sprites one map node draws: layers are pushed during an update, then
    /// committed; the committed set is what GetLayerStack reports.
    /// </summary>
    public interface IMapNodeLayerState
    {
        /// <summary>
        /// Number of layers in the committed set.
        /// </summary>
        int layerCount { get; }

        /// <summary>
        /// Changes whenever a commit alters the committed set.
        /// </summary>
        int lastChangedId { get; }

        void PushLayer(string layerName);

        string[] GetLayerStack();

        /// <summary>
        /// Makes the pushed layers the committed set; true when it differs from the last one.
        /// </summary>
        bool CommitState();

        void ResetState();
    }
}
