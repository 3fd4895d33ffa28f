/*
 * Shows the first tutorial object only while the boat is moving and fewer than three encounters
 * have been beaten.
 */
using UnityEngine;

public class BoathouseTutorial : MonoBehaviour
{
    public GameObject[] tutorialObjs;
    public bool[] hasSeenTutorials;

    RogueBoat rogueBoat;

    void Start()
    {
        rogueBoat = Boathouse.instance.rogueBoat;
    }

    void Update()
    {
        tutorialObjs[0].SetActive(Game.current.encountersBeaten < 3 && rogueBoat.isBoatMoving);
    }
}
