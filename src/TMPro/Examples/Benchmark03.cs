/*
 * Start spawns NumberOfNPC objects at the origin, each showing a yellow "@" at font size 96. It
 * uses TextMeshPro when SpawnType is 0 and the legacy TextMesh with TheFont for any other value.
 */
using UnityEngine;
using TMPro;


namespace TMPro.Examples
{

    public class Benchmark03 : MonoBehaviour
    {

        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
        }


        void Start()
        {

            // The default is 12, and zero or a negative count creates nothing.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // SpawnType is checked on every pass, but it does not change, so all objects take
                // the same branch.
                if (SpawnType == 0)
                {
                    GameObject GO = new GameObject();
                    GO.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro textMeshPro = GO.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    // Color32(255,255,0,255) is opaque yellow.
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject GO = new GameObject();
                    GO.transform.position = new Vector3(0, 0, 0);
                    TextMesh textMesh = GO.AddComponent<TextMesh>();
                    // This branch needs TheFont assigned. Its material is put on the renderer so
                    // the text draws with that font's texture.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;

                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);

                    textMesh.text = "@";
                }
            }
        }
    }
}
