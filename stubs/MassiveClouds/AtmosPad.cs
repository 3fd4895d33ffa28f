// Stand-in for the MassiveClouds sky plug-in: the pad keeps its hour and cloud variation, nothing is drawn
// (see README).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mewlist.MassiveClouds
{
    [Serializable]
    public partial class AtmosSky
    {
        public float SunSize = 1f;
    }

    /// <summary>
    /// One look of the sky and clouds.
    /// </summary>
    [Serializable]
    public partial class AtmosProfile
    {
        public AtmosSky Sky = new AtmosSky();
    }

    /// <summary>
    /// The profiles a pad moves through over the hours, for one cloud variation.
    /// </summary>
    [Serializable]
    public partial class AtmosGroup
    {
        public List<AtmosProfile> Profiles = new List<AtmosProfile>();
    }

    /// <summary>
    /// The clouds a pad sets on the camera effect.
    /// </summary>
    public partial class MassiveCloudsRenderer : MonoBehaviour
    {
    }

    public partial class AtmosPad : MonoBehaviour
    {
        public Light sun;
        [SerializeField] float hour = 12f;
        [SerializeField] float variation;
        [SerializeField] MassiveCloudsRenderer massiveClouds;

        public List<AtmosGroup> Groups = new List<AtmosGroup>();

        public float Hour
        {
            get { return hour; }
        }

        public MassiveCloudsRenderer MassiveClouds
        {
            get { return massiveClouds; }
        }

        public void SetHour(float value)
        {
            hour = value;
        }

        public void SetVariation(float value)
        {
            variation = value;
        }
    }

    public partial class MassiveCloudsCameraEffect : MonoBehaviour
    {
        public Transform moon;
        [SerializeField] MassiveCloudsRenderer massiveClouds;

        public void SetMassiveClouds(MassiveCloudsRenderer clouds)
        {
            massiveClouds = clouds;
        }
    }
}
