/*
 * Shows the gacha machine at start, then shows it on the S key and hides it on the H key.
 */
using UnityEngine;

public class GachaRootController : MonoBehaviour {

    #region Components

	public GachaController gachaController;

    #endregion // Components

	void Start() {
		gachaController.Show();
	}

    void Update() {
        if (Input.GetKeyDown(KeyCode.S))
        {
            gachaController.Show();
        }
        else if (Input.GetKeyDown(KeyCode.H))
        {
            gachaController.Hide();
        }
    }
}
