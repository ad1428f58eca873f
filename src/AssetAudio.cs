/*
 * Holds a name, a loaded object and its asset bundle together.
 */
using System;
using UnityEngine;

public class AssetAudio
{
    public string strName;
    public UnityEngine.Object pObj;
    public AssetBundle pBundle;

    public AssetAudio()
    {
    }
}
