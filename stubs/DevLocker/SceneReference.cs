// Stand-in for DevLocker's SceneReference: a scene asset kept by its path (see README).
using System;
using System.IO;

namespace DevLocker.Utils
{
    [Serializable]
    public partial class SceneReference
    {
        public string ScenePath = string.Empty;

        /// <summary>
        /// The scene's name: its file name without folder and extension.
        /// </summary>
        public string SceneName
        {
            get { return Path.GetFileNameWithoutExtension(ScenePath); }
        }
    }
}
