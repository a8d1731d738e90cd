using UnityEngine;
using UnityEngine.UI;

public class LeaderboardController : MonoBehaviour
{
	void Awake() {
	}

	// Use this for initialization
	void Start ()
	{
	}
}
