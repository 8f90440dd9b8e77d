using UnityEngine;

public class scrollMenu : MonoBehaviour
{
	public GameObject prefab;
	public int numberToCreate;
    // Start is called before the first frame update
    void Start()
    {
        Populate();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Populate()
	{
		for (int i = 0; i < numberToCreate; i++)
		{
			Instantiate(prefab, transform);
		}
	}
}
