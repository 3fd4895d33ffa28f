/*
 * Swaps a ball's look between textured and animal modes. Start applies a texture picked by
 * Toolbox.getIndex(name). X steps through the textures, and C shows one child of animalGroup under
 * glassMaterial. SetTexture hides every animal, while SetAnimal activates only the child at the
 * chosen position.
 */
using UnityEngine;

public class Pacball : MonoBehaviour
{
    public Texture[] textures;
    public MeshRenderer meshRenderer;
    public Transform animalGroup;
    public Material defaultMaterial;
    public Material glassMaterial;
    int currentTexture;
    int currentAnimal;

    public float emissionMult = 1;
    // Use this for initialization
    void Start()
    {
        SetTexture(Toolbox.getIndex(name));
    }
	
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.X))
        {
            // Wraps to the first texture after the last, e.g. with 3 textures index 2 becomes
            // (2+1)%3 = 0.
            SetTexture((currentTexture + 1) %textures.Length);
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            SetAnimal(Toolbox.getIndex(name) % animalGroup.childCount);
        }
    }

    private void SetAnimal(int currAnimal)
    {
        currentAnimal = currAnimal;
        meshRenderer.material = glassMaterial;

        int i = 0;
        // Counts children in transform order, so currentAnimal is a position among animalGroup's
        // children.
        foreach(Transform t in animalGroup)
        {
            t.gameObject.SetActive(i == currentAnimal);
            i++;
        }
    }

    private void SetTexture(int currTexture)
    {
        currentTexture = currTexture;
        meshRenderer.material = defaultMaterial;
        meshRenderer.material.mainTexture = textures[currTexture];

        meshRenderer.material.EnableKeyword("_EMISSIVE");

        meshRenderer.material.SetTexture("_EmissionMap", textures[currTexture]);
        meshRenderer.material.SetColor("_EmissionColor", Color.white*emissionMult);

        foreach (Transform t in animalGroup)
        {
            t.gameObject.SetActive(false);
        }
    }
}
