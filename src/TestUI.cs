using UnityEngine;
using UnityEngine.UI;

public class TestUI : MonoBehaviour
{
	private int Factor = 100;
	private Text Text;

	public GameObject ImagePrefab;
	public Transform ImagesLayout;

	private int counter;

	// Start is called before the first frame update
	void Start()
	{
		Text = GetComponent<Text>();
	}

	// Update is called once per frame
	void Update()
	{
		// The counter guards make each step fire once: at 12 s Factor becomes 5000, at 24 s
		// 250000, each adding one image.
		if (this.counter < 1 && Time.time > 12.0)
		{
			Factor *= 50;
			GameObject.Instantiate(ImagePrefab, ImagesLayout);
			++this.counter;
		}

		if (this.counter < 2 && Time.time > 24.0)
		{
			Factor *= 50;
			GameObject.Instantiate(ImagePrefab, ImagesLayout);
			++this.counter;
		}

		Text.text = Mathf.RoundToInt(Time.time * Factor).ToString();
	}
}
