/*
 * Saves the local position and rotation of every transform under jointsParent, including
 * jointsParent itself, into two parallel lists, and writes them back later so a pose can be stored
 * and restored from editor buttons. Reset sets jointsParent to this object and copies straight
 * away.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;	

public class CopyAndPasteFreezeAnimationJoints : MonoBehaviour
{
    public Transform jointsParent;
    public Transform[] joints;

    public List<Vector3> positions;
    public List<Quaternion> rotations;

    void Reset()
    {
        jointsParent = transform;
        Copy();
    }

    [Button()]
    void Copy()
    {
        joints = jointsParent.GetComponentsInChildren<Transform>();

        positions = new List<Vector3>();
        rotations = new List<Quaternion>();

        foreach(Transform child in joints)
        {
            positions.Add(child.localPosition);
            rotations.Add(child.localRotation);
        }
    }

    [Button()]
    void Paste()
    {
        if(joints.Length == 0)
        {
            joints = jointsParent.GetComponentsInChildren<Transform>();
        }

        // Index i pairs each joint with its saved values, so the hierarchy must hold the same
        // transforms in the same order as when Copy ran.
        int i = 0;
        foreach (Transform child in joints)
        {
            child.localPosition = positions[i];
            child.localRotation = rotations[i];
            i++;
        }
    }


}
