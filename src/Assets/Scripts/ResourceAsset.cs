using System;

[Serializable]
// A type of resource, like wood or iron
public class ResourceAsset : Asset
{
    public string name;
    public string description;


    public ResourceAsset(string id) : base(id) { }
}
