/*
 * Builds the current stage from a text map and plays the stage start and clear banners. Start
 * hides the four templates, reads the map chosen by Save.data.stageIndex, and places their clones
 * on a 100-unit grid under this object, moving the existing Player onto the start cell. Player
 * later reads startPosition to respawn and starts ClearAnimation on reaching the goal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour {
	public static Game instance;

	public GameObject groundOriginal;
	public GameObject wallOriginal;
	public GameObject holeOriginal;
	public GameObject goalOriginal;

	public Vector3 startPosition;

	public GameObject startLogo;
	public TextMesh startLogoText;
	public TextMesh startLogoShadow;

	public GameObject clearLogo;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		// The templates stay hidden; only their clones are shown, each one activated after it is
		// placed.
		groundOriginal.SetActive(false);
		wallOriginal.SetActive(false);
		holeOriginal.SetActive(false);
		goalOriginal.SetActive(false);

		StageData.Init();

		StageData.Attribute attribute = StageData.data[Save.data.stageIndex];

		string map = attribute.map;
		// Row width is the first line's length, and rows are read at that width once newlines are
		// removed. A shorter last row is dropped by the integer division. For ".*\na." the width
		// is 2, and 'a' at i 0, j 1 lands at (0, 0, -100).
		int width = map.IndexOf("\n");
		map = map.Replace("\n", string.Empty);
		for(int j = 0; j < map.Length / width; j++)
		{
			for(int i = 0; i < width; i++)
			{
				List<GameObject> objs = new List<GameObject>();
				// Any other character yields an empty list, which leaves the cell empty.
				switch(map[i + j * width])
				{
				case '.':
					objs.Add(Instantiate(groundOriginal) as GameObject);
					break;
				case '*':
					objs.Add(Instantiate(wallOriginal) as GameObject);
					break;
				case 'a':
					objs.Add(Instantiate(groundOriginal) as GameObject);
					objs.Add(Player.instance.gameObject);
					startPosition= new Vector3(i * 100f, 0, j * -100f);
					break;
				case 'b':
					objs.Add(Instantiate(groundOriginal) as GameObject);
					objs.Add(Instantiate(goalOriginal) as GameObject);
					break;
				case 'c':
					objs.Add(Instantiate(groundOriginal) as GameObject);
					objs.Add(Instantiate(holeOriginal) as GameObject);
					break;
				}

				for(int n = 0; n < objs.Count; n++)
				{
					objs[n].transform.parent = transform;
					objs[n].transform.localPosition = new Vector3(i * 100f, 0, j * -100f);
					objs[n].SetActive(true);
				}
			}
		}

		StartCoroutine(StartAnimation());
	}

	void Update ()
	{
		
	}

	IEnumerator StartAnimation()
	{
		clearLogo.SetActive(false);
		startLogo.SetActive(true);

		startLogoText.text = "Stage" + Save.data.stageIndex + "\n" + "!!START!!";
		startLogoShadow.text = startLogoText.text;

		float timer = 1.5f;

		Color color = startLogoText.color;
		color.a = 0;
		startLogoText.color = color;
		color = startLogoShadow.color;
		color.a = 0;
		startLogoShadow.color = color;
		// Alpha starts at 0 and gains 2 per second, so it reaches 1 after about 0.5 s of the 1.5 s
		// loop.
		while(timer > 0)
		{
			timer -= Time.deltaTime;

			startLogoText.color += new Color(0, 0, 0, 2f * Time.deltaTime);
			startLogoShadow.color += new Color(0, 0, 0, 2f * Time.deltaTime);

			yield return null;
		}

		startLogo.transform.localScale = Vector3.one;
		timer = 1f;
		while(timer > 0)
		{
			timer -= Time.deltaTime;

			startLogo.transform.localScale += (Vector3.zero - startLogo.transform.localScale) * 0.1f;

			yield return null;
		}

		startLogo.SetActive(false);
	}

	public IEnumerator ClearAnimation()
	{
		clearLogo.SetActive(true);

		Vector3 move = Vector3.zero;
		Vector3 aimPosition = clearLogo.transform.localPosition;
		clearLogo.transform.localPosition += Vector3.up * 400f;
		float timer = 2f;
		while(timer > 0)
		{
			timer -= Time.deltaTime;

			// This is a damped spring that drops the logo from 400 units above. Each frame the
			// velocity gains 5% of the remaining gap and keeps 80%, and the assignment after the
			// loop clears any leftover offset.
			move += (aimPosition - clearLogo.transform.localPosition) * 0.05f;
			clearLogo.transform.localPosition += move;

			move *= 0.8f;

			yield return null;
		}
		clearLogo.transform.localPosition = aimPosition;
	}
}
