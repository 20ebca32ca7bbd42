using UnityEngine;

/// <summary>
/// Holds no behaviour; both lifecycle methods are empty.
/// </summary>
public class OptionsController : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
