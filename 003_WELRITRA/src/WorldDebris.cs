/*
 * Scene-placed debris: Awake marks its Trash as a world object. Start destroys it when its saved
 * collected flag is set or palm leaf content is absent.
 */
using UnityEngine;

public class WorldDebris : MonoBehaviour {

    void Awake () {
        GetComponent<Trash>().SetIsWorldObject();
    }

    void Start() {
        destroyIfCollected();
        if (!Main.instance.gameData.hasNetsAndPalmLeaves && name.Contains("PalmLeaf")) {
            Destroy(gameObject);
        }
        GetComponent<Collider>().isTrigger = true;
    }

    public void destroyIfCollected() {
        int i = getIndex(gameObject.name);

        if(Game.current.planksCollected[i])
            Destroy(gameObject);
    }

    public int getIndex(string objectName) {
        int i = 0;
        // A name ending in "(12)" parses as 12. For "(5)", "(5" fails and 5 is used instead, and
        // if neither parses the result is 0.
        string twoDigits = objectName.Substring(objectName.Length - 3, 2);
        string oneDigit = objectName.Substring(objectName.Length - 2, 1);
        if (!int.TryParse(twoDigits, out i)) {
            int.TryParse(oneDigit, out i);
        }
        return i;
    }
}
