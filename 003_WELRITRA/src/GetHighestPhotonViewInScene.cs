/*
 * Editor button that finds every PhotonView in the scene, including inactive ones, and sorts them
 * by sceneViewId. It then logs how many there are, the largest sceneViewId, and one name:id line
 * per view.
 */
using UnityEngine;
using NaughtyAttributes;	
using Photon.Pun;

public class GetHighestPhotonViewInScene : MonoBehaviour
{
    [Button()]
    void GetViewId()
    {
        PhotonView[] photonViews = FindObjectsOfType<PhotonView>(true);
        System.Array.Sort(photonViews, delegate(PhotonView a, PhotonView b) 
        {            
            return a.sceneViewId.CompareTo(b.sceneViewId); 
        });
        

        print(photonViews.Length + " photonViews found!");
        string stringy = "";
        // Starts at 0, so if no view has a positive id the logged highest is 0.
        int highestViewId = 0;
        for (int i = 0; i < photonViews.Length; i++)
        {
            if(photonViews[i].sceneViewId > highestViewId)
            {
                highestViewId = photonViews[i].sceneViewId;
            }
            stringy += photonViews[i].name + ":" + photonViews[i].sceneViewId + "\n";
            
            
        }
        
        print("highestViewId:" + highestViewId);
        print(stringy);
    }
}
