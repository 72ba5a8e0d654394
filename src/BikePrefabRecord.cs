/// <summary>
/// Names of a bike's bike, rider and ragdoll prefabs, empty until set.
/// </summary>
public class BikePrefabRecord {
    public string BikePrefabName = string.Empty;
    public string CharacterPrefabName = string.Empty;
    public string RagdollPrefabName = string.Empty;

    public BikePrefabRecord(){
    }
}
