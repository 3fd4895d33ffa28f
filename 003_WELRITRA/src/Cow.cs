using UnityEngine;

/// <summary>
/// Cow animal type.
/// </summary>
public class Cow : Animal
{

}
