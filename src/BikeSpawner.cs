/*
 * On Awake, spawns the bike chosen in the garage at this object's position, or the test bike when
 * none was chosen. It then initializes the bike's part references and unloads unused assets.
 */
using UnityEngine;

public class BikeSpawner : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
	    GameObject bike = null;

        if (GameManager.selectedBikeGameObject)
		{
		    print("SPAWNER: Bike has been selected in the garage.");
			bike = Instantiate(GameManager.selectedBikeGameObject, transform.position, Quaternion.identity);
		}
        else
        {
            print("SPWANER: Default bike selected. Testing.");
            bike = Instantiate(GameManager.gameManager.TEST_BIKE, transform.position, Quaternion.identity);
            // Only the test bike is explicitly set active after spawning.
            bike.SetActive(true);
        }

	    bike.GetComponentInChildren<BikePartReferences>().InitializeReferences();
        Resources.UnloadUnusedAssets();
	}

}
