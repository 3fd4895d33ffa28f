using UnityEngine;
using UnityEngine.UI;

public class DistanceBannerFill : MonoBehaviour
{
    public Image image;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Fill runs from 0 to 1 as distance approaches the ending goal; the image clamps values
        // above 1.
        image.fillAmount = Game.current.distance / EndGame.EndingDistanceGoal;
    }
}
