/*
 * Animates a school seat. It shows one random book from the set and, while the seated character is
 * learning in school, flattens that book and shows the icon of the trait being learnt.
 */
using UnityEngine;

public class SchoolChair : MonoBehaviour
{
    public StandHere standHere;
    public Transform bookScaler;
    public SpriteRenderer traitIconSprite;
    public MeshRenderer traitIconQuad;
    public GameObject[] books;

    void OnEnable()
    {
        int chosenIndex = Random.Range(0, books.Length);
        for (int i = 0; i < books.Length; i++)
        {
            books[i].SetActive(i == chosenIndex);
        }
    }

    void Update()
    {
        if (standHere.character.learner.isLearningSomethingInSchool)
        {
            // Book height follows the remaining progress, floored at 0.1: progress 0.75 gives
            // 0.25, and progress 1 gives 0.1.
            float yScale = Mathf.Max(1 - standHere.character.learner.learnProgress, .1f);
            bookScaler.localScale = new Vector3(1, yScale, 1);

            traitIconQuad.material.mainTexture = standHere.character.learner.traitBeingLearnt.icon.texture;
        }
    }
}
