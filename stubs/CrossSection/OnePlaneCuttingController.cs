// Stand-in for the Cross Section shader plug-in's OnePlaneCuttingController: holds its cutting plane object,
// nothing is drawn (see README).
using UnityEngine;

public partial class OnePlaneCuttingController : MonoBehaviour
{
    public GameObject plane;
}
