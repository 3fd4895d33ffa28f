/*
 * Empty component with no fields or methods.
 */
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class TestInEditor : MonoBehaviour
{

}
