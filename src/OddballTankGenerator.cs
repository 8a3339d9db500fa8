using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the profile sprite and name label used to show a friend's tank.
/// </summary>
public class OddballTankGenerator : MonoBehaviour {

	public Sprite profilePic ;
	public Text userNameLabel ;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetupOddballTank(Sprite img,string userName)
	{
	}

}
