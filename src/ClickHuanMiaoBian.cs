/*
 * Swaps shaders on a fixed set of scene objects. InOutShader alternates between putting one shared
 * shader on every target and restoring each target's own shader from oldshader at the same index.
 * A click without horizontal drag on a tagged object restores just that object's original shader.
 * Target and oldshader are paired by index.
 */
using UnityEngine;

public class ClickHuanMiaoBian : MonoBehaviour {
    public GameObject[] Target;
    public Material[] oldshader;
    private Ray ray;
    private RaycastHit hit;
    private Vector2 position1, position2;
    float gap;
    float inORout;
    public Shader shader;
    // Use this for initialization
    void Start () {
        // Starts at 2, so the first InOutShader call makes it 3 (odd, apply the shared shader) and
        // the next makes it 4 (even, restore).
        inORout = 2;
    }
	
	// Update is called once per frame
	void Update () {
        Changeshader();
    }
    private void Changeshader()
    {
        if (Input.GetMouseButtonDown(0))
        {
            position1 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
        if (Input.GetMouseButton(0))
        {
            position2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            gap = position1.x - position2.x;
        }
        // Unlike ChangeThePhoto, this check does not read ReplacementOfFurniture.isclick, so a
        // shader is restored on any qualifying click.
        if (Input.GetMouseButtonUp(0) && gap == 0)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit))
            {
                switch (hit.transform.tag)
                {
                    case "ZP1":
                        ValuationShader(0); break;
                    case "ZP2":
                        ValuationShader(1); break;
                    case "ZP3":
                        ValuationShader(2); break;
                    case "ZP4":
                        ValuationShader(3); break;
                    case "ZP5":
                        ValuationShader(4); break;
                    case "ZP6":
                        ValuationShader(5); break;
                    case "ZP7":
                        ValuationShader(6); break;
                    case "ZP8":
                        ValuationShader(7); break;
                    case "ZP9":
                        ValuationShader(8); break;
                    case "ZP10":
                        ValuationShader(9); break;
                    case "ZP11":
                        ValuationShader(10); break;
                    case "ZP12":
                        ValuationShader(11); break;
                    case "ZP13":
                        ValuationShader(12); break;
                    // The TV uses index 13, after the thirteen photos, so both arrays need
                    // fourteen entries for it.
                    case "TV":
                        ValuationShader(13); break;
                    default: break;
                }
            }
        }
    }

    private void ValuationShader(int x)
    {
        // Assigning through material gives this renderer its own material instance, so only this
        // object changes.
        Target[x].GetComponent<MeshRenderer>().material.shader = oldshader[x].shader;
    }

    public void InOutShader()
    {
        inORout++;
        if (inORout % 2 != 0)
        {
            for (int i = 0; i < Target.Length; i++)
            {
                Target[i].GetComponent<MeshRenderer>().material.shader = shader;
            }
        }
        else
        {
            for (int i = 0; i < Target.Length; i++)
            {
                Target[i].GetComponent<MeshRenderer>().material.shader = oldshader[i].shader;
            }
        }
    }


}
