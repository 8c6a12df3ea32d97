using UnityEngine;
public class WorldMap_UI : MonoBehaviour {

    public CarPortManager ui_carport;
	// Use this for initialization
    void Start()
    {
      
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    private void openCarPort()
    {
        this.gameObject.SetActive(false);
        ui_carport.gameObject.SetActive(true);
    }


}
