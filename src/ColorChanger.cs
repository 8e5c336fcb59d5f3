/*
 * Recolours text in the scene: when searchAndReplace is ticked, every TextMesh whose colour equals
 * search exactly is set to replace, and ExecuteInEditMode lets this run in the editor.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class ColorChanger : MonoBehaviour
{

    protected TextMesh[] txtMeshes;

    public Color search;
    public Color replace;
    public bool searchAndReplace;

    void Start () {
	
	}

    void Update()
    {
        if (searchAndReplace)
        {
            // The flag is cleared first, so one tick gives exactly one pass over the scene.
            searchAndReplace = false;
            txtMeshes = FindObjectsOfType(typeof(TextMesh)) as TextMesh[];
            for (int i = 0; i < txtMeshes.Length; i++)
            {
                if (txtMeshes[i].color == search)
                {
                    txtMeshes[i].color = replace;
                }
            }
        }
    }
}
