// Stand-in for the Unity engine: LayerMask and the layer names (see README).
using System;

namespace UnityEngine
{
    [Serializable]
    public partial struct LayerMask
    {
        // The engine's built-in layers; a project layer gets the next free number (8 to 31) the first time its name is asked for.
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        static readonly System.Collections.Generic.List<string> s_ProjectLayers = new System.Collections.Generic.List<string>();

        int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static string LayerToName(int layer)
        {
            if (layer >= 0 && layer < s_Names.Length) return s_Names[layer];
            int i = layer - s_Names.Length;
            return i >= 0 && i < s_ProjectLayers.Count ? s_ProjectLayers[i] : "";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = Array.IndexOf(s_Names, layerName);
            if (i >= 0) return i;
            i = s_ProjectLayers.IndexOf(layerName);
            if (i < 0)
            {
                if (s_Names.Length + s_ProjectLayers.Count >= 32) return -1;
                s_ProjectLayers.Add(layerName);
                i = s_ProjectLayers.Count - 1;
            }
            return s_Names.Length + i;
        }

    }
}
