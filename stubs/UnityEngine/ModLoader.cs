// Stand-in for StarseekerStuff.ModLoader, the other mod's loader that Init adds under -modded.
namespace StarseekerStuff
{
    public class ModLoader : UnityEngine.MonoBehaviour
    {
        private void Awake() => UnityEngine.Debug.Log("[ModLoader] started");
    }
}
