using UnityEngine;

/// <summary>
/// Inherits every BaseADHandler default; Start and Update do nothing here.
/// </summary>
public class UnityADHandler : BaseADHandler
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
