/*
 * Prepares a rocket cutscene from the current save and then moves on to the next scene. Awake
 * reads Game.current, loading the newest savefile in the editor when none is set. From the save it
 * chooses which villager models, bots and parrots appear, and it rebuilds the buildings in two
 * position ranges. Start fades out the music, ChangeSkybox swaps the skybox, and Escape opens a
 * popup whose callback calls LoadNextScene. LoadNextScene goes to character select when new game
 * plus is unlocked and to the to-be-continued scene otherwise; isLoadingScene makes later calls do
 * nothing.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using BuildingTypes = BuildingType;

public class RocketCinematic : MonoBehaviour
{
    public Transform characterGroup;
    public Transform botGroup;
    public GameObject[] parrots;
    public Material skyboxMat2;

    [Tooltip("Does not affect builds. Enable this to test the cutscene in the editor without the need for a savefile")]
    public bool loadSavefiles;
    bool isLoadingScene;

    /// <summary>
    /// Fills the cutscene from the save: villager models, bots, parrots and selected buildings.
    /// In the editor, nothing changes when loadSavefiles is off.
    /// </summary>
    void Awake()
    {
        //For the Editor and Build
        if (loadSavefiles || !Application.isEditor)
        {
            // A save is loaded only in the editor and only when none is set; in a build
            // Game.current is used as it is.
            if (Game.current == null && Application.isEditor)
            {
                Game.current = SavefileManager.GetLatestSavefile(); //Load the most up to date save in the editor
            }

            List<CharacterSaveData> characterSaves = new List<CharacterSaveData>();

            foreach (CharacterSaveData c in Game.current.characterSaveDatas)
            {
                // Keeps type-0 characters whose first trait, or trait 0 when there is none, maps
                // to a model index of 0 or more.
                if (c.characterType == 0)
                {
                    if (TraitEffects.GetPolyperfectModelIndexFromTrait(
                        (c.traitSaveDatas.Count > 0 ?
                        c.traitSaveDatas[0].traitType : 0),
                        c.isMale) >= 0)
                    {
                        characterSaves.Add(c);
                    }

                    // Stops once every slot is filled; with 6 children, a seventh eligible
                    // villager is never read.
                    if (characterSaves.Count >= characterGroup.childCount)
                    {
                        break;
                    }
                }
            }

            int i = 0;
            foreach (Transform t in characterGroup)
            {
                if (i < characterSaves.Count)
                {
                    CharacterSaveData s = characterSaves[i];
                    // The index is worked out again from the same trait, so each slot shows its
                    // villager's model.
                    int pIndex = TraitEffects.GetPolyperfectModelIndexFromTrait(
                        (s.traitSaveDatas.Count > 0 ?
                        s.traitSaveDatas[0].traitType : 0),
                        s.isMale);
                    t.GetComponentInChildren<ActivateRandomChild>().ActivateChild(pIndex);
                    i++;
                }
                else
                {
                    // Slots beyond the kept villagers are hidden; 4 villagers and 6 slots leave
                    // the last 2 inactive.
                    t.gameObject.SetActive(false);
                }
            }

            int num = Game.current.botCount;
            i = 0;

            foreach (Transform t in botGroup)
            {
                // Shows the first botCount children in hierarchy order. A count of 2 keeps
                // children 0 and 1, and a count above the child count shows them all.
                t.gameObject.SetActive(i < num);
                i++;
            }

            bool anyParrots = false;
            // A single parrot building in the save shows every parrot object; with none, all
            // parrot objects are hidden.
            foreach (BuildingSaveData b in Game.current.buildingSaveDatas)
            {
                if (b.buildingType == BuildingTypes.Parrot)
                {
                    anyParrots = true;
                }
            }

            foreach (GameObject g in parrots)
            {
                g.SetActive(anyParrots);
            }

            //Build any key rooms from the current save
            //Plus the summoning room
            PhotonNetwork.OfflineMode = true;

            foreach (BuildingSaveData d in Game.current.buildingSaveDatas)
            {
                // Only buildings with x from -5 to -2, y of 0 or more and z from -4 to 7, or with
                // z of 53 or more, are built; every other building in the save is skipped.
                if (d.xPos >= -5 && d.xPos <= -2 && d.yPos >= 0 && d.zPos >= -4 && d.zPos <= 7)
                {
                    BuildingManager.instance.SimpleBuild(d);
                } else if(d.zPos >= 53)
                {
                    BuildingManager.instance.SimpleBuild(d);
                }
            }
        }
    }

    void Start()
    {
        MusicPlayer.instance.fadeOutToSilence();
    }

    public void ChangeSkybox()
    {
        RenderSettings.skybox = skyboxMat2;
    }
	
    void Update ()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape opens popup 22, and the scene is loaded only through the callback passed to
            // it.
            PopupBox.instance.OpenPopup(22, null, () => {
                LoadNextScene();
            });
        }
	}

    public void LoadNextScene()
    {
        // After the first call, later calls return at once, so the load is requested only once.
        if (isLoadingScene)
        {
            return;
        }

        isLoadingScene = true;

        // New game plus leads to character select; otherwise the to-be-continued scene is loaded.
        if (Main.instance.gameData.hasNewGamePlus)
        {
            SceneManager.LoadScene("CharSelectScene");
        }
        else
        {
            SceneManager.LoadScene("ToBeContinuedScene");
        }
    }
}
