/*
 * Declares an empty component with no fields or behavior.
 */
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardCheck : MonoBehaviour
{

}
