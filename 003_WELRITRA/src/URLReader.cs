/*
 * Outside the editor, sets the static isItchIo flag at startup when the page URL the game was
 * loaded from contains a fixed host path. On WebGL it also logs that URL.
 */
using UnityEngine;
using System;

public class URLReader : MonoBehaviour
{
    static public bool isItchIo = false;

    void Awake()
    {
        if (Game.isWebGL())
            print("AbsoluteURL:" + Application.absoluteURL);
        string targeturl;
        if (!Application.isEditor)
        {
            targeturl = "gamestudio.example/stranded";
            if (Application.absoluteURL.Contains(targeturl))
            {
                isItchIo = true;
                print("isItchIo");
            }
        }
    }
}
