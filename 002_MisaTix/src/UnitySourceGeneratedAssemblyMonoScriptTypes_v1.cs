internal partial class UnitySourceGeneratedAssemblyMonoScriptTypes_v1
{
    /// <summary>
    /// Raw byte arrays for file paths and types, their totals, and an editor-only flag.
    /// </summary>
    struct MonoScriptData
    {
        public byte[] FilePathsData;
        public byte[] TypesData;
        public int TotalTypes;
        public int TotalFiles;
        public bool IsEditorOnly;
    }
}
