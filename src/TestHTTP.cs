using UnityEngine;

public class TestHTTP : MonoBehaviour
{
	private Wrapper w;

	// Use this for initialization
	void Start ()
	{
		// Sends a GET to the promotion check page through Wrapper and ignores the result.
		w = GetComponent<Wrapper>(); 
		WWW www = w.GET ("http://promo-server.example/BunnerCheck.php");
	}
	
	// Update is called once per frame
	void Update ()
	{

	
	}
}
