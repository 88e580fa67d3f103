/*
 * Base for the asset records, each identified by the string id given at construction.
 */
using System;

[Serializable]
public class Asset
{
    public string id;

    public Asset(string id)
    {
        this.id = id;
    }
}
