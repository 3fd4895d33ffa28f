/*
 * Holds the live doves for both managers; RemoveDove pools a dove and drops it from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using Photon.Pun;

public class DoveManagerBase : MonoBehaviour
{
    public List<Dove> doves = new List<Dove>();

    public void RemoveDove(Dove dove)
    {
        ObjectPool.instance.PoolObject(dove.gameObject);
        doves.Remove(dove);
    }
}
