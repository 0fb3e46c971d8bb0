using UnityEngine;

public class UITextListTest : MonoBehaviour
{
    public UITextList list;
    public string text;
    public bool execute = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (execute)
        {
            // Cleared first so each tick of the checkbox adds exactly one line.
            execute = false;
            list.Add(text);
        }
    }
}
