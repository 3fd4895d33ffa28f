// Stand-in for Photon PUN's SceneManagerHelper (see README).
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    public partial class SceneManagerHelper
    {
        public static string ActiveSceneName
        {
            get { return SceneManager.GetActiveScene().name; }
        }
    }
}
