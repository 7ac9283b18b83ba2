/*
 * Each copy of this object clones itself in Start, and the clone does the same, which gives a
 * chain spaced 10 units to the right with random hue, saturation and value. The static Counter is
 * shared by every copy, so with Maximum 10 cloning stops after ten clones.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class GenerateRandomPalettes : MonoBehaviour
{
    public int Maximum = 10;
    
    private static int Counter = 1;

    private void Start()
    {
        if(Counter <= Maximum)
        {
            GameObject newObject = Instantiate(gameObject);
            newObject.transform.Translate(Vector3.right * 10);
            ChangeColor(newObject);

            Counter++;
        }
    }

    private void ChangeColor(GameObject newObject)
    {
        newObject.GetComponent<Renderer>().material.SetFloat("_HueShift", Random.Range(-100f, 100f));
        newObject.GetComponent<Renderer>().material.SetFloat("_Sat", Random.Range(-100f, 100f));
        newObject.GetComponent<Renderer>().material.SetFloat("_Val", Random.Range(0, 1f));
    }
}
