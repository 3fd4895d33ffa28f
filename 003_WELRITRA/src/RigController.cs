/*
 * Switches a character rig between several avatar models. It keeps the Animator avatar and the
 * attached Character's weapons, head accessories, item box and outline references pointing at the
 * matching model. SetAvatar picks a model family by using the AvatarType value as an index into
 * parallel arrays. SetPolyperfectCharacter and SetSyntyCharacter then pick a single child model
 * within a family, and SetSkinColor recolours the chosen Polyperfect model. Head scale, a
 * test-avatar override and a costume toggle act on the same rig. SetSkinColor needs
 * SetPolyperfectCharacter to have run first, since only that method sets the model it recolours.
 */
using cakeslice;
using System.Collections;
using NaughtyAttributes;
using UnityEngine;
using Photon.Pun;

public class RigController : MonoBehaviour {
    [Header("Testing")]
    [Tooltip("If ticked, uses the test avatar no matter what.")]
    public bool useTestAvatar;

    [Header("Avatar Objects")]
    public AvatarType currentAvatar;
    /// <summary>
    /// Indexed by (int)AvatarType in SetAvatar, as are characterObjs, weapons, headAccessories and
    /// itemBoxes, so all of these arrays must follow the enum's order.
    /// </summary>
    public Avatar[] avatars;
    public GameObject[] characterObjs;

    [Header("Auto Assigned")]
    public Weapons[] weapons;
    public ItemBox[] itemBoxes;
    public HeadAccessories[] headAccessories;
    public Outline[] outlines;
    public Animator animator;
    /// <summary>
    /// SetAvatar and the Set...Character methods allow null here and then skip the Character
    /// updates, but SetMoonBunnyCostumeActive needs it set because it reads c.isMale.
    /// </summary>
    public Character c; //optional

    [Header("Polyperfect Attributes")]
    public Transform polyperfect;
    public Transform[] headJoints;
    public Material[] skinColorMats;
    public Material[] skinColorMatsMale;
    public Material[] skinColorMatsFemale;

    [Header("Costume Attributes")]
    public GameObject moonBunnyCostume;
    public GameObject moonBunnyCostumePink;
    public GameObject moonBunnyCostumeRed;

    [SerializeField, Tooltip("Sets the size of heads for polyperfect characters")]
    private float headScale = 1f;

    public int skinColor { get; private set; }
    public bool isDefaultAppearance { get; private set; }

    public bool isPolyPerfectCharacter {
        get { return currentAvatar == AvatarType.PolyperfectAvatar; }
    }
    public bool isSyntyCharacter {
        get { return currentAvatar == AvatarType.SyntyPirate || currentAvatar == AvatarType.SyntyHorror || currentAvatar == AvatarType.SyntyScifi; }
    }


    [Button]
    void PrintIndex() {
        int i = 0;
        foreach (Transform child in transform.GetChild(0)) {
            if (child.gameObject.activeSelf) {
                print(i);
            }
            i++;
        }
    }

    [Button]
    void AssignComponents() {
        animator = GetComponent<Animator>();
        c = GetComponent<Character>();
        weapons = GetComponentsInChildren<Weapons>(true);
        itemBoxes = GetComponentsInChildren<ItemBox>(true);
        headAccessories = GetComponentsInChildren<HeadAccessories>(true);
        outlines = GetComponentsInChildren<Outline>(true);
    }

    /// <summary>
    /// Applies the serialized head scale to every head joint, then forces the test avatar when the
    /// testing flag is set.
    /// </summary>
    void Start() {
        SetHeadScale(headScale);
        if (useTestAvatar)
        {
            SetAvatar(AvatarType.Test);
        }
    }

    public void SetHeadScale(float headScale) {
        this.headScale = headScale;
        foreach (Transform t in headJoints) {
            t.localScale = new Vector3(headScale, headScale, headScale);
        }
    }

    /// <summary>
    /// Waits one second, then destroys every child of characterObjs[0] unless the male avatar is
    /// current, and every child of characterObjs[1] unless the female avatar is current; the two
    /// containers themselves remain.
    /// </summary>
    IEnumerator OptimizeByDestroyingUnnecessaryChildAvatarsCR() {
        yield return new WaitForSeconds(1f);

        //Destroy the male model if it's not male
        if (currentAvatar != AvatarType.MaleAvatar && characterObjs.Length > 0) {
            foreach (Transform t in characterObjs[0].transform) {
                Destroy(t.gameObject);
            }
        }
        //Destroy the female model if it's not female
        if (currentAvatar != AvatarType.FemaleAvatar && characterObjs.Length > 0) {
            foreach (Transform t in characterObjs[1].transform) {
                Destroy(t.gameObject);
            }
        }
    }

    /// <summary>
    /// Always ends on the Polyperfect family with a random model and a random skin colour;
    /// Random.Range with ints excludes the upper bound, so with 60 polyperfect children the index
    /// falls between 0 and 59.
    /// </summary>
    public void RandomizeCharacter() {

        if (currentAvatar != AvatarType.PolyperfectAvatar) {
            SetAvatar(AvatarType.PolyperfectAvatar);
        }
        SetPolyperfectCharacter(Random.Range(0, polyperfect.childCount));
        SetSkinColor(Random.Range(0, skinColorMats.Length));
    }

    /// <summary>
    /// While useTestAvatar is set, every requested type is replaced by Test. Invisible hides all
    /// model containers and returns before the Animator and Character are touched, so they keep the
    /// previous avatar's references.
    /// </summary>
    public void SetAvatar(AvatarType avatarType) {
        if (useTestAvatar) {
            avatarType = AvatarType.Test;
        }
        currentAvatar = avatarType;
        if (avatarType == AvatarType.Invisible) {
            foreach (GameObject charObj in characterObjs) {
                if (charObj != null) {
                    charObj.SetActive(false);
                }
            }
            return;
        }

        // Example: an enum value of 3 selects avatars[3], weapons[3], headAccessories[3],
        // itemBoxes[3] and characterObjs[3], and only characterObjs[3] stays active.
        int i = (int)avatarType;

        animator.avatar = avatars[i];

        if (c != null) {
            c.weapons = weapons[i];
            c.accessoryManager.headAccessories = headAccessories[i];
            if (c.carryItem) {
                c.carryItem.itemBox = itemBoxes[i];
            }
            // Polyperfect outlines are set per model in SetPolyperfectCharacter instead, because
            // that family keeps many models under one container.
            if (avatarType != AvatarType.PolyperfectAvatar && characterObjs[i]) {
                c.outlines = characterObjs[i].GetComponentsInChildren<Outline>();
            }
        }

        //Activate the avatar, deactivate the other
        int j = 0;
        // Null slots are skipped but still advance j, so positions keep lining up with the enum
        // values.
        foreach (GameObject g in characterObjs) {
            if (g != null) {
                g.gameObject.SetActive(i == j);
            }
            j++;
        }
    }

    public int activePolyperfectModelIndex { get; private set; }
    public int activeSyntyModelIndex { get; private set; }
    /// <summary>
    /// Switches to the Polyperfect family if needed, then activates only the child of polyperfect
    /// at position index and hides the rest. An index outside the child range hides every model and
    /// leaves activePolyperfectModel unchanged.
    /// </summary>
    public void SetPolyperfectCharacter(int index) {
        if (currentAvatar != AvatarType.PolyperfectAvatar) {
            SetAvatar(AvatarType.PolyperfectAvatar);
        }

        activePolyperfectModelIndex = index;
        int i = 0;
        foreach (Transform t in polyperfect) {
            if (i == index) {
                Outline outline = t.GetComponent<Outline>();
                // The Outline is added on first selection and left disabled, so the Character has
                // a highlight it can switch on later without it showing now.
                if (outline == null) {
                    outline = t.gameObject.AddComponent<Outline>();
                    outline.enabled = false;
                }
                if (c) {
                    c.outlines = new Outline[] { outline };
                }
                activePolyperfectModel = t.gameObject;
            }
            t.gameObject.SetActive(i == index);
            i++;
        }

        // These two indices are the same ones SetSkinColor treats specially.
        isDefaultAppearance = (index == 7 || index == 59);
    }

    /// <summary>
    /// Works like SetPolyperfectCharacter but within characterObjs[(int)avatarType]. Children named
    /// "Root" stay active whatever the index, and activePolyperfectModel is not changed.
    /// </summary>
    public void SetSyntyCharacter(int index, AvatarType avatarType) {
        if (currentAvatar != avatarType) {
            SetAvatar(avatarType);
        }

        activeSyntyModelIndex = index;
        int i = 0;
        foreach (Transform t in characterObjs[(int)avatarType].transform) {
            if (i == index) {
                Outline outline = t.GetComponent<Outline>();
                if (outline == null) {
                    outline = t.gameObject.AddComponent<Outline>();
                    outline.enabled = false;
                }
                if (c) {
                    c.outlines = new Outline[] { outline };
                }
            }
            t.gameObject.SetActive(i == index || t.name == "Root");
            i++;
        }

        isDefaultAppearance = (index == 10 || index == 6);
    }

    /// <summary>
    /// Network entry point so that remote clients select the same Polyperfect model by index.
    /// </summary>
    [PunRPC]
    public void SetPolyperfectCharacterRpc(int index) {
        SetPolyperfectCharacter(index);
    }

    /// <summary>
    /// Acts only on the Polyperfect family. Models 7 and 59 with a Character attached take their
    /// material from the male or female array according to c.isMale; any other model, or a rig with
    /// no Character, takes it from skinColorMats. The index must be valid for whichever array is
    /// picked.
    /// </summary>
    public void SetSkinColor(int skinColor) {
        if (currentAvatar == AvatarType.PolyperfectAvatar) {
            this.skinColor = skinColor;
            if (!(activePolyperfectModelIndex == 7 || activePolyperfectModelIndex == 59) || c == null) {
                activePolyperfectModel.GetComponentInChildren<SkinnedMeshRenderer>().material = skinColorMats[skinColor];

            }
            else {
                if (c.isMale) {
                    activePolyperfectModel.GetComponentInChildren<SkinnedMeshRenderer>().material = skinColorMatsMale[skinColor];
                }
                else {
                    activePolyperfectModel.GetComponentInChildren<SkinnedMeshRenderer>().material = skinColorMatsFemale[skinColor];
                }
            }
        }
    }

    private GameObject activePolyperfectModel;

    public bool hasMoonBunnyCostume { get; private set; }

    /// <summary>
    /// isRed takes priority over sex: when it is set, only the red costume shows; otherwise males
    /// get moonBunnyCostume and everyone else the pink one. All three are hidden when isActive is
    /// false, and hasMoonBunnyCostume is recorded even when the costume objects are missing.
    /// </summary>
    public void SetMoonBunnyCostumeActive(bool isActive, bool isRed = false) {
        hasMoonBunnyCostume = isActive;
        if (moonBunnyCostume != null) {
            moonBunnyCostume.SetActive(isActive && c.isMale && !isRed);
            moonBunnyCostumePink.SetActive(isActive && !c.isMale && !isRed);
            moonBunnyCostumeRed.SetActive(isActive && isRed);
        }
        else {
            Debug.LogError(name + " has null costume!", gameObject);
        }
    }
}
