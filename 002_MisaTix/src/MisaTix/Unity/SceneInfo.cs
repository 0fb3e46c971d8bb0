/*
 * A serializable record that names a Unity scene by alias, path and build index for inspector
 * editing. Its ToString builds a readable label for logs and pickers.
 */
using System;
using System.Text;

namespace MisaTix.Unity
{
    [Serializable]
    [AdvancedInspector.AdvancedInspectorAttribute]
    public class SceneInfo
    {
        [AdvancedInspector.Inspect(0)]
        public string sceneAlias;

        /// <summary>
        /// The build index is serialized but exposed only through a read-only getter, and nothing
        /// here assigns it, so its value comes from the serialized data.
        /// </summary>
        [UnityEngine.SerializeField]
        private int _sceneBuildIndex;
        [AdvancedInspector.Inspect(2)]
        [AdvancedInspector.ReadOnly]
        public int sceneBuildIndex => _sceneBuildIndex;

        [UnityEngine.SerializeField]
        private string _scenePath;
        [AdvancedInspector.Inspect(1)]
        public string scenePath
        {
            get { return _scenePath; }
            set { _scenePath = value; }
        }

        /// <summary>
        /// A null or empty alias becomes "[NO ALIAS SPECIFIED]", and a missing path appends a
        /// marker: alias "Login" with no path gives "Login [NO SCENE PATH]".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            if (string.IsNullOrEmpty(sceneAlias))
            {
                sb.Append("[NO ALIAS SPECIFIED]");
            }
            else
            {
                sb.Append(sceneAlias);
            }

            if (string.IsNullOrEmpty(scenePath))
            {
                sb.Append(" [NO SCENE PATH]");
            }

            return sb.ToString();
        }
    }
}
