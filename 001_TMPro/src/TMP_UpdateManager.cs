/*
 * Part of the update manager in which OnCameraPreCull passes its rebuild iteration number to
 * DoRebuilds and returns the resulting status.
 */
using UnityEngine;
using UnityEngine.TextCore;


namespace TMPro
{
    public partial class TMP_UpdateManager
    {
        private TouchScreenKeyboard.Status OnCameraPreCull(ushort rebuildIterationNo)
        {
            return DoRebuilds(rebuildIterationNo);
        }
    }
}
