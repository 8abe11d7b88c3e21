/*
 * Serializable ScriptableObject holding a material and two integer hash fields.
 */
namespace TMPro {
    [System.Serializable]
    public class TMP_Asset : UnityEngine.ScriptableObject {
        public int hashCode;

        public UnityEngine.Material material;

        public int materialHashCode;
    }
}
