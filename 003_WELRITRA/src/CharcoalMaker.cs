/*
 * Shows how much wood and charcoal a charcoal maker holds by turning child meshes on and off.
 * Reset finds the pieces by child name, and Start subscribes UpdateMeshes to the building's
 * resource-amount event. Wood pieces follow currConsumables[0]. Charcoal follows currResource or
 * currResources[0], depending on level.
 */
using UnityEngine;

public class CharcoalMaker : MonoBehaviour
{
    public BuildingScript bs;

    public GameObject[] woodPieces;
    public GameObject[] coalPieces;

    /// <summary>
    /// Selects the charcoal display: 1 grows and adds pieces at thresholds, and 0 shows one piece
    /// per unit.
    /// </summary>
    [Range(0,1)]
    public int level;

    private void Reset()
    {
        bs = GetComponentInParent<BuildingScript>();

        // Children must be named Wood (0) to Wood (12) and Charcoal1 to Charcoal12. A missing name
        // makes Find return null, and reading .gameObject on it throws.
        woodPieces = new GameObject[13];
        coalPieces = new GameObject[12];
        for (int i = 0; i < woodPieces.Length; i++)
        {
            woodPieces[i] = transform.Find("Wood (" + i + ")").gameObject;
        }
          
        for (int i = 0; i < coalPieces.Length; i++)
        {
            coalPieces[i] = transform.Find("Charcoal" + (i+1)).gameObject;
        }
          
    }

    private void Start()
    {
        // Ghosts disable the component but still subscribe, and an event handler runs whether or
        // not the component is enabled.
        enabled = !bs.isGhost; //Only needed for in-game buildings for now
        bs.onResourcesAmountChanged += UpdateMeshes;

        if(!bs.isGhost && Scenes.isGameScene) //Don't block initialise the charcoalmaker building
        {
            UpdateMeshes();
        }
    }

    private void UpdateMeshes()
    {
        int counter = 0;
        foreach (GameObject woodPiece in woodPieces)
        {
            // Piece i shows while i is below the wood count. With 5 wood, pieces 0 to 4 are
            // active.
            woodPiece.SetActive(counter < bs.currConsumables[0]);
            counter++;
        }

        if(level == 1) { 

            // The first piece appears at 2 and scales up in steps past 2, 4 and 6. Pieces 1 to 5
            // appear at 10, 12, 16, 18 and 20, and pieces 6 to 11 are left as they are. At
            // currResource 3, only piece 0 shows, at half scale.
            coalPieces[0].SetActive(bs.currResource >= 2);
            if (bs.currResource <= 2)
            {
                coalPieces[0].transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
            }
            else if (bs.currResource <= 4)
            {
                coalPieces[0].transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            }
            else if (bs.currResource <= 6)
            {
                coalPieces[0].transform.localScale = new Vector3(0.57f, 0.75f, 0.75f);
            }
            else
            {
                coalPieces[0].transform.localScale = new Vector3(1f, 1f, 1f);
            }

            coalPieces[1].SetActive(bs.currResource >= 10);
            coalPieces[2].SetActive(bs.currResource >= 12);
            coalPieces[3].SetActive(bs.currResource >= 16);
            coalPieces[4].SetActive(bs.currResource >= 18);
            coalPieces[5].SetActive(bs.currResource >= 20);

        }
        else {
            counter = 0;
            foreach (GameObject coalPiece in coalPieces)
            {
                coalPiece.SetActive(counter < bs.currResources[0]);
                counter++;
            }

       }

    }
}
