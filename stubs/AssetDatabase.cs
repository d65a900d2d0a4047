// Unity editor stand-in: names the asset after its file, writes nothing.
namespace UnityEditor;

public static class AssetDatabase
{
    public static void CreateAsset(UnityEngine.Object asset, string path) => asset.name = System.IO.Path.GetFileNameWithoutExtension(path);
}
