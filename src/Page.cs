/*
 * Defines page identifiers and a base container whose Start subclasses override.
 */
using UnityEngine;

[System.Serializable]
public enum PageEnum
{
    None,
    StartPage,
    InGamePage,
}

[System.Serializable]
public class Page : FContainer
{
    public Page() : base()
    {
    }

    virtual public void Start()
    {
    }
}
